/*
 * Describes the single display column for list-of-values suggestions: a default-type column named
 * "SuggestedValue", 170 wide, whose virtual name is also its real attribute name.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class LovAutoCompletionDisplayInfo : IAutoCompletionDisplayInfo
    {
        private AutoCompleteSolutionColumn m_SuggestedValueColumn;

        
       internal LovAutoCompletionDisplayInfo()
        {
            m_SuggestedValueColumn = new AutoCompleteSolutionColumn("SuggestedValue", AutoCompleteSolutionColumnType.Default)
            {
                ColumnWidth = 170
            };
        }
        public System.Collections.Specialized.StringCollection GetVirtualDisplayColumnNames()
        {
            return new System.Collections.Specialized.StringCollection { m_SuggestedValueColumn.ColumnName };
        }

        public AutoCompleteSolutionColumn GetColumn(string virtualColumnName)
        {
            if (virtualColumnName == "SuggestedValue")
                return m_SuggestedValueColumn;
            // Any other column name gets null.
            return default;
        }

        public string GetRealAttributeName(string virtualColumnName)
        {
            // Virtual and real names are the same, so the name passes through unchanged.
            return virtualColumnName;
        }
    }
}
