// Part of the repository stand-in: item types, properties, folders, projects; creating items, revisions, versions, links.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    public partial class TcGatewayBusinessLogicDlc
    {
        /// <summary>The revision ID of a new item.</summary>
        private const string FirstRevisionId = "A";

        #region Types, properties, folders and projects

        /// <summary>{Type: VersionedObjectType} → Dictionary type key → display name of the kind's item types.</summary>
        private object GetTypeAndSubTypes(ICommand command)
        {
            object type = Argument(command, "Type");
            return Store.Configuration.GetTypes(type is VersionedObjectType ? (VersionedObjectType)type : VersionedObjectType.Project);
        }

        /// <summary>{TeamcenterType, CustomPropertyPropertyName} → the property's list of values.</summary>
        private object FetchLovData(ICommand command)
        {
            string propertyName = Argument(command, "CustomPropertyPropertyName") as string;
            return Store.Configuration.GetListOfValues(TeamcenterType(command), propertyName) ?? new TcPropertyListOfValues();
        }

        /// <summary>No CurrentFolder → the root folder; CurrentFolder → that folder; each with its subfolders.</summary>
        private object GetFolderHierarchy(ICommand command)
        {
            var currentFolder = Argument(command, "CurrentFolder") as ITeamcenterFolder;
            return currentFolder == null ? Store.Configuration.GetRootFolder() : Store.Configuration.GetFolder(currentFolder.FolderUniqueId);
        }

        #endregion

        #region Items

        /// <summary>{TeamcenterType, Type (optional)} → Dictionary {ItemId: the next free item ID, reserved for the type; RevisionId: "A"}.</summary>
        private object AssignItemAndRevision(ICommand command)
        {
            object type = Argument(command, "Type");
            string typeKey = Argument(command, "TeamcenterType") as string;
            if (string.IsNullOrEmpty(typeKey))
            {
                typeKey = ServerConfiguration.DefaultType(type is VersionedObjectType ? (VersionedObjectType)type : VersionedObjectType.Project);
            }
            Store.Configuration.GetItemType(typeKey);
            int number = (int?)Store.Root.Attribute("LastItemId") ?? 0;
            string itemId;
            do
            {
                number++;
                itemId = number.ToString("D6", CultureInfo.InvariantCulture);
            }
            while (Store.FindItem(itemId) != null);
            Store.Root.SetAttributeValue("LastItemId", number);
            Store.Root.Add(new XElement("Assigned", new XAttribute("ItemId", itemId), new XAttribute("Type", typeKey)));
            Store.Save();
            return new Dictionary<string, string> { { "ItemId", itemId }, { "RevisionId", FirstRevisionId } };
        }

        /// <summary>{ItemId, RevisionId, SourceObjectPath, TcCacheCompletePath}: refuses an existing item and an existing revision folder in the cache.</summary>
        private object PreCreateItemCheck(ICommand command)
        {
            string itemId = Argument(command, "ItemId") as string;
            if (string.IsNullOrWhiteSpace(itemId))
            {
                throw new AdapterException("The item ID is empty.");
            }
            if (Store.FindItem(itemId) != null)
            {
                throw new AdapterException("An item with the ID " + itemId + " already exists in the repository. Choose another item ID or let it be assigned.");
            }
            string starterFile = Argument(command, "TcCacheCompletePath") as string;
            string revisionFolder = string.IsNullOrEmpty(starterFile) ? null : Path.GetDirectoryName(Path.GetDirectoryName(starterFile));
            if (revisionFolder != null && Directory.Exists(revisionFolder))
            {
                throw new TcGatewayRecoverableException("SaveAsFailure", new MessageCellParameters(null, revisionFolder));
            }
            return true;
        }

        /// <summary>Objects [core object], {VersionInformation}: writes its ItemId and UniqueRevisionId, when set, as the expando attributes ItemId and RevisionId; saves nothing.</summary>
        private object SetExpando(ICommand command)
        {
            ICoreObject coreObject = CoreObjectOf(command, "CoreObject");
            var versionInformation = Argument(command, "VersionInformation") as IVersionInformation;
            if (coreObject == null || versionInformation == null)
            {
                throw new AdapterException("The command " + command.CommandID + " needs the project or library and its version information.");
            }
            if (versionInformation.ItemId != null)
            {
                coreObject.SetExpandoAttribute("ItemId", versionInformation.ItemId);
            }
            if (versionInformation.UniqueRevisionId != null)
            {
                coreObject.SetExpandoAttribute("RevisionId", versionInformation.UniqueRevisionId);
            }
            return true;
        }

        /// <summary>
        /// Objects [core object], {TcGatewayObject with AdditionalProperties, FolderId, Project}: creates
        /// the item in the folder (the root when none) with the chosen projects, its first revision
        /// and its first dataset version, a zip of the object's folder →
        /// IVersionInformation (ItemId, UniqueRevisionId, DatasetVersionId, TeamcenterType).
        /// </summary>
        private object CreateItem(ICommand command)
        {
            ITcGatewayObject tcGatewayObject = GatewayObject(command);
            string objectFolder = ObjectFolderOf(command, "CoreObject");
            string itemId = tcGatewayObject.ItemId;
            if (string.IsNullOrWhiteSpace(itemId))
            {
                throw new AdapterException("The item ID is empty.");
            }
            if (Store.FindItem(itemId) != null)
            {
                throw new AdapterException("An item with the ID " + itemId + " already exists in the repository.");
            }
            string revisionId = string.IsNullOrEmpty(tcGatewayObject.RevisionId) ? FirstRevisionId : tcGatewayObject.RevisionId;
            string typeKey = GetCreatedItemType(tcGatewayObject);
            List<ITcAdditionalProperties> additionalProperties = tcGatewayObject.AdditionalProperties ?? new List<ITcAdditionalProperties>();
            EnsureRequiredPropertiesValued(additionalProperties);

            string folderId = string.IsNullOrEmpty(tcGatewayObject.FolderId) ? Store.Configuration.RootFolderId : Store.Configuration.GetFolder(tcGatewayObject.FolderId).FolderUniqueId;
            string name = tcGatewayObject.Name ?? Path.GetFileName(objectFolder);
            var item = new XElement("Item",
                new XAttribute("ItemId", itemId),
                new XAttribute("Name", name),
                new XAttribute("ItemName", string.IsNullOrEmpty(tcGatewayObject.ItemName) ? name : tcGatewayObject.ItemName),
                new XAttribute("Type", typeKey),
                new XAttribute("Kind", ServerConfiguration.KindName(tcGatewayObject.Type)),
                new XAttribute("Owner", Store.User),
                new XAttribute("Description", tcGatewayObject.Comment ?? string.Empty),
                new XAttribute("Folder", folderId ?? string.Empty),
                new XAttribute("LastModified", RepositoryStore.Now),
                (tcGatewayObject.Project ?? new Dictionary<string, string>()).Select(p => new XElement("Project", new XAttribute("Key", p.Key), new XAttribute("Name", p.Value))));
            WriteProperties(item, additionalProperties, false);
            XElement revision = NewRevision(revisionId, tcGatewayObject.Comment);
            WriteProperties(revision, additionalProperties, true);
            item.Add(revision);
            string datasetVersionId = Store.AddDataset(revision, objectFolder);
            Store.Root.Elements("Assigned").Where(a => RepositoryStore.SameId((string)a.Attribute("ItemId"), itemId)).Remove();
            Store.Root.Add(item);
            Store.Save();
            return CreateVersionInformation(revision, datasetVersionId);
        }

        /// <summary>
        /// The type of a new item: the type its additional properties belong to, else the type its
        /// ID was assigned for, else the kind's default. The plug-in passes no type to CreateItem.
        /// </summary>
        private string GetCreatedItemType(ITcGatewayObject tcGatewayObject)
        {
            Dictionary<string, string> types = Store.Configuration.GetTypes(tcGatewayObject.Type);
            string typeKey = tcGatewayObject.AdditionalProperties?.Select(p => p.Name).FirstOrDefault(types.ContainsKey);
            if (typeKey == null)
            {
                typeKey = (string)Store.Root.Elements("Assigned").FirstOrDefault(a => RepositoryStore.SameId((string)a.Attribute("ItemId"), tcGatewayObject.ItemId))?.Attribute("Type");
            }
            return typeKey != null && types.ContainsKey(typeKey) ? typeKey : ServerConfiguration.DefaultType(tcGatewayObject.Type);
        }

        #endregion

        #region Revisions

        /// <summary>
        /// Objects [core object], {TcGatewayObject} → IVersionInformation whose UniqueRevisionId is
        /// the next revision ID after the item's highest one, "A" for an item not yet created.
        /// </summary>
        private object GetNextRevisionId(ICommand command)
        {
            ITcGatewayObject tcGatewayObject = GatewayObject(command);
            XElement item = string.IsNullOrEmpty(tcGatewayObject.ItemId) ? null : Store.FindItem(tcGatewayObject.ItemId);
            List<string> revisionIds = item == null ? new List<string>() : item.Elements("Revision").Select(r => (string)r.Attribute("RevisionId")).ToList();
            return new VersionInformation
            {
                ItemId = tcGatewayObject.ItemId,
                UniqueRevisionId = NextRevisionId(revisionIds),
                TeamcenterType = (string)item?.Attribute("Type")
            };
        }

        /// <summary>
        /// Objects [core object], {TcGatewayObject} → IVersionInformation of the revision: its latest
        /// DatasetVersionId, TeamcenterType (type key), TeamcenterRevisionType (revision type name) and Comments.
        /// </summary>
        private object GetRevisionInformation(ICommand command)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            return CreateVersionInformation(revision, DatasetVersionId(RepositoryStore.GetLatestDataset(revision)));
        }

        /// <summary>{ItemId, RevisionId, SourceObjectPath}: refuses a revision ID the item already has.</summary>
        private object PreCreateRevisionCheck(ICommand command)
        {
            string itemId = Argument(command, "ItemId") as string;
            string revisionId = Argument(command, "RevisionId") as string;
            XElement item = Store.GetItem(itemId);
            if (string.IsNullOrWhiteSpace(revisionId))
            {
                throw new AdapterException("The revision ID is empty.");
            }
            if (RepositoryStore.FindRevision(item, revisionId) != null)
            {
                throw new AdapterException("The item " + itemId + " already has a revision " + revisionId + ". Choose another revision ID or let it be assigned.");
            }
            return true;
        }

        /// <summary>
        /// Objects [core object of the new revision], {TcGatewayObject: ItemId, RevisionId (the
        /// revised one), NewRevisionId, Comment, AdditionalProperties}: creates the revision with
        /// the revised one's values and links, the given values, and its first dataset version →
        /// IVersionInformation.
        /// </summary>
        private object CreateRevision(ICommand command)
        {
            ITcGatewayObject tcGatewayObject = GatewayObject(command);
            string objectFolder = ObjectFolderOf(command, "CoreObject");
            XElement item = Store.GetItem(tcGatewayObject.ItemId);
            XElement revisedRevision = RepositoryStore.FindRevision(item, tcGatewayObject.RevisionId) ?? item.Elements("Revision").LastOrDefault();
            string revisionId = tcGatewayObject.NewRevisionId;
            if (string.IsNullOrWhiteSpace(revisionId))
            {
                revisionId = NextRevisionId(item.Elements("Revision").Select(r => (string)r.Attribute("RevisionId")));
            }
            if (RepositoryStore.FindRevision(item, revisionId) != null)
            {
                throw new AdapterException("The item " + tcGatewayObject.ItemId + " already has a revision " + revisionId + ".");
            }
            List<ITcAdditionalProperties> additionalProperties = tcGatewayObject.AdditionalProperties ?? new List<ITcAdditionalProperties>();
            EnsureRequiredPropertiesValued(additionalProperties);

            XElement revision = NewRevision(revisionId, tcGatewayObject.Comment);
            if (revisedRevision != null)
            {
                revision.Add(revisedRevision.Elements("Property").Select(p => new XElement(p)));
                revision.Add(revisedRevision.Elements("Link").Select(l => new XElement(l)));
            }
            WriteProperties(revision, additionalProperties, true);
            item.Add(revision);
            string datasetVersionId = Store.AddDataset(revision, objectFolder);
            Store.Save();
            return CreateVersionInformation(revision, datasetVersionId);
        }

        /// <summary>
        /// The next revision ID after the highest one (by length, then alphabetically): letters
        /// count on like A, B, … Z, AA, digits like 01, 02; "A" when there is none.
        /// </summary>
        internal static string NextRevisionId(IEnumerable<string> revisionIds)
        {
            List<string> existing = revisionIds.Where(r => !string.IsNullOrEmpty(r)).ToList();
            if (existing.Count == 0)
            {
                return FirstRevisionId;
            }
            string next = existing.OrderBy(r => r.Length).ThenBy(r => r, StringComparer.OrdinalIgnoreCase).Last();
            do
            {
                next = IncrementRevisionId(next);
            }
            while (existing.Any(r => RepositoryStore.SameId(r, next)));
            return next;
        }

        /// <summary>Counts the ID on like an odometer over its letters and digits; other characters stay.</summary>
        private static string IncrementRevisionId(string revisionId)
        {
            char[] characters = revisionId.ToCharArray();
            for (int i = characters.Length - 1; i >= 0; i--)
            {
                char c = characters[i];
                if (c == 'Z' || c == 'z' || c == '9')
                {
                    characters[i] = c == '9' ? '0' : (char)(c - 25);
                }
                else if (char.IsLetterOrDigit(c) && c < 128)
                {
                    characters[i] = (char)(c + 1);
                    return new string(characters);
                }
            }
            // Every letter and digit wrapped: one more place in front, e.g. Z → AA, 99 → 100.
            int first = Array.FindIndex(characters, char.IsLetterOrDigit);
            if (first < 0)
            {
                return revisionId + FirstRevisionId;
            }
            char lead = char.IsDigit(characters[first]) ? '1' : char.IsLower(characters[first]) ? 'a' : 'A';
            return new string(characters).Insert(first, lead.ToString());
        }

        #endregion

        #region Dataset versions and links

        /// <summary>
        /// {TcGatewayObject, CoreObject}: Success (true) when the repository holds a newer dataset
        /// version than the local copy's DatasetVersionId, so saving would overwrite it; else
        /// Ignored (false).
        /// </summary>
        private object PreCreateVersionCheck(ICommand command)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            ICoreObject coreObject = CoreObjectOf(command, "CoreObject");
            string localVersionId = coreObject == null ? null : m_VersionInfoManager.ReadFromElement(m_CoreObjectUtil.GetVersionInfoXmlPath(coreObject), "DatasetVersionId");
            int local;
            bool isStale = int.TryParse(localVersionId, out local) && RepositoryStore.GetLatestDataset(revision) != null
                && (int)RepositoryStore.GetLatestDataset(revision).Attribute("VersionId") > local;
            return isStale ? (object)true : new CommandResult(CommandReturnCodes.Ignored) { ReturnValue = false };
        }

        /// <summary>
        /// Objects [core object], {TcGatewayObject}: a new dataset version of the revision, a zip of
        /// the object's folder; the user must hold the check-out → IVersionInformation.
        /// </summary>
        private object CreateVersion(ICommand command)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            string objectFolder = ObjectFolderOf(command, "CoreObject");
            if (!IsCheckedOutByUser(revision))
            {
                throw new AdapterException(DescribeRevision(revision) + " is not checked out by you, so no new version can be saved.");
            }
            string datasetVersionId = Store.AddDataset(revision, objectFolder);
            Store.Save();
            return CreateVersionInformation(revision, datasetVersionId);
        }

        /// <summary>
        /// {BrowsableObject, TcGatewayObject}: links the project revision, when the user holds its
        /// check-out, to the versioned global libraries open now (their ItemId and RevisionId) →
        /// List&lt;ITcGatewayObject&gt; of the linked library revisions.
        /// </summary>
        private object CreateUpdateProjectLibraryLink(ICommand command)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            if (IsCheckedOutByUser(revision) && HostProjects.Instance != null)
            {
                revision.Elements("Link").Remove();
                foreach (HostProject library in HostProjects.Instance.OpenObjects.Where(p => p.IsLibrary))
                {
                    string itemId = m_CoreObjectUtil.GetExpandoAttributeValue(library.Root, "ItemId");
                    string revisionId = m_CoreObjectUtil.GetExpandoAttributeValue(library.Root, "RevisionId");
                    if (!string.IsNullOrEmpty(itemId) && RepositoryStore.FindRevision(Store.FindItem(itemId), revisionId) != null
                        && !revision.Elements("Link").Any(l => RepositoryStore.SameId((string)l.Attribute("ItemId"), itemId)))
                    {
                        revision.Add(new XElement("Link", new XAttribute("ItemId", itemId), new XAttribute("RevisionId", revisionId)));
                    }
                }
                revision.SetAttributeValue("LastModified", RepositoryStore.Now);
                Store.Save();
            }
            return GetLinkedLibraries(revision);
        }

        #endregion

        #region Helpers

        private XElement NewRevision(string revisionId, string comment)
        {
            return new XElement("Revision",
                new XAttribute("RevisionId", revisionId),
                new XAttribute("Status", string.Empty),
                new XAttribute("Owner", Store.User),
                new XAttribute("LastModified", RepositoryStore.Now),
                new XAttribute("Comment", comment ?? string.Empty));
        }

        /// <summary>The revision's version information; TeamcenterRevisionType is the type's name with " Revision".</summary>
        private IVersionInformation CreateVersionInformation(XElement revision, string datasetVersionId)
        {
            XElement item = revision.Parent;
            string typeKey = (string)item.Attribute("Type");
            return new VersionInformation
            {
                ItemId = (string)item.Attribute("ItemId"),
                UniqueRevisionId = (string)revision.Attribute("RevisionId"),
                DatasetVersionId = datasetVersionId,
                TeamcenterType = typeKey,
                TeamcenterRevisionType = Store.Configuration.GetTypeDisplayName(typeKey) + " Revision",
                Comments = (string)revision.Attribute("Comment")
            };
        }

        /// <summary>Fails when a required property other than a logical one has no value.</summary>
        private static void EnsureRequiredPropertiesValued(IEnumerable<ITcAdditionalProperties> additionalProperties)
        {
            ITcProperty missing = additionalProperties.Where(g => g?.MappedPropertiesList != null).SelectMany(g => g.MappedPropertiesList)
                .FirstOrDefault(p => p.IsRequired && p.PropertyType != TcMappedAttributeType.LOGICAL && string.IsNullOrWhiteSpace(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            if (missing != null)
            {
                throw new AdapterException("The additional property " + missing.DisplayName + " needs a value.");
            }
        }

        /// <summary>
        /// Writes the values of the item-level (Root) or the revision-level groups as
        /// &lt;Property Name&gt;value&lt;/Property&gt;; a property without a value keeps the value it has
        /// (a new revision starts with the revised one's values).
        /// </summary>
        private static void WriteProperties(XElement owner, IEnumerable<ITcAdditionalProperties> additionalProperties, bool isRevisionLevel)
        {
            foreach (ITcAdditionalProperties group in additionalProperties.Where(g => g?.MappedPropertiesList != null && IsRevisionLevel(g.PropertyMappingLevel) == isRevisionLevel))
            {
                foreach (ITcProperty property in group.MappedPropertiesList)
                {
                    string text = property.Value is DateTime
                        ? ((DateTime)property.Value).ToString("o", CultureInfo.InvariantCulture)
                        : Convert.ToString(property.Value, CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(text))
                    {
                        owner.Elements("Property").Where(p => (string)p.Attribute("Name") == property.Name).Remove();
                        owner.Add(new XElement("Property", new XAttribute("Name", property.Name), text));
                    }
                }
            }
        }

        #endregion
    }
}
