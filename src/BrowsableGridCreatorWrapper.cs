/*
 * Forwards grid creation and update to the static BrowsableGridCreator behind
 * IBrowsableGridCreatorWrapper, so code that holds the interface can be given another
 * implementation.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using System;
using Siemens.Automation.UI.Controls.Grid;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This wrapper class is responsible for calling BrowsableGridCreator's methods
    /// </summary>
    class BrowsableGridCreatorWrapper : IBrowsableGridCreatorWrapper
    {
        public Grid CreateGrid(IWorkingContext workingContext, IServiceProvider supportCreationServiceProvider, Supports requiredSupports)
        {
            // Returns the grid that the static creator builds, passing all three arguments through
            // unchanged.
            return Siemens.Automation.FrameApplication.BrowsableGridSupport.BrowsableGridCreator.CreateGrid(workingContext, supportCreationServiceProvider, requiredSupports);
        }

        public void UpdateGrid(Grid grid, IWorkingContext workingContext, IServiceProvider supportCreationServiceProvider, Supports requiredSupports)
        {
            // Works on the grid the caller supplies, with the same arguments, and returns nothing.
            BrowsableGridCreator.UpdateGrid(grid, workingContext, supportCreationServiceProvider, requiredSupports);
        }
    }
}
