/*
 * Contract for an edit-sound command on BasicItemDetailsViewModel. It is typed to NotifyAction, so
 * ExecuteCommand, CanExecuteCommand and the wired RelayCommand all receive the action directly.
 */
using Garrolor.NotificationCenter.Config.Core.Model.Base;

using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IEditSoundCommand
{
	BasicItemDetailsViewModel ViewModel { get; set; }
	void ExecuteCommand(NotifyAction i_Action);
	bool CanExecuteCommand(NotifyAction i_Action);
	RelayCommand<NotifyAction> Wire(DynamicViewModelBase i_Vm);
}
