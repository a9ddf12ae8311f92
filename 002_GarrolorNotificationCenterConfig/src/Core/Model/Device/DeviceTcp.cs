/*
 * Models a TCP notification device that holds a target address and port. New actions are added to
 * this device's Actions first, and then the packet-action editor is opened for them. Editing opens
 * the same editor. Each request resolves the mediator from the Unity container when it is sent.
 */
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Utils;
using GenericDeviceLibrary;
using Microsoft.Practices.Unity;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Interfaces;
using System;

namespace Garrolor.NotificationCenter.Config.Core.Model.Device
{
	public class DeviceTcp : NotifyDevice, IGenericDeviceTCP
	{
		public string Address
		{
			get { return Get(() => Address); }
			set { Set(() => Address, value); }
		}

		public int Port
		{
			get { return Get(() => Port); }
			set { Set(() => Port, value); }
		}

        public DeviceTcp()
        {
            DeviceType = GenericDeviceType.TCP;
            Active = true;
        }

        public override bool CanDoTest(NotifyAction i_NotifyAction)
		{
			return true;
		}

		public override bool CanDoEdit(NotifyAction i_Arg)
		{
			return true;
		}

		public override bool CanDoNew()
		{
			// Only administrators may create actions; editing and testing are always allowed.
			return Security.IsAdmin;
		}

		public override void DoNew()
		{
			var notifyAction = new NotifyAction
			{
				Header = Guid.NewGuid().ToString(),
				Description = string.Empty,
				Output = string.Empty,
				IsNew = true,
				Parent = this
			};
			// The action joins Actions before the editor opens, so it stays in the list even if
			// the editor discards its changes.
			Actions.Add(notifyAction);

			IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(WindowEvents.OpenEditActionPacketWindow, notifyAction);
		}

		public override void DoEdit(NotifyAction i_NotifyAction)
		{
			IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(WindowEvents.OpenEditActionPacketWindow, i_NotifyAction);
		}
	}
}
