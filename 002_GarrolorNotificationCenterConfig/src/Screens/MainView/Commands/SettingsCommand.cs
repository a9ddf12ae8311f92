using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

namespace Garrolor.NotificationCenter.Config.Screens.MainView.Commands
{
	public class SettingsCommand : IRelayCanExecuteCommand, ISettingsCommand
	{
		public MainViewModel ViewModel { get; set; }
		
		public void ExecuteCommand()
		{

		}

		public bool CanExecuteCommand()
		{
			return true;
		}

		public RelayCommand Wire(DynamicViewModelBase i_Vm)
		{
			ViewModel = i_Vm as MainViewModel;
			return new RelayCommand(ExecuteCommand, CanExecuteCommand);
		}
	}
}
