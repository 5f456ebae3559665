using System;
using System.Windows.Forms;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.FrameApplication;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This class acts as a wrapper for dialog windows and their associated Frame.
    /// </summary>
    [InternalUse]
    public class TcGatewayDialogWindowHelper : ITcGatewayDialogWindowHelper
    {
        /// <summary>
        ///This method is responsible to show dialog.
        /// </summary>
        /// <param name="viewId"></param>
        /// <param name="payload"></param>
        /// <param name="workingContext"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public DialogResult ShowDialog(string viewId, object payload, IWorkingContext workingContext, string caption = null)
        {
            // The caption is overridden only when a non-empty caption is passed; otherwise the
            // view's default caption is kept.
            var dialogFrame = GetDialogFrame(viewId, payload, workingContext);
            if (!string.IsNullOrEmpty(caption))
            {
                dialogFrame.Caption = caption;
            }
            // Show blocks until the dialog closes, and its result is passed on to the caller.
            return dialogFrame.Show();
        }
        /// <summary>
        /// This method is responsible to get the open dialog frame
        /// </summary>
        /// <param name="viewId"></param>
        /// <param name="payloadData"></param>
        /// <param name="workingContext"></param>
        /// <returns></returns>
        private IDialogFrame GetDialogFrame(string viewId, object payloadData, IWorkingContext workingContext)
        {
            // A new frame group is created for each call; the view gets the payload, which it can
            // write results back into.
            IViewManager viewManager = workingContext.DlcManager.Load("Siemens.Automation.FrameApplication.ViewManager") as IViewManager;
            IViewFrame viewFrame = (viewManager as IFrameCreator).CreateFrameGroup(null).Show(viewId, payloadData) as IViewFrame;
            return (viewFrame as IServiceProvider).GetService(typeof(IDialogFrame)) as IDialogFrame;
        }
    }
}
