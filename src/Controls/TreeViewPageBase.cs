/*
 * Base class for the selection pages: a header with a title and description above a tree that each
 * subclass supplies through CurrentTreeView, plus a menu to check, expand or collapse the selected
 * node's subtree. Static helpers find nodes by text or by a dotted namespace path and check whole
 * subtrees. Protected helpers collect the tags of checked nodes that have a given type. When
 * CurrentTreeView_AfterCheck is wired to a tree, checking a node checks its ancestors one by one,
 * and unchecking it clears its descendants.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VALRELIO.StudioAddin.Publish.Controls
{
    /// <summary>
    /// 树形选择页基类：标题和说明显示在树的上方
    /// </summary>
    public abstract class TreeViewPageBase : UserControl
    {
        #region 字段成员
        private Panel pnlHeader;
        private Label lblTitle;
        private Label lblDescription;
        /// <summary>
        /// This is protected so that a subclass can attach it to its tree; this class only fills
        /// its items.
        /// </summary>
        protected ContextMenuStrip cmsTree;
        private ToolStripMenuItem tsmiSelectAll;
        private ToolStripMenuItem tsmiExpandAll;
        private ToolStripMenuItem tsmiCollapseAll;
        #endregion

        #region 属性
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        /// <summary>
        /// 当前使用的树形控件
        /// </summary>
        public abstract TreeView CurrentTreeView { get; }

        /// <summary>
        /// 所有节点个数
        /// </summary>
        public abstract int AllNodesCount { get; }

        /// <summary>
        /// 被选中节点个数
        /// </summary>
        public abstract int CheckedNodesCount { get; }
        #endregion

        protected TreeViewPageBase()
        {
            InitializeComponent();
        }

        #region 方法
        /// <summary>
        /// 所有选中节点的Tag（深度优先），只取类型为T的Tag
        /// </summary>
        protected List<T> GetAllCheckedNodes<T>(TreeNodeCollection nodes)
        {
            List<T> result = new List<T>();
            foreach (TreeNode node in nodes)
            {
                // A checked node whose tag has another type is skipped, but its children are still
                // searched. The children of unchecked nodes are searched too. Each node comes
                // before its descendants in the result.
                if (node.Checked && node.Tag is T)
                {
                    result.Add((T)node.Tag);
                }
                result.AddRange(GetAllCheckedNodes<T>(node.Nodes));
            }
            return result;
        }

        /// <summary>
        /// 选中的叶子节点：没有任何子节点被选中的选中节点
        /// </summary>
        protected List<T> GetCheckedLeafNodes<T>(TreeNodeCollection nodes)
        {
            List<T> result = new List<T>();
            foreach (TreeNode node in nodes)
            {
                List<T> checkedChildren = GetCheckedLeafNodes<T>(node.Nodes);
                // A checked node counts as a leaf only when none of its direct children is
                // checked, whatever that child's tag type. For example, with Folder checked and
                // File checked under it, only File's tag is returned; with Folder checked and no
                // child checked, Folder's tag is returned. The node's own tag is added before its
                // children's results, which were computed first.
                if (node.Checked && node.Tag is T && !HasCheckedNode(node.Nodes))
                {
                    result.Add((T)node.Tag);
                }
                result.AddRange(checkedChildren);
            }
            return result;
        }

        private static bool HasCheckedNode(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 选中节点时选中它的所有父节点，取消选中时取消它的所有子节点
        /// </summary>
        protected void CurrentTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Checked)
            {
                // Setting the parent raises AfterCheck for it in turn, so the climb continues
                // until the root or the first ancestor that is already checked. Unchecking a node
                // never unchecks its parent.
                if (e.Node.Parent != null && !e.Node.Parent.Checked)
                {
                    e.Node.Parent.Checked = true;
                }
            }
            else
            {
                foreach (TreeNode child in e.Node.Nodes)
                {
                    // Only checked children are changed. Each change raises AfterCheck and clears
                    // that child's own subtree.
                    if (child.Checked)
                    {
                        child.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// 按节点文本查找节点（忽略大小写）
        /// </summary>
        public static TreeNode FindNode(TreeNodeCollection nodes, string text, bool recursive)
        {
            foreach (TreeNode node in nodes)
            {
                // This comparison ignores case. With recursive set, a match inside a node's
                // subtree wins over later siblings, so the first match found depth-first is
                // returned.
                if (string.Compare(node.Text, text, true) == 0)
                {
                    return node;
                }
                TreeNode found = recursive ? FindNode(node.Nodes, text, true) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// 按命名空间逐级查找节点，每一段对应一级，找到哪一级就返回到哪一级
        /// </summary>
        public static TreeNode[] FindHierarchyNode(TreeNodeCollection nodes, string projectNamespace, bool recursive)
        {
            List<TreeNode> result = new List<TreeNode>();
            TreeNodeCollection currentNodes = nodes;
            // A null namespace is treated as empty, which gives one empty segment that matches
            // only a node with empty text. For "A.B.C" where A and B exist but C does not, the
            // result is [A, B]. With recursive set, each segment may match at any depth below the
            // previous match.
            foreach (string segment in (projectNamespace ?? "").Split('.'))
            {
                TreeNode node = FindNode(currentNodes, segment, recursive);
                if (node == null)
                {
                    break;
                }
                result.Add(node);
                currentNodes = node.Nodes;
            }
            return result.ToArray();
        }

        /// <summary>
        /// 选中所有子节点
        /// </summary>
        public static void CheckAllChildren(TreeNode node)
        {
            // This sets every descendant, not only the direct children. The node passed in is
            // itself left as it is.
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = true;
                CheckAllChildren(child);
            }
        }

        /// <summary>
        /// This runs for every control added, including those a subclass adds after construction,
        /// so the header keeps its place whichever order they arrive in.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // 标题区最后加入停靠布局之前，保证它显示在树的上方而不是覆盖树
            pnlHeader.SendToBack();
        }
        #endregion

        #region 菜单事件
        private void tsmiSelectAll_Click(object sender, EventArgs e)
        {
            // With no node selected, this and the other two menu items do nothing.
            if (CurrentTreeView.SelectedNode != null)
            {
                CurrentTreeView.SelectedNode.Checked = true;
                CheckAllChildren(CurrentTreeView.SelectedNode);
            }
        }

        private void tsmiExpandAll_Click(object sender, EventArgs e)
        {
            if (CurrentTreeView.SelectedNode != null)
            {
                CurrentTreeView.SelectedNode.ExpandAll();
            }
        }

        private void tsmiCollapseAll_Click(object sender, EventArgs e)
        {
            if (CurrentTreeView.SelectedNode != null)
            {
                CurrentTreeView.SelectedNode.Collapse();
            }
        }
        #endregion

        /// <summary>
        /// Builds only the header and the context menu; the tree itself comes from the subclass.
        /// The title font is the control's font at construction time, made bold.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.lblTitle = new Label();
            this.lblDescription = new Label();
            this.cmsTree = new ContextMenuStrip();
            this.tsmiSelectAll = new ToolStripMenuItem("全部选中", null, this.tsmiSelectAll_Click);
            this.tsmiExpandAll = new ToolStripMenuItem("全部展开", null, this.tsmiExpandAll_Click);
            this.tsmiCollapseAll = new ToolStripMenuItem("全部折叠", null, this.tsmiCollapseAll_Click);
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.lblTitle.Height = 20;
            this.lblTitle.Name = "lblTitle";
            this.lblDescription.Dock = DockStyle.Fill;
            this.lblDescription.ForeColor = SystemColors.GrayText;
            this.lblDescription.Name = "lblDescription";
            this.pnlHeader.Controls.Add(this.lblDescription);
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Height = 64;
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Padding = new Padding(3);
            this.cmsTree.Items.AddRange(new ToolStripItem[] { this.tsmiSelectAll, this.tsmiExpandAll, this.tsmiCollapseAll });
            this.cmsTree.Name = "cmsTree";
            this.Controls.Add(this.pnlHeader);
            this.Name = "TreeViewPageBase";
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
