using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.TcGateway.Basic;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Represents the presenter of the Create item dialog.
    /// Provides a method to show the dialog for a new item.
    /// </summary>
    internal interface IItemCreationDialogPresenter
    {
        /// <summary>
        /// The result is the dialog outcome; the entered values are read back through the property
        /// container.
        /// </summary>
        DialogResult ShowCreateItemDialog(IWorkingContext workingContext, IPropertyContainer newItemPropContainer, NameObjectCollection versioningObjectProperties, Dictionary<string, string> teamcenterTypesAndSubTypes);
    }
}
