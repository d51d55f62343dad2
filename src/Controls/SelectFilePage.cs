/*
 * Lets the user tick individual files of a website project folder for deployment, shown as a
 * checkbox tree of directories and files. BuildTree checks that the folder exists and registers
 * the folder icon. AddRootNode and RecursiveAddNode then walk the disk depth-first, adding each
 * kept subdirectory followed by its files, while icons are cached in imageList1 by key. Once the
 * tree is built, the Common folder and the node path found for the namespace are pre-checked.
 * CheckedItems reads the ticked files back from the tree, and the context menu acts on whichever
 * node a right-click selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace VALRELIO.StudioAddin.Publish.Controls
{
    /// <summary>
    /// 选择WebSite项目下待部署的文件
    /// </summary>
    public partial class SelectFilePage : TreeViewPageBase
    {
        //过滤不需要发布的文件（一级目录）
        private List<string> _filterRootFolders = new List<string> { "Properties", "bin", "obj", "Workspace" };
        //过滤不需要发布的文件夹（所有目录）
        private List<string> _filterFolders = new List<string> { ".svn" };

        /// <summary>
        /// 当前选中的项
        /// </summary>
        public List<FileInfo> CheckedItems
        {
            get
            {
                // Recomputed from the tree's nodes on every read rather than cached;
                // CheckedNodesCount makes the same call.
                return GetAllCheckedNodes<FileInfo>(tvFile.Nodes);
            }
        }

        /// <summary>
        /// 当前使用的树形控件
        /// </summary>
        public override TreeView CurrentTreeView
        {
            get
            {
                return tvFile;
            }
        }

        /// <summary>
        /// 所有节点个数
        /// </summary>
        public override int AllNodesCount
        {
            get { return tvFile.GetNodeCount(true); }
        }

        /// <summary>
        /// 被选中节点个数
        /// </summary>
        public override int CheckedNodesCount
        {
            get { return GetAllCheckedNodes<FileInfo>(tvFile.Nodes).Count; }
        }

        /// <summary>
        /// 选择WebSite项目下待部署的文件
        /// </summary>
        public SelectFilePage()
        {
            InitializeComponent();
            this.Title = "选择WebSite项目下待部署的文件";
            this.Description = "请选择需要部署的文件，选中文件或目录将自动选中它的父目录。只选中目录不会部署目录下的文件。\r\n";
            // Attached after InitializeComponent, so the Checked assignments made later in
            // BuildTree and by the menu also raise AfterCheck.
            tvFile.AfterCheck += new TreeViewEventHandler(CurrentTreeView_AfterCheck);
        }

        /// <summary>
        /// 创建树形结构
        /// </summary>
        /// <param name="source">WebSite项目的目录信息</param>
        /// <param name="projectNamespace">元数据包空间</param>
        public void BuildTree(DirectoryInfo source, string projectNamespace)
        {
            // A null or missing folder leaves the tree empty and only appends a hint to Title;
            // each such call appends the hint again.
            if (source == null || !Directory.Exists(source.FullName))
            {
                //提示先生成代码
                this.Title += "（没有找到对应WebSite项目，请先生成代码。）";
                return;
            }
            // The folder icon must be in imageList1 before any node is created, because every
            // directory node uses the "dir" image key.
            AddDirectoryIcon(source);
            TreeNode sourceRootNode = AddRootNode(source);
            tvFile.Nodes.Add(sourceRootNode);
            //勾选Common目录
            TreeNode commonNode = FindNode(sourceRootNode.Nodes, "Common", false);
            if (commonNode != null)
            {
                commonNode.Checked = true;
                CheckAllChildren(commonNode);
            }
            // Each returned node is expanded so the path is visible, and only the last one is
            // checked together with its children; an empty array checks nothing.
            TreeNode[] metadataNodes = FindHierarchyNode(sourceRootNode.Nodes, projectNamespace, false);
            for (int i = 0; i < metadataNodes.Length; i++)
            {
                metadataNodes[i].Expand();
                if (i == metadataNodes.Length - 1)
                {
                    metadataNodes[i].Checked = true;
                    //全选子节点
                    CheckAllChildren(metadataNodes[i]);
                }
            }
        }

        /// <summary>
        /// 添加根节点
        /// </summary>
        /// <param name="rootDir">根目录</param>
        /// <returns>创建好的根节点</returns>
        private TreeNode AddRootNode(DirectoryInfo rootDir)
        {
            TreeNode sourceRootNode = CreateTreeNode(rootDir);
            // The root's own files are never added; only its subdirectories, and the files inside
            // them, become nodes.
            DirectoryInfo[] subDirs = rootDir.GetDirectories();
            List<DirectoryInfo> filteredList = new List<DirectoryInfo>();
            //过滤主目录下Properties等文件
            for (int i = 0; i < subDirs.Length; i++)
            {
                // This list applies only at the first level and is case-sensitive: a top-level
                // "bin" is skipped, but "Common\bin" is kept.
                if (!_filterRootFolders.Contains(subDirs[i].Name))
                {
                    filteredList.Add(subDirs[i]);
                }    
            }
            // The predicate drops any directory named ".svn" at every depth, including the first
            // level already filtered above.
            RecursiveAddNode(sourceRootNode, filteredList, dirName =>
            {
                return !_filterFolders.Contains(dirName);
            });
            sourceRootNode.Expand();
            return sourceRootNode;
        }

        /// <summary>
        /// 递归创建树形结构
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="sources">目录信息</param>
        /// <param name="predicate">过滤目录方法</param>
        private void RecursiveAddNode(TreeNode parentNode, IEnumerable<DirectoryInfo> sources, Func<string, bool> predicate)
        {
            TreeNode node;
            foreach (DirectoryInfo dir in sources)
            {
                if (predicate == null || predicate(dir.Name))
                {
                    node = CreateTreeNode(dir);
                    parentNode.Nodes.Add(node);

                    // Subdirectories are added before the directory's own files, so within each
                    // directory node the folders come first, then the files.
                    DirectoryInfo[] subDirs = dir.GetDirectories();
                    if (subDirs.Length > 0)
                    {
                        RecursiveAddNode(node, subDirs, predicate);
                    }
                    AddFileNode(node, dir);
                }
            }
        }

        /// <summary>
        /// 添加目录图标
        /// </summary>
        /// <param name="rootDir">根目录</param>
        private void AddDirectoryIcon(DirectoryInfo rootDir)
        {
            //添加节点小图标集合
            string imageKey = "dir";
            // One icon, taken from the root folder, is shared by every directory node; replacing
            // any existing "dir" entry lets a later BuildTree call swap in the new folder's icon.
            Icon folderIcon = Studio.Common.Utils.FileInfoUtils.GetSmallIcon(rootDir.FullName);
            if (imageList1.Images.ContainsKey(imageKey))
            {
                imageList1.Images.RemoveByKey(imageKey);
            }
            imageList1.Images.Add(imageKey, folderIcon);
        }

        /// <summary>
        /// 添加文件图标
        /// </summary>
        /// <param name="file">文件</param>
        private void AddFileIcon(FileInfo file)
        {
            string imageKey = file.Extension;
            // Icons are cached per extension, so the first file of each extension supplies the
            // icon for every later file with that extension.
            if (!imageList1.Images.ContainsKey(imageKey))
            {
                //添加节点小图标集合
                Icon fileIcon = Studio.Common.Utils.FileInfoUtils.GetSmallIcon(file.FullName);
                imageList1.Images.Add(imageKey, fileIcon);
            }
        }

        /// <summary>
        /// 添加文件节点
        /// </summary>
        /// <param name="directoryNode">树形节点</param>
        /// <param name="parentDir">文件所在目录</param>
        private void AddFileNode(TreeNode directoryNode, DirectoryInfo parentDir)
        {
            FileInfo[] files = parentDir.GetFiles();
            TreeNode fileNode;
            foreach (FileInfo file in files)
            {
                AddFileIcon(file);
                fileNode = CreateTreeNode(file);
                directoryNode.Nodes.Add(fileNode);
            }
        }

        /// <summary>
        /// 创建文件夹树形节点
        /// </summary>
        /// <param name="dir">文件夹信息</param>
        private TreeNode CreateTreeNode(DirectoryInfo dir)
        {
            TreeNode directoryNode = new TreeNode(dir.Name);
            // Directory nodes carry a DirectoryInfo in Tag and file nodes carry a FileInfo, which
            // together with the image key is what tells the two kinds apart.
            directoryNode.Tag = dir;
            directoryNode.ImageKey = directoryNode.SelectedImageKey = "dir";
            return directoryNode;
        }

        /// <summary>
        /// 创建文件树形节点
        /// </summary>
        /// <param name="file">文件信息</param>
        private TreeNode CreateTreeNode(FileInfo file)
        {
            TreeNode fileNode = new TreeNode(file.Name);
            fileNode.Tag = file;
            // The extension is also the key AddFileIcon registered just before AddFileNode created
            // this node.
            fileNode.ImageKey = fileNode.SelectedImageKey = file.Extension;
            return fileNode;
        }

        #region 菜单事件

        private void tsmiExpandAll_Click(object sender, EventArgs e)
        {
            // All three menu handlers act on SelectedNode and do nothing when it is null;
            // tvFile_MouseDown sets it on right-click so they target the node under the cursor.
            if (tvFile.SelectedNode != null)
            {
                tvFile.SelectedNode.ExpandAll();
            }
        }

        private void tsmiCollapseAll_Click(object sender, EventArgs e)
        {
            if (tvFile.SelectedNode != null)
            {
                tvFile.SelectedNode.Collapse();
            }
        }

        private void tsmiSelectAll_Click(object sender, EventArgs e)
        {
            if (tvFile.SelectedNode != null)
            {
                tvFile.SelectedNode.Checked = true;
                CheckAllChildren(tvFile.SelectedNode);
            }
        }

        #endregion

        private void tvFile_MouseDown(object sender, MouseEventArgs e)
        {
            //获取右击鼠标时，所在位置的节点；并将该节点设置为选中状态
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // GetNodeAt returns null for a click on empty space; the previous selection then
                // stays, and the menu acts on it.
                TreeNode currentNode = tvFile.GetNodeAt(e.Location);
                if (currentNode != null)
                {
                    tvFile.SelectedNode = currentNode;
                }
            }
        }
    }
}
