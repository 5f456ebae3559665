using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;
using System.Windows.Forms;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Multiuser.UI;
using Siemens.Automation.CommonServices.SettingsService;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This inteface defines methods for creation stratergy classes. 
    /// e.g VersionCreationStratergy to check-in and version teamcenter projects and libraries.
    /// </summary>
    internal interface ICreateStrategy
    {
        /// <summary>
        /// Returns false when creation fails or is stopped.
        /// </summary>
        bool Create(object commandObject);
    }
}
