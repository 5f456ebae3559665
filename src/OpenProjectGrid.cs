using Siemens.Automation.Basics;
using System;
using System.Windows.Forms;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This class provides few overridden methods of
    /// Siemens.Automation.UI.Controls.Grid.Grid
    /// which are essential for implementing
    /// auto row selection on Enter key event.
    /// </summary>
    class OpenProjectGrid : Grid
    {
        private const int WmKeyDown = 0x0100;

        internal event EventHandler EnterPressed;

        /// <summary>
        /// Overriden method to process Key Down Events 
        /// which have data about key pressed mentioned in Message 
        /// </summary>
        /// <param name="m"> Message to get information of pressed key</param>
        /// <returns>Boolean flag to intercept KeyDown Event in Grid</returns>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            var result = base.ProcessKeyPreview(ref m);
            // Only the low 16 bits of WParam are compared, which hold the virtual-key code, so
            // Enter is detected whatever the other bits contain.
            if (((ExtractIntPtrDataHelper.GetLowIntFromParam(m.WParam)) & 0xFFFF) == (int)Keys.Enter)
            {
                // The Enter key is always marked as handled, even when no EnterPressed handler is
                // subscribed; EnterPressed is raised on the key-down message alone, once a keystroke.
                result = true;
                if (m.Msg == WmKeyDown && EnterPressed != null)
                {
                    EnterPressed(this, EventArgs.Empty);
                }
            }
            return result;
        }
    }
}
