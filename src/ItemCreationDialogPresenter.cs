/*
 * Shows a modal dialog for creating a new item and keeps it open until every property in the
 * supplied container passes validation. ShowCreateItemDialog packs the property container, the
 * versioning properties and the type map into a payload. It then opens the item-details view in a
 * new frame group and subscribes to the dialog's button event before showing it. The container is
 * kept in a field so the button handler can validate it later, and a failed check on OK resets the
 * dialog result.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
namespace Siemens.Automation.TcGateway.Ui
{
    internal class ItemCreationDialogPresenter : IItemCreationDialogPresenter
    {
        /// <summary>
        /// Set on every ShowCreateItemDialog call and read by ValidateViewControl, so validation
        /// always checks the container of the most recent call.
        /// </summary>
        IPropertyContainer m_NewItemPropContainer;
        public DialogResult ShowCreateItemDialog( IWorkingContext workingContext, IPropertyContainer newItemPropContainer ,NameObjectCollection versioningObjectProperties, Dictionary<string , string > teamcenterTypesAndSubTypes )
        {
            m_NewItemPropContainer = newItemPropContainer;
            IDictionary<string , object > itemCreationDialogPayload = PopulateItemCreationDialogPayload( newItemPropContainer, versioningObjectProperties, teamcenterTypesAndSubTypes );
            IViewManager viewManager = (IViewManager)workingContext.DlcManager.Load( "Siemens.Automation.FrameApplication.ViewManager" );
            IFrameGroup _frameGroup = viewManager.CreateFrameGroup( null );
            IViewFrame _view = _frameGroup.Show( "Siemens.Automation.TcGateway.Ui.TcItemDetailsView", itemCreationDialogPayload );
            IDialogFrame _dialogFrame = (IDialogFrame)( (IServiceProvider)_view ).GetService( typeof( IDialogFrame ) );
            // The handler must be attached before Show is called, or it would not see the button
            // presses of this dialog.
            _dialogFrame.ButtonPressed += new EventHandler<DialogFrameButtonEventArgs>( OnCreateItemDialogButtonPress );
            DialogResult result = _dialogFrame.Show();
            return result;
        }
        /// <summary>
        /// Bundles the three inputs under fixed string keys into the payload that Show passes to
        /// the item-details view.
        /// </summary>
        IDictionary<string , object > PopulateItemCreationDialogPayload( IPropertyContainer newItemPropContainer ,NameObjectCollection versioningObjectProperties, Dictionary<string , string > teamcenterTypesAndSubTypes )
        {
            IDictionary<string , object > itemCreationDialogPayload = new Dictionary<string , object >();
            itemCreationDialogPayload.Add( "VersioningObjectProperties", versioningObjectProperties );
            itemCreationDialogPayload.Add( "ItemNamePropertyAdapterContainer", newItemPropContainer );
            itemCreationDialogPayload.Add( "TeamCenterTypesAndSubtypes", teamcenterTypesAndSubTypes );
            return itemCreationDialogPayload;
        }
        void OnCreateItemDialogButtonPress( object sender, DialogFrameButtonEventArgs e )
        {
            // Any button other than OK passes through untouched, so its dialog result stands
            // without validation.
            if( e.DialogFrameButton.ButtonType != "OK" )
            {
                return;
            }
            if( !ValidateViewControl() )
            {
                // Resetting the result to DialogResult.None cancels the close, so the user stays
                // in the dialog to correct the values.
                e.DialogResult = DialogResult.None;
            }
        }
        bool ValidateViewControl()
        {
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture;
            ErrorInfo errorInfo = new ErrorInfo();
            // Stops at the first property whose validator rejects its value; an empty container
            // counts as valid.
            foreach( string currentProp in m_NewItemPropContainer.Properties )
            {
                IPropertyAdapter propertyAdapter = m_NewItemPropContainer[ currentProp ];
                PETypeDescriptorContext context = new PETypeDescriptorContext( null, propertyAdapter );
                // Each adapter must offer an IPropertyValidateValue service, because the as-cast
                // yields null otherwise. The check uses the current UI culture and one shared
                // ErrorInfo for all properties.
                if( !( ( propertyAdapter.GetService( typeof( IPropertyValidateValue ) ) as IPropertyValidateValue ).ValidateValue( propertyAdapter.PropertyValue, context, cultureInfo, errorInfo ) ) )
                {
                    return false;
                }
            }
            return true;
        }
    }
}
