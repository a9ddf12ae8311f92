/*
 * Stand-in for the generic device library (not the real one): a device with its outputs. Each kind
 * keeps its own settings as attributes of its element in the definitions file and sends an output
 * its own way; a failure to send throws.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GenericDeviceLibrary
{
    public abstract class GenericDevice
    {
        protected GenericDevice(GenericDeviceType i_DeviceType)
        {
            DeviceType = i_DeviceType;
            Active = true;
            Outputs = new List<GenericOutput>();
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public bool Active { get; set; }
        public GenericDeviceType DeviceType { get; private set; }
        public List<GenericOutput> Outputs { get; set; }

        internal abstract void WriteSettings(XElement i_Element);

        internal abstract void ReadSettings(XElement i_Element);

        /// <summary>
        /// The data folder is the one that holds the definitions' folder; sounds are looked for there.
        /// </summary>
        internal abstract void Send(GenericOutput i_Output, string i_DataFolder);

        internal static XAttribute Attribute(string i_Name, object i_Value)
        {
            return new XAttribute(i_Name, i_Value ?? string.Empty);
        }

        internal static T ReadEnum<T>(XElement i_Element, string i_Name)
        {
            return (T)Enum.Parse(typeof(T), (string)i_Element.Attribute(i_Name));
        }
    }
}
