/*
 * Contract for a parameterless test-light command on BasicItemDetailsViewModel. Wire gives a plain
 * RelayCommand, so neither check takes an argument.
 */
using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Commands;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface ITestLightCommand
{
	BasicItemDetailsViewModel ViewModel { get; set; }
	void ExecuteCommand();
	bool CanExecuteCommand();
	RelayCommand Wire(DynamicViewModelBase i_Vm);
}
