/*
 * Checks whether a versioned project or library object is checked out by the logged-in user. It
 * first converts the object into a lightweight gateway descriptor, then asks the business-logic
 * lock manager. It shows an error box only when the check fails. The result is returned unchanged
 * either way, so callers act on its return code.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
	internal class TcGatewayLockStateManager : ITcGatewayLockStateManager
	{
		private ICoreObjectUtil m_CoreObjectUtil;

		private IWorkingContext m_WorkingContext;

		private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;

		private IFeedbackService m_FeedBackService;

		private IServiceProviderHelperWrapper m_ServiceProviderHelperWrapper;

		/// <summary>
		/// Created on first use, unless already set.
		/// </summary>
		private IServiceProviderHelperWrapper ServiceProviderHelperWrapper => m_ServiceProviderHelperWrapper ?? (m_ServiceProviderHelperWrapper = new ServiceProviderHelperWrapper());

		internal TcGatewayLockStateManager(ICoreObjectUtil coreObjectUtil, IWorkingContext workingContext, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper, IFeedbackService feedbackService)
		{
			m_CoreObjectUtil = coreObjectUtil;
			m_WorkingContext = workingContext;
			m_TcGatewayFeebackMessagesHelper = tcGatewayFeebackMessagesHelper;
			m_FeedBackService = feedbackService;
		}

		public CommandResult CheckIfCheckedOutByCurrentLoggedInUser(ICoreObject versionedCoreObject, string commandId)
		{
			ITcGatewayObject tcGatewayObject = CreateTcGatewayObject(versionedCoreObject);
			// Business logic is loaded from its DLC on every call, by name, and used through its
			// lock-manager interface.
			ITcGatewayBusinessLogic tcGatewayBusinessLogic = m_WorkingContext.DlcManager.Load("Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc") as ITcGatewayBusinessLogic;
			CommandResult commandResult = ((IBusinessLogicLockManager)tcGatewayBusinessLogic).IsCheckOutByCurrentLoggedInUser(tcGatewayObject);
			// Only Failed produces a message; other non-success codes pass through silently. The
			// caption is resolved from the command id so the box names the command that was
			// running.
			if (commandResult.ReturnCode == CommandReturnCodes.Failed)
			{
				string messageCaption = m_TcGatewayFeebackMessagesHelper.GetMessageCaption(commandId);
				m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, (m_WorkingContext as IPlatformServiceContainer).GetService("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor, commandResult.Exception, messageCaption);
			}
			return commandResult;
		}

		/// <summary>
		/// Name comes from the object's browsable display name; RevisionId and ItemId come from
		/// expando attributes of those names.
		/// </summary>
		private ITcGatewayObject CreateTcGatewayObject(ICoreObject versionedCoreObject)
		{
			TcGatewayObject tcGatewayObject = new TcGatewayObject();
			tcGatewayObject.Type = ObjectType(versionedCoreObject);
			tcGatewayObject.Name = m_CoreObjectUtil.GetDisplayName(ServiceProviderHelperWrapper.AccessService<IBrowsable>(versionedCoreObject));
			tcGatewayObject.RevisionId = m_CoreObjectUtil.GetExpandoAttributeValue(versionedCoreObject, "RevisionId");
			tcGatewayObject.ItemId = m_CoreObjectUtil.GetExpandoAttributeValue(versionedCoreObject, "ItemId");
			return tcGatewayObject;
		}

		/// <summary>
		/// Objects of type ProjectData map to EngineeringData; every other object is treated as
		/// library data.
		/// </summary>
		private VersionedObjectType ObjectType(ICoreObject coreObject)
		{
			if (coreObject.IsTypeOf("Siemens.Automation.DomainModel.ProjectData"))
			{
				return VersionedObjectType.EngineeringData;
			}
			return VersionedObjectType.LibraryData;
		}
	}
}
