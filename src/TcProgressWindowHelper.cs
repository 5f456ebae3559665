/*
 * Creates and configures a progress window through ITcProgressWindow and disposes it through
 * IDisposable. Both members are explicit implementations, so callers can reach them only through
 * those interfaces. The most recently created window is kept in a field between the two calls.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.TcGateway.Ui
{
   /// <summary>
   /// TcProgress window helper class
   /// </summary>
   internal class TcProgressWindowHelper : ITcProgressWindow, IDisposable
   {
      private ProgressWindow m_ProgressWindow;

      ProgressWindow ITcProgressWindow.SetProgressBar(string caption, string progressText, string coreText, int maxValue, bool isFinite, IWorkingContext workingContext)
      {
         // Without a working context no feedback service can be looked up, so no window is created
         // and null is returned.
         if (workingContext == null)
         {
            return null;
         }

         var service = workingContext.GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService;
         m_ProgressWindow = new ProgressWindow(service);
         m_ProgressWindow.IsFinite = isFinite;
         m_ProgressWindow.Interruptible = false;
         m_ProgressWindow.Caption = caption;
         m_ProgressWindow.ProgressText = progressText;
         m_ProgressWindow.ProgressCoreText = coreText;
         // The range runs from 0 to maxValue.
         m_ProgressWindow.MinProgressValue = 0;
         m_ProgressWindow.MaxProgressValue = maxValue;
         m_ProgressWindow.SuccessMessageDisplayed = false;
         return m_ProgressWindow;
      }

      void IDisposable.Dispose()
      {
         if (m_ProgressWindow != null)
         {
            m_ProgressWindow.Dispose();
            // Clearing the field makes a repeated Dispose call do nothing.
            m_ProgressWindow = null;
         }
      }
   }
}
