/*
 * Serves as the shared base for the Teamcenter lock strategies: CheckOutStratergy and
 * CheckInStrategy derive from it, override Perform and LockStatergyMessageCaption, and call its
 * protected helpers. Each Teamcenter step is a named business-logic command built from a
 * NameObjectCollection and run through TcGatewayCommonUtils.CreateAndExecuteCommand, and a
 * CommandFailed result is shown in a message box titled with the subclass caption.
 * OpenLatestVersionFromTeamcenter chains Fetch, save, close, directory deletion, Unzip, archive
 * deletion and CreateVersionInfoFile before reopening the project or library. Version info XML
 * goes through VersionInfoManager, which, like ServiceProviderHelperWrapper, is created on first
 * use unless one is assigned.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
using System;
using Siemens.Automation.CommonServices.SettingsService;
using System.IO;
namespace Siemens.Automation.TcGateway.Ui
{
    internal abstract class TcObjectLockStratergy
    {
        ISettingsService m_SettingsService;
        IFeedbackService m_FeedBackService;
        ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        ICoreObjectUtil m_CoreObjectUtil;
        ICommandProcessor m_CommandProcessor;
        IWorkingContext m_ViewContext;
        IOpenCloseManager m_OpenCloseManager;
        /// <summary>
        /// Backs the TcGatewayCommonUtils property; OpenLatestVersionFromTeamcenter uses this field
        /// directly for DeleteLibraryDirectory and the property elsewhere, and both give the same
        /// object.
        /// </summary>
        ITcGatewayCommonUtils m_TcGatewayCommonUtils;
        /// <summary>
        /// Stays null until VersionInfoManager is first read, and from then on holds a default
        /// VersionInfoManager unless a caller has assigned one.
        /// </summary>
        IVersionInfoManager m_VersionInfoManager;
        IServiceProviderHelperWrapper m_ServiceProviderHelperWrapper;
        protected IServiceProviderHelperWrapper ServiceProviderHelperWrapper
        {
            get
            {
                // Created on first access and then kept; with no setter, this is always a default
                // ServiceProviderHelperWrapper.
                return m_ServiceProviderHelperWrapper ?? ( m_ServiceProviderHelperWrapper = new ServiceProviderHelperWrapper() );
            }
        }
        /// <summary>
        /// Stores each service as given. Only settingsService has a fallback, in SettingsService.
        /// The subclasses shown pass a fresh TcGatewayCommonUtils.
        /// </summary>
        internal TcObjectLockStratergy( ISettingsService settingsService, IFeedbackService feedbackService, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper, ICoreObjectUtil coreObjectUtil, ICommandProcessor commandProcessor, IWorkingContext viewContext, IOpenCloseManager openCloseManager,ITcGatewayCommonUtils tcGatewayCommonUtils )
        {
            m_SettingsService     = settingsService;
            m_CoreObjectUtil = coreObjectUtil;
            m_FeedBackService     = feedbackService;
            m_TcGatewayFeebackMessagesHelper = tcGatewayFeebackMessagesHelper;
            m_CommandProcessor    = commandProcessor;
            m_ViewContext         = viewContext;
            m_OpenCloseManager = openCloseManager;
            m_TcGatewayCommonUtils = tcGatewayCommonUtils;
        }
        public virtual bool Perform( object commandObject )
        {
            // Default for a strategy that does nothing; the shown subclasses override it to run
            // their whole check-out or check-in flow and return whether it succeeded.
            return true;
        }
        public virtual string LockStatergyMessageCaption
        {
            get
            {
                // Every message box raised by the helpers in this class uses this caption, so an
                // override decides the title of their failures; CheckInStrategy and
                // CheckOutStratergy return their own captions.
                return TcGatewayUiResources.MsgBoxCaptionError;
            }
        }
        protected ISettingsService SettingsService
        {
            get
            {
                // A null settingsService from the constructor is replaced by loading the settings
                // service through the view context, which must then be non-null.
                if( m_SettingsService == null )
                {
                    m_SettingsService = (ISettingsService)m_ViewContext.DlcManager.Load( "Siemens.Automation.CommonServices.SettingsService" );
                }
                return m_SettingsService;
            }
        }
        public ITcGatewayCommonUtils TcGatewayCommonUtils
        {
            get
            {
                return m_TcGatewayCommonUtils;
            }
            set
            {
                // Lets another ITcGatewayCommonUtils replace the one passed to the constructor;
                // CheckInStrategy assigns a new instance here when the value is null before it
                // reopens the object.
                m_TcGatewayCommonUtils = value;
            }
        }
        public IVersionInfoManager VersionInfoManager
        {
            get
            {
                // An assigned manager is used by CreateVersionInfoFile,
                // IsVersionedProjectLibraryModified and the private version info writers alike.
                return m_VersionInfoManager ?? ( m_VersionInfoManager = new VersionInfoManager() );
            }
            set
            {
                m_VersionInfoManager = value;
            }
        }
        protected bool CheckOut( ITcGatewayObject tcGatewayObject )
        {
            NameObjectCollection parameters = new NameObjectCollection( 1 );
            parameters.Add( "TcGatewayObject", tcGatewayObject );
            CommandResult result = TcGatewayCommonUtils.CreateAndExecuteCommand( m_CommandProcessor, "TcGateway.BL.CheckOut", null, parameters, true );
            // Only CommandFailed counts as failure, and the exception is shown before returning
            // false; every other return code, including Error or Warning, yields true.
            if( result.ReturnCode == CommandReturnCodes.CommandFailed )
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox( m_FeedBackService, m_CommandProcessor, result.Exception, LockStatergyMessageCaption );
                return false;
            }
            return true;
        }
        protected CommandResult CancelCheckOut( ITcGatewayObject tcGatewayObject )
        {
            NameObjectCollection parameters = new NameObjectCollection( 2 );
            parameters.Add( "TcGatewayObject", tcGatewayObject );
            CommandResult result = TcGatewayCommonUtils.CreateAndExecuteCommand( m_CommandProcessor, "TcGateway.BL.BlCancelCheckOut", null, parameters, true );
            // Unlike CheckOut and CheckIn, a failure is shown here but the raw CommandResult is
            // returned, so the caller decides how to react to its return code.
            if( result.ReturnCode == CommandReturnCodes.CommandFailed )
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox( m_FeedBackService, m_CommandProcessor, result.Exception, LockStatergyMessageCaption );
            }
            return result;
        }
        /// <summary>
        /// Replaces the local copy with the latest Teamcenter version and reopens it, returning
        /// false on any failing step; after the close, a failure returns without reopening. A null
        /// fetch result returns false with only the message Fetch may have shown.
        /// </summary>
        protected bool OpenLatestVersionFromTeamcenter( ITcGatewayObject tcGatewayObject , object commandObject , bool isOpenedInReadMode )
        {
            ICoreObject versionedCoreObject = ServiceProviderHelperWrapper.AccessService<ICoreObject>( commandObject );
            //Get the latest version info from tc
            IVersionInformation versionInformation = Fetch( tcGatewayObject, versionedCoreObject );
            if( versionInformation != null )
            {
                // Starter file info and the object type are captured before Close, and the same
                // starter file path is reopened at the end.
                IStarterFileInfo starterFileInfo = TcGatewayCommonUtils.GetStarterFileInfo( versionedCoreObject.Persistence.ProjectPath );
                VersionedObjectType projectVersionedObjectType = m_CoreObjectUtil.CurrentVersionedObjectType( versionedCoreObject );
                //before deleting the versioned lib directory , save the project
                SaveProjectOrLibrary( (versionedCoreObject ) );
                //close the project/versioned library.
                m_OpenCloseManager.Close( commandObject, projectVersionedObjectType, false );
                // This is the whole directory holding the starter file that gets deleted; for
                // example, a starter file C:\A\B\s.x gives C:\A\B.
                string versionedDirectoryPath = Path.GetDirectoryName( starterFileInfo.StarterFilePath );
                try
                {
                    m_TcGatewayCommonUtils.DeleteLibraryDirectory( versionedDirectoryPath );
                }
                catch( UnauthorizedAccessException )
                {
                    // UnauthorizedAccessException and IOException both mean the directory could
                    // not be removed, so both show FolderUseError with that path and stop.
                    m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, LockStatergyMessageCaption, "FolderUseError", new MessageCellParameters((ILocationNavigator)null, new object[] { versionedDirectoryPath }));
                    return false;
                }
                catch( IOException )
                {
                    m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, LockStatergyMessageCaption, "FolderUseError", new MessageCellParameters((ILocationNavigator)null, new object[] { versionedDirectoryPath }));
                    return false;
                }

                // The unzip target is a sibling of the deleted directory, named after the
                // Teamcenter object: for C:\A\B\s.x and Name N it is C:\A\N.
                string unZipDestinationFolder = Path.Combine( Directory.GetParent( Path.GetDirectoryName( starterFileInfo.StarterFilePath ) ).FullName, tcGatewayObject.Name );
                Directory.CreateDirectory( unZipDestinationFolder );
                //unzip fetched files to project\work\library folder
                CommandResult result = Unzip( tcGatewayObject, unZipDestinationFolder, versionInformation.DataSetFileName );
                if( result.ReturnCode == CommandReturnCodes.CommandFailed )
                {
                    // Exact type comparison, so only TcGatewayRecoverableException itself gets the
                    // gateway error display; a derived type, another exception or a null exception
                    // falls to the FolderUseError box for the destination folder.
                    if (result.Exception?.GetType()== typeof(TcGatewayRecoverableException))
                    {
                        m_TcGatewayFeebackMessagesHelper.DisplayGatewayErrorMessage(result, m_FeedBackService);
                    }
                    else
                    {
                        m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, LockStatergyMessageCaption, "FolderUseError", new MessageCellParameters((ILocationNavigator)null, new object[] { unZipDestinationFolder }));
                    }
                    return false;
                }
                // Removes the fetched archive from ArchiveFilePath, which Fetch set to the
                // temporary export directory, after it has been unpacked.
                TcGatewayCommonUtils.DeleteFile( Path.Combine( tcGatewayObject.ArchiveFilePath, versionInformation.DataSetFileName ) );
                // The parent of the unzip folder, C:\A in the example, is passed to
                // CreateVersionInfoFile with the fetched dataset version id and the text False as
                // the modified value.
                string versionedDirectory = Directory.GetParent( unZipDestinationFolder ).FullName;
                CreateVersionInfoFile( versionedDirectory, versionInformation.DatasetVersionId, false.ToString() );
                // Success means Open returned a core object; a null return from Open makes the
                // whole method report failure.
                return m_OpenCloseManager.Open( starterFileInfo.StarterFilePath, isOpenedInReadMode, projectVersionedObjectType, false ) != null;
            }
            return false;
        }
        protected CommandResult Unzip( ITcGatewayObject tcGatewayObject, string unzipFilePath, string archivedFileNameWithExtn )
        {
            NameObjectCollection parameters = new NameObjectCollection( 2 );
            parameters.Add( "TcGatewayObject", tcGatewayObject );
            parameters.Add( "UnzipDestinationPath", unzipFilePath );
            parameters.Add( "ArchivedFileNameWithExtn", archivedFileNameWithExtn );
            // Runs BlUnzipArchivedVersion with the object, destination and archive file name; the
            // result is returned unchecked so OpenLatestVersionFromTeamcenter can choose the
            // message.
            return TcGatewayCommonUtils.CreateAndExecuteCommand( m_CommandProcessor, "TcGateway.BL.BlUnzipArchivedVersion", null, parameters, true );
        }
        protected void CreateVersionInfoFile( string folderPath, string datasetId, string isModified )
        {
            // isModified travels as text; for example, false.ToString() gives "False".
            VersionInfoManager.Create( folderPath, datasetId, isModified );
        }
        protected ITcGatewayObject CreateTcGatewayObject( ICoreObject versionedCoreObject )
        {
            // Builds a fresh gateway object from the core object's versioned type, display name
            // and ItemId and RevisionId expando attributes; ArchiveFilePath stays unset until
            // Fetch assigns it.
            TcGatewayObject tcGatewayObject = new TcGatewayObject();
            tcGatewayObject.Type = m_CoreObjectUtil.CurrentVersionedObjectType( versionedCoreObject );
            tcGatewayObject.Name = m_CoreObjectUtil.GetDisplayName( ServiceProviderHelperWrapper.AccessService<IBrowsable>( versionedCoreObject ) );
            tcGatewayObject.RevisionId = m_CoreObjectUtil.GetExpandoAttributeValue( versionedCoreObject, "RevisionId" );
            tcGatewayObject.ItemId = m_CoreObjectUtil.GetExpandoAttributeValue( versionedCoreObject, "ItemId" );
            return tcGatewayObject;
        }
        protected bool CheckIn( ITcGatewayObject tcGatewayObject )
        {
            NameObjectCollection parameters = new NameObjectCollection( 1 );
            parameters.Add( "TcGatewayObject", tcGatewayObject );
            CommandResult result = TcGatewayCommonUtils.CreateAndExecuteCommand( m_CommandProcessor, "TcGateway.BL.CheckIn", null, parameters, true );
            // Same rule as CheckOut: only CommandFailed shows the exception and returns false.
            if( result.ReturnCode == CommandReturnCodes.CommandFailed )
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox( m_FeedBackService, m_CommandProcessor, result.Exception, LockStatergyMessageCaption );
                return false;
            }
            return true;
        }
        protected void SaveProjectOrLibrary( ICoreObject projectOrLibraryObject )
        {
            // The explicit cast throws if the object is not an IServiceProvider, and a missing
            // IWorkingContextProvider service makes the member access on null throw.
            IWorkingContext workingContext = ( ( ( IServiceProvider )projectOrLibraryObject ).GetService( typeof( IWorkingContextProvider ) ) as IWorkingContextProvider ).WorkingContext;
            m_CoreObjectUtil.SaveProjectOrLibrary( workingContext);
        }
        protected bool IsVersionedProjectLibraryModified( ICoreObject projectOrLibraryObject )
        {
            // The in-memory modified flag wins. The version info XML is read only when that flag
            // is false, so unsaved edits count as modified without any file read.
            bool isProjectOrLibModified = projectOrLibraryObject.Persistence.IsModified;
            if( !isProjectOrLibModified )
            {
                string versionInfoXmlPath = m_CoreObjectUtil.GetVersionInfoXmlPath( projectOrLibraryObject );
                // Convert.ToBoolean turns the stored text "True" or "False" into a bool; a null
                // value gives false, and other text throws FormatException.
                isProjectOrLibModified = Convert.ToBoolean( VersionInfoManager.ReadFromElement( versionInfoXmlPath, "IsModified" ) );
            }
            return isProjectOrLibModified;
        }
        protected void DisplayFeedBackMessage( string caption, string messageId, MessageCellParameters innerExceptionParameter = null )
        {
            m_TcGatewayFeebackMessagesHelper.DisplayMessageBox( m_FeedBackService, caption, messageId, innerExceptionParameter );
        }
        private void UpdateVersionInfoDatasetVersionId( string versionInfoXmlPath, string datasetVersionId )
        {
            VersionInfoManager.WriteToElement( versionInfoXmlPath, "DatasetVersionId", datasetVersionId );
        }
        private void UpdateVersionInfoIsModified( string versionInfoXmlPath, bool isModified )
        {
            // bool.ToString writes "True" or "False", the same text
            // IsVersionedProjectLibraryModified parses back with Convert.ToBoolean.
            VersionInfoManager.WriteToElement( versionInfoXmlPath, "IsModified", isModified.ToString() );
        }
        private IVersionInformation Fetch( ITcGatewayObject tcGatewayObject, ICoreObject versionedCoreObject )
        {
            // Any file at the temporary export path is deleted before fetching. Its directory is
            // then stored on the caller's tcGatewayObject, a change the caller sees and later uses
            // to delete the archive.
            string temporaryExportPath = TcGatewayCommonUtils.GetTemporaryExportPath( versionedCoreObject );
            TcGatewayCommonUtils.DeleteFile( temporaryExportPath );
            tcGatewayObject.ArchiveFilePath = Path.GetDirectoryName( temporaryExportPath );
            NameObjectCollection parameters = new NameObjectCollection();
            parameters.Add( "TcGatewayObject", tcGatewayObject );
            parameters.Add( "CoreObject", versionedCoreObject );
            CommandResult result = TcGatewayCommonUtils.CreateAndExecuteCommand( m_CommandProcessor, "TcGateway.BL.Fetch", null, parameters, true );
            if( result.ReturnCode == CommandReturnCodes.CommandFailed )
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox( m_FeedBackService, m_CommandProcessor, result.Exception, LockStatergyMessageCaption );
                return null;
            }
            // Returns null on CommandFailed and also when ReturnValue is not an
            // IVersionInformation; OpenLatestVersionFromTeamcenter treats null as failure.
            return result.ReturnValue as IVersionInformation;
        }
    }
}
