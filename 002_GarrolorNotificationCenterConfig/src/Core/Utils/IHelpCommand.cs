/*
 * Contract for a parameterless help command tied to MainViewModel. Wire returns a plain
 * RelayCommand built from a toolkit view model.
 */
using Garrolor.NotificationCenter.Config.Screens.MainView;

using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Core.Utils;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IHelpCommand
{
	MainViewModel ViewModel { get; set; }
	void ExecuteCommand();
	bool CanExecuteCommand();
	RelayCommand Wire(DynamicViewModelBase i_Vm);
}
