/*
 * Holds the state of the basic screen: the product list from the product service, the product
 * shown by index, and that product's triggers, optionally filtered by a search string. Load fills
 * the product and device services, shuts the application down if either is empty, and restores the
 * saved index and theme. It then calls UpdateProductType, as do the next, previous and
 * theme-change paths. Mediator messages toggle the settings-window flag, refresh on a theme change
 * and rerun Load when the base directory changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Helpers;

namespace Garrolor.NotificationCenter.Config.Screens.BasicView
{
    using Core;
    using Core.Interfaces;
    using Core.Model.Base;
    using Core.Settings;
    using Core.Utils;

    /// <summary>
    /// ViewModelClass for BasicView Presentation
    /// </summary>
    public class BasicViewModel : ViewModelBase
    {
        /// <summary>
        /// Public so the design-time subclass can assign a service holding sample data; at run time
        /// the constructor sets it.
        /// </summary>
        public IProductService _productService;
        private readonly IDeviceService _deviceService;

        public NotifyProduct Product
        {
            get { return Get(() => Product); }
            set { Set(() => Product, value); }
        }
        private readonly IUserPreferences _userPreferences;
        /// <summary>
        /// Zero-based index into _productService.Products; UpdateProductType writes it back to user
        /// preferences when it shows a product whose AppName is not null.
        /// </summary>
        public int CurrentProductId { get; set; }

        public ThemeType WindowTheme
        {
            get { return Get(() => WindowTheme); }
            set { Set(() => WindowTheme, value); }
        }

        public bool IsSearchingInNotification
        {
            get { return Get(() => IsSearchingInNotification); }
            set { Set(() => IsSearchingInNotification, value); }
        }

        public bool IsProductVersionVisible
        {
            get { return Get(() => IsProductVersionVisible); }
            set { Set(() => IsProductVersionVisible, value); }
        }

        public ObservableCollection<NotifyTrigger> ProductTriggers
        {
            get { return Get(() => ProductTriggers); }
            set { Set(() => ProductTriggers, value); }
        }

        public RelayCommand SearchInNotificationCommand { get; set; }
        public RelayCommand ClearSearchingNotificationCommand { get; set; }
        public string SearchingStringInNotification
        {
            get { return Get(() => SearchingStringInNotification); }
            set
            {
                // Work is done only when Set reports a change: a null or empty string runs the
                // clear command, and any other text reruns the search.
                if (Set(() => SearchingStringInNotification, value))
                {
                    if (string.IsNullOrEmpty(SearchingStringInNotification))
                        ClearSearchingNotificationCommand.Execute(null);
                    else
                        SearchInNotificationCommand.Execute(SearchInNotificationCommand);
                }
            }
        }

        public RelayCommand<NotifyTrigger> OpenDetailsViewCommand { get; set; }
        public RelayCommand PreviousProductCommand { get; set; }
        public RelayCommand NextProductCommand { get; set; }

        public RelayCommand LaunchHelp { get; set; }

        public bool IsSettingsWindowOpen
        {
            get { return Get(() => IsSettingsWindowOpen); }
            set { Set(() => IsSettingsWindowOpen, value); }
        }

        /// <summary>
        /// Constructor for the ViewModel
        /// </summary>
        public BasicViewModel(IProductService i_ProductService, IDeviceService i_DeviceService, IUserPreferences i_UserPreferences,
            IHelpCommand i_HelpCommand)
        {
            _productService = i_ProductService;
            _deviceService = i_DeviceService;
            _userPreferences = i_UserPreferences;

            // The selected trigger travels as the message payload; BasicView answers this message
            // by switching to its details visual state.
            OpenDetailsViewCommand = new RelayCommand<NotifyTrigger>(arg => CommonMediator.NotifyColleagues(MediatorMessages.BasicDetailsViewLoad, arg));

            NextProductCommand = new RelayCommand(() =>
            {
                // Keeps the index at most Count - 1; with 3 products an index of 2 stays put.
                // Afterwards both commands raise CanExecuteChanged so bound controls query them
                // again.
                if (CurrentProductId < _productService.Products.Count() - 1)
                {
                    CurrentProductId++;
                    UpdateProductType();
                    NextProductCommand.RaiseCanExecuteChanged();
                    PreviousProductCommand.RaiseCanExecuteChanged();
                }
            });

            PreviousProductCommand = new RelayCommand(() =>
            {
                // Keeps the index from going below 0.
                if (CurrentProductId > 0)
                {
                    CurrentProductId--;
                    UpdateProductType();
                    NextProductCommand.RaiseCanExecuteChanged();
                    PreviousProductCommand.RaiseCanExecuteChanged();
                }
            });

            CommonMediator.Register<MediatorMessages>(MediatorMessages.CloseSettingsWindow, i_O => { IsSettingsWindowOpen = false; });
            CommonMediator.Register<WindowEvents>(WindowEvents.OpenSettingsWindow, i_O => { IsSettingsWindowOpen = true; });
            CommonMediator.Register<MediatorMessages>(MediatorMessages.ThemeChanged, i_O =>
            {
                // The update is queued on the UI dispatcher, so the bound properties change on the
                // UI thread.
                DispatcherHelper.UiDispatcher.BeginInvoke(new Action(() =>
                {
                    WindowTheme = _userPreferences.WindowTheme;
                    Product = null;
                    UpdateProductType();
                }));
            });
            // Rerunning Load rereads products and devices, so the application shuts down if either
            // list is empty in the new directory.
            CommonMediator.Register<MediatorMessages>(MediatorMessages.ChangedNotificationBaseDirectory, i_O => Load());


            SearchInNotificationCommand = new RelayCommand(() =>
            {
                IsSearchingInNotification = !string.IsNullOrEmpty(SearchingStringInNotification);
                if (IsSearchingInNotification)
                {
                    // Case-insensitive substring match on name, description or category; a search
                    // for "vol" matches a trigger named "Volume Low".
                    var matchingTriggers = Product.Triggers.Where(i_Trigger => i_Trigger.Name.ToLower().Contains(SearchingStringInNotification.ToLower()) ||
                                                                        i_Trigger.Description.ToLower().Contains(SearchingStringInNotification.ToLower()) ||
                                                                        i_Trigger.Category.ToLower().Contains(SearchingStringInNotification.ToLower())).ToList();
                    // A new collection is assigned through the property setter rather than the old
                    // one being edited in place.
                    ProductTriggers = new ObservableCollection<NotifyTrigger>(matchingTriggers);
                }
            });

            ClearSearchingNotificationCommand = new RelayCommand(() =>
            {
                IsSearchingInNotification = false;
                SearchingStringInNotification = "";
                // Restores the full trigger list of the current product.
                ProductTriggers = new ObservableCollection<NotifyTrigger>(Product.Triggers);
            });
			LaunchHelp = i_HelpCommand.Wire(this);
        }

        private void UpdateProductType()
        {
            // When products are not loaded or the index is out of range, nothing changes and the
            // earlier state stays shown.
            if (_productService.Products != null && CurrentProductId < _productService.Products.Count)
            {
                Product = _productService.Products.ElementAt(CurrentProductId);
                // A product with no AppName is still assigned, but the version flag, the trigger
                // list and the saved index keep their old values.
                if (Product.AppName == null)
                {
                    return;
                }
                // The version is hidden for one specific app name, compared case-sensitively.
                IsProductVersionVisible = !Product.AppName.Equals("PC-DMIS");
                ProductTriggers = new ObservableCollection<NotifyTrigger>(Product.Triggers);
                // Saving the index lets the next Load restore this same product.
                _userPreferences.CurrentProductId = CurrentProductId;
            }
        }

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public BasicViewModel()
        {
        }

        /// <summary>
        /// Method which gets called on Load of MefMainWindow
        /// </summary>
        public override void Load()
        {
            // Both services are refilled on every call, so Load also serves as a full reload.
            _productService.Products = _productService.GetAll();
            _deviceService.Devices = _deviceService.GetAll();

            if (_productService.Products.Count == 0 ||
                _deviceService.Devices.Count == 0)
            {
                // With no products or no devices there is nothing to configure, so shutdown is
                // requested and return skips the rest of the setup.
                Application.Current.Shutdown();
                return;
            }

            // Without a preferences object the first product is used.
            CurrentProductId = _userPreferences?.CurrentProductId ?? 0;

            // A saved index past the current list is reset to 0; for example, 5 becomes 0 when
            // only 3 products remain after a directory change.
            if (_productService.Products != null && CurrentProductId >= _productService.Products.Count)
            {
                CurrentProductId = 0;
            }

            // Without a preferences object the default theme value is used.
            WindowTheme = _userPreferences?.WindowTheme ?? default(ThemeType);

            UpdateProductType();

            Logger.Debug("Loaded");
        }

        /// <summary>
        /// Method which gets called on UnLoad of MefMainWindow
        /// </summary>
        public override void UnLoad()
        {
            Logger.Debug("UnLoaded");
        }
    }
}
