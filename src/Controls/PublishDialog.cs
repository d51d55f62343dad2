/*
 * Collects the settings for a publish run: four option check boxes, a tree of metadata and a tree
 * of files to deploy. The caller sets PublishContext to preset the options and calls the Build
 * methods to fill both trees. It may then pre-check folders with CheckSelectFileCommonNode and
 * CheckMetaProjDirAllNodes, which search the file tree and so need BuildSelectFileTree first.
 * After the dialog closes, the caller reads the options, the checked nodes and files, and every
 * directory back through the properties.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio.Extensibility;

namespace VALRELIO.StudioAddin.Publish.Controls
{
    /// <summary>
    /// 发布向导：选择发布选项、待发布的元数据和待部署的文件
    /// </summary>
    public partial class PublishDialog : Form
    {
        #region 字段成员
        private PublishContext _publishContext;
        #endregion

        #region 属性
        /// <summary>
        /// 发布配置，设置时同步发布选项
        /// </summary>
        public PublishContext PublishContext
        {
            get { return _publishContext; }
            // The value must not be null, because its flags are read at once to set the check
            // boxes. Later changes the user makes to the boxes are not written back into this
            // object; read GenerateCode and the other option properties for them.
            set
            {
                _publishContext = value;
                cbGenerateCode.Checked = value.GenerateCode;
                cbPublishAuth.Checked = value.PublishAuth;
                cbCreateTable.Checked = value.CreateTable;
                cbPublishPortalMenu.Checked = value.PublishPortalMenu;
            }
        }

        /// <summary>
        /// This and the next three properties read the check boxes live, so they return what the
        /// user left checked, not what PublishContext held.
        /// </summary>
        public bool GenerateCode
        {
            get { return cbGenerateCode.Checked; }
        }

        public bool PublishAuth
        {
            get { return cbPublishAuth.Checked; }
        }

        public bool CreateTable
        {
            get { return cbCreateTable.Checked; }
        }

        public bool PublishPortalMenu
        {
            get { return cbPublishPortalMenu.Checked; }
        }

        /// <summary>
        /// 选中的元数据节点
        /// </summary>
        public IModelTreeNode[] SelectedModelTreeNodes
        {
            get { return selectMetadataTree.CheckedNodes; }
        }

        /// <summary>
        /// 选中的待部署文件
        /// </summary>
        public List<FileInfo> SelectedFiles
        {
            get { return selectFilePage.CheckedItems; }
        }

        /// <summary>
        /// 文件树中所有目录节点对应的目录（不论是否选中）
        /// </summary>
        public List<DirectoryInfo> AllDirNodes
        {
            get
            {
                // Lists directories in depth-first order, checked or not, starting from the roots
                // of the file tree.
                List<DirectoryInfo> dirs = new List<DirectoryInfo>();
                AddDirNodes(selectFilePage.CurrentTreeView.Nodes, dirs);
                return dirs;
            }
        }
        #endregion

        public PublishDialog()
        {
            InitializeComponent();
        }

        #region 方法
        public void BuildSelectFileTree(string webSiteProjDir, string projectNamespace)
        {
            selectFilePage.BuildTree(new DirectoryInfo(webSiteProjDir), projectNamespace);
        }

        public void BuildSelectMetaTreeByProject(IModelTree moduleTree, IMetadataEngine engine)
        {
            selectMetadataTree.BuildTreeByProject(moduleTree, engine);
        }

        public void BuildSelectMetaTreeByBizForm(IModelTree moduleTree, IMetadataEngine engine, string bizFormFullName)
        {
            selectMetadataTree.BuildTreeByBizForm(moduleTree, engine, bizFormFullName);
        }

        /// <summary>
        /// 勾选Common目录及其所有子节点
        /// </summary>
        public void CheckSelectFileCommonNode()
        {
            // Only the direct children of each root are searched, so a Common folder nested deeper
            // is not checked. When none is found, CheckWithChildren gets null and does nothing.
            foreach (TreeNode rootNode in selectFilePage.CurrentTreeView.Nodes)
            {
                CheckWithChildren(TreeViewPageBase.FindNode(rootNode.Nodes, "Common", false));
            }
        }

        /// <summary>
        /// 勾选元数据工程命名空间对应的目录及其所有子节点
        /// </summary>
        public void CheckMetaProjDirAllNodes(string projectNamespace)
        {
            foreach (TreeNode rootNode in selectFilePage.CurrentTreeView.Nodes)
            {
                // The lookup goes one level per segment below each root: with "Demo.WebSite" it
                // finds Demo, then WebSite under Demo. If only Demo exists, the deepest match
                // (Demo) is checked together with its whole subtree.
                TreeNode[] nodes = TreeViewPageBase.FindHierarchyNode(rootNode.Nodes, projectNamespace, false);
                if (nodes.Length > 0)
                {
                    CheckWithChildren(nodes[nodes.Length - 1]);
                }
            }
        }

        private static void CheckWithChildren(TreeNode node)
        {
            // A null node is ignored, so a failed lookup can be passed straight in.
            if (node != null)
            {
                node.Checked = true;
                TreeViewPageBase.CheckAllChildren(node);
            }
        }

        private static void AddDirNodes(TreeNodeCollection nodes, List<DirectoryInfo> dirs)
        {
            foreach (TreeNode node in nodes)
            {
                // The method descends only through nodes tagged with a directory, so a directory
                // that sits under a node with any other tag is never collected.
                if (node.Tag is DirectoryInfo)
                {
                    dirs.Add((DirectoryInfo)node.Tag);
                    AddDirNodes(node.Nodes, dirs);
                }
            }
        }
        #endregion
    }
}
