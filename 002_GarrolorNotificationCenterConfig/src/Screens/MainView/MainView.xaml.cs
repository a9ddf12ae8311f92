/*
 * Main screen of the configuration tool. The view's constructor registers mediator handlers that
 * open each edit dialog modally, owned by the shell window, and pass the message payload into the
 * dialog's view model. MainViewModel wires the injected close, save-and-close and settings
 * commands and builds the add-device and search commands. It switches the right-hand panel in
 * response to mediator messages and saves through the device and product services. The search text
 * setters run their search commands on every change, and those commands broadcast the text to
 * other colleagues.
 */
using System;
using System.Windows;
using Garrolor.NotificationCenter.Config.Controls.ActionsTreeView;
using Garrolor.NotificationCenter.Config.Controls.AddDeviceView;
using Garrolor.NotificationCenter.Config.Controls.EditArduinoView;
using Garrolor.NotificationCenter.Config.Controls.EditPacketView;
using Garrolor.NotificationCenter.Config.Controls.EditSoundView;
using Garrolor.NotificationCenter.Config.Controls.UserSettingsView;
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Service;
using Garrolor.NotificationCenter.Config.Core.Utils;
using Garrolor.NotificationCenter.Config.Screens.MainView.Commands;
using Microsoft.Practices.Unity;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Screens.MainView
{
	public partial class MainView
	{
		public MainView()
		{
			InitializeComponent();

			// Returns before any container lookups, so in design mode nothing is resolved from the
			// Unity container.
			if(MvvmViewModelBase.IsInDesignModeStatic) return;

			WaiMvvmToolkit.Interfaces.IMediator mediator = IoC.UnityContainer.Resolve<WaiMvvmToolkit.Interfaces.IMediator>();
			Window shellWindow = IoC.UnityContainer.Resolve<IShellWindow>() as Window;

			// The payload is the NotifyAction to edit; any other payload type becomes null through
			// the as cast. ShowDialog blocks until the dialog closes.
			mediator.Register<WindowEvents>(WindowEvents.OpenEditActionSoundWindow, o =>
															{
																EditSoundView view = new EditSoundView() { Owner = shellWindow };
																EditSoundViewModel viewModel = view.DataContext as EditSoundViewModel;
																if(viewModel != null) viewModel.SelectedSound = o as NotifyAction;

																view.ShowDialog();
															});

			mediator.Register<WindowEvents>(WindowEvents.OpenEditActionArduinoWindow, o =>
			{
				EditArduinoView view = new EditArduinoView() { Owner = shellWindow };
				EditArduinoViewModel viewModel = view.DataContext as EditArduinoViewModel;
				if(viewModel != null) viewModel.SelectedArduino = o as NotifyAction;

				view.ShowDialog();
			});

			mediator.Register<WindowEvents>(WindowEvents.OpenEditActionPacketWindow, o =>
			{
				EditPacketView view = new EditPacketView() { Owner = shellWindow };
				EditPacketViewModel viewModel = view.DataContext as EditPacketViewModel;
				if(viewModel != null) viewModel.SelectedPacket = o as NotifyAction;

				view.ShowDialog();
			});

			mediator.Register<WindowEvents>(WindowEvents.OpenAddDeviceWindow, o =>
			{
				AddDeviceView view = new AddDeviceView() { Owner = shellWindow };
				AddDeviceViewModel viewModel = view.DataContext as AddDeviceViewModel;
				if(viewModel != null)
				{
					// A null payload means a new device. Otherwise the payload is the NotifyDevice
					// to edit, and AddedDevice is null if the payload is some other type.
					viewModel.IsNewDeviceMode = o == null;
					viewModel.AddedDevice = o as NotifyDevice;
				}

				view.ShowDialog();
			});

			mediator.Register<WindowEvents>(WindowEvents.OpenSettingsWindow, o =>
			{
				UserSettingsWindow view = new UserSettingsWindow() { Owner = shellWindow };
				view.ShowDialog();
			});
		}

		protected override Type GetViewModelType()
		{
			return typeof(MainViewModel);
		}
	}

	public class MainViewModel : ViewModelBase
	{
		private readonly IDeviceService _deviceService;
		private readonly IProductService _productService;

		public RelayCommand CloseCommand { get; set; }
		public RelayCommand SaveAndCloseCommand { get; set; }
		public RelayCommand SettingsCommand { get; set; }
		public RelayCommand AddDeviceCommand { get; set; }
		public RelayCommand SearchInNotificationCommand { get; set; }
		public RelayCommand ClearSearchingNotificationCommand { get; set; }
		public RelayCommand SearchingOutputsCommand { get; set; }
		public RelayCommand ClearSearchingOutputsCommand { get; set; }

		/// <summary>
		/// Read once from Security.IsAdmin in the injecting constructor; no change notification is
		/// ever raised for it.
		/// </summary>
		public bool CanAddNewDevice { get; private set; }

		public RightPanelScreen RightPanelView
		{
			get { return Get(() => RightPanelView); }
			set { Set(() => RightPanelView, value); }
		}

		public bool IsSearchingInNotification
		{
			get { return Get(() => IsSearchingInNotification); }
			set { Set(() => IsSearchingInNotification, value); }
		}

		public bool IsSearchingInOutputs
		{
			get { return Get(() => IsSearchingInOutputs); }
			set { Set(() => IsSearchingInOutputs, value); }
		}

		/// <summary>
		/// Every set runs SearchInNotificationCommand, so typing updates IsSearchingInNotification
		/// and broadcasts the text at once. The command exists only after the injecting constructor
		/// has run.
		/// </summary>
		public string SearchingStringInNotification
		{
			get
			{
				return Get(() => SearchingStringInNotification);
			}
			set {
				Set(() => SearchingStringInNotification, value); 

				SearchInNotificationCommand.Execute(SearchingStringInNotification);
			}
		}

		public string SearchingStringInOutputs
		{
			get
			{
				return Get(() => SearchingStringInOutputs);
			}
			set
			{
				Set(() => SearchingStringInOutputs, value);

				SearchingOutputsCommand.Execute(SearchingOutputsCommand);
			}
		}

		public MainViewModel(ICloseCommand i_CloseCommand, ISaveAndCloseCommand i_SaveAndCloseCommand, ISettingsCommand i_SettingsCommand, IDeviceService i_DeviceService, IProductService i_ProductService)
		{
			_deviceService = i_DeviceService;
			_productService = i_ProductService;

			// Each Wire call stores this view model in the command and returns the RelayCommand
			// bound to it.
			SaveAndCloseCommand = i_SaveAndCloseCommand.Wire(this);
			CloseCommand = i_CloseCommand.Wire(this);
			SettingsCommand = i_SettingsCommand.Wire(this);

			// A null payload tells the OpenAddDeviceWindow handler in MainView to open in
			// new-device mode.
			AddDeviceCommand = new RelayCommand(() => CommonMediator.NotifyColleagues(WindowEvents.OpenAddDeviceWindow, null));

			SearchInNotificationCommand = new RelayCommand(() =>
			{
				// An empty or null search string counts as not searching. For example, clearing
				// the text box turns the flag off.
				IsSearchingInNotification = !String.IsNullOrEmpty(SearchingStringInNotification);
				CommonMediator.NotifyColleagues(MediatorMessages.SearchingNotification, SearchingStringInNotification);
			});

			ClearSearchingNotificationCommand = new RelayCommand(() =>
			{
				IsSearchingInNotification = false;
				// Setting the property to empty already runs SearchInNotificationCommand, which
				// resets the flag and broadcasts an empty string. The line below then broadcasts
				// it a second time.
				SearchingStringInNotification = "";
				CommonMediator.NotifyColleagues(MediatorMessages.SearchingNotification, "");
			});

			SearchingOutputsCommand = new RelayCommand(() =>
			{
				IsSearchingInOutputs = !String.IsNullOrEmpty(SearchingStringInOutputs);
				CommonMediator.NotifyColleagues(MediatorMessages.SearchingDeviceOutputs, SearchingStringInOutputs);
			});

			ClearSearchingOutputsCommand = new RelayCommand(() =>
			{
				IsSearchingInOutputs = false;
				// Setting this to empty also goes through the SearchingStringInOutputs setter
				// before the explicit empty broadcast below.
				SearchingStringInOutputs = "";
				CommonMediator.NotifyColleagues(MediatorMessages.SearchingDeviceOutputs, "");
			});

			// Starts on the devices tree until a mediator message selects another panel.
			RightPanelView = RightPanelScreen.DevicesTree;

			// Register messages to toggle right panel.
			CommonMediator.Register(MediatorMessages.ViewActionDetail, (i_obj) => RightPanelView = MainViewModel.RightPanelScreen.ActionDetail);
			CommonMediator.Register(MediatorMessages.ViewDevicesTree, (i_obj) => RightPanelView = MainViewModel.RightPanelScreen.DevicesTree);
			CommonMediator.Register(MediatorMessages.EmptyDeviceView, (i_o) => RightPanelView = RightPanelScreen.EmptyDevice);

			// This message saves devices only. Products are saved by Save, which
			// SaveAndCloseCommand calls.
			CommonMediator.Register(MediatorMessages.SaveDeviceAndAction, OnSaveDevice);

			CanAddNewDevice = Security.IsAdmin;
		}

		/// <summary>
		/// Leaves the services and commands null, so Save and the search text setters cannot run on
		/// an instance built this way.
		/// </summary>
		public MainViewModel()
		{

		}

		public override void Load()
		{
			Logger.Debug("Loaded");
		}

		public override void UnLoad()
		{
			Logger.Debug("UnLoaded");
		}

		public void Save()
		{
			_deviceService.SaveAll();
			_productService.SaveAll();
		}

		private void OnSaveDevice(object obj)
		{
			_deviceService.SaveAll();
		}

		public enum RightPanelScreen
		{
			EmptyDevice,
			ActionDetail,
			DevicesTree,
			AddDevice
		}
	}
}
