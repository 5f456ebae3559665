/*
 * Contract implemented by BrowsableGridCreatorWrapper, so callers can build and refresh browsable
 * grids without calling BrowsableGridCreator directly.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls.Grid;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Defines methods for creating and updating browsable grids.
    /// </summary>
    internal interface IBrowsableGridCreatorWrapper
    {
        Grid CreateGrid(IWorkingContext workingContext, IServiceProvider supportCreationServiceProvider, Supports requiredSupports);

        /// <summary>
        /// Takes an existing grid and returns nothing, unlike CreateGrid.
        /// </summary>
        void UpdateGrid(Grid grid, IWorkingContext workingContext, IServiceProvider supportCreationServiceProvider, Supports requiredSupports);
    }
}
