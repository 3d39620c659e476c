using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Garveno.Linguistics.LTB.Launcher
{
    /// <summary>
    /// Settings of the launcher, kept as key and value pairs in LauncherConfiguration.xml
    /// </summary>
    public class LauncherConfiguration
    {
        private const string FileName = "LauncherConfiguration.xml";

        private static LauncherConfiguration _instance;

        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        /// <summary>
        /// The shared configuration, loaded on first use from the program's own folder
        /// </summary>
        public static LauncherConfiguration Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LauncherConfiguration(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName));
                return _instance;
            }
        }

        private LauncherConfiguration(string path)
        {
            if (!File.Exists(path))
                return;

            XmlDocument document = new XmlDocument();
            document.Load(path);
            foreach (XmlElement setting in document.DocumentElement.GetElementsByTagName("Setting"))
                _values[setting.GetAttribute("Key")] = setting.GetAttribute("Value");
        }

        /// <summary>
        /// Gets the value stored under a key, null when there is none
        /// </summary>
        public string GetValue(string key)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : null;
        }

        public void SetValue(string key, string value)
        {
            _values[key] = value;
        }

        /// <summary>
        /// Writes the configuration to the given file
        /// </summary>
        public void Save(string path)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("LauncherConfiguration");
            document.AppendChild(root);
            foreach (KeyValuePair<string, string> pair in _values)
            {
                XmlElement setting = document.CreateElement("Setting");
                setting.SetAttribute("Key", pair.Key);
                setting.SetAttribute("Value", pair.Value);
                root.AppendChild(setting);
            }
            document.Save(path);
        }
    }
}
