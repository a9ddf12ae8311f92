/*
 * Stand-in for the generic device library (not the real one): the devices of one definitions file.
 * Load reads the XML file (a missing file is an empty collection; an unreadable one throws), Save
 * writes the same format, and OutputToDevice sends the output with a tag from an active device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GenericDeviceLibrary
{
    public class GenericDeviceCollection
    {
        private string _dataFolder;

        public List<GenericDevice> DeviceList { get; } = new List<GenericDevice>();

        public int DeviceCount => DeviceList.Count;

        public void Load(string i_FileName)
        {
            string file = LocalPath(i_FileName);
            _dataFolder = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(file)));
            DeviceList.Clear();

            if (!File.Exists(file))
            {
                return;
            }

            foreach (XElement element in XDocument.Load(file).Root.Elements("Device"))
            {
                GenericDevice device = Create(GenericDevice.ReadEnum<GenericDeviceType>(element, "DeviceType"));
                device.Name = (string)element.Attribute("Name");
                device.Description = (string)element.Attribute("Description");
                device.Active = (bool)element.Attribute("Active");
                device.ReadSettings(element);
                device.Outputs.AddRange(element.Elements("Output").Select(i_O => new GenericOutput
                {
                    TagName = (string)i_O.Attribute("TagName"),
                    Output = (string)i_O.Attribute("Output"),
                    Description = (string)i_O.Attribute("Description"),
                    Continuous = (bool)i_O.Attribute("Continuous")
                }));
                DeviceList.Add(device);
            }
        }

        public void Save(string i_FileName)
        {
            string file = LocalPath(i_FileName);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));

            new XDocument(new XElement("Devices", DeviceList.Select(i_Device =>
            {
                var element = new XElement("Device",
                    GenericDevice.Attribute("DeviceType", i_Device.DeviceType), GenericDevice.Attribute("Name", i_Device.Name),
                    GenericDevice.Attribute("Description", i_Device.Description), GenericDevice.Attribute("Active", i_Device.Active),
                    i_Device.Outputs.Select(i_O => new XElement("Output",
                        GenericDevice.Attribute("TagName", i_O.TagName), GenericDevice.Attribute("Output", i_O.Output),
                        GenericDevice.Attribute("Description", i_O.Description), GenericDevice.Attribute("Continuous", i_O.Continuous))));
                i_Device.WriteSettings(element);
                return element;
            }))).Save(file);
        }

        /// <summary>
        /// False for a tag that no active device has, and for a device that fails to send.
        /// </summary>
        public bool OutputToDevice(string i_TagName)
        {
            foreach (GenericDevice device in DeviceList.Where(i_D => i_D.Active))
            {
                GenericOutput output = device.Outputs.FirstOrDefault(i_O => i_O.TagName == i_TagName);
                if (output == null)
                {
                    continue;
                }

                try
                {
                    device.Send(output, _dataFolder);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return false;
        }

        private static GenericDevice Create(GenericDeviceType i_DeviceType)
        {
            switch (i_DeviceType)
            {
                case GenericDeviceType.RS232:
                    return new GenericDeviceRS232();
                case GenericDeviceType.Sound:
                    return new GenericDeviceSound();
                default:
                    return new GenericDeviceTCP();
            }
        }

        /// <summary>
        /// Callers write Windows paths; where the separator is another one, it is put in their place.
        /// </summary>
        private static string LocalPath(string i_FileName)
        {
            return i_FileName.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
