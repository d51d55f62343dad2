namespace VALRELIO.StudioAddin.Publish.Controls
{
    partial class SelectFolderPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFolderPage));
            this.tvFolderTree = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tvFolderTree
            // 
            this.tvFolderTree.CheckBoxes = true;
            this.tvFolderTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFolderTree.Font = new System.Drawing.Font("宋体", 10F);
            this.tvFolderTree.ImageIndex = 0;
            this.tvFolderTree.ImageList = this.imageList1;
            this.tvFolderTree.Location = new System.Drawing.Point(0, 0);
            this.tvFolderTree.Name = "tvFolderTree";
            this.tvFolderTree.SelectedImageIndex = 0;
            this.tvFolderTree.Size = new System.Drawing.Size(221, 167);
            this.tvFolderTree.TabIndex = 2;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Package");
            // 
            // SelectFolderPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tvFolderTree);
            this.Description = "请选择需要发布的目录：";
            this.Name = "SelectFolderPage";
            this.Size = new System.Drawing.Size(221, 167);
            this.Title = "发布选项";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView tvFolderTree;
        private System.Windows.Forms.ImageList imageList1;
    }
}
