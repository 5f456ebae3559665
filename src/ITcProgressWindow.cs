using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using System;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Interface for progress window used in Teamcenter Gateway
    /// </summary>
    public interface ITcProgressWindow: IDisposable
    {
        /// <summary>
        /// Method for displaying the progress bar
        /// </summary>
        /// <param name="caption">Caption of the progress bar</param>
        /// <param name="progressText">Progress text</param>
        /// <param name="coreText">Core text</param>
        /// <param name="maxValue">Max value</param>
        /// <param name="isFinite">is finite</param>
        /// <param name="workingContext">The working context which provides information about in which language the progress window message should be displayed</param>
        /// <returns>Progress window</returns> 
        ProgressWindow SetProgressBar(string caption, string progressText,
           string coreText, int maxValue, bool isFinite, IWorkingContext workingContext);
    }
}
