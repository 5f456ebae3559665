/*
 * Hosts the item-creation control inside a dialog view and ties the dialog's first button to the
 * state of the control's custom property grid. SetPayload must run before CreateViewControl, which
 * reads three payload entries to build the control, subscribes to dialog and grid events, and
 * publishes a fixed list of field names as the local selection. The first button starts disabled
 * while any required non-object property is blank, and the grid's valid and invalid events toggle
 * it afterwards. Pressing any button other than Cancel copies the grid data into the payload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ControlCommandRouting;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.TcGateway.Basic;
namespace Siemens.Automation.TcGateway.Ui
{
    internal class TcItemDetailsViewDlc : AbstractViewDlc<TcItemCreationControl>
    {
        /// <summary>
        /// Created lazily through LocalSelectionProvider. GetService returns this field directly,
        /// so it yields null until CreateViewControl has used the property.
        /// </summary>
        private ILocalSelectionProvider m_LocalSelectionProvider;
        private ILocalSelectionProvider LocalSelectionProvider => m_LocalSelectionProvider ?? (m_LocalSelectionProvider = new LocalSelectionProvider());

        private TcItemCreationControl m_TcItemDetailsControl;
        /// <summary>
        /// Set by SetPayload. It becomes null when the payload is not an IDictionary&lt;string,
        /// object&gt;, and CreateViewControl then fails when it indexes it.
        /// </summary>
        private IDictionary<string, object> m_PayLoads;
        /// <summary>
        /// Created on the first ICommandTarget request and reused for later requests.
        /// </summary>
        private ControlCommandMediator m_TextControlMediator;

        private void OnDialogButtonPressed(object sender, DialogFrameButtonEventArgs e)
        {
            // Cancel leaves the payload untouched; every other result copies the user's grid input
            // into it.
            if (e.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            List<ITcAdditionalProperties> customPropertyGridData = m_TcItemDetailsControl.GetCustomPropertyGridData();
            m_TcItemDetailsControl.PopulatePayloadWithUserInputData(customPropertyGridData);
        }

        protected override object GetService(Type serviceType)
        {
            if (serviceType == typeof(ILocalSelectionProvider))
            {
                return m_LocalSelectionProvider;
            }
            if (serviceType == typeof(IDialogFrame))
            {
                return base.ViewFrame.ParentFrame as IDialogFrame;
            }
            if (serviceType == typeof(ICommandTarget))
            {
                if (m_TextControlMediator == null)
                {
                    m_TextControlMediator = new ControlCommandMediator(base.Control, base.WorkingContext, null);
                }
                return m_TextControlMediator;
            }
            return base.GetService(serviceType);
        }

        public override void SetPayload(object payLoad)
        {
            m_PayLoads = payLoad as IDictionary<string, object>;
        }

        protected override TcItemCreationControl CreateViewControl()
        {
            // A missing key makes the dictionary indexer throw, while an entry of the wrong type
            // reaches the control as null through the as casts.
            m_TcItemDetailsControl = new TcItemCreationControl(base.WorkingContext, m_PayLoads["VersioningObjectProperties"] as NameObjectCollection, m_PayLoads["ItemNamePropertyAdapterContainer"] as Siemens.Automation.Basics.DataBinding.IPropertyContainer, m_PayLoads["TeamCenterTypesAndSubtypes"] as Dictionary<string, string>);
            // Without a view frame there is no dialog to wire, so the button state and event
            // subscriptions are skipped, but the control is still created and returned.
            if (base.ViewFrame != null)
            {
                SetOkButtonEnableDisableStatus();
                (base.ViewFrame.ParentFrame as IDialogFrame).ButtonPressed += new EventHandler<DialogFrameButtonEventArgs>(OnDialogButtonPressed);
                m_TcItemDetailsControl.CustomPropertyGridValid += TcItemDetailsControlOnCustomPropertyGridValid;
                m_TcItemDetailsControl.CustomPropertyGridInValid += TcItemDetailsControlOnCustomPropertyGridInValid;
            }
            ArrayList arrayList = new ArrayList
            {
                "Name",
                "ItemId",
                "RevisionId",
                "Comment",
                "Project",
                "FolderPath"
            };
            // The same list is passed as both the selection and the last argument.
            LocalSelectionProvider.SetSelection(arrayList, null, arrayList);
            return m_TcItemDetailsControl;
        }

        private void SetOkButtonEnableDisableStatus()
        {
            List<ITcAdditionalProperties> customPropertyGridData = m_TcItemDetailsControl.GetCustomPropertyGridData();
            // Example: a required string property whose Value is null or "  " disables the first
            // button, while a required Object-type property with no value does not.
            if (customPropertyGridData != null && customPropertyGridData.Any((ITcAdditionalProperties s) => s.MappedPropertiesList.Any((ITcProperty z) => z.IsRequired && z.PropertyType != Siemens.Automation.TcGateway.Basic.TcMappedAttributeType.Object && string.IsNullOrWhiteSpace(z.Value?.ToString()))))
            {
                (base.ViewFrame.ParentFrame as IDialogFrame).DialogButtons[0].ButtonEnabled = false;
            }
            else
            {
                (base.ViewFrame.ParentFrame as IDialogFrame).DialogButtons[0].ButtonEnabled = true;
            }
        }

        private void TcItemDetailsControlOnCustomPropertyGridValid(object sender, EventArgs eventArgs)
        {
            (base.ViewFrame.ParentFrame as IDialogFrame).DialogButtons[0].ButtonEnabled = true;
        }

        private void TcItemDetailsControlOnCustomPropertyGridInValid(object sender, EventArgs eventArgs)
        {
            (base.ViewFrame.ParentFrame as IDialogFrame).DialogButtons[0].ButtonEnabled = false;
        }
    }
}
