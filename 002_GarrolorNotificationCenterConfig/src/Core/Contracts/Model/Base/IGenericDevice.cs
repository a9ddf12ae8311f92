/*
 * What a device shares with the library's device: its name, description, whether it is active and
 * its kind.
 */
using GenericDeviceLibrary;

namespace Garrolor.NotificationCenter.Config.Core.Contracts.Model.Base;

public interface IGenericDevice
{
	string Name { get; set; }
	string Description { get; set; }
	bool Active { get; set; }
	GenericDeviceType DeviceType { get; }
}
