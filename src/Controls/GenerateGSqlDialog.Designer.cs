namespace VALRELIO.StudioAddin.Publish.Controls
{
	partial class GenerateGSqlDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenerateGSqlDialog));
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.cbSelectAll = new System.Windows.Forms.CheckBox();
			this.lblPrompt = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.clbObject = new System.Windows.Forms.CheckedListBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlHeader = new System.Windows.Forms.Panel();
			this.pnlBottom.SuspendLayout();
			this.pnlMain.SuspendLayout();
			this.pnlHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlBottom.Controls.Add(this.cbSelectAll);
			this.pnlBottom.Controls.Add(this.lblPrompt);
			this.pnlBottom.Controls.Add(this.btnCancel);
			this.pnlBottom.Controls.Add(this.btnOK);
			resources.ApplyResources(this.pnlBottom, "pnlBottom");
			this.pnlBottom.Name = "pnlBottom";
			// 
			// cbSelectAll
			// 
			resources.ApplyResources(this.cbSelectAll, "cbSelectAll");
			this.cbSelectAll.Checked = true;
			this.cbSelectAll.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbSelectAll.Name = "cbSelectAll";
			this.cbSelectAll.UseVisualStyleBackColor = true;
			this.cbSelectAll.CheckedChanged += new System.EventHandler(this.cbSelectAll_CheckedChanged);
			// 
			// lblPrompt
			// 
			resources.ApplyResources(this.lblPrompt, "lblPrompt");
			this.lblPrompt.ForeColor = System.Drawing.Color.Red;
			this.lblPrompt.Name = "lblPrompt";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.clbObject);
			resources.ApplyResources(this.pnlMain, "pnlMain");
			this.pnlMain.Name = "pnlMain";
			// 
			// clbObject
			// 
			this.clbObject.CheckOnClick = true;
			resources.ApplyResources(this.clbObject, "clbObject");
			this.clbObject.FormattingEnabled = true;
			this.clbObject.Name = "clbObject";
			this.clbObject.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbObject_ItemCheck);
			this.clbObject.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.clbObject_Format);
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// pnlHeader
			// 
			this.pnlHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlHeader.Controls.Add(this.lblTitle);
			resources.ApplyResources(this.pnlHeader, "pnlHeader");
			this.pnlHeader.Name = "pnlHeader";
			// 
			// GenerateGSqlDialog
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.pnlHeader);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GenerateGSqlDialog";
			this.ShowIcon = false;
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			this.pnlMain.ResumeLayout(false);
			this.pnlHeader.ResumeLayout(false);
			this.pnlHeader.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.CheckBox cbSelectAll;
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.CheckedListBox clbObject;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Panel pnlHeader;
	}
}
