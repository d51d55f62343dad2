/*
 * Builds a checkbox tree of metadata modules, business forms and data repositories so the user can
 * choose what to publish. BuildTree accepts either a whole model tree, which is filtered
 * recursively by node type, or an array of nodes that is nested into a single chain. While nodes
 * are created, business forms flagged for publishing are collected. After the tree is built,
 * CheckedCurrNode checks either the one form named by CurrBizFormFullName or that collected set.
 * The engine passed to BuildTree is stored first, because creating a node looks up form objects
 * through it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio.Common.DB;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.BizForm;
using VALRELIO.Integration.Common;
using VALRELIO.StudioAddin.Publish.Common;
using VALRELIO.Portal.Service.Metadata.NodeAttached;

namespace VALRELIO.StudioAddin.Publish.Controls
{
    /// <summary>
    /// 选择待发布的元数据
    /// </summary>
    public partial class SelectMetadataPage : TreeViewPageBase
    {
        #region 属性字段

        private PublishNodeType _publishNodeType;
        /// <summary>
        /// When non-empty, only the form with this full name is checked and the per-form publish
        /// lookups are skipped; it must be set before BuildTree to take effect.
        /// </summary>
        private string _currBizFormFullName;
        private IMetadataEngine _engine;

        public override TreeView CurrentTreeView
        {
            get
            {
                return tvModuleTree;
            }
        }

        /// <summary>
        /// 所有节点个数
        /// </summary>
        public override int AllNodesCount
        {
            get { return tvModuleTree.GetNodeCount(true); }
        }

        /// <summary>
        /// 被选中节点个数
        /// </summary>
        public override int CheckedNodesCount
        {
            // Recomputed on every read through CheckedNodes.
            get { return CheckedNodes.Count; }
        }

        /// <summary>
        /// 被选中节点
        /// </summary>
        public List<object> CheckedNodes
        {
            get
            {
                return GetAllCheckedNodes<object>(tvModuleTree.Nodes);
            }
        }

        /// <summary>
        /// 发布节点类型
        /// </summary>
        public PublishNodeType PublishNodeType
        {
            get { return _publishNodeType; }
            set { _publishNodeType = value; }
        }

        /// <summary>
        /// 当前业务表单
        /// </summary>
        public string CurrBizFormFullName
        {
            get { return _currBizFormFullName; }
            set { _currBizFormFullName = value; }
        }

        /// <summary>
        /// 已经选中的表单节点
        /// </summary>
        private List<TreeNode> _checkedBizFormNodes = new List<TreeNode>();

        #endregion

        /// <summary>
        /// 选择待发布的元数据
        /// </summary>
        public SelectMetadataPage()
        {
            InitializeComponent();
            this.tvModuleTree.ContextMenuStrip = this.cmsTree;
            this.Title = "选择待发布的元数据";
            this.Description = "请选择需要发布的元数据，发布子节点时必须选中所有父节点。\r\n需要发布到门户菜单的页面请在业务表单->基本信息->发布选项中进行配置。";
            tvModuleTree.AfterCheck +=new TreeViewEventHandler(CurrentTreeView_AfterCheck);
        }

        /// <summary>
        /// 创建树形结构
        /// </summary>
        /// <param name="moduleTree">元数据模型树</param>
        public void BuildTree(IModelTree moduleTree, IMetadataEngine engine)
        {
            // A null tree, a null node array or an empty array leaves both the tree and _engine
            // untouched.
            if (moduleTree == null || moduleTree.Nodes == null || moduleTree.Nodes.Length == 0)
            {
                return;
            }
            // Assigned before RecursiveAddNode because CreateTreeNode calls _engine.GetObject for
            // business forms.
            _engine = engine;
            List<TreeNode> nodes = RecursiveAddNode(moduleTree.Nodes);
            tvModuleTree.Nodes.AddRange(nodes.ToArray());
            tvModuleTree.ExpandAll(); 
            // Runs only after every node is in the tree, so a recursive FindNode can reach all of
            // them.
            CheckedCurrNode();
        }

        /// <summary>
        /// 创建树形结构
        /// </summary>
        /// <param name="moduleTreeNodes">元数据模型树节点</param>
        /// <param name="engine">元数据引擎</param>
        public void BuildTree(IModelTreeNode[] moduleTreeNodes, IMetadataEngine engine)
        {
            if (moduleTreeNodes == null || moduleTreeNodes.Length == 0)
            {
                return;
            }
            _engine = engine;
            // The array is treated as a path with no type filter: each node becomes the only child
            // of the one before it, so [module, form] gives module > form.
            TreeNode rootNode = CreateTreeNode(moduleTreeNodes[0]);
            TreeNode tempNode = rootNode;
            for (int i = 1; i < moduleTreeNodes.Length; i++)
            {
                TreeNode node = CreateTreeNode(moduleTreeNodes[i]);
                tempNode.Nodes.Add(node);
                tempNode = node;
            }
            tvModuleTree.Nodes.Add(rootNode);
            tvModuleTree.ExpandAll();
            CheckedCurrNode();
        }

        /// <summary>
        /// 选中当前节点
        /// </summary>
        private void CheckedCurrNode()
        {
            // The branches are exclusive: a named form takes precedence, and the publish-flagged
            // list is used only when no name is set, which is the same condition under which
            // CreateTreeNode fills it.
            if (!string.IsNullOrWhiteSpace(_currBizFormFullName))
            {
                // FindNode keeps its default ignoreCase of false here, so the name must match a
                // node's FullName exactly.
                TreeNode node = FindNode(tvModuleTree.Nodes, _currBizFormFullName, true);
                if (node != null)
                {
                    node.Checked = true;
                }
            }
            else
            {
                foreach (TreeNode node in _checkedBizFormNodes)
                {
                    node.Checked = true;
                }
            }
        }

        /// <summary>
        /// 创建树形结构
        /// </summary>
        /// <param name="nodes">要创建树的节点</param>
        private List<TreeNode> RecursiveAddNode(IEnumerable<IModelTreeNode> nodes)
        {
            List<TreeNode> treeNodes = new List<TreeNode>();
            TreeNode treeNode;
            List<TreeNode> childrenNodes;
            foreach (IModelTreeNode node in nodes)
            {
                // Only module-level nodes, business forms and data repositories are kept; a node
                // of any other type is dropped together with everything beneath it.
                if (node.LevelType == NodeLevel.Module
                    || node.NodeType == NodeTypeConstant.ToNodeType(RootObjectType.BizForm)
                    || node.NodeType == NodeTypeConstant.ToNodeType(RootObjectType.DataRepository)
                    )
                {
                    treeNode = CreateTreeNode(node);
                    if (node.HasChildren)
                    {
                        // Children pass through the same filter, so a kept node's subtree holds
                        // only the kept types.
                        childrenNodes = RecursiveAddNode(node.Children);
                        treeNode.Nodes.AddRange(childrenNodes.ToArray());
                    }
                    treeNodes.Add(treeNode);
                }
            }
            return treeNodes;
        }

        /// <summary>
        /// 创建当个树形节点
        /// </summary>
        /// <param name="node">元数据节点</param>
        /// <returns>树形节点</returns>
        private TreeNode CreateTreeNode(IModelTreeNode node)
        {
            // Appending "" turns a null Alias into an empty string. Example: Alias "Orders" with
            // Name "OrderForm" gives "Orders (OrderForm)", and no alias gives just "OrderForm".
            string alias = node.Alias + "";
            string nodeText = string.IsNullOrEmpty(alias) ? node.Name : string.Format("{0} ({1})", node.Alias, node.Name);
            TreeNode treeNode = new TreeNode(nodeText);
            treeNode.Tag = node;

            // The publish check runs only for business forms, and only when no single form is
            // targeted; each such form costs one engine lookup.
            if (string.IsNullOrWhiteSpace(_currBizFormFullName) && node.NodeType == NodeTypeConstant.ToNodeType(RootObjectType.BizForm))
            {
                IBizFormInfo bizFormInfo = _engine.GetObject<IBizFormInfo>(node.FullName);
                if (bizFormInfo.IsPublish())
                {
                    _checkedBizFormNodes.Add(treeNode);
                }
            }
            
            //设置节点图标
            SetNodeImage(treeNode, node.NodeType);
            return treeNode;
        }

        /// <summary>
        /// 设置节点图标
        /// </summary>
        /// <param name="node">节点</param>
        /// <param name="nodeType">节点类型</param>
        private void SetNodeImage(TreeNode node, string nodeType)
        {
            // Node types other than these two get no image key and fall back to the tree's
            // ImageIndex 0 set in the designer.
            if (nodeType == NodeTypeConstant.ToNodeType(RootObjectType.BizForm))
            {
                node.ImageKey = node.SelectedImageKey = "BizForm";
            }
            else if (nodeType == NodeTypeConstant.ToNodeType(RootObjectType.DataRepository))
            {
                node.ImageKey = node.SelectedImageKey = "DataDict";
            }
        }

        /// <summary>
        /// 查找节点
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="fullName"></param>
        /// <param name="recursive"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static TreeNode FindNode(TreeNodeCollection nodes, string fullName, bool recursive = false, bool ignoreCase = false)
        {
            TreeNode findNode = null;

            // Searches depth-first: each node is compared before its children, and the first match
            // is returned. Children are searched only when recursive is true, and null means no
            // match.
            for (int i = 0; i < nodes.Count; i++)
            {
                IModelTreeNode treeNode = nodes[i].Tag as IModelTreeNode;
                // Each node's Tag is read as an IModelTreeNode, which fits trees built by
                // CreateTreeNode.
                if (string.Compare(treeNode.FullName, fullName, ignoreCase) == 0)
                {
                    findNode = nodes[i];
                }
                if (findNode == null && recursive && nodes[i].Nodes.Count > 0)
                {
                    findNode = FindNode(nodes[i].Nodes, fullName, true, ignoreCase);
                }
                //找到了就直接返回
                if (findNode != null)
                {
                    return findNode;
                }
            }
            return null;
        }
    }
}
