// The repository stand-in's store: one folder per server under the data folder, holding the items,
// revisions and datasets (zips of a project or library folder) in store.xml and datasets/.
using System.IO;
using System.Xml.Linq;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    internal class RepositoryStore
    {
        private readonly string m_File;

        public RepositoryStore(string folder, string user)
        {
            Folder = folder;
            User = user;
            Directory.CreateDirectory(Path.Combine(folder, "datasets"));
            m_File = Path.Combine(folder, "store.xml");
            Root = File.Exists(m_File) ? XElement.Load(m_File) : new XElement("Store");
            Configuration = new ServerConfiguration(Path.GetFileName(folder));
        }

        public string Folder { get; private set; }
        public string User { get; private set; }
        public XElement Root { get; private set; }
        public ServerConfiguration Configuration { get; private set; }

        public void Save() { Root.Save(m_File); }
    }
}
