/*
 * WinForms tree control that shows a module tree for picking model nodes, with some nodes checked
 * in advance. A BuildTree entry point sets the mode, then BuildTree turns the model tree into
 * TreeNodes whose Tag holds the source IModelTreeNode. Along the way it collects the nodes to
 * check by default and checks them once all nodes are in the view. CheckedNodes and the
 * check/uncheck methods later use those Tags to map UI nodes back to model nodes by full name.
 */
using VALRELIO.Integration.Common;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.BizForm;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio.Extensibility.Controls;
using VALRELIO.StudioAddin.Publish.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VALRELIO.StudioAddin.Publish.Controls
{
    public class SelectMetadataTree : TreeWrapper
    {
        /// <summary>
        /// Full name of the business form to check in advance; read only in BizForm mode.
        /// </summary>
        private string _bizFormFullName;

        private PublishNodeType _publishNodeType;

        private IMetadataEngine _engine;

        /// <summary>
        /// Filled while nodes are created and consumed by CheckDefaultNodes; recreated on each
        /// BuildTree call that receives a non-empty tree.
        /// </summary>
        private List<TreeNode> _defaultCheckedNodes;

        private IContainer components;

        private ImageList imageListTreeNode;

        public IModelTreeNode[] CheckedNodes
        {
            get
            {
                return GetCheckedNodes<IModelTreeNode>(TreeView.Nodes);
            }
        }

        public SelectMetadataTree()
        {
            this.InitializeComponent();
        }

        public void BuildTreeByProject(IModelTree moduleTree, IMetadataEngine engine)
        {
            this._publishNodeType = PublishNodeType.Project;
            this.BuildTree(moduleTree, engine);
        }

        public void BuildTreeByBizForm(IModelTree moduleTree, IMetadataEngine engine, string bizFormFullName)
        {
            this._publishNodeType = PublishNodeType.BizForm;
            this._bizFormFullName = bizFormFullName;
            this.BuildTree(moduleTree, engine);
        }

        private void BuildTree(IModelTree moduleTree, IMetadataEngine engine)
        {
            // A null or empty tree returns early, leaving the view, the image list and the
            // default-checked list untouched.
            if (moduleTree == null || moduleTree.Nodes == null || moduleTree.Nodes.Length == 0)
            {
                return;
            }
            this.TreeView.ImageList = this.imageListTreeNode;
            // _engine and the new list must be set before BuildNodes, because
            // AddDefaultCheckedNode reads both for every node it is given.
            this._engine = engine;
            this._defaultCheckedNodes = new List<TreeNode>();
            this.TreeView.Nodes.AddRange(this.BuildNodes(moduleTree.Nodes));
            this.CheckDefaultNodes();
        }

        private TreeNode[] BuildNodes(IEnumerable<IModelTreeNode> nodes)
        {
            List<TreeNode> treeNodes = new List<TreeNode>();
            foreach (IModelTreeNode node in nodes)
            {
                // Only first-level nodes and BizFormInfo nodes are kept; any other node is skipped
                // together with its whole subtree, so forms under a skipped node never appear.
                if (node.LevelType != NodeLevel.First && node.NodeType != NodeTypeConstant.ToNodeType(RootObjectType.BizFormInfo))
                {
                    continue;
                }
                TreeNode treeNode = this.CreateTreeNode(node);
                if (node.HasChildren)
                {
                    TreeNode[] childNodes = this.BuildNodes(node.Children);
                    treeNode.Nodes.AddRange(childNodes);
                }
                treeNodes.Add(treeNode);
            }
            return treeNodes.ToArray();
        }

        private TreeNode CreateTreeNode(IModelTreeNode modelTreeNode)
        {
            // The text is the alias followed by the name in parentheses, e.g. alias Orders and
            // name SO give "Orders (SO)"; an empty alias shows just the name.
            string alias = modelTreeNode.Alias.ToString();
            string nodeText = string.IsNullOrEmpty(alias) ? modelTreeNode.Name : string.Format("{0} ({1})", alias, modelTreeNode.Name);
            TreeNode treeNode = new TreeNode(nodeText)
            {
                Tag = modelTreeNode
            };
            SetNodeImage(treeNode, modelTreeNode.NodeType);
            this.AddDefaultCheckedNode(treeNode, modelTreeNode);
            return treeNode;
        }

        private void AddDefaultCheckedNode(TreeNode node, IModelTreeNode modelTreeNode)
        {
            // In Project mode a form is checked in advance when the engine's IBizFormInfo for its
            // full name reports IsPublish; in BizForm mode only the node whose full name matches
            // _bizFormFullName, ignoring case, is checked.
            if (this._publishNodeType == PublishNodeType.Project)
            {
                if (modelTreeNode.NodeType == NodeTypeConstant.ToNodeType(RootObjectType.BizFormInfo) && this._engine.GetObject<IBizFormInfo>(modelTreeNode.FullName).IsPublish())
                {
                    this._defaultCheckedNodes.Add(node);
                    return;
                }
            }
            else if (this._publishNodeType == PublishNodeType.BizForm && string.Compare(modelTreeNode.FullName, this._bizFormFullName, true) == 0)
            {
                this._defaultCheckedNodes.Add(node);
            }
        }

        private static void SetNodeImage(TreeNode node, string nodeType)
        {
            // Only BizFormInfo nodes get an image key of their own here.
            if (nodeType == NodeTypeConstant.ToNodeType(RootObjectType.BizFormInfo))
            {
                node.ImageKey = node.SelectedImageKey = "BizForm";
            }
        }

        private void CheckDefaultNodes()
        {
            // Each node is expanded and its ancestors opened so the checked item is visible when
            // the control appears.
            foreach (TreeNode defaultCheckedNode in this._defaultCheckedNodes)
            {
                defaultCheckedNode.Expand();
                TreeWrapper.ExpandParentNodes(defaultCheckedNode);
                defaultCheckedNode.Checked = true;
            }
        }

        /// <summary>
        /// Dispatches to CheckNode or UnCheckNode; T is the type each node's Tag is cast to during
        /// the search.
        /// </summary>
        public void ChangeNodeCheckState<T>(bool isChecked, string fullName, bool ignoreCase = false)
            where T : IModelTreeNode
        {
            if (!isChecked)
            {
                this.UnCheckNode<T>(fullName, ignoreCase);
            }
            else
            {
                this.CheckNode<T>(fullName, ignoreCase);
            }
        }

        public void CheckNode<T>(string fullName, bool ignoreCase = false)
            where T : IModelTreeNode
        {
            // Searches the whole tree; if no node has that full name, nothing changes.
            TreeNode treeNode = FindNode<T>(this.TreeView.Nodes, fullName, true, ignoreCase);
            if (treeNode != null)
            {
                treeNode.Expand();
                TreeWrapper.ExpandParentNodes(treeNode);
                treeNode.Checked = true;
            }
        }

        public void UnCheckNode<T>(string fullName, bool ignoreCase = false)
            where T : IModelTreeNode
        {
            TreeNode treeNode = FindNode<T>(this.TreeView.Nodes, fullName, true, ignoreCase);
            if (treeNode != null)
            {
                treeNode.Checked = false;
            }
        }

        /// <summary>
        /// Depth-first search in which a node is tested before its children and the first match
        /// wins. Every Tag is cast to T, so a Tag that is not a T throws InvalidCastException.
        /// </summary>
        private static TreeNode FindNode<T>(TreeNodeCollection nodes, string fullName, bool recursive = false, bool ignoreCase = false)
            where T : IModelTreeNode
        {
            TreeNode foundNode = null;
            for (int i = 0; i < nodes.Count; i++)
            {
                // ignoreCase is passed to string.Compare, so true lets "Sales.Order" match
                // "sales.order".
                if (string.Compare(((T)nodes[i].Tag).FullName, fullName, ignoreCase) == 0)
                {
                    return nodes[i];
                }
                if (recursive && nodes[i].Nodes.Count > 0)
                {
                    foundNode = FindNode<T>(nodes[i].Nodes, fullName, true, ignoreCase);
                }
                if (foundNode != null)
                {
                    return foundNode;
                }
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Assigns the image keys Package and BizForm; SetNodeImage relies on the BizForm key.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectMetadataTree));
            this.imageListTreeNode = new ImageList(this.components);
            this.SuspendLayout();
            this.imageListTreeNode.ImageStream = (ImageListStreamer)resources.GetObject("imageListTreeNode.ImageStream");
            this.imageListTreeNode.TransparentColor = Color.Transparent;
            this.imageListTreeNode.Images.SetKeyName(0, "Package");
            this.imageListTreeNode.Images.SetKeyName(1, "BizForm");
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "SelectMetadataTree";
            this.ResumeLayout(false);
        }
    }
}
