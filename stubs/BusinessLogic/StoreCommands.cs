// Part of the business-logic stand-in: the commands that work on the repository store; check-out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    public partial class TcGatewayBusinessLogicDlc
    {
        /// <summary>Commands that need no connection: they only tell the plug-in's own events apart.</summary>
        private static readonly HashSet<string> s_OfflineCommands = new HashSet<string>
        {
            "TcGateway.BL.BlConnectPreCheck", "TcGateway.BL.GetConnectionString", "TcGateway.BL.Connect", "TcGateway.BL.Disconnect",
            "TcGateway.BL.LibraryEventSubscription", "TcGateway.BL.LibraryEventUnSubscription"
        };

        private readonly ICoreObjectUtil m_CoreObjectUtil = new CoreObjectUtil();
        private readonly IVersionInfoManager m_VersionInfoManager = new VersionInfoManager();

        private void AddStoreCommands(Dictionary<string, Func<ICommand, object>> commands)
        {
            // Item types, additional properties, folders and projects (CreationCommands.cs).
            commands.Add("TcGateway.Bl.GetTypeAndSubTypes", GetTypeAndSubTypes);
            commands.Add("TcGateway.Bl.GetMappingProperties", c => Store.Configuration.CreateProperties(TeamcenterType(c), level => true));
            commands.Add("TcGateway.Bl.GetRevisionMappingProperties", c => Store.Configuration.CreateProperties(TeamcenterType(c), IsRevisionLevel));
            commands.Add("TcGateway.Bl.FetchLovData", FetchLovData);
            commands.Add("TcGateway.BL.TeamcenterUserProjects", c => Store.Configuration.GetUserProjects());
            commands.Add("TcGateway.BL.BlGetFolderHierarchy", GetFolderHierarchy);
            // Items, revisions and dataset versions (CreationCommands.cs).
            commands.Add("TcGateway.BL.BlAssignItemAndRevision", AssignItemAndRevision);
            commands.Add("TcGateway.BL.PreCreateItemCheck", PreCreateItemCheck);
            commands.Add("TcGateway.BL.PreCreateItemOperation", c => true);
            commands.Add("TcGateway.BL.SetExpando", SetExpando);
            commands.Add("TcGateway.BL.CreateItem", CreateItem);
            commands.Add("TcGateway.BL.GetNextRevisionId", GetNextRevisionId);
            commands.Add("TcGateway.Bl.GetRevisionInformation", GetRevisionInformation);
            commands.Add("TcGateway.BL.PreCreateRevisionCheck", PreCreateRevisionCheck);
            commands.Add("TcGateway.BL.CreateRevision", CreateRevision);
            commands.Add("TcGateway.BL.PreCreateVersionCheck", PreCreateVersionCheck);
            commands.Add("TcGateway.BL.PreCreateVersionOperation", c => true);
            commands.Add("TcGateway.BL.CreateVersion", CreateVersion);
            commands.Add("TcGateway.BL.BlCreateUpdateProjectLibraryLink", CreateUpdateProjectLibraryLink);
            commands.Add("TcGateway.BL.LibraryEventSubscription", c => true);
            commands.Add("TcGateway.BL.LibraryEventUnSubscription", c => true);
            // Check-out (this file).
            commands.Add("TcGateway.BL.CheckOut", CheckOut);
            commands.Add("TcGateway.BL.CheckIn", c => CheckIn(c, false));
            commands.Add("TcGateway.BL.AutoCheckIn", c => CheckIn(c, true));
            commands.Add("TcGateway.BL.BlCancelCheckOut", CancelCheckOut);
            commands.Add("TcGateway.BL.BlValidateCheckOutPreRequisites", ValidateCheckOutPreRequisites);
            commands.Add("TcGateway.BL.BlValidateOpenObjectLockManager", ValidateOpenObjectLockManager);
            // Search, properties and datasets (SearchCommands.cs).
            commands.Add("TcGateway.BL.GetSearchResult", GetSearchResult);
            commands.Add("TcGateway.BL.GetSearchResultDetails", GetSearchResultDetails);
            commands.Add("TcGateway.Bl.BlGetItemProperties", GetItemProperties);
            commands.Add("TcGateway.Bl.BlGetRevisionAndDatasetObjectProperties", GetRevisionAndDatasetObjectProperties);
            commands.Add("TcGateway.Bl.GetValuesOfMappedProperties", GetValuesOfMappedProperties);
            commands.Add("TcGateway.BL.GetLinkInformation", GetLinkInformation);
            commands.Add("TcGateway.BL.BlGetLatestDatasetId", c => DatasetVersionId(GetLatestDataset(Store.GetRevision(GatewayObject(c)))));
            commands.Add("TcGateway.BL.Fetch", Fetch);
            commands.Add("TcGateway.BL.BlUnzipArchivedVersion", UnzipArchivedVersion);
        }

        /// <summary>Whether the object's revision is checked out by the logged-in user: ReturnValue true or false; Error when not connected.</summary>
        public CommandResult IsCheckOutByCurrentLoggedInUser(ITcGatewayObject tcGatewayObject)
        {
            if (!IsConnected)
            {
                return new CommandResult(CommandReturnCodes.Error) { Exception = new AdapterException("Not connected to the repository.") };
            }
            Store.Reload();
            XElement revision = tcGatewayObject == null ? null : RepositoryStore.FindRevision(Store.FindItem(tcGatewayObject.ItemId), tcGatewayObject.RevisionId);
            return new CommandResult(CommandReturnCodes.Success) { ReturnValue = revision != null && IsCheckedOutByUser(revision) };
        }

        #region Check-out commands

        /// <summary>Checks the revision out for the user; one checked out by another user or released fails.</summary>
        private object CheckOut(ICommand command)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            if (!IsCheckedOutByUser(revision))
            {
                CheckOutRevision(revision);
                Store.Save();
            }
            return true;
        }

        /// <summary>
        /// Checks the revision in. An automatic check-in of a revision the user does not hold does
        /// nothing (ReturnValue false); a check-in fails then.
        /// </summary>
        private object CheckIn(ICommand command, bool isAutomatic)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            if (!IsCheckedOutByUser(revision))
            {
                if (isAutomatic)
                {
                    return false;
                }
                throw new AdapterException(DescribeRevision(revision) + " is not checked out by you, so it cannot be checked in.");
            }
            ReleaseCheckOut(revision);
            Store.Save();
            return true;
        }

        /// <summary>
        /// Cancels the user's check-out: the dataset versions saved since the check-out are
        /// removed. A revision nobody holds is left as it is; one held by another user fails.
        /// </summary>
        private object CancelCheckOut(ICommand command)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            string holder = CheckedOutBy(revision);
            if (holder.Length == 0)
            {
                return false;
            }
            if (!IsCheckedOutByUser(revision))
            {
                throw new AdapterException(DescribeRevision(revision) + " is checked out by " + holder + "; only that user can cancel the check-out.");
            }
            int checkOutVersion = (int?)revision.Attribute("CheckOutVersion") ?? int.MaxValue;
            foreach (XElement dataset in new List<XElement>(revision.Elements("Dataset")))
            {
                if ((int)dataset.Attribute("VersionId") > checkOutVersion)
                {
                    Store.RemoveDataset(dataset);
                }
            }
            ReleaseCheckOut(revision);
            Store.Save();
            return true;
        }

        /// <summary>
        /// True when the local copy (DatasetVersionId in its VersionInfo.xml) is the latest dataset
        /// version, false when it differs; an AdapterWarning when the revision cannot be checked out.
        /// </summary>
        private object ValidateCheckOutPreRequisites(ICommand command)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            EnsureCanBeCheckedOut(revision);
            ICoreObject coreObject = CoreObjectOf(command, "CoreObject");
            if (coreObject == null)
            {
                return true;
            }
            string localVersionId = m_VersionInfoManager.ReadFromElement(m_CoreObjectUtil.GetVersionInfoXmlPath(coreObject), "DatasetVersionId");
            return localVersionId == DatasetVersionId(GetLatestDataset(revision));
        }

        /// <summary>
        /// Checks the revision out before it is opened: true when it was checked out now, false
        /// when the user already holds it; an AdapterWarning when it cannot be checked out.
        /// </summary>
        private object ValidateOpenObjectLockManager(ICommand command)
        {
            XElement revision = Store.GetRevision(GatewayObject(command));
            if (IsCheckedOutByUser(revision))
            {
                return false;
            }
            CheckOutRevision(revision);
            Store.Save();
            return true;
        }

        private void CheckOutRevision(XElement revision)
        {
            EnsureCanBeCheckedOut(revision);
            revision.SetAttributeValue("CheckedOutBy", Store.User);
            revision.SetAttributeValue("CheckOutVersion", DatasetVersionId(GetLatestDataset(revision)));
        }

        private static void ReleaseCheckOut(XElement revision)
        {
            revision.SetAttributeValue("CheckedOutBy", null);
            revision.SetAttributeValue("CheckOutVersion", null);
        }

        /// <summary>A revision held by another user or released fails with an AdapterWarning (one text parameter).</summary>
        private void EnsureCanBeCheckedOut(XElement revision)
        {
            string holder = CheckedOutBy(revision);
            if (holder.Length > 0 && !IsCheckedOutByUser(revision))
            {
                throw new AdapterWarning(DescribeRevision(revision) + " is checked out by " + holder + ".");
            }
            if (IsReleased(revision))
            {
                throw new AdapterWarning(DescribeRevision(revision) + " is released and cannot be checked out.");
            }
        }

        #endregion

        #region Helpers

        /// <summary>The user holding the revision's check-out, or "".</summary>
        private static string CheckedOutBy(XElement revision)
        {
            return (string)revision.Attribute("CheckedOutBy") ?? string.Empty;
        }

        private bool IsCheckedOutByUser(XElement revision)
        {
            return string.Equals(CheckedOutBy(revision), Store.User, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsReleased(XElement revision)
        {
            return (string)revision.Attribute("Status") == "Released";
        }

        /// <summary>Mapping levels kept on each revision; Root is kept on the item.</summary>
        private static bool IsRevisionLevel(TcPropertyMappingLevel level)
        {
            return level != TcPropertyMappingLevel.Root;
        }

        /// <summary>"The revision ItemId/RevisionId".</summary>
        private static string DescribeRevision(XElement revision)
        {
            return "The revision " + (string)revision.Parent.Attribute("ItemId") + "/" + (string)revision.Attribute("RevisionId");
        }

        /// <summary>The latest dataset version of the revision; a revision without one fails.</summary>
        private static XElement GetLatestDataset(XElement revision)
        {
            XElement dataset = RepositoryStore.GetLatestDataset(revision);
            if (dataset == null)
            {
                throw new AdapterException(DescribeRevision(revision) + " has no dataset.");
            }
            return dataset;
        }

        private static string DatasetVersionId(XElement dataset)
        {
            return dataset == null ? null : (string)dataset.Attribute("VersionId");
        }

        /// <summary>The argument "TcGatewayObject"; a missing one fails.</summary>
        private static ITcGatewayObject GatewayObject(ICommand command)
        {
            var tcGatewayObject = Argument(command, "TcGatewayObject") as ITcGatewayObject;
            if (tcGatewayObject == null)
            {
                throw new AdapterException("The command " + command.CommandID + " needs the argument TcGatewayObject.");
            }
            return tcGatewayObject;
        }

        /// <summary>The argument "TeamcenterType" (an item type key); a missing one fails.</summary>
        private static string TeamcenterType(ICommand command)
        {
            var typeKey = Argument(command, "TeamcenterType") as string;
            if (string.IsNullOrEmpty(typeKey))
            {
                throw new AdapterException("The command " + command.CommandID + " needs the argument TeamcenterType.");
            }
            return typeKey;
        }

        private static object Argument(ICommand command, string name)
        {
            return command.Arguments == null ? null : command.Arguments[name];
        }

        /// <summary>The core object among the command objects, else in the argument; null when there is none.</summary>
        private ICoreObject CoreObjectOf(ICommand command, string argumentName)
        {
            if (command.CommandObjects != null)
            {
                foreach (object commandObject in command.CommandObjects)
                {
                    ICoreObject coreObject = m_CoreObjectUtil.GetCoreObject(commandObject);
                    if (coreObject != null)
                    {
                        return coreObject;
                    }
                }
            }
            return m_CoreObjectUtil.GetCoreObject(Argument(command, argumentName));
        }

        /// <summary>The folder holding the object's starter file; an object that is missing fails.</summary>
        private string ObjectFolderOf(ICommand command, string argumentName)
        {
            ICoreObject coreObject = CoreObjectOf(command, argumentName);
            if (coreObject == null)
            {
                throw new AdapterException("The command " + command.CommandID + " needs the project or library as its object.");
            }
            return Path.GetDirectoryName(coreObject.Persistence.ProjectPath);
        }

        #endregion
    }
}
