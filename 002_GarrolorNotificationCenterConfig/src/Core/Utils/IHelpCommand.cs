/*
 * Contract for a parameterless help command tied to MainViewModel. Wire returns a plain
 * RelayCommand built from a toolkit view model.
 */
using Garrolor.NotificationCenter.Config.Screens.MainView;

using WaiMvvmToolkit.Attributes;

namespace Garrolor.NotificationCenter.Config.Core.Utils;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IHelpCommand
{
	MainViewModel ViewModel { get; set; }
	void ExecuteCommand();
	bool CanExecuteCommand();
	global::WaiMvvmToolkit.Commands.RelayCommand Wire(global::WaiMvvmToolkit.Base.DynamicViewModelBase i_Vm);
}
