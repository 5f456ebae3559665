using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.FrameApplication.SettingsEditor;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.TcGateway.Ui;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Utils;

namespace Siemens.Automation.TcGateway.Ui
{
    [ConnectableLibraryClass(typeof(IPropertyContainer))]
    [ConnectableLibraryClass(typeof(IPropertyViewControlInfoProvider))]
    internal class TcGatewaySettingsProperteyContainerDlc : AbstractDlc, IPropertyContainer, IPropertyViewControlInfoProvider
    {
        /// <summary>
        /// Dialog result value that this page treats as the user cancelling the path change
        /// warning.
        /// </summary>
        private const int CancelResultValue = 256;

        private Dictionary<string, IPropertyAdapter> m_Properties;
        private Siemens.Automation.UI.Controls.Button m_BrowseForTcCacheLocation;
        private Siemens.Automation.UI.Controls.TextBox m_BrowseForTcCacheLocationTxtBoxPath;
        /// <summary>
        /// Last path the user confirmed; the warning compares against it and a cancel restores it.
        /// </summary>
        private string m_TcCachePathCurrentValue;

        /// <summary>
        /// Attaches the browse button for the cache location.
        /// </summary>
        /// <param name="ctrl">The control.</param>
        public void TcCacheLocation(Control ctrl)
        {
            m_BrowseForTcCacheLocation = ctrl as Siemens.Automation.UI.Controls.Button;
            if (m_BrowseForTcCacheLocation != null)
            {
                // use click of a button to invoke setting the text into related text box
                m_BrowseForTcCacheLocation.Click += (sender, e) =>
                {
                    ShowDialog();
                };
            }
        }

        /// <summary>
        /// Tcs the cache location text box path.
        /// </summary>
        /// <param name="ctrl">The control.</param>
        public void TcCacheLocationTxtBoxPath(Control ctrl)
        {
            m_BrowseForTcCacheLocationTxtBoxPath = ctrl as Siemens.Automation.UI.Controls.TextBox;
            // Depends on DoAttach having filled m_Properties; the value read here becomes the
            // confirmed baseline.
            IPropertyAdapter propertyAdapter = m_Properties["TcGatwaySettings/TcCachePathTextBox"];
            m_TcCachePathCurrentValue = propertyAdapter.PropertyValue as string;
            if (m_BrowseForTcCacheLocationTxtBoxPath != null)
            {
                propertyAdapter.PropertyChanged +=
                    TcGatewaySettingPropertyValidatorOnPropertyChanged;
            };
        }

        /// <summary>
        /// Only a real difference from the confirmed path opens the warning, so the revert on
        /// cancel, which sets the value back to that path, raises no second prompt.
        /// </summary>
        private void TcGatewaySettingPropertyValidatorOnPropertyChanged(object sender, PropertyAdapterUpdateEventArgs propertyAdapterUpdateEventArgs)
        {
            var updatedPath = (string)m_Properties["TcGatwaySettings/TcCachePathTextBox"].PropertyValue;
            if (!string.Equals(m_TcCachePathCurrentValue, updatedPath, StringComparison.InvariantCultureIgnoreCase))
            {
                ShowPathChangeWarningMsg();
            }
        }

        /// <summary>
        /// Shows a dialog to browse for directory
        /// </summary>
        private void ShowDialog()
        {
            IPropertyAdapter adptr = m_Properties["TcGatwaySettings/TcCachePathTextBox"];

            using (var dialog = new FolderBrowserDialog())
            {
                // Descriptions
                dialog.ShowNewFolderButton = true;
                dialog.Description = TcGatewayUiResources.TcGatwayCacheSettingPathOpenFileDialogCaption;

                // Initial folder - only used if the path already exists
                if (System.IO.Directory.Exists((string)adptr.PropertyValue))
                {
                    dialog.SelectedPath = (string)adptr.PropertyValue;
                }

                using (new InterceptHelper())
                {
                    // Open the dialog
                    dialog.ShowDialog();
                }

                // set the text of text box as this must to be reflected in the text box rather then in property value
                if (((IPropertyValidateValue)adptr).ValidateValue(dialog.SelectedPath, null, null, new ErrorInfo()))
                {
                    // The text box is set first because it is what the user sees; setting the
                    // property then persists it and may open the change warning.
                    m_BrowseForTcCacheLocationTxtBoxPath.Text = dialog.SelectedPath;
                    adptr.PropertyValue = dialog.SelectedPath;
                }
            }
        }

