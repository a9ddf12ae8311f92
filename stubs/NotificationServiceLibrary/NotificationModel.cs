/*
 * Stand-in for the notification service library (not the real one): a product with its events, and
 * a notification item, which names the action tags one event fires.
 */
using System;
using System.Collections.Generic;

namespace NotificationServiceLibrary
{
    public interface INotificationAppEvent
    {
        Guid ID { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string Category { get; set; }
        bool AdvancedEvent { get; set; }
        Guid ParentApp { get; set; }
    }

    public class NotificationAppEvent : INotificationAppEvent
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public bool AdvancedEvent { get; set; }
        public Guid ParentApp { get; set; }
    }

    public class NotificationApplication
    {
        public string AppName { get; set; }
        public Guid ID { get; set; }
        public string Version { get; set; }
        public List<NotificationAppEvent> Events { get; set; } = new List<NotificationAppEvent>();
    }

    public class NotificationItem
    {
        public NotificationAppEvent Event { get; set; }
        public List<string> DeviceOutput { get; set; } = new List<string>();
    }

    public class NotificationItemsManager
    {
        public List<NotificationItem> NotificationList { get; set; } = new List<NotificationItem>();
    }
}
