// Part of the repository stand-in: search, properties, linked libraries, fetching and unzipping datasets.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    public partial class TcGatewayBusinessLogicDlc
    {
        #region Search

        /// <summary>
        /// {SearchParams: ITcGatewaySearchParams} → List&lt;ITcGatewayObject&gt;, one per item of the
        /// kind and types asked whose item ID, item name, object name and (any) revision ID match;
        /// '*' is a wildcard, case is ignored, an empty text matches everything.
        /// </summary>
        private object GetSearchResult(ICommand command)
        {
            var searchParams = Argument(command, "SearchParams") as ITcGatewaySearchParams;
            if (searchParams == null)
            {
                throw new AdapterException("The command " + command.CommandID + " needs the argument SearchParams.");
            }
            string kind = ServerConfiguration.KindName(searchParams.Type);
            List<string> types = searchParams.TeamcenterTypes;
            return Store.Root.Elements("Item")
                .Where(i => (string)i.Attribute("Kind") == kind)
                .Where(i => types == null || types.Count == 0 || types.Contains((string)i.Attribute("Type")))
                .Where(i => Matches(searchParams.ItemId, (string)i.Attribute("ItemId")) && Matches(searchParams.ItemName, (string)i.Attribute("ItemName"))
                    && Matches(searchParams.TiaName, (string)i.Attribute("Name")))
                .Where(i => string.IsNullOrWhiteSpace(searchParams.RevisionId) || i.Elements("Revision").Any(r => Matches(searchParams.RevisionId, (string)r.Attribute("RevisionId"))))
                .OrderBy(i => (string)i.Attribute("ItemId"), StringComparer.OrdinalIgnoreCase)
                .Select(i => CreateGatewayObject(i, null))
                .ToList();
        }

        /// <summary>
        /// {TcGatewayObject (an item), RevisionParam (a revision ID text, may be empty)} →
        /// List&lt;ITcGatewaySearchObject&gt;, one per matching revision with its lock state.
        /// </summary>
        private object GetSearchResultDetails(ICommand command)
        {
            XElement item = Store.GetItem(GatewayObject(command).ItemId);
            string revisionParam = Argument(command, "RevisionParam") as string;
            var details = new List<ITcGatewaySearchObject>();
            foreach (XElement revision in item.Elements("Revision").Where(r => Matches(revisionParam, (string)r.Attribute("RevisionId"))))
            {
                TeamcenterStatus status = GetLockStatus(revision);
                details.Add(new TcGatewaySearchObject { TcGatewayObject = CreateGatewayObject(item, revision), DatasetStatus = status, ItemRevisionStatus = status });
            }
            return details;
        }

        /// <summary>True if the text matches the pattern ('*' any text, case ignored); a blank pattern matches all.</summary>
        private static bool Matches(string pattern, string text)
        {
            if (string.IsNullOrWhiteSpace(pattern))
            {
                return true;
            }
            string expression = "^" + string.Join(".*", pattern.Trim().Split('*').Select(Regex.Escape)) + "$";
            return Regex.IsMatch(text ?? string.Empty, expression, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        #endregion

        #region Properties and links

        /// <summary>{TcGatewayObject (an item)} → ITcGatewayObjectProperties of the item.</summary>
        private object GetItemProperties(ICommand command)
        {
            XElement item = Store.GetItem(GatewayObject(command).ItemId);
            return new TcGatewayObjectProperties
            {
                IsDataset = false,
                DisplayName = Store.Configuration.GetTypeDisplayName((string)item.Attribute("Type")),
                OwningUser = (string)item.Attribute("Owner"),
                Description = (string)item.Attribute("Description"),
                LastModified = (string)item.Attribute("LastModified"),
                Status = "None",
                ReadWriteAccess = TcReadWriteAccess.Write
            };
        }

        /// <summary>
        /// {TcGatewayObject (a revision)} → IList&lt;ITcGatewayObjectProperties&gt;: the revision's
        /// (status "Released", the user holding it, or "None") and its latest dataset's (IsDataset).
        /// </summary>
        private object GetRevisionAndDatasetObjectProperties(ICommand command)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            XElement dataset = GetLatestDataset(revision);
            string holder = CheckedOutBy(revision);
            TcReadWriteAccess access = (holder.Length > 0 && !IsCheckedOutByUser(revision)) || IsReleased(revision) ? TcReadWriteAccess.Read : TcReadWriteAccess.Write;
            return new List<ITcGatewayObjectProperties>
            {
                new TcGatewayObjectProperties
                {
                    DisplayName = Store.Configuration.GetTypeDisplayName((string)revision.Parent.Attribute("Type")) + " Revision",
                    OwningUser = (string)revision.Attribute("Owner"),
                    Description = (string)revision.Attribute("Comment"),
                    LastModified = (string)revision.Attribute("LastModified"),
                    Status = IsReleased(revision) ? "Released" : holder.Length > 0 ? holder : "None",
                    ReadWriteAccess = access
                },
                new TcGatewayObjectProperties
                {
                    IsDataset = true,
                    DisplayName = "Zip dataset, version " + DatasetVersionId(dataset),
                    OwningUser = (string)dataset.Attribute("Owner"),
                    Description = string.Empty,
                    LastModified = (string)dataset.Attribute("LastModified"),
                    Status = holder.Length > 0 ? holder : "None",
                    ReadWriteAccess = access
                }
            };
        }

        /// <summary>
        /// {TcGatewayObject} → List&lt;ITcAdditionalProperties&gt; with values: for an item (no
        /// RevisionId) its Root-level groups, for a revision all groups.
        /// </summary>
        private object GetValuesOfMappedProperties(ICommand command)
        {
            ITcGatewayObject tcGatewayObject = GatewayObject(command);
            XElement item = Store.GetItem(tcGatewayObject.ItemId);
            XElement revision = string.IsNullOrEmpty(tcGatewayObject.RevisionId) ? null : Store.GetRevision(tcGatewayObject);
            List<ITcAdditionalProperties> groups = Store.Configuration.CreateProperties((string)item.Attribute("Type"), level => revision != null || !IsRevisionLevel(level));
            foreach (ITcAdditionalProperties group in groups)
            {
                XElement owner = IsRevisionLevel(group.PropertyMappingLevel) ? revision : item;
                foreach (ITcProperty property in group.MappedPropertiesList)
                {
                    string text = (string)owner.Elements("Property").FirstOrDefault(p => (string)p.Attribute("Name") == property.Name);
                    try
                    {
                        property.Value = ServerConfiguration.ParseValue(text, property.PropertyType);
                    }
                    catch (FormatException)
                    {
                        property.Value = text;
                    }
                }
            }
            return groups;
        }

        /// <summary>{TcGatewayObject (a project revision)} → List&lt;ITcGatewayObject&gt; of the library revisions it links to.</summary>
        private object GetLinkInformation(ICommand command)
        {
            ITcGatewayObject tcGatewayObject = GatewayObject(command);
            if (string.IsNullOrEmpty(tcGatewayObject.RevisionId))
            {
                return new List<ITcGatewayObject>();
            }
            return GetLinkedLibraries(Store.GetRevision(tcGatewayObject));
        }

        private List<ITcGatewayObject> GetLinkedLibraries(XElement revision)
        {
            var libraries = new List<ITcGatewayObject>();
            foreach (XElement link in revision.Elements("Link"))
            {
                XElement item = Store.FindItem((string)link.Attribute("ItemId"));
                XElement linkedRevision = RepositoryStore.FindRevision(item, (string)link.Attribute("RevisionId"));
                if (linkedRevision != null)
                {
                    libraries.Add(CreateGatewayObject(item, linkedRevision));
                }
            }
            return libraries;
        }

        #endregion

        #region Datasets

        /// <summary>
        /// {TcGatewayObject, CoreObject (optional)}: copies the latest dataset version to
        /// &lt;ArchiveFilePath&gt;\&lt;Name&gt;.zip → IVersionInformation with DataSetFileName and
        /// DatasetVersionId. An empty ArchiveFilePath (the temporary folder) or Name (the item's)
        /// is filled in on the object.
        /// </summary>
        private object Fetch(ICommand command)
        {
            ITcGatewayObject tcGatewayObject = GatewayObject(command);
            XElement revision = Store.GetRevision(tcGatewayObject);
            XElement dataset = GetLatestDataset(revision);
            if (string.IsNullOrEmpty(tcGatewayObject.ArchiveFilePath))
            {
                tcGatewayObject.ArchiveFilePath = Path.GetTempPath();
            }
            if (string.IsNullOrEmpty(tcGatewayObject.Name))
            {
                tcGatewayObject.Name = (string)revision.Parent.Attribute("Name");
            }
            string fileName = tcGatewayObject.Name + ".zip";
            Directory.CreateDirectory(tcGatewayObject.ArchiveFilePath);
            File.Copy(Store.GetDatasetPath(dataset), Path.Combine(tcGatewayObject.ArchiveFilePath, fileName), true);
            IVersionInformation versionInformation = CreateVersionInformation(revision, DatasetVersionId(dataset));
            versionInformation.DataSetFileName = fileName;
            return versionInformation;
        }

        /// <summary>
        /// {TcGatewayObject, UnzipDestinationPath, ArchivedFileNameWithExtn}: unzips
        /// &lt;ArchiveFilePath&gt;\&lt;file&gt; into the destination (the object's folder), replacing
        /// files there.
        /// </summary>
        private object UnzipArchivedVersion(ICommand command)
        {
            ITcGatewayObject tcGatewayObject = GatewayObject(command);
            string destination = Argument(command, "UnzipDestinationPath") as string;
            string fileName = Argument(command, "ArchivedFileNameWithExtn") as string;
            string archive = Path.Combine(string.IsNullOrEmpty(tcGatewayObject.ArchiveFilePath) ? Path.GetTempPath() : tcGatewayObject.ArchiveFilePath, fileName ?? string.Empty);
            if (string.IsNullOrEmpty(destination) || string.IsNullOrEmpty(fileName) || !File.Exists(archive))
            {
                throw new AdapterException("The dataset archive " + archive + " cannot be found.");
            }
            try
            {
                string root = Path.GetFullPath(destination).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                using (ZipArchive zip = ZipFile.OpenRead(archive))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        string target = Path.GetFullPath(Path.Combine(root, entry.FullName.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar)));
                        if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        if (entry.FullName.EndsWith("/", StringComparison.Ordinal) || entry.FullName.EndsWith("\\", StringComparison.Ordinal))
                        {
                            Directory.CreateDirectory(target);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        entry.ExtractToFile(target, true);
                    }
                }
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                throw new TcGatewayRecoverableException("FolderUseError", new MessageCellParameters(null, destination));
            }
            return true;
        }

        #endregion

        #region Helpers

        /// <summary>The item (or, with a revision, that revision) as the plug-in knows it.</summary>
        private static ITcGatewayObject CreateGatewayObject(XElement item, XElement revision)
        {
            return new TcGatewayObject
            {
                Type = (string)item.Attribute("Kind") == "Project" ? VersionedObjectType.Project : VersionedObjectType.Library,
                Name = (string)item.Attribute("Name"),
                ItemId = (string)item.Attribute("ItemId"),
                ItemName = (string)item.Attribute("ItemName"),
                RevisionId = revision == null ? null : (string)revision.Attribute("RevisionId")
            };
        }

        /// <summary>CheckIn when nobody holds the revision, UserCheckOut when the user does, else UserCheckOutLocked.</summary>
        private TeamcenterStatus GetLockStatus(XElement revision)
        {
            if (CheckedOutBy(revision).Length == 0)
            {
                return TeamcenterStatus.CheckIn;
            }
            return IsCheckedOutByUser(revision) ? TeamcenterStatus.UserCheckOut : TeamcenterStatus.UserCheckOutLocked;
        }

        #endregion
    }
}
