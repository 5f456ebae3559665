// Stand-in for the host application's data-binding services a grid cell asks a property adapter
// for: prompt text, auto-completion lists, tooltips, and the conversion error (not the real framework).
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>A grey text an empty value shows until the user enters one.</summary>
    public interface IPromptTextServiceProvider
    {
        bool IsPromptText(ITypeDescriptorContext typeDescriptorContext);
        object GetPromptText(ITypeDescriptorContext typeDescriptorContext, CultureInfo cultureInfo);
    }

    public enum AutoCompletionFilterReason { TextChanged, DropDown }

    public class AutoCompletionFilterInfo
    {
        public AutoCompletionFilterInfo(AutoCompletionFilterReason filterReason, string filterText)
        {
            FilterReason = filterReason;
            FilterText = filterText ?? string.Empty;
        }

        public AutoCompletionFilterReason FilterReason { get; private set; }
        public string FilterText { get; private set; }
    }

    public interface IAutoCompleteSolution
    {
        object Solution { get; }
        IPropertyContainer DisplayData { get; }
    }

    /// <summary>Proposes values while a cell is edited; SetFilter fills the list and raises SolutionsAvailable.</summary>
    public interface IAutoCompletionSolutionProvider
    {
        int Count { get; }
        IAutoCompleteSolution this[int index] { get; }
        event EventHandler SolutionsAvailable;
        void SetFilter(AutoCompletionFilterInfo filterInfo);
        /// <summary>Drops the proposals; called when the edit ends.</summary>
        void FreeResources();
    }

    public enum AutoCompleteSolutionColumnType { Default }

    public class AutoCompleteSolutionColumn
    {
        public AutoCompleteSolutionColumn(string columnName, AutoCompleteSolutionColumnType columnType)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; private set; }
        public int ColumnWidth { get; set; }
    }

    /// <summary>The columns a list of proposals shows.</summary>
    public interface IAutoCompletionDisplayInfo
    {
        StringCollection GetVirtualDisplayColumnNames();
        AutoCompleteSolutionColumn GetColumn(string virtualColumnName);
    }

    public enum ToolTipStyle { Default }

    /// <summary>The tooltip of a value (a proposal of an auto-completion list).</summary>
    public interface IToolTipServiceProvider
    {
        MultiLanguageString MultiLanguageToolTipText { get; }
    }

    /// <summary>A text the user typed cannot be converted; the grid shows ExceptionMessage.</summary>
    public class TypeConversionException : Exception
    {
        public TypeConversionException(string message) : base(message) { }

        public MultiLanguageString ExceptionMessage { get; set; }
    }
}