        private void ShowPathChangeWarningMsg()
        {
            var propertyAdapter = m_Properties["TcGatwaySettings/TcCachePathTextBox"];
            var feedbackService = ((IPlatformServiceContainer)WorkingContext).GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService;
            var messageBoxResult = ((ITcGatewayFeebackMessagesHelper)new TcGatewayFeebackMessagesHelper()).DisplayMessageBox(feedbackService, TcGatewayUiResources.TcGatwayCachePathUpdate, "TcCacheGatewayPathUpdateWarning", null);
            // On cancel the old path is written back, which also stores it again in the settings
            // service.
            if ((int)messageBoxResult == CancelResultValue)
            {
                //roll back the updated value
                propertyAdapter.PropertyValue = m_TcCachePathCurrentValue;
                return;
            }
            // Any other result confirms the change, making the new path the baseline for later
            // comparisons.
            m_TcCachePathCurrentValue = (string)propertyAdapter.PropertyValue;
        }
                
        /// <summary>
        /// Does the on attach work.
        /// </summary>
        /// <returns></returns>
        protected override bool DoAttach()
        {
            // All other members of this class read m_Properties, so it must be built here before
            // any control is attached.
            m_Properties = new Dictionary<string, IPropertyAdapter>();

            ISettingsService service = (ISettingsService)WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService");
            var tcCachePath = service.GetValue<string>("TcGatwaySettings/TcCachePathTextBox");
            // If not previously used set the default project directory
            if (string.IsNullOrEmpty(tcCachePath))
            {
                tcCachePath = service.GetValue<string>("_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY");
                service.SetValue("TcGatwaySettings/TcCachePathTextBox", tcCachePath);
            }
            m_Properties.Add("TcGatwaySettings/TcCachePathTextBox", new TcGatewaySettingPropertyValidator(
                "TcGatwaySettings/TcCachePathTextBox",
                tcCachePath,
                this,
                service));
            return base.DoAttach();
        }

        #region IPropertyContainer Members

        /// <summary>
        /// Gets the <see cref="Siemens.Automation.Basics.DataBinding.IPropertyAdapter"/> with the specified name.
        /// </summary>
        /// <value></value>
        IPropertyAdapter IPropertyContainer.this[string name]
        {
            get
            {
                IPropertyAdapter result;
                // Unknown names give null instead of throwing.
                m_Properties.TryGetValue(name, out result);
                return result;
            }
        }

        /// <summary>
        /// Gets a list of all supported properties. The adapters of the <see cref="Siemens.Automation.Basics.IPropertyContainer.Properties" /> can be queries by using the indexer
        /// the <see cref="Siemens.Automation.Basics.IPropertyContainer.this[string]" />.
        /// </summary>
        /// <value></value>
        IList<string> IPropertyContainer.Properties
        {
            get { return new List<string>(m_Properties.Keys); }
        }

        /// <summary>
        /// Occurs when [object changed].
        /// </summary>
        event EventHandler IPropertyContainer.ObjectChanged
        {
            // ObjectChanged is never raised; subscriptions are ignored.
            add { }
            remove { }
        }

        #endregion IPropertyContainer Members

        #region IPropertyViewControlInfoProvider Members

        /// <summary>
        /// Gets a dictionary storing the element names of other section views (see <see cref="PropertyView" />)
        /// and the settings object containing the <see cref="IPropertyView" /> associated to the other
        /// property view sections.
        /// </summary>
        /// <returns>A dictionary storing the element names and the according masterdata object.
        /// The elementname is used for the <see cref="GetElementID">element id</see> when adding
        /// the masterdata object to the masterdata object repository.</returns>
        IDictionary<string, object> IPropertyViewControlInfoProvider.GetTargetObjects()
        {
            // Links the cache-path view section to this container under the element name the
            // property view expects.
            IDictionary<string, object> otherManagedPropertyViewObjects = new Dictionary<string, object>()
            {
                {"Siemens.Automation.TcGateway.Ui.TcGatewaySettingsCachePath", this}
            };

            return otherManagedPropertyViewObjects;
        }
        #endregion IPropertyViewControlInfoProvider Members
    }
}
