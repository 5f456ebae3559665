using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// <para>Helper class for handling feedback messages in the Teamcenter Gateway
    /// </para>
    /// </summary>
    public interface ITcGatewayFeebackMessagesHelper
    {
        /// <summary>
        /// Method for displaying the message box feedback from base exception 
        /// </summary>
        /// <param name="feedbackService">Feedback Service</param>
        /// <param name="commandProcessor">Command Processor</param>
        /// <param name="exception">Exception received</param>
        /// <param name="caption">Caption for the message box</param>
        /// <returns>True if setting side effects are required, false if no changes required</returns>
        bool DisplayMessageBox(IFeedbackService feedbackService, ICommandProcessor commandProcessor,
            RecoverableException exception, string caption);

        /// <summary>
        /// Method for displaying the message box feedback from base exception 
        /// with service id and message id
        /// </summary>
        /// <param name="feedbackService">Feedback Service</param>
        /// <param name="serviceId">Service id</param>
        /// <param name="messageId">Message id</param>
        /// <param name="title">Title of the windows</param>
        /// <param name="exception">Exception received</param>
        void DisplayMessageBox(IFeedbackService feedbackService, string serviceId,
            string messageId, string title, RecoverableException exception);

        /// <summary>
        /// Method for displaying a generic message box on communication channel passed by the caller
        /// </summary>
        /// <param name="feedbackService">DFeedback Service</param>
        /// <param name="caption">Caption for the message box</param>
        /// <param name="messageId">Message id</param>
        /// <param name="innerExceptionParameter">Parameters additional info</param>
        /// <returns>Result of the confirmation</returns>
        CommonServices.FeedbackService.ConfirmationResult
            DisplayMessageBox(IFeedbackService feedbackService, string caption, string messageId,
                MessageCellParameters innerExceptionParameter = null);

        /// <summary>
        /// Method for creating message cell parameters
        /// </summary>
        /// <param name="userException">Exception received</param>
        /// <param name="customException">Custom exception handler</param>
        /// <returns>Message cell parameters</returns>
        MessageCellParameters CreateMsgCellParameters
            (UserException userException, IAdapterExceptionHandler customException);

        /// <summary>
        /// Method for getting message caption
        /// A method for getting common message caption (title) for a command id
        /// </summary>
        /// <param name="commandId">Command id</param>
        /// <returns>Common message caption</returns>
        string GetMessageCaption(string commandId);

        /// <summary>
        /// Displaying Connection State and Server Info in the Connect Dialog
        /// </summary>
        /// <param name="feedbackService">Feedback service instance</param>
        /// <param name="businessLogicInstance">BusinessLogic instance</param>
        void ShowConnectionStateServerInfo(IFeedbackService feedbackService,
            ITcGatewayBusinessLogic businessLogicInstance);

        /// <summary>
        /// Displaying the Library Link Information 
        /// </summary>
        /// <param name="linkedLibraries">List of Linked Libraries</param>
        /// <param name="tcGatewayObjectOfProject">Project object</param>
        /// <param name="feedbackService">Feedback service</param>
        void DisplayLibraryLinkInformation(List<ITcGatewayObject> linkedLibraries,
            ITcGatewayObject tcGatewayObjectOfProject, IFeedbackService feedbackService);

        /// <summary>
        /// Displaying the feedback messages from the command result
        /// </summary>
        /// <param name="commandResult">Command result object</param>
        /// <param name="feedbackService">Feedback service instance</param>
        void DisplayGatewayErrorMessage(CommandResult commandResult, IFeedbackService feedbackService);
    }
}
