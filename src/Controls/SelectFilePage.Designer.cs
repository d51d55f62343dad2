namespace VALRELIO.StudioAddin.Publish.Controls
{
    partial class SelectFilePage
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFilePage));
            this.tvFile = new System.Windows.Forms.TreeView();
            this.cms1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCollapseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.cms1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvFile
            // 
            this.tvFile.CheckBoxes = true;
            this.tvFile.ContextMenuStrip = this.cms1;
            this.tvFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFile.Font = new System.Drawing.Font("宋体", 10F);
            this.tvFile.ImageIndex = 0;
            this.tvFile.ImageList = this.imageList1;
            this.tvFile.Location = new System.Drawing.Point(0, 0);
            this.tvFile.Name = "tvFile";
            this.tvFile.SelectedImageIndex = 0;
            this.tvFile.Size = new System.Drawing.Size(221, 167);
            this.tvFile.TabIndex = 2;
            this.tvFile.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvFile_MouseDown);
            // 
            // cms1
            // 
            this.cms1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSelectAll,
            this.tsmiExpandAll,
            this.tsmiCollapseAll});
            this.cms1.Name = "cms1";
            this.cms1.Size = new System.Drawing.Size(153, 92);
            // 
            // tsmiSelectAll
            // 
            this.tsmiSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("tsmiSelectAll.Image")));
            this.tsmiSelectAll.Name = "tsmiSelectAll";
            this.tsmiSelectAll.Size = new System.Drawing.Size(152, 22);
            this.tsmiSelectAll.Text = "全部选中";
            this.tsmiSelectAll.Click += new System.EventHandler(this.tsmiSelectAll_Click);
            // 
            // tsmiExpandAll
            // 
            this.tsmiExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("tsmiExpandAll.Image")));
            this.tsmiExpandAll.Name = "tsmiExpandAll";
            this.tsmiExpandAll.Size = new System.Drawing.Size(152, 22);
            this.tsmiExpandAll.Text = "全部展开";
            this.tsmiExpandAll.Click += new System.EventHandler(this.tsmiExpandAll_Click);
            // 
            // tsmiCollapseAll
            // 
            this.tsmiCollapseAll.Image = ((System.Drawing.Image)(resources.GetObject("tsmiCollapseAll.Image")));
            this.tsmiCollapseAll.Name = "tsmiCollapseAll";
            this.tsmiCollapseAll.Size = new System.Drawing.Size(152, 22);
            this.tsmiCollapseAll.Text = "全部折叠";
            this.tsmiCollapseAll.Click += new System.EventHandler(this.tsmiCollapseAll_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // SelectFilePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tvFile);
            this.Description = "请选择需要发布的目录：";
            this.Name = "SelectFilePage";
            this.Size = new System.Drawing.Size(221, 167);
            this.Title = "发布选项";
            this.cms1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView tvFile;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip cms1;
        private System.Windows.Forms.ToolStripMenuItem tsmiExpandAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiCollapseAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiSelectAll;
    }
}
