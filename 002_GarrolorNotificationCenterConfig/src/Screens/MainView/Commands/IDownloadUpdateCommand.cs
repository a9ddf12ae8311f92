/*
 * Contract for an update-download command that works with any toolkit view model, since ViewModel
 * has the base type. IsUpdateAvailable adds a query beside the execute pair.
 */
using WaiMvvmToolkit.Attributes;

namespace Garrolor.NotificationCenter.Config.Screens.MainView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IDownloadUpdateCommand
{
	global::WaiMvvmToolkit.Base.DynamicViewModelBase ViewModel { get; set; }
	void ExecuteCommand(object i_obj);
	bool CanExecuteCommand(object i_obj);
	global::WaiMvvmToolkit.Commands.RelayCommand<object> Wire(global::WaiMvvmToolkit.Base.DynamicViewModelBase i_Vm);
	bool IsUpdateAvailable();
}
