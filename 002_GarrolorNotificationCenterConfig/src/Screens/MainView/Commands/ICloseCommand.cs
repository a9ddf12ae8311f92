/*
 * Contract for the main view's close command. ViewModel holds a MainViewModel, and Wire returns a
 * parameterless RelayCommand for a toolkit view model.
 */
using Garrolor.NotificationCenter.Config.Screens.MainView;

using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Screens.MainView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface ICloseCommand
{
	MainViewModel ViewModel { get; set; }
	void ExecuteCommand();
	bool CanExecuteCommand();
	RelayCommand Wire(DynamicViewModelBase i_Vm);
}
