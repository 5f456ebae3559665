/*
 * Hosts the checkout confirmation control in a dialog frame and returns the answer through the
 * payload dictionary. SetPayload must run before CreateViewControl, which reads the item name and
 * subscribes to the frame's buttons.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.CommonServices;
using System.Windows.Forms;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class ConfirmCheckOutDialogViewDlc : AbstractViewDlc<ConfirmCheckOutDialog>
    {
        private ConfirmCheckOutDialog m_ViewControl;
        private Dictionary<string, Object> m_PayloadDictionary;
        private IDialogFrame m_ConfirmCheckOutDialogFrame;

        /// <summary>
        /// Sets a payload related to the dialogs data to the dlc.
        /// </summary>
        /// <param name="payloadData">The payload of the dialog.</param>
        public override void SetPayload(object payloadData)
        {
            // OK writes back into this same dictionary, so the caller sees the response in the
            // object it passed. A payload that isn't a dictionary leaves the field null.
            m_PayloadDictionary = payloadData as Dictionary<string, Object>;
        }

        protected override ConfirmCheckOutDialog CreateViewControl()
        {
            // The payload must contain ConfirmCheckOutDialogItemName; a missing key makes the
            // indexer throw.
            m_ViewControl = new ConfirmCheckOutDialog(m_PayloadDictionary["ConfirmCheckOutDialogItemName"].ToString());
            SubscribeToButtonPressEvent();
            return m_ViewControl;
        }

        private void SubscribeToButtonPressEvent()
        {
            m_ConfirmCheckOutDialogFrame = ViewFrame.ParentFrame as IDialogFrame;
            m_ConfirmCheckOutDialogFrame.ButtonPressed += OnConfirmCheckOutDialogFrameButtonPressed;
        }

        private void OnConfirmCheckOutDialogFrameButtonPressed(object sender, DialogFrameButtonEventArgs eventArgs)
        {
            if (eventArgs.DialogFrameButton.ButtonType == "OK")
            {
                eventArgs.DialogResult = DialogResult.OK;

                // The stored response inverts the check box: unchecked stores true, checked stores
                // false.
                m_PayloadDictionary["ConfirmCheckOutUserResponse"] = !m_ViewControl.m_LocalCopyKeptCheckBox.Checked;
            }
        }
    }
}
