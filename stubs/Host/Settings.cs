// Stand-in for the host application's settings service: values kept in one XML file under the
// data folder (not the real framework).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.CommonServices.SettingsService
{
    public interface ISettingsService
    {
        T GetValue<T>(string name);
        void SetValue(string name, object value);
    }

    public class SettingsServiceDlc : ISettingsService
    {
        private readonly string m_File;
        private readonly XElement m_Root;

        /// <summary>Reads the settings of the data folder; the default project folder lies under it.</summary>
        public SettingsServiceDlc(string dataFolder)
        {
            m_File = Path.Combine(dataFolder, "Settings.xml");
            m_Root = File.Exists(m_File) ? XElement.Load(m_File) : new XElement("Settings");
            string projects = Path.Combine(dataFolder, "Projects");
            Directory.CreateDirectory(projects);
            Set("_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY", projects);
        }

        public T GetValue<T>(string name)
        {
            XElement setting = Find(name);
            if (setting == null)
            {
                return default(T);
            }
            return (T)Convert.ChangeType(setting.Value, typeof(T), CultureInfo.InvariantCulture);
        }

        public void SetValue(string name, object value)
        {
            Set(name, value);
            m_Root.Save(m_File);
        }

        private void Set(string name, object value)
        {
            XElement setting = Find(name);
            if (setting == null)
            {
                setting = new XElement("Setting", new XAttribute("Name", name));
                m_Root.Add(setting);
            }
            setting.Value = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }

        private XElement Find(string name)
        {
            return m_Root.Elements("Setting").FirstOrDefault(e => (string)e.Attribute("Name") == name);
        }
    }
}
