/*
 * Stand-in for the notification service library (not the real one): the service's files in its
 * data folder. Load reads one product's events ({name}.AppEvents.XML), the notifications that wire
 * them to action tags ({name}.Notifications.XML; none yet is an empty list) and the device
 * definitions; on failure it returns false and ErrorInConfigFile names the file and the reason.
 * Save writes the notifications file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GenericDeviceLibrary;

namespace NotificationServiceLibrary
{
    public class NotificationService
    {
        private readonly string _path;

        public NotificationService(string i_Path)
        {
            _path = i_Path;
            DeviceActionBaseFileName = "DEFAULT";
            NotifyApp = new NotificationApplication();
            NotificationItemsMgr = new NotificationItemsManager();
            DeviceCollection = new GenericDeviceCollection();
            NotificationConfig = new NotificationConfiguration(Path.Combine(i_Path, "NotificationService.Config.XML"));
        }

        public string DeviceDirectory => "DeviceAndAction";
        public string AppEventDirectory => "AppEvents";
        public string NotificationDirectory => "Notifications";

        public string DeviceActionBaseFileName { get; set; }
        public string DeviceActionFullFileName => $@"{_path}\{DeviceDirectory}\{DeviceActionBaseFileName}.DeviceActions.XML";
        public string AppEventBaseFileName { get; set; }
        public string NotificationBaseFileName { get; set; }

        public NotificationApplication NotifyApp { get; private set; }
        public NotificationItemsManager NotificationItemsMgr { get; private set; }
        public GenericDeviceCollection DeviceCollection { get; private set; }
        public NotificationConfiguration NotificationConfig { get; private set; }
        public string ErrorInConfigFile { get; private set; }

        private string AppEventFile => Path.Combine(_path, AppEventDirectory, AppEventBaseFileName + ".AppEvents.XML");
        private string NotificationFile => Path.Combine(_path, NotificationDirectory, NotificationBaseFileName + ".Notifications.XML");

        public bool Load()
        {
            string file = AppEventFile;
            try
            {
                XElement app = XDocument.Load(file).Root;
                var id = (Guid)app.Attribute("ID");
                NotifyApp = new NotificationApplication
                {
                    AppName = (string)app.Attribute("AppName"),
                    ID = id,
                    Version = (string)app.Attribute("Version"),
                    Events = app.Elements("Event").Select(i_E => new NotificationAppEvent
                    {
                        ID = (Guid)i_E.Attribute("ID"),
                        Name = (string)i_E.Attribute("Name"),
                        Description = (string)i_E.Attribute("Description"),
                        Category = (string)i_E.Attribute("Category"),
                        AdvancedEvent = (bool?)i_E.Attribute("AdvancedEvent") ?? false,
                        ParentApp = id
                    }).ToList()
                };

                file = NotificationFile;
                NotificationItemsMgr.NotificationList = !File.Exists(file)
                    ? new List<NotificationItem>()
                    : XDocument.Load(file).Root.Elements("Notification").Select(i_N =>
                    {
                        var eventId = (Guid)i_N.Attribute("EventID");
                        return new NotificationItem
                        {
                            Event = NotifyApp.Events.FirstOrDefault(i_E => i_E.ID == eventId) ??
                                    new NotificationAppEvent { ID = eventId, ParentApp = (Guid)i_N.Attribute("ParentApp") },
                            DeviceOutput = i_N.Elements("DeviceOutput").Select(i_O => i_O.Value).ToList()
                        };
                    }).ToList();

                file = DeviceActionFullFileName;
                DeviceCollection = new GenericDeviceCollection();
                DeviceCollection.Load(file);
            }
            catch (Exception ex)
            {
                ErrorInConfigFile = $"{file}: {ex.Message}";
                return false;
            }

            ErrorInConfigFile = null;
            return true;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(NotificationFile));
            new XDocument(new XElement("Notifications", NotificationItemsMgr.NotificationList.Select(i_Item =>
                new XElement("Notification",
                    new XAttribute("EventID", i_Item.Event.ID),
                    new XAttribute("ParentApp", i_Item.Event.ParentApp),
                    i_Item.DeviceOutput.Select(i_Tag => new XElement("DeviceOutput", i_Tag))))))
                .Save(NotificationFile);
        }
    }

    /// <summary>
    /// The service's own settings file; each value is read from and written straight to it.
    /// </summary>
    public class NotificationConfiguration
    {
        private readonly string _file;

        public NotificationConfiguration(string i_File)
        {
            _file = i_File;
        }

        public bool OutputsEnabled
        {
            get { return !File.Exists(_file) || ((bool?)XDocument.Load(_file).Root.Attribute("OutputsEnabled") ?? true); }
            set { new XDocument(new XElement("NotificationConfig", new XAttribute("OutputsEnabled", value))).Save(_file); }
        }
    }
}
