using Siemens.Automation.UI.Controls.Grid;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// The view data for projects grid
    /// </summary>
    internal class TcProjectsGridViewData : ViewData
    {
        #region Constant
        private const string m_IsSelectedProperty = "IsSelected";
        private const string m_Name = "Name";
        private const string m_SelectProject = "SelectProject";
        private const string m_RowCaption = "RowCaption";
        #endregion

        #region Private fields
        /// <summary>
        /// Passed to each row as its ItemIndex and kept equal to the position of the project in the
        /// source dictionary.
        /// </summary>
        private int m_UniqueRowIndex = 0;
        /// <summary>
        /// The current index used to uniquely identify the item in the grid
        /// </summary>
        private int m_Index = 0;
        #endregion

        #region Internal Methods
        /// <summary>
        /// Populate the grid with project name and checkbox for selection
        /// </summary>
        /// <param name="projectsList">Name of the projects that will populate the grid</param>
        /// <param name="previouslySelectedProjects">Name of the projects that is already selected</param>
        internal void InitializeProjectsGrid(IDictionary<string, string> projectsList, IDictionary<string, string> previouslySelectedProjects)
        {
            if (projectsList == null)
            {
                return;
            }
            AddColumns();
            AddRows(projectsList, previouslySelectedProjects);
        }
        #endregion

        #region ViewData Implementions
        /// <summary>
        /// Inserts the row.
        /// </summary>
        /// <param name="startingRowIdent">The row identifier of the reference row.</param>
        /// <param name="directionFlag">Flag to specify whether to insert the rows above (true). If false, rows are inserted below.</param>
        /// <param name="newRowIdent">The <see cref="ProjectGridRowIdentifier"/> describing the row to insert. If null, nothing is inserted.</param>
        /// <param name="unaffectedColumns">List of column identifiers that are unaffected by the insertion.</param>
        /// <returns>
        /// The new area added in the insert.
        /// </returns>
        public override IAreaData InsertRow(object startingRowIdent, bool directionFlag, object newRowIdent, IList unaffectedColumns)
        {
            if (newRowIdent == null)
            {
                return null;
            }
            ProjectGridRowIdentifier rowIdentifier = (ProjectGridRowIdentifier)newRowIdent;

            TcProjectsData projectsData = new TcProjectsData(rowIdentifier.IsPreviouslySelected, rowIdentifier.DisplayName, m_UniqueRowIndex);
            // The row header shows a running number that starts at 0 and is never reset between
            // calls.
            RowHeaderObject headerObject = new RowHeaderObject(m_Index.ToString(CultureInfo.InvariantCulture));
            ++m_Index;

            IAreaData areaData = base.InsertRow(startingRowIdent, directionFlag, projectsData, null);

            // Assumes base.InsertRow created a cell list for projectsData; the two values are
            // appended after it in the order the editor expects.
            ArrayList values = (ArrayList)RowCellAssoc[projectsData];

            values.Add(projectsData);
            values.Add(headerObject);
            return areaData;
        }
        #endregion

        #region private Methods
        private void AddRows(IDictionary<string, string> projectsList, IDictionary<string, string> previouslySelectedProjects)
        {
            // Each new row is inserted relative to the row before it, starting from the top row.
            object currentRowIdentifier = AreaDescription.TopRow;
            m_UniqueRowIndex = 0;
            // One identifier object is reused for every row; InsertRow copies its fields into a
            // new TcProjectsData, so overwriting it later does not touch earlier rows.
            ProjectGridRowIdentifier projectGridRowIdentifier = new ProjectGridRowIdentifier();
            for (int index = 0; index < projectsList.Count; index++)
            {
                // previouslySelectedProjects must not be null, or Any throws.
                bool displayMaximumText = previouslySelectedProjects.Any(x => x.Key == projectsList.Keys.ElementAt(index));
                // Example: key "P1" with value "Pump" is displayed as "P1-Pump".
                projectGridRowIdentifier.DisplayName = projectsList.Keys.ElementAt(index) + "-" + projectsList.Values.ElementAt(index);
                projectGridRowIdentifier.IsPreviouslySelected = displayMaximumText;
                m_UniqueRowIndex = index;
                currentRowIdentifier = ((object[])InsertRow(currentRowIdentifier, true, projectGridRowIdentifier, null).ContainedArea.RowIdentifiers)[0];
            }
        }

        /// <summary>
        /// Populate all the columns in the grid. No rows are added as part of this method.
        /// </summary>
        private void AddColumns()
        {
            AddColumn(m_SelectProject, m_IsSelectedProperty);
            AddColumn(m_Name, m_Name);
            // Hidden row header column holding the RowCaption object that is appended in
            // InsertRow.
            AddColumn("_rowheadercolumn_", m_RowCaption, null, 1);
        }

        #endregion
    }
}
