using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Reads and writes the version info file (VersionInfo.xml) of a cached object.</summary>
    public class VersionInfoManager : IVersionInfoManager
    {
        /// <summary>File name of the version info file.</summary>
        internal const string VersionInfoFileName = "VersionInfo.xml";

        private const string RootElementName = "VersionInfo";

        public string ReadFromElement(string xmlPath, string elementName)
        {
            XDocument document = Load(xmlPath);
            XElement element = document?.Root?.Element(elementName);
            return element?.Value;
        }

        public void WriteToElement(string xmlPath, string elementName, string value)
        {
            XDocument document = Load(xmlPath);
            if (document?.Root == null)
            {
                return;
            }
            document.Root.SetElementValue(elementName, value ?? string.Empty);
            // Throws UnauthorizedAccessException or IOException when the file cannot be written.
            document.Save(xmlPath);
        }

        public void Create(string folderPath, string datasetVersionId, string isModified)
        {
            Directory.CreateDirectory(folderPath);
            var document = new XDocument(
                new XElement(RootElementName,
                    new XElement("IsModified", isModified ?? string.Empty),
                    new XElement("DatasetVersionId", datasetVersionId ?? string.Empty)));
            document.Save(Path.Combine(folderPath, VersionInfoFileName));
        }

        /// <summary>The file's content, or null when it is missing or not readable XML.</summary>
        private static XDocument Load(string xmlPath)
        {
            if (string.IsNullOrEmpty(xmlPath) || !File.Exists(xmlPath))
            {
                return null;
            }
            try
            {
                return XDocument.Load(xmlPath);
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
