using Siemens.Automation.UI.Controls;

namespace Siemens.Automation.TcGateway.Ui
{
	partial class ErrorDetailsViewDlc
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.m_DetailTextBox = new Siemens.Automation.UI.Controls.TextBox();
			this.m_AdditionalInfoLable = new Siemens.Automation.UI.Controls.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_DetailTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// m_DetailTextBox
			// 
			this.m_DetailTextBox.Location = new System.Drawing.Point(0, 18);
			this.m_DetailTextBox.Name = "m_DetailTextBox";
			this.m_DetailTextBox.ShouldValidateValue = true;
			this.m_DetailTextBox.Size = new System.Drawing.Size(405, 87);
			this.m_DetailTextBox.TabIndex = 1;
			this.m_DetailTextBox.Text = "m_DetailTextBox";
			this.m_DetailTextBox.Multiline = true;
			this.m_DetailTextBox.Name = "m_DescriptiveMessageTextBox";
			this.m_DetailTextBox.ReadOnly = true;
			this.m_DetailTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			// 
			// m_AdditionalInfoLable
			// 
			this.m_AdditionalInfoLable.LabelLines = Automation.UI.Controls.LabelLine.TwoLines;
			this.m_AdditionalInfoLable.Location = new System.Drawing.Point(0, 0);
			this.m_AdditionalInfoLable.Name = "label1";
			this.m_AdditionalInfoLable.SchemaType = Automation.UI.Controls.SchemaType.Trace;
			this.m_AdditionalInfoLable.Size = new System.Drawing.Size(175, 18);
			this.m_AdditionalInfoLable.Style = Siemens.Automation.UI.Controls.LabelStyle.Bold;
			this.m_AdditionalInfoLable.TabIndex = 0;
			this.m_AdditionalInfoLable.Text = "label1";
			// 
			// ErrorDetailsViewDlc
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_AdditionalInfoLable);
			this.Controls.Add(this.m_DetailTextBox);
			this.Name = "ErrorDetailsViewDlc";
			this.Size = new System.Drawing.Size(410, 115);
			((System.ComponentModel.ISupportInitialize)(this.m_DetailTextBox)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		private TextBox m_DetailTextBox;
		private Automation.UI.Controls.Label m_AdditionalInfoLable;
	}
}
