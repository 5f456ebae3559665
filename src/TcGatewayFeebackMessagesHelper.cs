/*
 * Shows gateway feedback through the feedback service's default context. It covers error panels
 * built from exceptions or command results, confirmations by message id, status-bar server and
 * library-link lines, and captions looked up by command id. Exception display turns the
 * exception's parameters into MessageCellParameters through CreateMsgCellParameters. It then logs
 * with the adapter's ids when the exception implements IAdapterExceptionHandler, else with the
 * user exception's ids. Most display methods set the context title just before logging.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.TcGateway.Basic;
using System;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Represents the message box helper of Tc Gateway.
    /// </summary>
    /// <remarks>
    /// This class will internally handle the display of Tc Gateway specific errors
    /// and return a flag indicating the result of operation.
    /// </remarks>
    internal class TcGatewayFeebackMessagesHelper : ITcGatewayFeebackMessagesHelper
    {
        /// <summary>
        /// Used by DisplayGatewayErrorMessage; each call of that method replaces it with a new
        /// instance.
        /// </summary>
        ITcGatewayFeebackMessagesHelper m_TcGatewayFeedbackMessageHelper;
        /// <summary>
        /// Virtual so a derived helper can supply another caption; DisplayGatewayErrorMessage uses
        /// it for each message it shows.
        /// </summary>
        public virtual string CreationStratergyMessageBoxCaption
        {
            get
            {
                return TcGatewayUiResources.MsgBoxCaptionError;
            }
        }

        /// <summary>
        /// This method will display the TcGateway Specific message box with Error
        /// </summary>
        bool ITcGatewayFeebackMessagesHelper.DisplayMessageBox(IFeedbackService feedbackService, ICommandProcessor commandProcessor, RecoverableException exception, string caption)
        {
            // Returns false when nothing is shown: a null exception, an exception that is not a
            // UserException, or a null feedback service.
            if (exception == null)
            {
                return false;
            }
            UserException userException = exception as UserException;
            IAdapterExceptionHandler customException = exception as IAdapterExceptionHandler;
            if (userException != null)
            {
                // Parameters are built by a new helper instance through the explicit interface
                // method, before the feedback service is checked.
                MessageCellParameters innerExceptionParameters = ((ITcGatewayFeebackMessagesHelper)new TcGatewayFeebackMessagesHelper()).CreateMsgCellParameters(userException, customException);
                //Call the function that displays the required feedbackmessage        
                if (feedbackService != null)
                {
                    feedbackService.DefaultContext.TitleMultiLanguageString = new MultiLanguageString(caption);

                    // A plain user exception without the adapter interface logs its own message.
                    if (customException != null)
                    {
                        feedbackService.DefaultContext.Log(customException.CustomServiceId, customException.CustomMessageId, DisplayStrategy.Panel, innerExceptionParameters);
                    }
                    else
                    {
                        feedbackService.DefaultContext.Log(userException.ServiceId, userException.MessageId, DisplayStrategy.Panel, innerExceptionParameters);
                    }
                    // After the error is logged, the connection-icon update command runs, but only
                    // when a processor is given.
                    if (commandProcessor != null)
                    {
                        var commandHelper = new TcGatewayCommonUtils();
                        commandHelper.CreateAndExecuteCommand(commandProcessor, "TcGateway.UI.TaskCardToolBar.UpdateConnectionIcon", null, null, false);
                    }
                    return true;
                }

            }
            return false;
        }


        /// <summary>
        /// This method will display the TcGateway Specific message box with Error
        /// </summary>
        public void DisplayMessageBox(IFeedbackService feedbackService, string serviceId, string messageId, string title, RecoverableException exception)
        {
            // Unlike the interface overload, null arguments throw here instead of returning false.
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }
            if (feedbackService == null)
            {
                throw new ArgumentNullException("feedbackService");
            }
            // The exception message becomes the single value of an inner-exception cell shown
            // through the error details view.
            IMessageCellUIDlc itemMessageCell = new MessageCellUIDlc(new object[] { exception.Message }, "Siemens.Automation.TcGateway.Ui.ErrorDetailsViewDlc");
            MessageCellParameters innerExceptionParameters = new MessageCellParameters(null, null, isInnerException: true, itemMessageCell);
            //Call the function that displays the required feedbackmessage        
            feedbackService.DefaultContext.TitleMultiLanguageString = new MultiLanguageString(title);
            feedbackService.DefaultContext.Log(serviceId, messageId, DisplayStrategy.Panel, innerExceptionParameters);
        }

        MessageCellParameters ITcGatewayFeebackMessagesHelper.CreateMsgCellParameters(UserException userException, IAdapterExceptionHandler customException)
        {
            MessageCellParameters innerExceptionParameters = null;
            // Three cases: no inner exception and no adapter interface use the user exception's
            // parameters; no inner exception with the adapter interface uses its custom
            // parameters; an inner exception yields one detail cell. A null user exception, or an
            // adapter returning null custom parameters, gives null.
            if (userException == null)
            {
                return innerExceptionParameters;
            }
            if (userException.InnerException == null)
            {
                if (customException == null)
                {
                    // Each non-null parameter is kept as its string form and nulls are dropped, so
                    // positions shift. Example: ("A", null, 5) becomes ["A", "5"].
                    var userEnumerator = userException.MessageParameters.GetEnumerator();
                    List<object> parameters = new List<object>();
                    while (userEnumerator.MoveNext())
                    {
                        if (userEnumerator.Current != null)
                        {
                            parameters.Add(userEnumerator.Current.ToString());
                        }
                    }
                    innerExceptionParameters = new MessageCellParameters(null, string.Empty, isInnerException: false, parameters.ToArray());
                }
                // Handle the case of other exception interested in adapter layer.
                else if (customException.CustomMessageParameters() != null)
                {
                    // Same string conversion as above, applied to the adapter's custom parameters.
                    var customEnumerator = customException.CustomMessageParameters().GetEnumerator();
                    List<object> parameters = new List<object>();
                    while (customEnumerator.MoveNext())
                    {
                        if (customEnumerator.Current != null)
                        {
                            parameters.Add(customEnumerator.Current.ToString());
                        }
                    }
                    innerExceptionParameters = new MessageCellParameters(null, string.Empty, isInnerException: false, parameters.ToArray());
                }
            }
            //Handle the inner exception case
            else
            {
                // The details are the inner user exception's parameters, or the message of an
                // inner exception of another type.
                var innerExceptionEnumerator = ((userException.InnerException as UserException)?.MessageParameters ?? new object[] { userException.InnerException.Message }).GetEnumerator();
                // Non-null parts are concatenated with no separator. Example: inner parameters
                // ("x", 7) become "x7".
                string messageParameters = string.Empty;
                while (innerExceptionEnumerator.MoveNext())
                {
                    if (innerExceptionEnumerator.Current != null)
                    {
                        messageParameters = messageParameters + innerExceptionEnumerator.Current;
                    }
                }
                // The joined text is shown through the error details view as an inner-exception
                // cell.
                IMessageCellUIDlc itemMessageCell = new MessageCellUIDlc(new object[] { messageParameters }, "Siemens.Automation.TcGateway.Ui.ErrorDetailsViewDlc");
                innerExceptionParameters = new MessageCellParameters(null, null, true, itemMessageCell);

            }
            return innerExceptionParameters;
        }
        /// <summary>
        /// This method will display the Infrastructure Specific message box for other statergies 
        /// </summary>
        ConfirmationResult ITcGatewayFeebackMessagesHelper.DisplayMessageBox(IFeedbackService feedbackService, string caption, string messageId, MessageCellParameters innerExceptionParameter)
        {

            // NotApplicable tells the caller that no feedback service was available and nothing
            // was shown.
            if (feedbackService == null)
            {
                return ConfirmationResult.NotApplicable;
            }
            else
            {
                //Call the function that displays the required feedbackmessage  
                feedbackService.DefaultContext.TitleMultiLanguageString = new MultiLanguageString(caption);
                // The message comes from the fixed gateway service id, and the confirmation result
                // of the logged message is returned.
                return feedbackService.DefaultContext.Log("Siemens.Automation.TcGateway", messageId, DisplayStrategy.Panel, innerExceptionParameter).ConfirmationResult;
            }

        }

        /// <summary>
        /// This method will display the caption of TcGateway Specific message box using commandIDs
        /// </summary>
        string ITcGatewayFeebackMessagesHelper.GetMessageCaption(string commandId)
        {
            // Unknown command ids return an empty string.
            string strMessageCaption = string.Empty;

            switch (commandId)
            {
                //Save Command
                case "Versioning.ContextMenu.Save":
                    strMessageCaption = TcGatewayUiResources.CreateNewDatasetVersionCaption;
                    break;
                case "Versioning.ContextMenu.CancelCheckOut":
                    strMessageCaption = TcGatewayUiResources.CancelCheckOutMessageCaption;
                    break;
                case "Versioning.ContextMenu.CheckIn":
                    strMessageCaption = TcGatewayUiResources.CheckInMessageCaption;
                    break;
                case "Versioning.ContextMenu.CheckOut":
                    strMessageCaption = TcGatewayUiResources.CheckOutMessageCaption;
                    break;
            }

            return strMessageCaption;
        }


        public void ShowConnectionStateServerInfo(IFeedbackService feedbackService, ITcGatewayBusinessLogic businessLogicInstance)
        {
            if (feedbackService == null)
            {
                throw new ArgumentNullException("feedbackService");
            }
            if (businessLogicInstance == null)
            {
                throw new ArgumentNullException("businessLogicInstance");
            }
            // If connected display corresponding connected server credentials
            feedbackService.DefaultContext.TitleMultiLanguageString = new MultiLanguageString("Server Info");
            // Disconnected shows a tooltip resource text; connected formats the credentials.
            // Example: Server "srv", UserName "u", Group "g" and Role "r" give "srv [u] - g / r".
            if (businessLogicInstance.IsConnected == false)
            {
                feedbackService.DefaultContext.Log("Siemens.Automation.TcGateway", "TcGatewayToolBarConnectionIconDisconnectedTooltipInfo",
                    DisplayStrategy.StatusBar, new MessageCellParameters(null, new object[] { ResourceManagerUtils.Instance.GetString("TcGatewayToolBarConnectionIconDisconnectedTooltip") }));
            }
            else
            {
                var serverInfo = businessLogicInstance.ConnectionCredentials;
                var msg = serverInfo["Server"] + " [" + serverInfo["UserName"] + "] - " + serverInfo["Group"] + @" / " + serverInfo["Role"];
                feedbackService.DefaultContext.Log("Siemens.Automation.TcGateway", "ServerInfo",
                                DisplayStrategy.StatusBar, new MessageCellParameters(null, new object[] { msg }));
            }
        }

        public void DisplayGatewayErrorMessage(CommandResult commandResult, IFeedbackService feedbackService)
        {
            // The command result's exception is read as the gateway exception type; its FeedBackId
            // selects the message in every branch.
            TcGatewayRecoverableException exception
                = commandResult.Exception as TcGatewayRecoverableException;
            this.m_TcGatewayFeedbackMessageHelper = new TcGatewayFeebackMessagesHelper();

            // Return feedback, when present, supplies the dynamic parameters; otherwise the first
            // element of the exception's stored parameters is used as the cell parameters.
            if (exception.FeedbackMessageCellParameters != null)
            {
                var messagecell = commandResult.ReturnFeedback;
                MessageCellParameters messageIdParameters;
                if (messagecell != null)
                {
                    messageIdParameters = new MessageCellParameters(null, messagecell.DynamicParameters);
                    this.m_TcGatewayFeedbackMessageHelper.DisplayMessageBox(feedbackService, CreationStratergyMessageBoxCaption, exception.FeedBackId, messageIdParameters);

                }
                else
                {
                    MessageCellParameters innerException
                        = ((object[])exception.FeedbackMessageCellParameters.GetParameters())[0] as MessageCellParameters;
                    this.m_TcGatewayFeedbackMessageHelper.DisplayMessageBox(feedbackService, CreationStratergyMessageBoxCaption, exception.FeedBackId, innerException);
                }
            }
            else
            {
                // Without stored feedback parameters the message is shown with no parameters.
                this.m_TcGatewayFeedbackMessageHelper.DisplayMessageBox(feedbackService, CreationStratergyMessageBoxCaption, exception.FeedBackId, null);
            }
        }

        public void DisplayLibraryLinkInformation(List<ITcGatewayObject> linkedLibraries, ITcGatewayObject tcGatewayObjectOfProject, IFeedbackService feedbackService)
        {
            if (feedbackService == null)
            {
                throw new ArgumentNullException("feedbackService");
            }
            // Logs one status-bar line per linked library, pairing its name, item id and revision
            // id with the project's; a null list or project logs nothing.
            if (linkedLibraries != null && tcGatewayObjectOfProject != null)
            {
                foreach (ITcGatewayObject linkedLibrary in linkedLibraries)
                {
                    feedbackService.DefaultContext.Log("Siemens.Automation.TcGateway", "TcLinkedLibraryInfoTabUpdate",
                        DisplayStrategy.StatusBar, new MessageCellParameters(null, linkedLibrary.Name, linkedLibrary.ItemId, linkedLibrary.RevisionId, tcGatewayObjectOfProject.Name, tcGatewayObjectOfProject.ItemId, tcGatewayObjectOfProject.RevisionId));
                }
            }
        }
    }
}
