/*
 * Closes the main window by broadcasting MediatorMessages.CloseWindow, with no payload, through
 * the injected mediator. The command is always enabled. Wire keeps the view model as a
 * MainViewModel and returns a RelayCommand bound to these two methods.
 */
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;
using Garrolor.NotificationCenter.Config.Core;

namespace Garrolor.NotificationCenter.Config.Screens.MainView.Commands
{
	public class CloseCommand : IRelayCanExecuteCommand, ICloseCommand
	{
		private readonly IMediator _mediator;

		public MainViewModel ViewModel { get; set; }

		public CloseCommand(IMediator i_Mediator)
		{
			_mediator = i_Mediator;
		}

		public void ExecuteCommand()
		{
			_mediator.NotifyColleagues(MediatorMessages.CloseWindow, null);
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
