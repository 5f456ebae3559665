/*
 * Sets the layout of the custom property grid during initialization. The grid shows in
 * presentation mode and is docked to fill its parent. Rows are indented in a hierarchy keyed on
 * the property name column, and cells can wrap onto several lines.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    #region using declarations

    using System;
    using System.Windows.Forms;

    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.UI.Controls.Grid;

    #endregion using declarations

    internal class CustomPropertyGridInitializationSupport : AbstractInitializationSupport
    {
        protected override void OnSetLayout(Grid grid)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }

            grid.Body.GridViewMode = ViewMode.Presentation;
            grid.Body.DisplayIndentations = true;
            grid.DisplayIndentations = true;
            // First column row header we want only to have the expand/collapse handles
            grid.RowHeader.ShowRowHeaderColumnData = false;
            // The first row header is hidden too, so the only thing left in that area is the
            // tree's expand/collapse handle.
            grid.RowHeaders[0].RowHeaderVisible = false;
           
            // The hierarchy is keyed on the property name column.
            // CustomPropertyUserControlGrid.SetCategoryRowSettings sets the same key again after
            // the grid is built.
            grid.Body.SetDisplayHierarchy("CustomPropertyPropertyName");
            grid.Dock = DockStyle.Fill;
            grid.Body.GridLayout.MultiLine = true;
        }
    }
}
