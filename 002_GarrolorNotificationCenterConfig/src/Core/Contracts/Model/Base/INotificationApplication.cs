/*
 * What a product shares with the notification service's application: its name, id and version.
 */
using System;

namespace Garrolor.NotificationCenter.Config.Core.Contracts.Model.Base;

public interface INotificationApplication
{
	string AppName { get; set; }
	Guid ID { get; set; }
	string Version { get; set; }
}
