/*
 * Saves devices and products through the wired MainViewModel, then broadcasts CloseWindow through
 * the mediator and awaits that notification. The command is enabled only when Security.IsAdmin is
 * true.
 */
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Utils;

namespace Garrolor.NotificationCenter.Config.Screens.MainView.Commands
{
	public class SaveAndCloseCommand : IRelayCanExecuteCommand, ISaveAndCloseCommand
	{
		private readonly IMediator _mediator;

		public MainViewModel ViewModel { get; set; }

		public SaveAndCloseCommand(IMediator i_Mediator)
		{
			_mediator = i_Mediator;
		}

		public async void ExecuteCommand()
		{
			 // ViewModel is set by Wire, so Wire must have been called with a MainViewModel before
			 // this runs.
			 ViewModel.Save();
			 await _mediator.NotifyColleagues(MediatorMessages.CloseWindow, null);
		}

		public bool CanExecuteCommand()
		{
			return Security.IsAdmin;
		}

		public RelayCommand Wire(DynamicViewModelBase i_Vm)
		{
			ViewModel = i_Vm as MainViewModel;
			return new RelayCommand(ExecuteCommand, CanExecuteCommand);
		}
	}
}
