/*
 * Holds one output device and its list of actions, and turns user commands on them into mediator
 * messages that trigger saving and keep other copies of the same device in step. Actions are added
 * or edited through virtual hooks that default to disabled. Removing an action saves the change,
 * and for a device outside the notification tree it also broadcasts the removal. Every device
 * listens for that broadcast and drops its own action with the same TagName when the device Name
 * matches. Copies made by Clone are marked as notification-tree members, and such a copy asks for
 * its own removal once its last action is gone.
 */
#region references

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GenericDeviceLibrary;
using GenericDeviceService;
using Garrolor.NotificationCenter.Config.Core.Contracts.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Utils;
using Garrolor.NotificationCenter.Config.Properties;
using Microsoft.Practices.Unity;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

#endregion

namespace Garrolor.NotificationCenter.Config.Core.Model.Base
{
    public class NotifyDevice : ExpandableItem, IGenericDevice, IDragTarget
    {
        #region public properties

        /// <summary>
        /// Set by drag-and-drop handling to show whether this device can accept the item being
        /// dragged.
        /// </summary>
        public bool IsACompatibleDragTarget
        {
            get { return Get<bool>(() => IsACompatibleDragTarget); }
            set { Set(() => IsACompatibleDragTarget, value); }
        }

        public RelayCommand<NotifyAction> TestCommand
        {
            get { return Get<RelayCommand<NotifyAction>>(() => TestCommand); }
            set { Set(() => TestCommand, value); }
        }

        public RelayCommand NewActionCommand
        {
            get { return Get<RelayCommand>(() => NewActionCommand); }
            set { Set(() => NewActionCommand, value); }
        }

        public RelayCommand<NotifyAction> EditActionCommand
        {
            get { return Get<RelayCommand<NotifyAction>>(() => EditActionCommand); }
            set { Set(() => EditActionCommand, value); }
        }

        public RelayCommand<NotifyAction> RemoveActionCommand
        {
            get { return Get<RelayCommand<NotifyAction>>(() => RemoveActionCommand); }
            set { Set(() => RemoveActionCommand, value); }
        }


        public RelayCommand EditDeviceCommand
        {
            get { return Get<RelayCommand>(() => EditDeviceCommand); }
            set { Set(() => EditDeviceCommand, value); }
        }

        /// <summary>
        /// Name has no storage of its own and reads and writes the inherited Header, so renaming
        /// changes the text shown in the tree.
        /// </summary>
        public string Name
        {
            get { return Header; }
            set { Header = value; }
        }

        public string Description
        {
            get { return Get<string>(() => Description); }
            set { Set(() => Description, value); }
        }

        public string Output
        {
            get { return Get<string>(() => Output); }
            set { Set(() => Output, value); }
        }

        /// <summary>
        /// Enabling or disabling a device saves at once: the value is stored first, so the save
        /// triggered next already sees it.
        /// </summary>
        public bool Active
        {
            get { return Get<bool>(() => Active); }
            set
            {
                // Guarding on a real change means setting the same value again never sends a save
                // message.
                if (Active != value)
                {
                    Set(() => Active, value);

                    // In the designer there is no configured container, so the mediator is not
                    // resolved there.
                    if (!MvvmViewModelBase.IsInDesignModeStatic)
                    {
                        WaiMvvmToolkit.IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(MediatorMessages.SaveDeviceAndAction);
                    }
                }
            }
        }

        public string NewActionText
        {
            get { return Get<string>(() => NewActionText); }
            set { Set(() => NewActionText, value); }
        }

        public GenericDeviceType DeviceType
        {
            get { return Get<GenericDeviceType>(() => DeviceType); }
            protected set { Set(() => DeviceType, value); }
        }

        public ObservableCollection<NotifyAction> Actions
        {
            get { return Get<ObservableCollection<NotifyAction>>(() => Actions); }
            set { Set(() => Actions, value); }
        }

        /// <summary>
        /// DependsUpon raises change notices for this property again whenever the command property
        /// is replaced.
        /// </summary>
        [DependsUpon(nameof(EditActionCommand))]
        public bool IsEditable
        {
            // Editing needs both an admin and a command that allows it; the base CanDoEdit returns
            // false, so only subclasses that override it enable editing.
            get { return Security.IsAdmin && EditActionCommand != null && EditActionCommand.CanExecute(null); }
        }

        [DependsUpon(nameof(NewActionCommand))]
        public bool IsNewable
        {
            get { return Security.IsAdmin && NewActionCommand != null && NewActionCommand.CanExecute(null); }
        }

        public bool IsDeletable
        {
            get { return Security.IsAdmin; }
        }

        public bool CanDisable
        {
            get { return Security.IsAdmin; }
        }

        [DependsUpon(nameof(TestCommand))]
        public bool IsTestable
        {
            get { return TestCommand != null && TestCommand.CanExecute(null); }
        }

        /// <summary>
        /// True for copies made by Clone; it decides whether removing an action broadcasts to other
        /// trees or may remove the whole device.
        /// </summary>
        public bool IsInNotificationTree { get; set; }

        #endregion

        #region constructor

