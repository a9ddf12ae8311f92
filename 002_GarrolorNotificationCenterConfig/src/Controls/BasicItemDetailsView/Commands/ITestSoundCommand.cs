/*
 * Contract for a parameterless test-sound command on BasicItemDetailsViewModel. Wire gives a plain
 * RelayCommand, so neither check takes an argument.
 */
using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface ITestSoundCommand
{
	BasicItemDetailsViewModel ViewModel { get; set; }
	void ExecuteCommand();
	bool CanExecuteCommand();
	RelayCommand Wire(DynamicViewModelBase i_Vm);
}
