/*
 * Holds an error state and its description for code that works through IErrorInfo.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
    class ErrorInfo:IErrorInfo
    {
        #region IErrorInfo Members
        /// <summary>
        /// Explicitly implemented, so an ErrorInfo-typed variable must be cast to IErrorInfo to
        /// reach it.
        /// </summary>
        ErrorState IErrorInfo.ErrorState
        {
            get;set;
        }

        string IErrorInfo.ErrorDescription
        {
            get;set;
        }

        #endregion
    }
}
