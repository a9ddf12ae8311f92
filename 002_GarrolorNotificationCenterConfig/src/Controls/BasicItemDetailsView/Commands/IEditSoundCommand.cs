/*
 * Contract for an edit-sound command on BasicItemDetailsViewModel. It is typed to NotifyAction, so
 * ExecuteCommand, CanExecuteCommand and the wired RelayCommand all receive the action directly.
 */
using Garrolor.NotificationCenter.Config.Core.Model.Base;

using WaiMvvmToolkit.Attributes;

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IEditSoundCommand
{
	BasicItemDetailsViewModel ViewModel { get; set; }
	void ExecuteCommand(NotifyAction i_Action);
	bool CanExecuteCommand(NotifyAction i_Action);
	global::WaiMvvmToolkit.Commands.RelayCommand<NotifyAction> Wire(global::WaiMvvmToolkit.Base.DynamicViewModelBase i_Vm);
}
