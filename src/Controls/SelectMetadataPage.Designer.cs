namespace VALRELIO.StudioAddin.Publish.Controls
{
    partial class SelectMetadataPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectMetadataPage));
            this.tvModuleTree = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // tvModuleTree
            // 
            this.tvModuleTree.CheckBoxes = true;
            this.tvModuleTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvModuleTree.Font = new System.Drawing.Font("宋体", 10F);
            this.tvModuleTree.ImageIndex = 0;
            this.tvModuleTree.ImageList = this.imageList1;
            this.tvModuleTree.Location = new System.Drawing.Point(0, 0);
            this.tvModuleTree.Name = "tvModuleTree";
            this.tvModuleTree.SelectedImageIndex = 0;
            this.tvModuleTree.Size = new System.Drawing.Size(197, 152);
            this.tvModuleTree.TabIndex = 1;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Packages");
            this.imageList1.Images.SetKeyName(1, "BizForm");
            this.imageList1.Images.SetKeyName(2, "DataDict");
            this.imageList1.Images.SetKeyName(3, "Page");
            // 
            // SelectMetadataPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tvModuleTree);
            this.Description = "请选择需要发布的元数据：";
            this.Name = "SelectMetadataPage";
            this.Size = new System.Drawing.Size(197, 152);
            this.Title = "发布选项";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView tvModuleTree;
        private System.Windows.Forms.ImageList imageList1;
    }
}
