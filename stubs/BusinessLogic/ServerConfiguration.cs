// Part of the repository stand-in: the server's configuration, read from ServerConfiguration.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    /// <summary>
    /// The server's item types, their additional properties, the folder tree and the user's
    /// projects.
    /// </summary>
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

        /// <summary>"Project" or "Library": the kind of a versioned object as the store writes it.</summary>
        public static string KindName(VersionedObjectType type)
        {
            return type == VersionedObjectType.Project ? "Project" : "Library";
        }

        /// <summary>The item types of the kind, type key → display name, in the file's order.</summary>
        public Dictionary<string, string> GetTypes(VersionedObjectType type)
        {
            var types = new Dictionary<string, string>();
            foreach (XElement itemType in m_Root.Elements("ItemType").Where(t => (string)t.Attribute("Kind") == KindName(type)))
            {
                types[(string)itemType.Attribute("Key")] = (string)itemType.Attribute("Name");
            }
            return types;
        }

        /// <summary>The type the plug-in defaults to for the kind: T4TiaProject or T4TiaLibrary.</summary>
        public static string DefaultType(VersionedObjectType type)
        {
            return type == VersionedObjectType.Project ? "T4TiaProject" : "T4TiaLibrary";
        }

        /// <summary>The item type element of the key; an unknown key fails.</summary>
        public XElement GetItemType(string typeKey)
        {
            XElement itemType = m_Root.Elements("ItemType").FirstOrDefault(t => (string)t.Attribute("Key") == typeKey);
            if (itemType == null)
            {
                throw new AdapterException("The item type \"" + typeKey + "\" is not known to the repository.");
            }
            return itemType;
        }

        public string GetTypeDisplayName(string typeKey)
        {
            XElement itemType = m_Root.Elements("ItemType").FirstOrDefault(t => (string)t.Attribute("Key") == typeKey);
            return itemType == null ? typeKey : (string)itemType.Attribute("Name");
        }

        /// <summary>
        /// New additional-property groups of the type, without values, for the mapping levels the
        /// filter accepts; each group is named after the type key.
        /// </summary>
        public List<ITcAdditionalProperties> CreateProperties(string typeKey, Func<TcPropertyMappingLevel, bool> levelFilter)
        {
            var groups = new List<ITcAdditionalProperties>();
            foreach (XElement groupElement in GetItemType(typeKey).Elements("Properties"))
            {
                var level = (TcPropertyMappingLevel)Enum.Parse(typeof(TcPropertyMappingLevel), (string)groupElement.Attribute("Level"));
                if (!levelFilter(level))
                {
                    continue;
                }
                var group = new TcAdditionalProperties { Name = typeKey, DisplayName = (string)groupElement.Attribute("Name"), PropertyMappingLevel = level };
                foreach (XElement propertyElement in groupElement.Elements("Property"))
                {
                    group.MappedPropertiesList.Add(CreateProperty(propertyElement));
                }
                groups.Add(group);
            }
            return groups;
        }

        /// <summary>The list of values of a property of the type; null when it has none.</summary>
        public TcPropertyListOfValues GetListOfValues(string typeKey, string propertyName)
        {
            XElement propertyElement = GetItemType(typeKey).Elements("Properties").Elements("Property")
                .FirstOrDefault(p => (string)p.Attribute("Name") == propertyName);
            if (propertyElement == null)
            {
                throw new AdapterException("The property \"" + propertyName + "\" is not defined for the item type \"" + typeKey + "\".");
            }
            return CreateListOfValues(propertyElement);
        }

        /// <summary>Reads a value written in the invariant culture as the object of the data type; null for null or empty.</summary>
        public static object ParseValue(string text, TcMappedAttributeType type)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            CultureInfo invariant = CultureInfo.InvariantCulture;
            switch (type)
            {
                case TcMappedAttributeType.CHAR:
                    return text[0];
                case TcMappedAttributeType.DATE:
                    return DateTime.Parse(text, invariant);
                case TcMappedAttributeType.DOUBLE:
                    return double.Parse(text, invariant);
                case TcMappedAttributeType.FLOAT:
                    return float.Parse(text, invariant);
                case TcMappedAttributeType.INTEGER:
                    return int.Parse(text, invariant);
                case TcMappedAttributeType.LOGICAL:
                    return bool.Parse(text);
                case TcMappedAttributeType.SHORT:
                    return short.Parse(text, invariant);
                default:
                    return text;
            }
        }

        /// <summary>The root folder with its subfolders (whose own subfolders are not loaded).</summary>
        public TeamcenterFolder GetRootFolder()
        {
            return CreateFolder(m_Root.Element("Folder"));
        }

        /// <summary>The folder of the ID with its subfolders; an unknown ID fails.</summary>
        public TeamcenterFolder GetFolder(string folderUniqueId)
        {
            XElement folder = m_Root.Descendants("Folder").FirstOrDefault(f => (string)f.Attribute("Id") == folderUniqueId);
            if (folder == null)
            {
                throw new AdapterException("The folder with the ID \"" + folderUniqueId + "\" does not exist in the repository.");
            }
            return CreateFolder(folder);
        }

        /// <summary>The ID of the root folder, where items are placed.</summary>
        public string RootFolderId
        {
            get { return (string)m_Root.Element("Folder")?.Attribute("Id"); }
        }

        /// <summary>The user's projects, key → name.</summary>
        public Dictionary<string, string> GetUserProjects()
        {
            return m_Root.Elements("UserProject").ToDictionary(p => (string)p.Attribute("Key"), p => (string)p.Attribute("Name"));
        }

        private static TeamcenterFolder CreateFolder(XElement folder)
        {
            return new TeamcenterFolder
            {
                FolderName = (string)folder.Attribute("Name"),
                FolderUniqueId = (string)folder.Attribute("Id"),
                Children = folder.Elements("Folder")
                    .Select(f => (ITeamcenterFolder)new TeamcenterFolder { FolderName = (string)f.Attribute("Name"), FolderUniqueId = (string)f.Attribute("Id") })
                    .ToList()
            };
        }

        private static TcProperty CreateProperty(XElement propertyElement)
        {
            var type = (TcMappedAttributeType)Enum.Parse(typeof(TcMappedAttributeType), (string)propertyElement.Attribute("Type"));
            return new TcProperty
            {
                Name = (string)propertyElement.Attribute("Name"),
                DisplayName = (string)propertyElement.Attribute("DisplayName"),
                PropertyType = type,
                IsRequired = (bool?)propertyElement.Attribute("Required") ?? false,
                IsReadOnly = (bool?)propertyElement.Attribute("ReadOnly") ?? false,
                LowerBound = ParseValue((string)propertyElement.Attribute("Lower"), type),
                UpperBound = ParseValue((string)propertyElement.Attribute("Upper"), type),
                MaxFieldLength = (int?)propertyElement.Attribute("MaxLength") ?? 0,
                LovAttributeValue = CreateListOfValues(propertyElement)
            };
        }

        private static TcPropertyListOfValues CreateListOfValues(XElement propertyElement)
        {
            XElement values = propertyElement.Element("Values");
            if (values == null)
            {
                return null;
            }
            var type = (TcMappedAttributeType)Enum.Parse(typeof(TcMappedAttributeType), (string)propertyElement.Attribute("Type"));
            var listOfValues = new TcPropertyListOfValues
            {
                LOVUsage = (ListofValuesUsage)Enum.Parse(typeof(ListofValuesUsage), (string)values.Attribute("Usage")),
                LowerLimit = ParseValue((string)values.Attribute("Lower"), type),
                UpperLimit = ParseValue((string)values.Attribute("Upper"), type)
            };
            foreach (XElement value in values.Elements("Value"))
            {
                listOfValues.ListOfValues.Add(ParseValue(value.Value, type));
                listOfValues.ListOfDisplayValues.Add((string)value.Attribute("Display") ?? value.Value);
                listOfValues.ListOfDescriptions.Add((string)value.Attribute("Description") ?? string.Empty);
            }
            return listOfValues;
        }
    }
}
