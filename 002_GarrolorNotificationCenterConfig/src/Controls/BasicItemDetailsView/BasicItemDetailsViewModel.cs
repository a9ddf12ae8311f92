/*
 * When the mediator sends BasicDetailsViewLoad, the trigger it carries is shown: ShowTrigger
 * rebuilds the light and sound choices from the device service and selects the trigger's own, with
 * _isShowingTrigger raised so those selections leave the trigger alone. Afterwards, a change of
 * light, sound, Flash or Looping goes through PickLight or PickSound into Pick, which edits the
 * trigger and saves every product. Find maps any action to the store's action with the same tag,
 * so the Selected action and device properties always name store objects, never the trigger's
 * copies.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Commands;
using Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Model;
using Garrolor.NotificationCenter.Config.Controls.NotificationTreeView;
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Garrolor.NotificationCenter.Config.Core.Utils;
using Garrolor.NotificationCenter.Config.Properties;
using GenericDeviceLibrary;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView
{
    /// <summary>
    /// The details of one event in basic mode: its light and its sound. The lights on offer are
    /// the colours of the RS232 devices' action tags, the sounds those of the sound device, with
    /// None and a new sound. Picking one puts a copy of the device holding the chosen action on the
    /// trigger in place of the one of that kind, and saves the products; Flash and Looping choose
    /// the continuous action of a pick.
    /// </summary>
    public class BasicItemDetailsViewModel : ViewModelBase
    {
        private readonly IDeviceService _deviceService;
        private readonly IProductService _productService;
        /// <summary>
        /// True only while ShowTrigger runs; Pick then returns null without touching the trigger,
        /// and the sound setter returns at once, so reselecting the trigger's own choices does not
        /// remove and re-add its devices.
        /// </summary>
        private bool _isShowingTrigger;

        public BasicItemDetailsViewModel(IDeviceService i_DeviceService, IProductService i_ProductService,
            ITestLightCommand i_TestLightCommand, ITestSoundCommand i_TestSoundCommand, IEditSoundCommand i_EditSoundCommand)
        {
            _deviceService = i_DeviceService;
            _productService = i_ProductService;
            TestLightCommand = i_TestLightCommand.Wire(this);
            TestSoundCommand = i_TestSoundCommand.Wire(this);
            EditSoundCommand = i_EditSoundCommand.Wire(this);

            // A payload that is not a NotifyTrigger arrives as null, and ShowTrigger then offers
            // the store's choices with no trigger to edit.
            CommonMediator.Register(MediatorMessages.BasicDetailsViewLoad, i_O =>
            {
                Trigger = i_O as NotifyTrigger;
                ShowTrigger();
            });
        }

        /// <summary>
        /// Leaves the services and commands null and registers no mediator handler.
        /// </summary>
        public BasicItemDetailsViewModel()
        {
        }

        #region Properties

        public NotifyTrigger Trigger
        {
            get { return Get(() => Trigger); }
            set { Set(() => Trigger, value); }
        }

        public ObservableCollection<BulbActionItems> AvailableLightBrushes
        {
            get { return Get(() => AvailableLightBrushes); }
            set { Set(() => AvailableLightBrushes, value); }
        }

        public ObservableCollection<SoundActionItems> AvailableSounds
        {
            get { return Get(() => AvailableSounds); }
            set { Set(() => AvailableSounds, value); }
        }

        public BulbActionItems SelectedLight
        {
            get { return Get(() => SelectedLight); }
            set
            {
                // Picking runs only when Set returns true; during ShowTrigger it still runs, but
                // Pick returns null there.
                if (Set(() => SelectedLight, value)) PickLight();
            }
        }

        public SoundActionItems SelectedSound
        {
            get { return Get(() => SelectedSound); }
            set
            {
                // Unlike the light setter, this one also returns while ShowTrigger runs, so the
                // Custom branch, which calls ShowTrigger, cannot start from inside it.
                if (!Set(() => SelectedSound, value) || _isShowingTrigger) return;
                // The new-sound entry changes no trigger: it runs the first sound device's
                // NewActionCommand, if there is one, then rebuilds the lists and reselects the
                // trigger's own sound, so Custom never stays selected.
                if (value != null && value.Type == UiActionType.Custom)
                {
                    _deviceService.Devices.FirstOrDefault(x => x is DeviceSound)?.NewActionCommand.Execute(null);
                    ShowTrigger();
                    return;
                }
                PickSound();
            }
        }

        public bool IsFlashing
        {
            get { return Get(() => IsFlashing); }
            set
            {
                // Toggling Flash repeats the pick with the same light, now preferring an action
                // with the new continuous flag.
                if (Set(() => IsFlashing, value)) PickLight();
            }
        }

        public bool IsLooping
        {
            get { return Get(() => IsLooping); }
            set
            {
                if (Set(() => IsLooping, value)) PickSound();
            }
        }

        public NotifyDevice SelectedNotifyDeviceLight
        {
            get { return Get(() => SelectedNotifyDeviceLight); }
            set { Set(() => SelectedNotifyDeviceLight, value); }
        }

        public NotifyAction SelectedNotifyLightAction
        {
            get { return Get(() => SelectedNotifyLightAction); }
            set { Set(() => SelectedNotifyLightAction, value); }
        }

        public NotifyDevice SelectedNotifyDeviceSound
        {
            get { return Get(() => SelectedNotifyDeviceSound); }
            set { Set(() => SelectedNotifyDeviceSound, value); }
        }

        public NotifyAction SelectedNotifySoundAction
        {
            get { return Get(() => SelectedNotifySoundAction); }
            set { Set(() => SelectedNotifySoundAction, value); }
        }

        public RelayCommand TestLightCommand { get; set; }
        public RelayCommand TestSoundCommand { get; set; }
        public RelayCommand<NotifyAction> EditSoundCommand { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Offers the lights and sounds of the device store and selects the trigger's own, without
        /// changing the trigger.
        /// </summary>
        private void ShowTrigger()
        {
            _isShowingTrigger = true;

            // Actions of every RS232 device are grouped by the colour their tag maps to, so two
            // actions whose tags give the same colour become one entry holding both; black is
            // dropped, so actions whose tag maps to black are never offered.
            AvailableLightBrushes = new ObservableCollection<BulbActionItems>(
                _deviceService.Devices.Where(x => x.DeviceType == GenericDeviceType.RS232)
                              .SelectMany(x => x.Actions)
                              .GroupBy(x => BrushHelper.TagNameToColorBrush(x.TagName).Color)
                              .Where(x => x.Key != Colors.Black)
                              .Select(x => new BulbActionItems { BulbBrush = new SolidColorBrush(x.Key), Actions = x.ToList() }));

            // None is always the first entry, which the sound fallback below relies on.
            var sounds = new List<SoundActionItems>
            {
                new SoundActionItems { Type = UiActionType.Default, Description = Resources.BasicItemDetailsViewModel_ActionNone_Item }
            };
            // One entry per distinct Output across all sound devices, described by the first
            // action of its group.
            sounds.AddRange(_deviceService.Devices.Where(x => x.DeviceType == GenericDeviceType.Sound)
                                          .SelectMany(x => x.Actions)
                                          .GroupBy(x => x.Output)
                                          .Select(x => new SoundActionItems { Output = x.Key, Description = x.First().Description, Actions = x.ToList() }));
            sounds.Add(new SoundActionItems { Type = UiActionType.Custom, Description = Resources.CommonStrings_PlaysNewSound });
            AvailableSounds = new ObservableCollection<SoundActionItems>(sounds);

            // The first action of the trigger's devices of each kind; null when the trigger has
            // none or is null.
            NotifyAction light = Trigger?.Devices.Where(x => x.DeviceType == GenericDeviceType.RS232).SelectMany(x => x.Actions).FirstOrDefault();
            NotifyAction sound = Trigger?.Devices.Where(x => x.DeviceType == GenericDeviceType.Sound).SelectMany(x => x.Actions).FirstOrDefault();
            // Matched by tag; a tag found in no entry leaves no light selected.
            SelectedLight = AvailableLightBrushes.FirstOrDefault(x => x.Actions.Any(a => a.TagName == light?.TagName));
            SelectedSound = AvailableSounds.FirstOrDefault(x => x.Actions.Any(a => a.TagName == sound?.TagName)) ?? AvailableSounds.First();
            IsFlashing = light != null && light.Continuous;
            IsLooping = sound != null && sound.Continuous;
            // These must follow the setters above, because each setter's pick wrote null into the
            // selected action and device; Find puts back the store's action and device for the
            // trigger's tag.
            SelectedNotifyLightAction = Find(light, out NotifyDevice lightDevice);
            SelectedNotifyDeviceLight = lightDevice;
            SelectedNotifySoundAction = Find(sound, out NotifyDevice soundDevice);
            SelectedNotifyDeviceSound = soundDevice;

            // With the parameterless constructor the commands stay null, which the ?. covers.
            _isShowingTrigger = false;
            TestLightCommand?.RaiseCanExecuteChanged();
            TestSoundCommand?.RaiseCanExecuteChanged();
        }

        private void PickLight()
        {
            SelectedNotifyLightAction = Pick(SelectedLight, IsFlashing, GenericDeviceType.RS232, out NotifyDevice device);
            SelectedNotifyDeviceLight = device;
            TestLightCommand?.RaiseCanExecuteChanged();
        }

        private void PickSound()
        {
            SelectedNotifySoundAction = Pick(SelectedSound, IsLooping, GenericDeviceType.Sound, out NotifyDevice device);
            SelectedNotifyDeviceSound = device;
            TestSoundCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Replaces the trigger's devices of that kind with a copy, made as a drop on the trigger
        /// makes it, of the store device that holds the chosen action; None leaves none.
        /// </summary>
        private NotifyAction Pick(UiActions i_Item, bool i_Continuous, GenericDeviceType i_DeviceType, out NotifyDevice o_Device)
        {
            o_Device = null;
            if (_isShowingTrigger || Trigger == null)
            {
                return null;
            }

            // Copied to a list first, since the loop removes from the collection it reads; every
            // device of the kind goes, not just the first.
            foreach (NotifyDevice old in Trigger.Devices.Where(x => x.DeviceType == i_DeviceType).ToList())
            {
                Trigger.Devices.Remove(old);
            }

            // Prefers an action whose Continuous equals the flag, else the first one. Example:
            // with actions A (not continuous) and B (continuous), Flash on gives B; with only A,
            // Flash on still gives A.
            NotifyAction action = i_Item?.Actions.FirstOrDefault(x => x.Continuous == i_Continuous) ?? i_Item?.Actions.FirstOrDefault();
            // A copy is added only when the store holds the action's tag; otherwise the trigger is
            // left with no device of this kind.
            if (Find(action, out o_Device) != null)
            {
                NotificationTreeViewModel.AddDeviceCopy(Trigger, o_Device, action);
            }

            // Saved even when nothing was added, so a removal alone is kept.
            _productService.SaveAll();
            return action;
        }

        /// <summary>
        /// The store's action with the tag of the given one, and the device holding it.
        /// </summary>
        private NotifyAction Find(NotifyAction i_Action, out NotifyDevice o_Device)
        {
            // Null in gives null device and action; otherwise the first store device with an
            // action of that tag.
            o_Device = i_Action == null ? null : _deviceService.Devices.FirstOrDefault(x => x.Actions.Any(a => a.TagName == i_Action.TagName));
            // First cannot miss here: the device was chosen because one of its actions has that
            // tag.
            return o_Device?.Actions.First(x => x.TagName == i_Action.TagName);
        }

        #endregion
    }
}
