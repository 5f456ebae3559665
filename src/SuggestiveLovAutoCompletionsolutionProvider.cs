/*
 * Supplies auto-completion suggestions for a custom property backed by a list of values. Each
 * SetFilter call first refreshes the list through a lazily created RefreshCustomPropertyLov, then
 * rebuilds m_Solutions from it and raises SolutionsAvailable. The control then reads the
 * suggestions through Count and the indexer, and FreeResources empties the list. GetService hands
 * out a new LovAutoCompletionDisplayInfo, which defines the single column the suggestions fill.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using System.Linq;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class SuggestiveLovAutoCompletionSolutionProvider : IAutoCompletionSolutionProvider, IServiceProvider
    {
        private readonly List<IAutoCompleteSolution> m_Solutions;
        private IRefreshCustomPropertyLov m_RefreshLov;

        private ITcPropertyListOfValues LovData { get; }
        private TcMappedAttributeType DataType { get; }
        private string PropertyName { get; }
        private IWorkingContext WorkingContext { get; }

        private ITcGatewayCommonUtils TcGatewayCommonUtils { get; }

        private string TeamcenterObjectType { get; }
        private ICommandProcessor CommandProcessor { get; set; }

        /// <summary>
        /// Created on first use and reused for every later SetFilter call.
        /// </summary>
        private IRefreshCustomPropertyLov RefreshLov => m_RefreshLov ?? (m_RefreshLov = new RefreshCustomPropertyLov());

        public SuggestiveLovAutoCompletionSolutionProvider(ITcPropertyListOfValues tcPropertyListOfValues, TcMappedAttributeType dataType, string name,
            IWorkingContext workingContext, ITcGatewayCommonUtils tcGatewayCommonUtils, string teamcenterObjectType)
        {
            LovData = tcPropertyListOfValues;
            m_Solutions = new List<IAutoCompleteSolution>();
            DataType = dataType;
            PropertyName = name ;
            WorkingContext = workingContext;
            TcGatewayCommonUtils = tcGatewayCommonUtils;
            TeamcenterObjectType = teamcenterObjectType; 
        }
        #region IAutoCompletionSolutionProvider Members
        public int Count
        {
            get { return m_Solutions.Count; }
        }

        public event EventHandler SolutionsAvailable;

        public bool CanContainIntermediateSolution
        {
            get { return false; }
        }

        public IAutoCompleteSolution this[int index]
        {
            get { return m_Solutions[index]; }
        }

        /// <summary>
        /// Only clears the suggestions; the next SetFilter rebuilds them.
        /// </summary>
        public void FreeResources()
        {
            m_Solutions.Clear();
        }
        #endregion

        private ITcGatewayFeebackMessagesHelper FeedbackMessageHelper => m_FeedbackMessageHelper ?? (m_FeedbackMessageHelper = new TcGatewayFeebackMessagesHelper());

        private ITcGatewayFeebackMessagesHelper m_FeedbackMessageHelper;
        /// <summary>
        /// Throws ArgumentNullException for null filter info. The refresh runs on every call,
        /// before the filter reason is checked. On TextChanged only values starting with the typed
        /// text are kept, comparing both sides after lower-casing; for any other reason every value
        /// becomes a suggestion. The list is cleared first in both branches, so suggestions never
        /// build up across calls.
        /// </summary>
        public void SetFilter(AutoCompletionFilterInfo filterInfo)
        {

            if (filterInfo == null)
            {
                throw new ArgumentNullException("filterInfo");
            }
            RefreshLov.RefreshLovList(LovData, CommandProcessor, WorkingContext,TeamcenterObjectType, PropertyName, TcGatewayCommonUtils, DataType);
            if (filterInfo.FilterReason == AutoCompletionFilterReason.TextChanged)
            {
                m_Solutions.Clear();
                var searchFilter =filterInfo.FilterText;
                    for (int i = 0; i < LovData.ListOfValues.Count; ++i)
                    {
                        string value;
                        // DATE values are shown through the stored value's ToString, and other
                        // types use the display value at the same position. The display values
                        // must therefore be at least as long as ListOfValues.
                        if (DataType == TcMappedAttributeType.DATE)
                        {
                            value = LovData.ListOfValues[i].ToString();
                        }
                        else
                        {
                            value = LovData.ListOfDisplayValues[i];
                        }
                        // Descriptions are optional: an empty list gives empty tooltips, and
                        // otherwise it must line up with the values by index.
                        var descrpition = LovData.ListOfDescriptions.Any() ? LovData.ListOfDescriptions[i] : String.Empty;
                        
                        // For example, values "Alpha", "beta" and "Gamma" with filter text "B"
                        // keep only "beta", while an empty filter keeps all three.
                        if (value.ToLower().StartsWith(searchFilter.ToLower()))
                        {
                            var newSolution = new LovAutoCompletionSolution(value,descrpition);
                            m_Solutions.Add(newSolution);
                        }
                    }
            }
            else
            {
                m_Solutions.Clear();
                for (int i = 0; i < LovData.ListOfValues.Count; ++i)
                {
                    string value;
                    if (DataType == TcMappedAttributeType.DATE)
                    {
                        value = LovData.ListOfValues[i].ToString();
                    }
                    else
                    {
                        value = LovData.ListOfDisplayValues[i];
                    }
                    var descrpition = LovData.ListOfDescriptions.Any() ? LovData.ListOfDescriptions[i] : String.Empty;

                    var newSolution = new LovAutoCompletionSolution(value, descrpition);
                    m_Solutions.Add(newSolution);
                }
            }
            // Raised after either branch, even when no value matched.
            SolutionsAvailable?.Invoke(this, new EventArgs());
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IAutoCompletionDisplayInfo))
            {
                return new LovAutoCompletionDisplayInfo();
            }
            return default;
        }
    }
}
