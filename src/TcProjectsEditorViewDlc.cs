using Siemens.Automation.FrameApplication.ViewManager;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// The view for the Teamcenter Projects Editor
    /// </summary>
    internal class TcProjectsEditorViewDlc : AbstractViewDlc<TcProjectsEditor>
    {
        /// <summary>
        /// Payload passed to the editor
        /// </summary>
        private object m_Payload;

        /// <summary>
        /// Create the control of <see cref="TcProjectsEditor"/>.
        /// </summary>
        /// <returns>TcProjectsEditor <see cref="TcProjectsEditor"/>.</returns>
        protected override TcProjectsEditor CreateViewControl()
        {
            // The payload has to be set before the control is created, because the constructor
            // reads it only once.
            return new TcProjectsEditor(this, m_Payload);
        }

        /// <summary>
        /// Set the payload for this view.
        /// </summary>
        /// <param name="payloadData">Dictionary holding the project names and the selected project names</param>
        public override void SetPayload(object payloadData)
        {
            // Stored only; a later call has no effect on an editor that has already been created.
            m_Payload = payloadData;
        }
    }
}
