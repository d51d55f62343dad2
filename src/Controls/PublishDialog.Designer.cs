namespace VALRELIO.StudioAddin.Publish.Controls
{
    partial class PublishDialog
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            this.pnlOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.cbGenerateCode = new System.Windows.Forms.CheckBox();
            this.cbPublishAuth = new System.Windows.Forms.CheckBox();
            this.cbCreateTable = new System.Windows.Forms.CheckBox();
            this.cbPublishPortalMenu = new System.Windows.Forms.CheckBox();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.selectMetadataTree = new VALRELIO.StudioAddin.Publish.Controls.SelectMetadataTree();
            this.selectFilePage = new VALRELIO.StudioAddin.Publish.Controls.SelectFilePage();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlOptions.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOptions
            // 
            this.pnlOptions.Controls.Add(this.cbGenerateCode);
            this.pnlOptions.Controls.Add(this.cbPublishAuth);
            this.pnlOptions.Controls.Add(this.cbCreateTable);
            this.pnlOptions.Controls.Add(this.cbPublishPortalMenu);
            this.pnlOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Padding = new System.Windows.Forms.Padding(6);
            this.pnlOptions.Size = new System.Drawing.Size(684, 36);
            this.pnlOptions.TabIndex = 0;
            // 
            // cbGenerateCode
            // 
            this.cbGenerateCode.Name = "cbGenerateCode";
            this.cbGenerateCode.Size = new System.Drawing.Size(110, 20);
            this.cbGenerateCode.TabIndex = 0;
            this.cbGenerateCode.Text = "生成代码";
            // 
            // cbPublishAuth
            // 
            this.cbPublishAuth.Name = "cbPublishAuth";
            this.cbPublishAuth.Size = new System.Drawing.Size(110, 20);
            this.cbPublishAuth.TabIndex = 1;
            this.cbPublishAuth.Text = "发布权限";
            // 
            // cbCreateTable
            // 
            this.cbCreateTable.Name = "cbCreateTable";
            this.cbCreateTable.Size = new System.Drawing.Size(130, 20);
            this.cbCreateTable.TabIndex = 2;
            this.cbCreateTable.Text = "创建数据库表";
            // 
            // cbPublishPortalMenu
            // 
            this.cbPublishPortalMenu.Name = "cbPublishPortalMenu";
            this.cbPublishPortalMenu.Size = new System.Drawing.Size(130, 20);
            this.cbPublishPortalMenu.TabIndex = 3;
            this.cbPublishPortalMenu.Text = "发布门户菜单";
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1.Controls.Add(this.selectMetadataTree);
            this.splitMain.Panel2.Controls.Add(this.selectFilePage);
            this.splitMain.Size = new System.Drawing.Size(684, 400);
            this.splitMain.SplitterDistance = 330;
            this.splitMain.TabIndex = 1;
            // 
            // selectMetadataTree
            // 
            this.selectMetadataTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectMetadataTree.Name = "selectMetadataTree";
            this.selectMetadataTree.TabIndex = 0;
            // 
            // selectFilePage
            // 
            this.selectFilePage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectFilePage.Name = "selectFilePage";
            this.selectFilePage.TabIndex = 0;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnOK);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(684, 40);
            this.pnlBottom.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(510, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(597, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            // 
            // PublishDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(684, 476);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlOptions);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "发布";
            this.pnlOptions.ResumeLayout(false);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel pnlOptions;
        private System.Windows.Forms.CheckBox cbGenerateCode;
        private System.Windows.Forms.CheckBox cbPublishAuth;
        private System.Windows.Forms.CheckBox cbCreateTable;
        private System.Windows.Forms.CheckBox cbPublishPortalMenu;
        private System.Windows.Forms.SplitContainer splitMain;
        private SelectMetadataTree selectMetadataTree;
        private SelectFilePage selectFilePage;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
