namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// Reads and writes the version info file (VersionInfo.xml) kept in the revision folder of a
    /// cached project or library: its elements "IsModified" and "DatasetVersionId".
    /// </summary>
    public interface IVersionInfoManager
    {
        /// <summary>The text of the element, or null when the file or the element is missing.</summary>
        string ReadFromElement(string xmlPath, string elementName);

        /// <summary>
        /// Sets the text of the element in an existing file, adding the element if needed; a
        /// missing file is left missing.
        /// </summary>
        void WriteToElement(string xmlPath, string elementName, string value);

        /// <summary>Writes a new version info file into the folder, replacing an old one.</summary>
        void Create(string folderPath, string datasetVersionId, string isModified);
    }
}
