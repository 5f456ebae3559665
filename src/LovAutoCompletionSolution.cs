/*
 * Wraps one list-of-values suggestion. Its text is the solution value, and the object serves as
 * its own display data, exposing the single "SuggestedValue" property with the description as its
 * tooltip.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class LovAutoCompletionSolution : IAutoCompleteSolution, IPropertyContainer
    {
        /// <summary>
        /// Both texts start empty, but the constructor overwrites them with whatever it is given,
        /// including null.
        /// </summary>
        private string m_SolutionText = string.Empty;
        private string m_TooltipText = string.Empty;

        internal LovAutoCompletionSolution(string solutionText, string descriptionText)
        {
            m_SolutionText = solutionText;
            m_TooltipText = descriptionText;
        }

        #region IAutoCompleteSolution Members
        public object Solution
        {
            get { return m_SolutionText; }
        }

        public IPropertyContainer DisplayData
        {
            get { return this; }
        }

        public bool IsIntermediate
        {
            get { return false; }
        }
        #endregion

        #region IPropertyContainer Members
        public IPropertyAdapter this[string name]
        {
            get {
                // Each access builds a new adapter holding the text and tooltip, and any other
                // property name gives null.
                if (name == "SuggestedValue")
                    return new LovAutoCompletionSolutionPropertyAdapter
                    {
                        PropertyValue = m_SolutionText,
                        TooltipText = m_TooltipText
                    };
                    return null;
                }
            }

        public IList<string> Properties
        {
           get { return new List<string> { "SuggestedValue" }; }
        }

        public event EventHandler ObjectChanged
        {
            // Handlers are discarded, so subscribers never receive a change notification.
            add { }
            remove { }
        }
        #endregion
        

    }
}
