/*
 * Contract for removing a device through ActionsTreeViewModel. Wire yields a RelayCommand<object>,
 * and both checks receive that untyped argument.
 */
using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Controls.ActionsTreeView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IRemoveDeviceCommand
{
	ActionsTreeViewModel ViewModel { get; set; }
	void ExecuteCommand(object i_obj);
	bool CanExecuteCommand(object i_obj);
	RelayCommand<object> Wire(DynamicViewModelBase i_Vm);
}
