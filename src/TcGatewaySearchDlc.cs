/*
 * Hosts the search user control as a view. The payload supplies the object type, which the control
 * receives when the framework asks for it to be created. Requests for the local selection provider
 * are forwarded to that control.
 */
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.FrameApplication.ViewManager;
using System;
namespace Siemens.Automation.TcGateway.Ui
{
    internal class TcGatewaySearchDlc : AbstractViewDlc<TcGatewaySearch>
    {
        VersionedObjectType m_ObjectType;
        TcGatewaySearch m_SearchUserControl;
        protected override TcGatewaySearch CreateViewControl( )
        {
            m_SearchUserControl = new TcGatewaySearch( WorkingContext, m_ObjectType );
            return m_SearchUserControl;
        }
        protected override object GetService( Type serviceType )
        {
            if( serviceType == typeof(Siemens.Automation.CommonServices.ILocalSelectionProvider) )
            {
                return m_SearchUserControl.LocalSelectionProvider;
            }
            return base.GetService( serviceType );
        }
        public override void SetPayload( object payloadData )
        {
            // SetPayload has to run before CreateViewControl, or the control is built with the
            // default object type.
            m_ObjectType = (VersionedObjectType)payloadData;
        }
    }
}
