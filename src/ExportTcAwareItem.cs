using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Export command for Teamcenter aware Libraries and Projects
	/// Based on the current workspace context , the corresponding export will take care of converting the Teamcenter object to non teamecenter object 
	/// </summary>
	internal class ExportTcAwareItem
	{
		private readonly ITiaProject m_TiaProject;
		private readonly IWorkingContext m_ApplicationViewWorkingContext;
		private readonly IFeedbackService m_FeedBackService;
		private bool m_ApplicationSavedAsFinished;

		private IOpenCloseManager m_OpenCloseManger;
		private ITcGatewayCommonUtils m_TcGatewayCommonUtils;

		private IOpenCloseManager OpenCloseManger
		{
			get { return m_OpenCloseManger ?? (m_OpenCloseManger = new OpenCloseManager(m_ApplicationViewWorkingContext)); }
		}

		private ICoreObject EnvironmentRootObject
		{
			get
			{
				ICorePersistence corePersistence = m_TiaProject.WorkingContext.DlcResolver.Get<ICorePersistence>();
				// Which root object is used depends on whether the current scope is "Project";
				// every other scope uses the library context. It is resolved on every read, so
				// after a reopen it returns the new root.
				return m_TiaProject.WorkingContext.Scope == "Project" ? corePersistence.ProjectContext.EnvironmentRootObject : corePersistence.LibraryContext.EnvironmentRootObject;
			}
		}

		private ITcGatewayCommonUtils TcGatewayCommonUtils
		{
			get { return m_TcGatewayCommonUtils ?? (m_TcGatewayCommonUtils = new TcGatewayCommonUtils()); }
		}

		private ICoreObjectUtil m_CoreObjectUtil;

		private ICoreObjectUtil CoreObjectUtil
		{
			get { return m_CoreObjectUtil ?? (m_CoreObjectUtil = new CoreObjectUtil()); }
		}

		private ITcGatewayFeebackMessagesHelper m_TcGatewayFeedbackMessageHelper;

		private ITcGatewayFeebackMessagesHelper TcGatewayFeedbackMessageHelper
			=> m_TcGatewayFeedbackMessageHelper ?? (m_TcGatewayFeedbackMessageHelper = new TcGatewayFeebackMessagesHelper());

		/// <summary>
		/// Initializes a new instance of the <see cref="ExportTcAwareItem"/> class.
		/// </summary>
		/// <param name="tiaproject">The tiaproject.</param>
		/// <param name="applicationViewWorkingContext">The application view working context.</param>
		/// <param name="feedbackService">The feedback service</param>
		internal ExportTcAwareItem(ITiaProject tiaproject, IWorkingContext applicationViewWorkingContext, IFeedbackService feedbackService)
		{
			m_TiaProject = tiaproject;
			m_ApplicationViewWorkingContext = applicationViewWorkingContext;
			m_FeedBackService = feedbackService;
			
		}

		/// <summary>
		/// Handles the saved as event of the project, which is fired on export
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void TiaProjectOnSavedAs(object sender, EventArgs eventArgs)
		{
			// The save command's return code alone does not prove the save-as happened, because it
			// can be cancelled. This flag confirms it.
			m_ApplicationSavedAsFinished = true;
		}

		/// <summary>
		/// Export a Teamcenter aware Project or Library to a new location.
		/// </summary>
		internal void ExportProjectOrLibraryToNewLocation()
		{
			if (m_TiaProject != null)
			{
				// The handler is removed before it is added, so repeated exports keep one handler.
				m_TiaProject.SavedAs -= TiaProjectOnSavedAs;
				m_TiaProject.SavedAs += TiaProjectOnSavedAs;
				// The original path and read-only state are captured before the save-as, because
				// the save-as switches the open item to the copy.
				string currentProjectPath = m_TiaProject.StarterFilePath;
				bool currentComputedReadOnlyValue = m_TiaProject.IsReadOnly;
				VersionedObjectType currentVersionedObjectType = m_TiaProject.IsLibrary ? VersionedObjectType.LibraryVersion : VersionedObjectType.ProjectVersion;
				// Only projects are reopened as dirty consistent, not libraries.
				bool continueOpeningAsDirtyConsistent = (currentVersionedObjectType == VersionedObjectType.ProjectVersion);
				string saveCommand = m_TiaProject.IsLibrary ? "Library.SaveAsGlobalLibrary" : "Application.SaveProjectAs";


				if (currentVersionedObjectType == VersionedObjectType.ProjectVersion)
				{
					// Export is refused while the primary project is open as a reference project.
					var isReferenceProjectOpened = CoreObjectUtil.IsPrimaryProjectOpenedAsReferenceProject(m_ApplicationViewWorkingContext);
					if (isReferenceProjectOpened)
					{
						DisplayFeedBackMessage(TcGatewayUiResources.ExportCaption, "ReferenceProjectOpenedInfo");
						return;
					}
				}

				var commandResult = TcGatewayCommonUtils.CreateAndExecuteCommand(m_ApplicationViewWorkingContext, saveCommand);

				if (commandResult.ReturnCode == CommandReturnCodes.Ok && m_ApplicationSavedAsFinished)
				{
					// This path is read after the save-as, so it names the new copy and not the
					// original.
					string exportedProjectPath =
						TcGatewayCommonUtils.GetStarterFileInfo(EnvironmentRootObject.Persistence.ProjectPath).ProjectPath;

					// The link data is removed from the copy, and the original is reopened only if
					// that removal took place. Otherwise the copy stays open.
					if (RemoveTeamcenterDataFromSavedAsProject(currentVersionedObjectType))
					{
						OpenCloseManger.Open(currentProjectPath, currentComputedReadOnlyValue, currentVersionedObjectType,
							continueOpeningAsDirtyConsistent);
						DisplayFeedBackInInfoTab(currentVersionedObjectType, exportedProjectPath);
					}
				}
				// The flag is reset so that the next export again needs its own save-as event.
				m_ApplicationSavedAsFinished = false;
			}
		}

		/// <summary>
		/// New Export Library or Project should not contain the Teamcenter Data
		/// ExternalObjectIdentification and, for projects, the Bookkeeping information
		/// </summary>
		/// <param name="currVersionedObjectType">Type of the curr versioned object.</param>
		/// <returns>true if the data was removed; otherwise false.</returns>
		private bool RemoveTeamcenterDataFromSavedAsProject(VersionedObjectType currVersionedObjectType)
		{
			var environmentRootObject = EnvironmentRootObject;

			// Only versioned roots carry link data. An unversioned root is left as it is and the
			// export reports false.
			if (CoreObjectUtil.IsVersioned(environmentRootObject))
			{
				// A read-only copy is reopened writable first, because the removal needs a
				// transaction.
				if (environmentRootObject.Persistence.IsReadOnly)
				{
					environmentRootObject = ReopenSilently(environmentRootObject, false, currVersionedObjectType);
				}
				var workingContext = environmentRootObject.GetService<IWorkingContextProvider>().WorkingContext;
				// Both removals run in one transaction, which is committed before saving so that
				// the save persists them.
				var currentTransaction = environmentRootObject.Persistence.BeginTransaction();
				CoreObjectUtil.RemoveExternalIdentificationData(environmentRootObject);

				if (currVersionedObjectType == VersionedObjectType.ProjectVersion)
				{
					RemoveBookKeepingInformation(workingContext);
				}

				currentTransaction.Commit();

				SaveProject(workingContext);
				// The copy is closed after saving so the caller can reopen the original project.
				OpenCloseManger.Close(environmentRootObject, currVersionedObjectType, true);
				return true;

			}

			return false;

		}

		/// <summary>
		/// Displayes the feed back details in info tab
		/// </summary>
		/// <param name="currentVersionedObjectType">Type of the exported versioned object.</param>
		/// <param name="exportedProjectPath">Path of the exported project or library.</param>
		private void DisplayFeedBackInInfoTab(VersionedObjectType currentVersionedObjectType, string exportedProjectPath)
		{
			if (currentVersionedObjectType == VersionedObjectType.LibraryVersion)
			{
				string libraryMessage = ResourceManagerUtils.Instance.GetString("LibraryExportSuccessInfoText") + exportedProjectPath;
				m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway",
					"LibraryExportSuccess", DisplayStrategy.Colleting,
					new MessageCellParameters(null, libraryMessage));
			}

			if (currentVersionedObjectType == VersionedObjectType.ProjectVersion)
			{
				string projectMessage = ResourceManagerUtils.Instance.GetString("ProjectExportSuccessInfoText") + exportedProjectPath;
				m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway",
					"ProjectExportSuccess", DisplayStrategy.Colleting,
					new MessageCellParameters(null, projectMessage));
			}

		}

		/// <summary>
		/// Save Changes to the project/library
		/// </summary>
		/// <param name="projectWorkingContext">The project working context.</param>
		private void SaveProject(IWorkingContext projectWorkingContext)
		{
			TcGatewayCommonUtils.CreateAndExecuteCommand(projectWorkingContext, "Common.SaveProject");
		}

		/// <summary>
		/// Remove Teamcenter Bookkeeping information from the given working context
		/// </summary>
		/// <param name="projectWorkingContext">The project working context.</param>
		private void RemoveBookKeepingInformation(IWorkingContext projectWorkingContext)
		{
			TcGatewayCommonUtils.CreateAndExecuteCommand(projectWorkingContext, "TcGateway.BL.LibraryEventUnSubscription",
				null, null, true);
		}

		/// <summary>
		/// Reopens the current environment root object with the specified read only mode. Projects are opened as dirty consistent. 
		/// </summary>
		/// <param name="coreObject">The core object.</param>
		/// <param name="isOpenedInReadMode">specifies the read mode. </param>
		/// <param name="currVersionedObjectType">Type of the curr versioned object.</param>
		/// <returns>The reopened environment root object.</returns>
		private ICoreObject ReopenSilently(ICoreObject coreObject, bool isOpenedInReadMode, VersionedObjectType currVersionedObjectType)
		{
			// The starter file info is read before closing, because the core object cannot be used
			// once it is closed.
			IStarterFileInfo currentStarterFileInfo = TcGatewayCommonUtils.GetStarterFileInfo(coreObject.Persistence.ProjectPath);
			OpenCloseManger.Close(coreObject, currVersionedObjectType, true);
			bool continueOpeningAsDirtyConsistent = (currVersionedObjectType == VersionedObjectType.ProjectVersion);
			return OpenCloseManger.Open(currentStarterFileInfo.StarterFilePath, isOpenedInReadMode, currVersionedObjectType, continueOpeningAsDirtyConsistent);
		}

		/// <summary>
		/// Displays the feed back message.
		/// </summary>
		/// <param name="caption">The caption of the message box.</param>
		/// <param name="messageId">The id of the message.</param>
		private void DisplayFeedBackMessage(string caption, string messageId)
		{
			TcGatewayFeedbackMessageHelper.DisplayMessageBox(m_FeedBackService, caption, messageId);
		}

	}
}
