/*
 * Shows the business forms of the current project as a module tree so the user can check nodes.
 * The OK and Cancel buttons close the dialog through their DialogResult, and the caller then reads
 * the checked model tree nodes from SelectedNodes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.StudioAddin.Publish.Common;

namespace VALRELIO.StudioAddin.Publish.Controls
{
    /// <summary>
    /// 选择生成模块树脚本的节点
    /// </summary>
    public partial class GenerateModuleTreeGSqlDialog : Form
    {
        /// <summary>
        /// 选中的模块树节点
        /// </summary>
        public IModelTreeNode[] SelectedNodes
        {
            // OfType drops any checked entry that is not a model tree node, so the array can be
            // shorter than the number of checked items.
            get { return selectMetadataPage.CheckedNodes.OfType<IModelTreeNode>().ToArray(); }
        }

        /// <summary>
        /// 以当前工程的业务表单构造模块树
        /// </summary>
        public GenerateModuleTreeGSqlDialog(IMetadataEngine engine)
        {
            // This must run first so that selectMetadataPage exists before BuildTree is called on
            // it.
            InitializeComponent();
            IModelTree moduleTree = ModuleTreeBuilder.BuildModuleTree(engine, true, RootObjectType.BizFormInfo);
            selectMetadataPage.BuildTree(moduleTree, engine);
        }
    }
}
