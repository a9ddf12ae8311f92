/*
 * Stand-in for the settings library (not the real one): values kept by name, loaded from and saved
 * to the provider's XML file. Get converts what is stored to the type asked for, numbers across
 * numeric types and enums by name, and gives the default for a key that is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using Cannoli.UniversalSettings.Interfaces;

namespace Cannoli.UniversalSettings
{
    public static class Settings
    {
        private static ISettingsProvider _provider;
        private static Dictionary<string, string> _values = new Dictionary<string, string>();

        public static void Intialize(ISettingsProvider i_Provider)
        {
            _provider = i_Provider;
        }

        public static void Load()
        {
            _values = _provider.Load();
        }

        public static void Save()
        {
            _provider.Save(_values);
        }

        public static T Get<T>(string i_Key, T i_DefaultValue)
        {
            if (!_values.TryGetValue(i_Key, out string stored))
            {
                return i_DefaultValue;
            }

            if (typeof(T).IsEnum)
            {
                return (T)Enum.Parse(typeof(T), stored);
            }

            object value = typeof(T) != typeof(string) &&
                           double.TryParse(stored, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)
                               ? number
                               : (object)stored;
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stores the property's current value under the property's name.
        /// </summary>
        public static void Set<T>(Expression<Func<T>> i_Property)
        {
            string name = ((MemberExpression)i_Property.Body).Member.Name;
            _values[name] = Convert.ToString(i_Property.Compile()(), CultureInfo.InvariantCulture);
        }
    }

    public enum Scope
    {
        Smart
    }

    /// <summary>
    /// A file in the user's local application data, in a folder named after the program unless a
    /// name is given.
    /// </summary>
    public class LocalRepository
    {
        public LocalRepository(string i_Name, Scope i_Scope)
        {
            string name = i_Name ?? Path.GetFileNameWithoutExtension((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
            FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name, "Settings.xml");
        }

        public string FileName { get; private set; }
    }

    public class XmlSettingsProvider : ISettingsProvider
    {
        public LocalRepository Repository { get; set; }

        public Dictionary<string, string> Load()
        {
            if (!File.Exists(Repository.FileName))
            {
                return new Dictionary<string, string>();
            }

            return XDocument.Load(Repository.FileName).Root.Elements("Setting")
                            .ToDictionary(i_E => (string)i_E.Attribute("Name"), i_E => (string)i_E.Attribute("Value"));
        }

        public void Save(Dictionary<string, string> i_Values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Repository.FileName));
            new XDocument(new XElement("Settings", i_Values.Select(i_V =>
                new XElement("Setting", new XAttribute("Name", i_V.Key), new XAttribute("Value", i_V.Value ?? string.Empty)))))
                .Save(Repository.FileName);
        }
    }
}
