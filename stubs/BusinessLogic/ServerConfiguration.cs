// Part of the repository stand-in: the server's configuration, read from ServerConfiguration.xml.
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    internal class ServerConfiguration
    {
        private readonly XElement m_Root;
        private readonly string m_Server;

        public ServerConfiguration(string server)
        {
            m_Server = server;
            m_Root = XElement.Load(Path.Combine(Path.GetDirectoryName(typeof(ServerConfiguration).Assembly.Location), "ServerConfiguration.xml"));
        }

        public XElement Root { get { return m_Root; } }

        public bool IsUtf8Enabled
        {
            get
            {
                XElement server = m_Root.Elements("Server").FirstOrDefault(s => (string)s.Attribute("Name") == m_Server);
                return (bool?)server?.Attribute("Utf8") ?? true;
            }
        }
    }
}
