using System;
using System.Windows.Forms;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Automation.Win32;

namespace Siemens.Automation.TcGateway.Ui
{
   /// <summary>
   /// Cell editor with Multiline Textbox
   /// </summary>
   internal class MultiLineCellEditor : StringCellEditor
   {
      /// <summary>
      /// Character code of line feed, sent as WM_CHAR to type a new line at the caret.
      /// </summary>
      private const int NewLine = 0x000A;

      /// <summary>
      /// To create editor control with MultiLine enable for cell containing multilineTextbox
      /// </summary>
      protected override Control CreateEditorControl()
      {
         var textBox = (TextBox)base.CreateEditorControl();
         // The editor is multi-line only when the cell's painter enables it, so single-line cells
         // keep one line.
         textBox.Multiline = AssociatedCell.Painter.MultiLine == Enabled.Enabled;
         return textBox;
      }

      /// <summary>
      /// Inserts a new line on Alt+Enter in a multi-line cell and enlarges the editor if required.
      /// </summary>
      /// <param name="sender">The control whose event triggered this event.</param>
      /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
      protected override void Common_KeyPress(Object sender, KeyEventArgs e)
      {
         // Alt+Enter adds a line in multi-line cells; in other cells it is swallowed, because the
         // base handler is only called for other keys.
         if (e == null)
         {
            throw new ArgumentNullException("e");
         }

         const Keys ALT_NEW_LINE = Keys.Alt | Keys.Enter;
         Keys eKeyData = e.KeyData;
         if (eKeyData == ALT_NEW_LINE)
         {
            TextBoxBase textBoxBase = sender as TextBoxBase;
            if (AssociatedCell.Painter != null && AssociatedCell.Painter.MultiLine == Enabled.Enabled && textBoxBase != null)
            {
               //Count the current number of lines in the text box
               string[] countNewLine = null;
               if (textBoxBase.Text != null)
               {
                  countNewLine = textBoxBase.Text.Split('\n');
               }

               // Lines after inserting: for example text "a\nb" splits into 2 parts, so 3 lines.
               // The Text null check above leaves the array null, which this line would
               // dereference.
               int numberOfLines = (countNewLine.Length) + 1;

               //Add 1 pixel to the font height to ensure that the whole text is displayed.
               int fontHeight = textBoxBase.Font.Height + 1;

               //Check if the container Control height is shorter than the total length of the text with new Line
               if (ContainerControl.Height < (numberOfLines * fontHeight))
               {
                  //Add height to the editor and container control so the text can be displayed inside the cell
                  ContainerControl.Height += (fontHeight);
                  // The box grows by one line at a time, only once the existing height is no
                  // longer enough for all lines.
                  textBoxBase.Height += (fontHeight);
               }

               //Insert a new line at the position of the caret
               UnsafeNativeMethods.SendMessage(textBoxBase.Handle, UnsafeNativeMethods.WindowsMessages.WM_CHAR, (IntPtr)NewLine, IntPtr.Zero);
               // The key is not passed to the base handler, so Alt+Enter does not also end the
               // edit.
               return;
            }
         }
         else
         {
            base.Common_KeyPress(sender, e);
         }
      }
   }
}