        /// <summary>
        /// Commands are wired to the virtual methods below, so subclasses change behaviour by
        /// overriding those methods rather than replacing the commands.
        /// </summary>
        public NotifyDevice()
        {
            Actions = new ObservableCollection<NotifyAction>();
            TestCommand = new RelayCommand<NotifyAction>(DoTest, CanDoTest);
            NewActionCommand = new RelayCommand(DoNew, CanDoNew);
            EditActionCommand = new RelayCommand<NotifyAction>(DoEdit, CanDoEdit);
            RemoveActionCommand = new RelayCommand<NotifyAction>(DoRemove);


            // The mediator is resolved once and captured by the edit lambda, which passes this
            // device to the add-device window.
            if (!MvvmViewModelBase.IsInDesignModeStatic)
            {
                var mediator = WaiMvvmToolkit.IoC.UnityContainer.Resolve<IMediator>();

                EditDeviceCommand = new RelayCommand(() => { mediator.NotifyColleagues(WindowEvents.OpenAddDeviceWindow, this); });

                // Each device instance subscribes, so a RemovedAction message reaches every live
                // device, including the sender.
                mediator.Register<MediatorMessages>(MediatorMessages.RemovedAction,
                    OnRemoveActionFromAnotherTree);
            }

            NewActionText = Resources.String_New_Action;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returning false leaves TestCommand disabled unless a subclass overrides this method.
        /// </summary>
        public virtual bool CanDoTest(NotifyAction i_NotifyAction)
        {
            return false;
        }

        public virtual void DoTest(NotifyAction i_NotifyAction)
        {
            // For sound devices the action's Output must be an existing file; otherwise an error
            // box names the path and nothing is sent.
            if (DeviceType == GenericDeviceType.Sound && !System.IO.File.Exists(i_NotifyAction.Output))
            {
                System.Windows.MessageBox.Show(string.Format(Resources.String_SoundFileError, i_NotifyAction.Output), Resources.MsgBox_Caption_Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return;
            }

            // Output definitions are reloaded from the install data folder on every test, into a
            // new service instance, before the action's TagName is sent.
            var installPath = RegistryHelper.InstallDataPath;

            var filepath = $@"{installPath}\DeviceAndAction\DEFAULT.DeviceActions.XML";

            var genericDeviceService = new GenericDeviceService.GenericDeviceService();

            genericDeviceService.LoadDeviceOutputDefinitions(filepath);

            genericDeviceService.SendDeviceOutput(i_NotifyAction.TagName);
        }

        public virtual bool CanDoNew()
        {
            return false;
        }

        public virtual void DoNew()
        {
        }

        public virtual bool CanDoEdit(NotifyAction i_Arg)
        {
            return false;
        }

        public virtual void DoEdit(NotifyAction i_NotifyAction)
        {
        }

        #endregion

        #region command methods

        /// <summary>
        /// The three messages depend on where the device sits: outside the notification tree the
        /// removal is broadcast, inside it an emptied device is removed, and in both cases a save
        /// follows.
        /// </summary>
        private void DoRemove(NotifyAction i_NotifyAction)
        {
            Actions.Remove(i_NotifyAction);
            var mediator = WaiMvvmToolkit.IoC.UnityContainer.Resolve<IMediator>();

            if (!IsInNotificationTree)
            {
                // The payload is an object array of device and action;
                // OnRemoveActionFromAnotherTree depends on this order.
                mediator.NotifyColleagues(MediatorMessages.RemovedAction, new object[] { this, i_NotifyAction });
            }

            // For example, removing the last of one action from a tree copy leaves Count 0, so the
            // device itself is removed before saving.
            if (Actions.Count == 0 && IsInNotificationTree)
            {
                mediator.NotifyColleagues(MediatorMessages.RemoveDevice, this);
            }

            mediator.NotifyColleagues(MediatorMessages.SaveDeviceAndAction);
        }

        /// <summary>
        /// Handles the broadcast sent by DoRemove; anything other than a device/action pair is
        /// ignored.
        /// </summary>
        private void OnRemoveActionFromAnotherTree(object i_O)
        {
            var param = i_O as object[];

            if (param == null)
            {
                return;
            }

            var device = param[0] as NotifyDevice;
            var action = param[1] as NotifyAction;

            // Devices are matched by Name, not by reference, so every copy of the same device in
            // another tree reacts.
            if (device == null || action == null || device.Name != Name)
            {
                return;
            }

            // On the sending device the action is already gone, so only another action with the
            // same TagName would match here.
            var notifyAction = Actions.FirstOrDefault(i_X => i_X.TagName == action.TagName);

            if (notifyAction == null)
            {
                return;
            }

            Actions.Remove(notifyAction);

            if (Actions.Count == 0 && IsInNotificationTree)
            {
                WaiMvvmToolkit.IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(MediatorMessages.RemoveDevice, this);
            }

            WaiMvvmToolkit.IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(MediatorMessages.SaveDeviceAndAction);
        }

        #endregion

        #region Expression impl

        /// <summary>
        /// The second attribute re-raises this property when the number of actions changes.
        /// </summary>
        [DependsUpon(nameof(IsWithinFilter))]
        [DependsUpon(nameof(Actions) + ".Count")]
        public bool HasVisibleChildren
        {
            get
            {
                // An empty device is hidden; otherwise it is visible if at least one action passes
                // the filter.
                if (Actions.Count > 0)
                {
                    return Actions.Any(x => x.HasVisibleChildren);
                }
                else
                {
                    return false;
                }
            }
        }

        public override IEnumerable<IFilterable> Children
        {
            get { return Actions; }
        }

        #endregion

        

        /// <summary>
        /// The copy starts with no actions and its own commands, but it shares this device's
        /// TestCommand, so tests on the copy run through this instance's DoTest and DeviceType.
        /// </summary>
        public NotifyDevice Clone()
        {
            return new NotifyDevice
            {
                Header = Header,
                Description = Description,
                DeviceType = DeviceType,
                TestCommand = TestCommand,
                IsInNotificationTree = true
            };
        }
    }
}
