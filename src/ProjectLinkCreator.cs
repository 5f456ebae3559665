using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Project link creation by executing BL command
    /// </summary>
    internal class ProjectLinkCreator : IProjectLinkCreator
    {
        #region Private Fields
        /// <summary>
        /// All collaborators are injected through the constructor, so this class creates none of
        /// its own.
        /// </summary>
        private ITcGatewayCommonUtils m_TcGatewayCommonUtils;
        private ICommandProcessor m_CommandProcessor;
        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        private IFeedbackService m_FeedBackService;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for ProjectLinkCreator
        /// </summary>
        /// <param name="tcGatewayCommonUtils">Utils instance for common utilities</param>
        /// <param name="commandProcessor">Command processor object</param>
        /// <param name="feebackMessagesHelper">Instance of message display helper</param>
        /// <param name="feedbackService">Feedback service object</param>
        internal ProjectLinkCreator(ITcGatewayCommonUtils tcGatewayCommonUtils, ICommandProcessor commandProcessor  ,ITcGatewayFeebackMessagesHelper feebackMessagesHelper, IFeedbackService feedbackService)
        {
            m_TcGatewayCommonUtils = tcGatewayCommonUtils;
            m_CommandProcessor = commandProcessor;
            m_TcGatewayFeebackMessagesHelper = feebackMessagesHelper;
            m_FeedBackService = feedbackService;
        }
        #endregion

        #region Private Methods
        private CommandResult ExecuteBlCreateUpdateProjectLibraryLink(object browsableProjectObject,ITcGatewayObject tcGatewayObject)
        {
            // The key names below must match what the BlCreateUpdateProjectLibraryLink command
            // reads from its payload.
            NameObjectCollection payload = new NameObjectCollection();
            payload.Add(@"BrowsableObject", browsableProjectObject);
            payload.Add(@"TcGatewayObject", tcGatewayObject);

            // No command arguments are passed; both objects travel only in the payload.
            return m_TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor, @"TcGateway.BL.BlCreateUpdateProjectLibraryLink", null, payload, true);
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Triggers BL command to create/update the project library link.
        /// </summary>
        /// <param name="browsableProjectObject">Object selected in the version aware browser</param>
        /// <param name="tcGatewayObject">Object selected in the PE</param>
        /// <param name="feedBackMessageCaption">Feedback message to display</param>
        /// <returns>Flag for command result</returns>
        public bool CreateProjectLibraryLink(object browsableProjectObject, ITcGatewayObject tcGatewayObject,string feedBackMessageCaption)
        {
            CommandResult commandResult = ExecuteBlCreateUpdateProjectLibraryLink(browsableProjectObject, tcGatewayObject);
            // Any code other than Error counts as success, and so do Success and AlreadyOpen.
            if (commandResult.ReturnCode != CommandReturnCodes.Error)
            {
                // The as-cast leaves the list null if the command returns some other type, and the
                // null list is still passed to the display helper.
                List<ITcGatewayObject> itemsAssociated = commandResult.ReturnValue as List<ITcGatewayObject>;
                m_TcGatewayFeebackMessagesHelper.DisplayLibraryLinkInformation(itemsAssociated, tcGatewayObject, m_FeedBackService);
                return true;
            }

            // On failure the caption passed in titles the error box built from the command's
            // exception.
            m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, m_CommandProcessor, commandResult.Exception, feedBackMessageCaption);
            return false;
        }

        #endregion
    }
}
