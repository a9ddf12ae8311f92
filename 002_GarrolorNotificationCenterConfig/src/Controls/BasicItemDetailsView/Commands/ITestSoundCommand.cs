/*
 * Contract for a parameterless test-sound command on BasicItemDetailsViewModel. Wire gives a plain
 * RelayCommand, so neither check takes an argument.
 */
using WaiMvvmToolkit.Attributes;

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface ITestSoundCommand
{
	BasicItemDetailsViewModel ViewModel { get; set; }
	void ExecuteCommand();
	bool CanExecuteCommand();
	global::WaiMvvmToolkit.Commands.RelayCommand Wire(global::WaiMvvmToolkit.Base.DynamicViewModelBase i_Vm);
}
