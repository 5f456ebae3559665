/*
 * Reloads a property's list of values in place: the caller's description, value and display lists
 * are emptied, the fetch LOV command runs with the Teamcenter type and property name, and on
 * success the returned entries are appended to whichever lists exist. Lists are changed rather
 * than replaced, so anything holding these list objects sees the new content. On failure the lists
 * stay empty and an error message box is shown.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Refreshes LOV data
	/// </summary>
	internal class RefreshCustomPropertyLov : IRefreshCustomPropertyLov
	{
		/// <summary>
		/// Created on first access through the property below.
		/// </summary>
		private ITcGatewayFeebackMessagesHelper m_FeedbackMessageHelper;
		private ITcGatewayFeebackMessagesHelper FeedbackMessageHelper
		{
			get { return m_FeedbackMessageHelper ?? (m_FeedbackMessageHelper = new TcGatewayFeebackMessagesHelper()); }
		}

		/// <summary>
		/// Refreshes the LOV.
		/// </summary>
		/// <param name="lovData">The lov data.</param>
		/// <param name="commandProcessor">The command processor.</param>
		/// <param name="workingContext">The working context.</param>
		/// <param name="teamcenterObjectType">Type of the teamcenter object.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="tcGatewayCommonUtils">The TcGateway common utils.</param>
		/// <param name="dataType">The data type of the property.</param>
		public void RefreshLovList(ITcPropertyListOfValues lovData, ICommandProcessor commandProcessor, IWorkingContext workingContext, string teamcenterObjectType, string propertyName, ITcGatewayCommonUtils tcGatewayCommonUtils, TcMappedAttributeType dataType)
		{
			if (lovData.ListOfDescriptions != null)
			{
				lovData.ListOfDescriptions.Clear();
			}
			if (lovData.ListOfDisplayValues != null)
			{
				lovData.ListOfDisplayValues.Clear();
			}
			// ListOfValues is cleared and filled through a cast to List<object>, so it must be
			// that concrete type.
			if (lovData.ListOfValues != null)
			{
				((List<object>)lovData.ListOfValues).Clear();
			}

			NameObjectCollection commandParameters = new NameObjectCollection();

			if (commandProcessor == null)
			{
				// Without a given processor, one is loaded from the working context's DLC manager.
				commandProcessor = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
			}

			commandParameters.Add("TeamcenterType", teamcenterObjectType);
			commandParameters.Add("CustomPropertyPropertyName", propertyName);

			CommandResult fetchLovDataCommandResult = tcGatewayCommonUtils.CreateAndExecuteCommand(commandProcessor, "TcGateway.Bl.FetchLovData", null, commandParameters, true);
			if (fetchLovDataCommandResult.ReturnCode == CommandReturnCodes.Ok)
			{
				var lovDataRecieved = fetchLovDataCommandResult.ReturnValue as ITcPropertyListOfValues;
				// A successful result whose return value is not an ITcPropertyListOfValues leaves
				// the cleared lists empty and shows no message.
				if(lovDataRecieved != null)
				{
					if (lovData.ListOfDescriptions != null)
						lovData.ListOfDescriptions.AddRange(lovDataRecieved.ListOfDescriptions); 
					// Date values pass through Convert.ToDateTime and are boxed back to object, so
					// the list holds DateTime values; other types are appended as received.
					if(dataType == TcMappedAttributeType.dateType)
					{
						if (lovData.ListOfValues != null)
							((List<object>)lovData.ListOfValues).AddRange(
							//Convert to list of Datetime
							((List<object>)lovDataRecieved.ListOfValues).ConvertAll<DateTime>(Convert.ToDateTime).ConvertAll<object>(ss => (ss)));
					}
					else
					{
						if (lovData.ListOfValues != null)
							((List<object>)lovData.ListOfValues).AddRange(((List<object>)lovDataRecieved.ListOfValues));
					}
					if (lovData.ListOfDisplayValues != null)
						lovData.ListOfDisplayValues.AddRange(lovDataRecieved.ListOfDisplayValues); 
				}	
			}
			else
			{
				// The failure message uses the working context's feedback service and the
				// command's exception, under the save-item-as caption.
				FeedbackMessageHelper.DisplayMessageBox(((IPlatformServiceContainer)workingContext).GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService, commandProcessor, fetchLovDataCommandResult.Exception, TcGatewayUiResources.SaveItemAsCaption);
			}
		}
	}
}
