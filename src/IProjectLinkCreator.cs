using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This interface defines methods for creating Project-Library link.
    /// </summary>
    internal interface IProjectLinkCreator
    {
        /// <summary>
        /// Returns false when the link could not be created; version creation then fails.
        /// </summary>
        bool CreateProjectLibraryLink(object browsableProjectObject, ITcGatewayObject tcGatewayObject, string feedBackMessageCaption);
    }
}
