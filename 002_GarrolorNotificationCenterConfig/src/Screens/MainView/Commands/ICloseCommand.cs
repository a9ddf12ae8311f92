/*
 * Contract for the main view's close command. ViewModel holds a MainViewModel, and Wire returns a
 * parameterless RelayCommand for a toolkit view model.
 */
using Garrolor.NotificationCenter.Config.Screens.MainView;

using WaiMvvmToolkit.Attributes;

namespace Garrolor.NotificationCenter.Config.Screens.MainView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface ICloseCommand
{
	MainViewModel ViewModel { get; set; }
	void ExecuteCommand();
	bool CanExecuteCommand();
	global::WaiMvvmToolkit.Commands.RelayCommand Wire(global::WaiMvvmToolkit.Base.DynamicViewModelBase i_Vm);
}
