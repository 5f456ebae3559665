using System.Windows.Forms;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.Basics;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// The view DLC for the error details.
    /// </summary>
    public partial class ErrorDetailsViewDlc : Siemens.Automation.UI.Controls.UserControl, IMessageCellUIControl
    {
        IWorkingContext m_WorkingContext;
        /// <summary>
        /// Resource key for the label caption, not the caption itself.
        /// </summary>
        string m_LabelText = "AdditionalInfo";

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorDetailsViewDlc"/> class.
        /// </summary>
        public ErrorDetailsViewDlc()
        {
            this.InitializeComponent();
            this.m_AdditionalInfoLable.Text = ResourceManagerUtils.Instance.GetString(m_LabelText);
        }

        #region IMessageCellUIControl Members

        /// <summary>
        /// Gets the control associated with this instance.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="data">The data.</param>
        public void SetData(object data)
        {
            // Only the first element of an object array is shown; other data types are ignored,
            // and an empty array throws.
            object[] payLoad = data as object[];
            if (payLoad != null)
            {
                string description = payLoad[0] as string;
                this.m_DetailTextBox.Text = description;
            }
        }
        #endregion

        #region IDlc Members

        /// <summary>
        /// Attaches this instance of the DLC to the specified working context.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>
        /// True, if the attach process is finished successfully, otherwise False
        /// </returns>
        public bool Attach(IWorkingContext workingContext)
        {
            this.m_WorkingContext = workingContext;
            return true;
        }

        /// <summary>
        /// Posts the attach.
        /// </summary>
        public void PostAttach()
        {
            // No code required
        }

        /// <summary>
        /// Pres the detach.
        /// </summary>
        public void PreDetach()
        {
            // No code required
        }

        /// <summary>
        /// Detaches this instance of the DLC from the working context.
        /// </summary>
        public void Detach()
        {
            // No code required
        }

        /// <summary>
        /// Clones this instance of the DLC object.
        /// </summary>
        /// <param name="workingContext">The working context.</param>
        /// <returns>
        /// A clonned object of the DLC.
        /// </returns>
        public IDlc Clone(IWorkingContext workingContext)
        {
            // Cloning is not supported for this control; callers get null.
            return null;
        }

        /// <summary>
        /// Gets the value which shows, if the DLC can be unloaded.
        /// </summary>
        public PreDetachResults CanUnload
        {
            get { return PreDetachResults.Success; }
        }


        /// <summary>
        /// Gets the type name of the DLC class.
        /// </summary>
        public string ClassName
        {
            get { return this.GetType().ToString(); }
        }

        /// <summary>
        /// Gets the working context of this DLC object.
        /// </summary>
        public IWorkingContext WorkingContext
        {
            get { return this.m_WorkingContext; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                components = null;
            }

            // The label and text box are disposed only when disposing is true, not from the finalizer.
            if (disposing && m_AdditionalInfoLable != null)
            {
                m_AdditionalInfoLable.Dispose();
                m_AdditionalInfoLable = null;
            }

            if (disposing && m_DetailTextBox != null)
            {
                m_DetailTextBox.Dispose();
                m_DetailTextBox = null;
            }

            m_LabelText = null;
            m_WorkingContext = null;
            base.Dispose(disposing);
        }

        #endregion
    }
}
