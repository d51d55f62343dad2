/*
 * Checks the module tree in three ways: the initialization script of TreeClientStudioAddin,
 * SelectMetadataPage and ModuleTreeBuilder called directly, and the scripts that
 * PublishDataDictCommand executes. The engine behind _host holds the packages Demo.Sales and
 * Demo.Basic with their forms, and the dictionaries Demo.Sales.OrderStatus and Demo.Basic. It also
 * holds the sub-package Demo.Basic.Codes, the hidden package Demo.Internal and the referenced form
 * Demo.Sales.SharedContact. Each test reads back only the commands recorded by its own host.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Addins;
using VALRELIO.StudioAddin.Publish.Commands;
using VALRELIO.StudioAddin.Publish.Common;
using VALRELIO.StudioAddin.Publish.Controls;
using Xunit;
using static VALRELIO.Studio.Extensibility.StudioOpenCmdNames;

namespace VALRELIO.StudioAddin.Publish.Tests
{
    /// <summary>The module-tree script, and publishing data dictionaries and their module tree.</summary>
    public class ModuleTreeTests
    {
        private readonly TestHost _host = new TestHost();

        private static string[] Names(System.Collections.Generic.IEnumerable<IModelTreeNode> nodes)
        {
            return nodes.Select(n => n.FullName).ToArray();
        }

        [Fact]
        public void ModuleTreeScriptHoldsTheTickedNodes()
        {
            // No objects are passed, so the tree comes from the engine, and the dialog is accepted
            // with its default ticks.
            _host.Run<TreeClientStudioAddin>("784", ExtenMetadataNodeType.Project, null, dialog => dialog.DialogResult = DialogResult.OK);
            string script = _host.Texts(OpenGSqlEditorCmdName).Single();
            // The publishable forms are ticked, and with them their packages; the hidden package and the
            // referenced form are not in the tree.
            Assert.Equal(new[] { "Demo.Sales", "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Basic", "Demo.Basic.Region" }, TestHost.Values(script, "@FullName"));
            // @NodeType lines up with @FullName row by row: each package comes before its forms.
            // Draft is in the tree but is not ticked, so it has no row.
            Assert.Equal(new[] { "Package", "BizForm", "BizForm", "Package", "BizForm" }, TestHost.Values(script, "@NodeType"));
        }

        [Fact]
        public void CancelOrNothingTickedOpensNoEditor()
        {
            _host.Run<TreeClientStudioAddin>("784", ExtenMetadataNodeType.Project, null, dialog => dialog.DialogResult = DialogResult.Cancel);
            // The progress prompt is written before the dialog and cleared on Cancel; nothing else
            // reaches the status bar.
            Assert.Equal(new[] { "正在生成...", "" }, _host.Texts(ShowPromptInStatusBarCmdName));
            _host.Run<TreeClientStudioAddin>("784", ExtenMetadataNodeType.Project, null, dialog =>
            {
                // Only top-level nodes are unticked, and the test expects that to leave nothing
                // ticked, so the add-in reports an empty script.
                foreach (TreeNode node in TestHost.Find<TreeView>(dialog, "tvModuleTree").Nodes)
                {
                    node.Checked = false;
                }
                dialog.DialogResult = DialogResult.OK;
            });
            Assert.Equal(new[] { "生成模块树初始化脚本为空。" }, _host.Texts(MessageBoxShowErrorCmdName));
            Assert.Empty(_host.Texts(OpenGSqlEditorCmdName));
        }

        [Fact]
        public void SelectMetadataPageKeepsModulesFormsAndDictionariesAndTicksTheCurrentForm()
        {
            // Asking for forms and data repositories puts the dictionaries in the tree as well;
            // each node reads as caption followed by name in parentheses.
            IModelTree moduleTree = ModuleTreeBuilder.BuildModuleTree(_host.Engine, true, RootObjectType.BizFormInfo, RootObjectType.DataRepository);
            var page = new SelectMetadataPage { CurrBizFormFullName = "Demo.Sales.Draft" };
            page.BuildTree(moduleTree, _host.Engine);

            var sales = page.CurrentTreeView.Nodes[0];
            var basic = page.CurrentTreeView.Nodes[1];
            Assert.Equal(new[] { "销售订单 (Order)", "客户 (Customer)", "草稿 (Draft)", "订单状态 (OrderStatus)" }, sales.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The sub-package Demo.Basic.Codes is neither a module, a form nor a data repository.
            Assert.Equal(new[] { "地区 (Region)", "基础数据字典 (Basic)" }, basic.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // CurrBizFormFullName ticks Draft and its package, although Draft is not marked for
            // publishing, and no other form is ticked.
            Assert.Equal(new[] { "Demo.Sales", "Demo.Sales.Draft" }, Names(page.CheckedNodes.Cast<IModelTreeNode>()));
        }

        [Fact]
        public void ModuleTreeBuilderKeepsShownPackagesAndCurrentEngineObjects()
        {
            // Giving no root object type is expected to throw ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ModuleTreeBuilder.BuildModuleTree(_host.Engine));

            // The plain call keeps the referenced form SharedContact but not the hidden
            // Demo.Internal. The call with true, false below also drops SharedContact and lists
            // each package followed by its forms.
            var all = ModuleTreeBuilder.BuildModuleTree(_host.Engine, RootObjectType.BizFormInfo).GetAllNodes();
            Assert.Contains("Demo.Sales.SharedContact", Names(all));
            Assert.DoesNotContain("Demo.Internal", Names(all));
            var current = ModuleTreeBuilder.BuildModuleTree(_host.Engine, true, false, RootObjectType.BizFormInfo).GetAllNodes();
            Assert.Equal(new[] { "Demo.Sales", "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Sales.Draft", "Demo.Basic", "Demo.Basic.Region" }, Names(current));
            // The package is a first-level node and its forms are child nodes.
            Assert.True(current[0].LevelType == NodeLevel.First && current[1].LevelType == NodeLevel.Child);
        }

        [Fact]
        public void PublishingDataDictionariesPublishesTheirItems()
        {
            // With the DataDictInfo node type, the add-in executes the item script instead of
            // opening the editor. Rows follow the order given: three for OrderStatus, then two for
            // Basic.
            _host.Run<DataDictStudioAddin>("340", ExtenMetadataNodeType.DataDictInfo, _host.Objects("Demo.Sales.OrderStatus", "Demo.Basic"));
            string script = _host.Texts(ExecuteGSqlCmdName).Single();
            Assert.Equal(new[] { "Demo.Sales.OrderStatus", "Demo.Sales.OrderStatus", "Demo.Sales.OrderStatus", "Demo.Basic", "Demo.Basic" }, TestHost.Values(script, "@DataDict"));
            string[] output = _host.Texts(WriteOutputWindowPaneCmdName);
            // Lines are compared after TrimEnd so trailing whitespace does not count. The fourth
            // line holds an elapsed time, so only its start is checked.
            Assert.Equal(new[] { "开始发布数据字典...", "[Demo.Sales.OrderStatus] 发布数据字典成功", "[Demo.Basic] 发布数据字典成功" }, output.Take(3).Select(l => l.TrimEnd()));
            Assert.StartsWith("发布数据字典结束，用时 [", output[3]);
        }

        [Fact]
        public void PublishingNoDictionaryOrAFailingScriptIsReported()
        {
            // Null objects are reported in a message box behind the publish-failed text.
            _host.Run<DataDictStudioAddin>("340", ExtenMetadataNodeType.DataDictInfo, null);
            Assert.Equal(new[] { "发布数据字典失败: 数据字典元数据为空。" }, _host.Texts(MessageBoxShowErrorCmdName));

            // The hook fails only ExecuteGSql. Its message comes back wrapped in a
            // System.Exception and is written to the output window, not to a message box.
            _host.Env.Failure = (name, args) => name == ExecuteGSqlCmdName ? "连接超时" : null;
            _host.Run<DataDictStudioAddin>("340", ExtenMetadataNodeType.DataDictInfo, _host.Objects("Demo.Basic"));
            Assert.StartsWith("发布数据字典失败，详细信息：System.Exception: 执行GSql脚本发生错误，详细信息：连接超时", _host.Texts(WriteOutputWindowPaneCmdName).Last());
        }

        [Fact]
        public void PublishModuleTreePublishesTheNodesUnderTheDictionarysNode()
        {
            // Called directly, so the environment is set by hand. QueryCommands()[0] is cast
            // because PublishModuleTree belongs to PublishDataDictCommand.
            var command = (PublishDataDictCommand)new DataDictStudioAddin().QueryCommands()[0];
            command.StudioEnviroment = _host.Env;
            command.PublishModuleTree(_host.Engine.GetObject<Runtime.Metadata.Model.DataDict.IDataDictInfo>("Demo.Basic"), _host.Engine);

            Assert.Equal(new[] { "Demo.Basic.Codes" }, TestHost.Values(_host.Texts(ExecuteGSqlCmdName).Single(), "@FullName"));
            Assert.Equal(new[] { "发布到主机 [http://localhost:8080]", "开始发布模块树...", "[Demo.Basic.Codes] 发布模块树成功" },
                _host.Texts(WriteOutputWindowPaneCmdName).Take(3).Select(l => l.TrimEnd()));
            // A dictionary with no node of its own in the module tree makes PublishModuleTree
            // throw rather than report.
            var error = Assert.Throws<Exception>(() => command.PublishModuleTree(_host.Engine.GetObject<Runtime.Metadata.Model.DataDict.IDataDictInfo>("Demo.Sales.OrderStatus"), _host.Engine));
            Assert.StartsWith("构造模块树出错，模块树中没有包含 [Demo.Sales.OrderStatus] 的节点。", error.Message);
        }

        [Fact]
        public void ABlankPortShowsNoneAndTextFails()
        {
            var command = (PublishDataDictCommand)new DataDictStudioAddin().QueryCommands()[0];
            command.StudioEnviroment = _host.Env;
            // A whitespace port leaves the address without a port, and the host line is written
            // even for an empty node list.
            _host.Env.StudioConfig.AppPort = " ";
            command.ProcessPublishModuleTree(new IModelTreeNode[0]);
            Assert.Equal("发布到主机 [http://localhost]", _host.Texts(WriteOutputWindowPaneCmdName).First().TrimEnd());

            // A port that is not a number fails while the address is built, and the wrapped
            // message names FormatException.
            _host.Env.StudioConfig.AppPort = "八零";
            var error = Assert.Throws<Exception>(() => command.ProcessPublishModuleTree(new IModelTreeNode[0]));
            Assert.Contains("FormatException", error.Message);
        }
    }
}
