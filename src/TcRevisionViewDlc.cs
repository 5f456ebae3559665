/*
 * Hosts a TcGatewayRevisionControl inside a dialog frame and keeps the dialog's first button in
 * step with whether the control's property data is complete. SetPayload must run before
 * CreateViewControl, because the control is built from the property container, the project or
 * library object and the original versioning properties that SetPayload stores. After creation,
 * the control's events and a check of required properties switch that button on or off. When the
 * dialog closes with any result other than Cancel, the control copies the user's input back.
 * GetService also exposes a local selection provider that CreateViewControl fills.
 */
using System;
using System.Collections;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.Basics;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// TcRevisionViewDlc
    /// </summary>
    internal class TcRevisionViewDlc : AbstractViewDlc<TcGatewayRevisionControl>
    {
        #region Private fields

        /// <summary>
        /// Filled only by SetPayload and then handed to the control constructor in
        /// CreateViewControl.
        /// </summary>
        private IPropertyContainer m_PropertyContainer;
        private ICoreObject m_projectOrLibraryObject;
        private TcGatewayRevisionControl m_TcGatewayRevisionControl;
        /// <summary>
        /// NameObjectCollection that will store the Versioning properties before opening dialog. To track property changes.
        /// </summary>
        private NameObjectCollection m_OriginalVersioningObjProp;
        /// <summary>
        /// Holds the ILocalSelectionProvider associated with the ITcRevisionViewDlc object.
        /// </summary>
        private ILocalSelectionProvider m_LocalSelectionProvider;

        private ILocalSelectionProvider LocalSelectionProvider
        {
            // Created lazily on first access, which happens in CreateViewControl.
            get { return m_LocalSelectionProvider ?? (m_LocalSelectionProvider = new LocalSelectionProvider()); }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Initializes Browsable Details View
        /// </summary>
        protected override TcGatewayRevisionControl CreateViewControl()
        {
            // If SetPayload has not run yet, all three payload fields are still null here.
            m_TcGatewayRevisionControl = new TcGatewayRevisionControl(m_PropertyContainer, WorkingContext, m_projectOrLibraryObject, m_OriginalVersioningObjProp);
            m_TcGatewayRevisionControl.CustomPropertyGridValid += TcItemDetailsControlOnCustomPropertyGridValid;
            m_TcGatewayRevisionControl.CustomPropertyGridInValid += TcItemDetailsControlOnCustomPropertyGridInValid;
            m_TcGatewayRevisionControl.DisableDialogFrameOkButton += DisableDialogFrameOkButton;

            // Sets the initial button state from the grid data. It must follow the control's
            // creation because it reads that data through m_TcGatewayRevisionControl.
            SetOkButtonEnableDisableStatus();

            ((IDialogFrame)ViewFrame.ParentFrame).ButtonPressed += OnOkButtonPressed;

            // Add Revision Id and comments properties to a list that indicates these properties are read-only or they are not visible in the property-grid
            ArrayList RevisoinIdLocalSelectionProvider = new ArrayList();
            RevisoinIdLocalSelectionProvider.Add("RevisionId");
            RevisoinIdLocalSelectionProvider.Add("Comment");
            LocalSelectionProvider.SetSelection(RevisoinIdLocalSelectionProvider, null, RevisoinIdLocalSelectionProvider);

            return m_TcGatewayRevisionControl;
        }

        /// <summary>
        /// Sets Value of PropertyContainer
        /// </summary>
        public override void SetPayload(object payload)
        {
            NameObjectCollection payLoadCollection = payload as NameObjectCollection;

            if (payLoadCollection == null)
            {
                // Thrown both for a null payload and for a payload of any other type.
                throw new ArgumentNullException("payload", "Argument is not a NameObjectCollection");
            }

            // The 'as' casts leave a field null when the stored value has another type.
            m_PropertyContainer = payLoadCollection["PropertyContainer"] as IPropertyContainer;
            m_projectOrLibraryObject = payLoadCollection["ProjectOrLibraryObject"] as ICoreObject;
            m_OriginalVersioningObjProp = payLoadCollection["OriginalVersioningObjProp"] as NameObjectCollection;
        }
        #endregion

        #region private Methods

        // leave DialogService on OK pressed
        private void OnOkButtonPressed(object sender, DialogFrameButtonEventArgs e)
        {
            // Cancel returns before any input is copied; every other dialog result goes on to
            // populate the payload.
            if (e.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            m_TcGatewayRevisionControl.PopulatePayloadWithUserInputData();
        }

        private void SetOkButtonEnableDisableStatus()
        {
            List<ITcAdditionalProperties> tcAdditionalPropertieses = m_TcGatewayRevisionControl.GetCustomPropertyGridData();
            // The button is disabled when any mapped property is required, is not Boolean, and has
            // a null, empty or whitespace value. For example, a required text property with value
            // "  " disables it, while a required Boolean with a null value does not.
            if (tcAdditionalPropertieses != null && 
                tcAdditionalPropertieses.Any(
                    s => s.MappedPropertiesList.Any(
                        z => z.IsRequired &&
                            z.PropertyType != TcMappedAttributeType.Boolean && 
                            String.IsNullOrWhiteSpace(z.Value ?.ToString()) )))
            {
                ((IDialogFrame) ViewFrame.ParentFrame).DialogButtons[0].ButtonEnabled = false;
            }
            else
            {
                ((IDialogFrame)ViewFrame.ParentFrame).DialogButtons[0].ButtonEnabled = true;
            }
        }

        /// <summary>
        /// Raised by the control when its custom property grid becomes valid; this re-enables the
        /// button.
        /// </summary>
        private void TcItemDetailsControlOnCustomPropertyGridValid(object sender, EventArgs eventArgs)
        {
           ((IDialogFrame)ViewFrame.ParentFrame).DialogButtons[0].ButtonEnabled = true;
        }

        /// <summary>
        /// Mirror of the valid handler: an invalid grid disables the button.
        /// </summary>
        private void TcItemDetailsControlOnCustomPropertyGridInValid(object sender, EventArgs eventArgs)
        {
           ((IDialogFrame)ViewFrame.ParentFrame).DialogButtons[0].ButtonEnabled = false;
        }

        /// <summary>
        /// Lets the control disable the button directly, apart from grid validation.
        /// </summary>
        private void DisableDialogFrameOkButton(object sender, EventArgs e)
        {
            ((IDialogFrame)ViewFrame.ParentFrame).DialogButtons[0].ButtonEnabled = false;
        }

        #endregion

        #region Overridden Public Methods

        /// <summary>
        /// Function to get services of the DLC
        /// </summary>
        /// <param name="serviceType">Service type</param>
        /// <returns>service object</returns>
        protected override object GetService(Type serviceType)
        {
            // Returns the backing field rather than the lazy property, so the provider is
            // available only after CreateViewControl has created it.
            if (serviceType == typeof(ILocalSelectionProvider))
            {
                return m_LocalSelectionProvider;
            }
            else
            {
                return base.GetService(serviceType);
            }
        }
        #endregion
    }
}
