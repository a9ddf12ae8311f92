/*
 * Opens the user settings dialog by broadcasting WindowEvents.OpenSettingsWindow through the
 * mediator; MainView registers the handler that shows the window. The command is always enabled.
 * Wire just keeps the view model and returns a RelayCommand.
 */
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;
using Garrolor.NotificationCenter.Config.Core;

namespace Garrolor.NotificationCenter.Config.Screens.MainView.Commands
{
	public class SettingsCommand : IRelayCanExecuteCommand, ISettingsCommand
	{
		private readonly IMediator _mediator;

		public MainViewModel ViewModel { get; set; }

		public SettingsCommand(IMediator i_Mediator)
		{
			_mediator = i_Mediator;
		}
		
		public void ExecuteCommand()
		{
			_mediator.NotifyColleagues(WindowEvents.OpenSettingsWindow);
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
