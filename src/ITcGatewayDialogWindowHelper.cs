using System.Windows.Forms;
using Siemens.Automation.Basics;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Helper class for dialog window used in Teamcenter Gateway 
    /// </summary>
    public interface ITcGatewayDialogWindowHelper
    {
        /// <summary>
        /// Method for showing the dialog window
        /// </summary>
        /// <param name="viewId">View ID</param>
        /// <param name="payload"> Payload object</param>
        /// <param name="workingContext">Working context</param>
        /// <param name="caption">Caption or Title of the window</param>
        /// <returns>Dialog window</returns>
        DialogResult ShowDialog(string viewId, object payload, IWorkingContext workingContext, string caption = null);
    }
}
