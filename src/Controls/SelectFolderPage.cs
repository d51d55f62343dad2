/*
 * Shows the website project's folder tree with checkboxes so the user can pick which directories
 * to publish; no file nodes are added. BuildTree first turns the dotted namespace into a list of
 * expected full paths, one per depth. AddRootNode and RecursiveAddNode then walk the disk and
 * compare each directory against the entry for its depth. A top-level Common folder and each
 * directory on the namespace path are pre-checked and expanded, and the walk stops below the last
 * namespace folder. _metadataFolders is shared between BuildTree and the recursion, so it must be
 * filled before the walk starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace VALRELIO.StudioAddin.Publish.Controls
{
    /// <summary>
    /// 选择待发布WebSite目录
    /// </summary>
    public partial class SelectFolderPage : TreeViewPageBase
    {
        // WebSite项目下对应主程序集的命名空间
        private string[] _metadataFolders;
        //过滤不需要发布的文件（一级目录）
        private List<string> _filterRootFolders = new List<string> { "Properties", "bin", "obj", "Workspace" };
        //过滤不需要发布的文件夹（所有目录）
        private List<string> _filterFolders = new List<string> { ".svn" };

        /// <summary>
        /// 当前选中的项
        /// </summary>
        public List<DirectoryInfo> CheckedItems
        {
            get
            {
                // Uses a different helper, GetCheckedLeafNodes, from the GetAllCheckedNodes call
                // behind CheckedNodesCount.
                return GetCheckedLeafNodes<DirectoryInfo>(tvFolderTree.Nodes);
            }
        }

        /// <summary>
        /// 当前使用的树形控件
        /// </summary>
        public override TreeView CurrentTreeView
        {
            get
            {
                return tvFolderTree;
            }
        }

        /// <summary>
        /// 所有节点个数
        /// </summary>
        public override int AllNodesCount
        {
            get { return tvFolderTree.GetNodeCount(true); }
        }

        /// <summary>
        /// 被选中节点个数
        /// </summary>
        public override int CheckedNodesCount
        {
            get { return GetAllCheckedNodes<DirectoryInfo>(tvFolderTree.Nodes).Count; }
        }

        /// <summary>
        /// 选择待发布WebSite目录页码构造方法
        /// </summary>
        public SelectFolderPage()
        {
            InitializeComponent();
            this.tvFolderTree.ContextMenuStrip = this.cmsTree;
            this.Title = "选择待发布WebSite目录";
            this.Description = "请选择需要发布的目录，发布子节点时必须选中所有父节点。\r\n本地WebSite项目下面的Common目录（如果存在）和元数据工程对应的目录为必选目录，不能做更改。";
            tvFolderTree.AfterCheck +=new TreeViewEventHandler(CurrentTreeView_AfterCheck);
        }

        /// <summary>
        /// 创建树形结构
        /// </summary>
        /// <param name="source">WebSite项目的目录信息</param>
        /// <param name="projectNamespace">元数据包空间</param>
        public void BuildTree(DirectoryInfo source, string projectNamespace)
        {
            if (source == null || !Directory.Exists(source.FullName))
            {
                //提示先生成代码
                this.Title += "（没有找到对应WebSite项目，请先生成代码）";
                return;
            }
            // Example: source C:\Site with namespace "A.B.C" gives _metadataFolders = [C:\Site\A,
            // C:\Site\A\B, C:\Site\A\B\C], where index i is compared with directories at depth i
            // below the root.
            string[] splitNamespace = projectNamespace.Split('.');
            _metadataFolders = new string[splitNamespace.Length];
            string folderPath = source.FullName;

            int i = 0;
            foreach (string s in splitNamespace)
            {
                folderPath = Path.Combine(folderPath, s);
                _metadataFolders[i] = folderPath;
                i++;
            }
            // Must run after _metadataFolders is filled, because RecursiveAddNode reads it at
            // every level.
            tvFolderTree.Nodes.Add(AddRootNode(source));
        }

        /// <summary>
        /// 添加根节点
        /// </summary>
        /// <param name="rootDir">根目录</param>
        /// <returns>创建好的根节点</returns>
        private TreeNode AddRootNode(DirectoryInfo rootDir)
        {
            TreeNode sourceRootNode = new TreeNode();
            sourceRootNode.Checked = true;
            sourceRootNode.Text = rootDir.Name;
            sourceRootNode.Tag = rootDir;
            sourceRootNode.Expand();

            DirectoryInfo[] subDirs = rootDir.GetDirectories();
            List<DirectoryInfo> filteredList = new List<DirectoryInfo>();
            //过滤主目录下Properties等文件
            for (int i = 0; i < subDirs.Length; i++)
            {
                if (!_filterRootFolders.Contains(subDirs[i].Name))
                {
                    filteredList.Add(subDirs[i]);
                }    
            }
            // Level 0 means the root's direct children, which lines up with index 0 of
            // _metadataFolders.
            RecursiveAddNode(sourceRootNode, filteredList, 0, dirName =>
            {
                return !_filterFolders.Contains(dirName);
            });

            return sourceRootNode;
        }

        /// <summary>
        /// 递归创建树形结构
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="sources">目录信息</param>
        /// <param name="level">目的树形的层级</param>
        /// <param name="predicate">过滤目录方法</param>
        private void RecursiveAddNode(TreeNode parentNode, IEnumerable<DirectoryInfo> sources, int level, Func<string, bool> predicate)
        {
            TreeNode node = null;
            foreach (DirectoryInfo dir in sources)
            {
                if (predicate == null || predicate(dir.Name))
                {
                    node = new TreeNode(dir.Name);
                    node.Tag = dir;
                    parentNode.Nodes.Add(node);

                    //实现“如果存在Common目录，该目录必选”
                    if (level == 0 && string.Compare(dir.Name, "Common", true) == 0)
                    {
                        node.Checked = true;
                        node.Expand();
                    }
                    else
                    {
                        //判断该目录是否与元数据主程序集命名空间匹配
                        if (level < _metadataFolders.Length && string.Compare(dir.FullName, _metadataFolders[level], true) == 0)
                        {
                            node.Checked = true;
                            node.Expand();
                            //Metadata匹配命名空间结束
                            if (level == _metadataFolders.Length - 1)
                            {
                                // The walk stops at the last namespace folder, so that folder
                                // appears checked with no child nodes; earlier matches still
                                // recurse.
                                continue;
                            }
 
                        }
                        // Unmatched folders and intermediate namespace folders are walked further
                        // with the same predicate and the next level.
                        DirectoryInfo[] subDirs = dir.GetDirectories();
                        if (subDirs.Length > 0)
                        {
                            RecursiveAddNode(node, subDirs, level + 1, predicate);
                        }
                    }
                }
            }
        }
    }
}
