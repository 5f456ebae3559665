// The repository stand-in's store: one folder per server under the data folder, holding the items,
// revisions and datasets (zips of a project or library folder) in store.xml and datasets/.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    /// <summary>
    /// store.xml holds &lt;Item ItemId Name ItemName Type Kind Owner Description Folder LastModified&gt;
    /// with &lt;Project Key Name/&gt;, item-level &lt;Property Name&gt;value&lt;/Property&gt; and
    /// &lt;Revision RevisionId Status CheckedOutBy CheckOutVersion Owner LastModified Comment&gt;;
    /// a revision holds revision-level properties, &lt;Dataset VersionId File Owner LastModified/&gt;
    /// (File relative to the store folder) and &lt;Link ItemId RevisionId/&gt; to library revisions.
    /// Assigned but unused item IDs are kept as &lt;Assigned ItemId Type/&gt;.
    /// </summary>
    internal class RepositoryStore
    {
        private const string DatasetFolderName = "datasets";
        private readonly string m_File;

        public RepositoryStore(string folder, string user)
        {
            Folder = folder;
            User = user;
            Directory.CreateDirectory(Path.Combine(folder, DatasetFolderName));
            m_File = Path.Combine(folder, "store.xml");
            Reload();
            Configuration = new ServerConfiguration(Path.GetFileName(folder));
        }

        public string Folder { get; private set; }
        public string User { get; private set; }
        public XElement Root { get; private set; }
        public ServerConfiguration Configuration { get; private set; }

        /// <summary>The time stamp written into the store.</summary>
        public static string Now
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
        }

        /// <summary>Reads store.xml again, so changes of other sessions are seen.</summary>
        public void Reload()
        {
            Root = File.Exists(m_File) ? XElement.Load(m_File) : new XElement("Store");
        }

        public void Save() { Root.Save(m_File); }

        /// <summary>The item of the ID, or null; IDs are compared ignoring case.</summary>
        public XElement FindItem(string itemId)
        {
            return Root.Elements("Item").FirstOrDefault(i => SameId((string)i.Attribute("ItemId"), itemId));
        }

        /// <summary>The revision of the item, or null.</summary>
        public static XElement FindRevision(XElement item, string revisionId)
        {
            return item?.Elements("Revision").FirstOrDefault(r => SameId((string)r.Attribute("RevisionId"), revisionId));
        }

        /// <summary>The item of the ID; a missing one fails with a message.</summary>
        public XElement GetItem(string itemId)
        {
            XElement item = FindItem(itemId);
            if (item == null)
            {
                throw new AdapterException("The item " + itemId + " does not exist in the repository.");
            }
            return item;
        }

        /// <summary>The revision the object names; a missing one fails with a message.</summary>
        public XElement GetRevision(ITcGatewayObject tcGatewayObject)
        {
            if (tcGatewayObject == null || string.IsNullOrEmpty(tcGatewayObject.ItemId))
            {
                throw new AdapterException("The object is not linked to a repository item.");
            }
            XElement revision = FindRevision(GetItem(tcGatewayObject.ItemId), tcGatewayObject.RevisionId);
            if (revision == null)
            {
                throw new AdapterException("The revision " + tcGatewayObject.ItemId + "/" + tcGatewayObject.RevisionId + " does not exist in the repository.");
            }
            return revision;
        }

        /// <summary>The dataset version with the highest ID of the revision, or null.</summary>
        public static XElement GetLatestDataset(XElement revision)
        {
            return revision.Elements("Dataset").OrderBy(d => (int)d.Attribute("VersionId")).LastOrDefault();
        }

        /// <summary>The full path of a dataset's zip file.</summary>
        public string GetDatasetPath(XElement dataset)
        {
            return Path.Combine(Folder, (string)dataset.Attribute("File"));
        }

        /// <summary>
        /// Adds a new dataset version to the revision: a zip of the folder's content, so that
        /// unzipping it into &lt;revision folder&gt;\&lt;Name&gt; gives the object back. Returns the new
        /// version ID.
        /// </summary>
        public string AddDataset(XElement revision, string objectFolder)
        {
            if (!Directory.Exists(objectFolder))
            {
                throw new AdapterException("The folder " + objectFolder + " of the object does not exist.");
            }
            XElement latest = GetLatestDataset(revision);
            int versionId = latest == null ? 1 : (int)latest.Attribute("VersionId") + 1;
            XElement item = revision.Parent;
            string relativePath = Path.Combine(DatasetFolderName, (string)item.Attribute("ItemId"), (string)revision.Attribute("RevisionId"), versionId + ".zip");
            string zipPath = Path.Combine(Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }
            ZipFile.CreateFromDirectory(objectFolder, zipPath, CompressionLevel.Fastest, false);
            revision.Add(new XElement("Dataset", new XAttribute("VersionId", versionId), new XAttribute("File", relativePath),
                new XAttribute("Owner", User), new XAttribute("LastModified", Now)));
            revision.SetAttributeValue("LastModified", Now);
            item.SetAttributeValue("LastModified", Now);
            return versionId.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Removes a dataset version and its zip file.</summary>
        public void RemoveDataset(XElement dataset)
        {
            string zipPath = GetDatasetPath(dataset);
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }
            dataset.Remove();
        }

        /// <summary>True if the two repository IDs are the same, ignoring case.</summary>
        public static bool SameId(string first, string second)
        {
            return string.Equals(first ?? string.Empty, second ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }
    }
}
