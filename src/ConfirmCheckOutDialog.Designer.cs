namespace Siemens.Automation.TcGateway.Ui
{
    partial class ConfirmCheckOutDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                if (m_LocalCopyKeptCheckBox != null)
                {
                    m_LocalCopyKeptCheckBox.Dispose();
                    m_LocalCopyKeptCheckBox = null;
                }

            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        this.m_LocalCopyKeptCheckBox = new Siemens.Automation.UI.Controls.CheckBox();
        this.m_UserConfirmationLabelTest = new Siemens.Automation.UI.Controls.Label();
        this.SuspendLayout();
        //
        // m_LocalCopyKeptCheckBox
        //
        this.m_LocalCopyKeptCheckBox.AutoSize = true;
        this.m_LocalCopyKeptCheckBox.Location = new System.Drawing.Point(6, 48);
        this.m_LocalCopyKeptCheckBox.Name = "m_LocalCopyKeptCheckBox";
        this.m_LocalCopyKeptCheckBox.Size = new System.Drawing.Size(188, 17);
        this.m_LocalCopyKeptCheckBox.TabIndex = 0;
        this.m_LocalCopyKeptCheckBox.Text = global::Siemens.Automation.TcGateway.Ui.TcGatewayUiResources.ConfirmCheckOutCheckBoxText;
        this.m_LocalCopyKeptCheckBox.UseVisualStyleBackColor = true;
        //
        // m_UserConfirmationLabelTest
        //
        this.m_UserConfirmationLabelTest.Dock = System.Windows.Forms.DockStyle.Fill;
        this.m_UserConfirmationLabelTest.Location = new System.Drawing.Point(0, 0);
        this.m_UserConfirmationLabelTest.Name = "m_UserConfirmationLabelTest";
        this.m_UserConfirmationLabelTest.LabelLines = Siemens.Automation.UI.Controls.LabelLine.MultiLine;
        this.m_UserConfirmationLabelTest.TabIndex = 1;
        //
        // ConfirmCheckOutDialog
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.m_LocalCopyKeptCheckBox);
        this.Controls.Add(this.m_UserConfirmationLabelTest);
        this.Name = "ConfirmCheckOutDialog";
        this.Size = new System.Drawing.Size(329, 89);
        this.ResumeLayout(false);
        this.PerformLayout();

        }

        #endregion

        internal Siemens.Automation.UI.Controls.CheckBox m_LocalCopyKeptCheckBox;
        private Siemens.Automation.UI.Controls.Label m_UserConfirmationLabelTest;
    }
}
