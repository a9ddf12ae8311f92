/*
 * Contract for an update-download command that works with any toolkit view model, since ViewModel
 * has the base type. IsUpdateAvailable adds a query beside the execute pair.
 */
using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Screens.MainView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IDownloadUpdateCommand
{
	DynamicViewModelBase ViewModel { get; set; }
	void ExecuteCommand(object i_obj);
	bool CanExecuteCommand(object i_obj);
	RelayCommand<object> Wire(DynamicViewModelBase i_Vm);
	bool IsUpdateAvailable();
}
