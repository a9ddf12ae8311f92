/*
 * Shared device store. Devices is the bindable ObservableCollection, GetAll returns a device
 * collection, and SaveAll saves them.
 */
using System.Collections.ObjectModel;

using Garrolor.NotificationCenter.Config.Core.Model.Base;

using WaiMvvmToolkit.Attributes;

namespace Garrolor.NotificationCenter.Config.Core.Interfaces;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IDeviceService
{
	ObservableCollection<NotifyDevice> GetAll();

	ObservableCollection<NotifyDevice> Devices { get; set; }

	void SaveAll();
}
