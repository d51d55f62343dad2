/*
 * Runs PublishStudioAddin through the test host for the whole project or for one form, with the
 * wizard hidden or answered in a callback. It checks the executed scripts, the deployed files and
 * the prompts. A full publish executes four scripts in order: module tree, permissions, portal
 * pages and tables; a step that is turned off or skipped drops its script. The environment's
 * Failure hook and the publish-context flags steer each test into one failure or option path. The
 * last Fact checks SelectMetadataTree on its own.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Addins;
using VALRELIO.StudioAddin.Publish.Common;
using VALRELIO.StudioAddin.Publish.Controls;
using Xunit;
using static VALRELIO.Studio.Extensibility.StudioOpenCmdNames;

namespace VALRELIO.StudioAddin.Publish.Tests
{
    /// <summary>Publishing the project or one form, with or without the wizard, and SelectMetadataTree.</summary>
    public class PublishTests
    {
        /// <summary>
        /// Draft is not marked for publishing, SharedContact is a referenced form and
        /// Demo.Internal.Log lies in the hidden package. Only Order, Customer and Region therefore
        /// get published.
        /// </summary>
        private static readonly string[] AllForms =
            { "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Sales.Draft", "Demo.Sales.SharedContact", "Demo.Basic.Region", "Demo.Internal.Log" };
        private readonly TestHost _host = new TestHost();

        private ExecuteCommandResult Publish(ExtenMetadataNodeType nodeType, string[] forms, System.Action<Form> dialog = null)
        {
            return _host.Run<PublishStudioAddin>("339", nodeType, _host.Objects(forms), dialog, true);
        }

        private string[] Deployed()
        {
            // Takes the first argument of the single DeployFileToApp call and strips the
            // Demo.WebSite folder beside the project file, with '/' as separator. For example,
            // <project dir>/Demo.WebSite/Common becomes Common on any platform.
            var items = (IEnumerable<FileSystemInfo>)_host.Env.Calls.Single(c => c.Key == DeployFileToAppCmdName).Value[0];
            string webSite = Path.Combine(Path.GetDirectoryName(_host.Engine.ProjectPath), "Demo.WebSite") + Path.DirectorySeparatorChar;
            return items.Select(i => i.FullName.Replace(webSite, "").Replace(Path.DirectorySeparatorChar, '/')).ToArray();
        }

        private string Output
        {
            // All output-window text joined into one string, so Contains checks can span lines.
            get { return string.Concat(_host.Texts(WriteOutputWindowPaneCmdName)); }
        }

        [Fact]
        public void PublishingTheProjectWithoutTheWizardRunsEveryStep()
        {
            // HideWizard skips the dialog, so the forms marked for publishing are used as they
            // are.
            _host.Context.HideWizard = true;
            Assert.True(Publish(ExtenMetadataNodeType.Invalid, AllForms).Success);

            string[] scripts = _host.Texts(ExecuteGSqlCmdName);
            Assert.Equal(4, scripts.Length);
            // The hidden package and the referenced form are not in the module tree.
            Assert.Equal(new[] { "Demo.Sales", "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Sales.Draft", "Demo.Basic", "Demo.Basic.Codes", "Demo.Basic.Region" },
                TestHost.Values(scripts[0], "@FullName"));
            // A form not marked for publishing gets no permissions, portal pages or tables.
            Assert.Equal(new[] { "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Basic.Region" }, TestHost.Values(scripts[1], "@BizForm").Distinct());
            // The permission and portal scripts repeat a form over several rows, hence Distinct.
            Assert.Equal(new[] { "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Basic.Region" }, TestHost.Values(scripts[2], "@BizForm").Distinct());
            // Tables are created only for published forms: SO_Order is there, SO_Draft is not.
            Assert.Contains("CREATE TABLE SO_Order (Id int, Code nvarchar(50), Amount decimal(18,2), CONSTRAINT PK_SO_Order PRIMARY KEY (Id))", scripts[3]);
            Assert.DoesNotContain("SO_Draft", scripts[3]);
            // Without the wizard, folders are deployed whole: Common plus the page folders of the
            // published forms.
            Assert.Equal(new[] { "Common", "Demo/Sales/Order/OrderList", "Demo/Sales/Order/OrderEdit", "Demo/Sales/Customer/CustomerList", "Demo/Basic/Region/RegionList" }, Deployed());
            Assert.Contains("发布地址：[http://localhost:8080]", Output);
            Assert.Equal("发布完成，详细信息请查看输出窗口。", _host.Texts(MessageBoxShowPromptCmdName).Single());
        }

        [Fact]
        public void PublishingOneFormPublishesOnlyThatForm()
        {
            _host.Context.HideWizard = true;
            // The BizForm node type limits every step to the one form: one module-tree row,
            // Order's three permissions, its two portal pages, and no Customer table.
            Assert.True(Publish(ExtenMetadataNodeType.BizForm, new[] { "Demo.Sales.Order" }).Success);

            string[] scripts = _host.Texts(ExecuteGSqlCmdName);
            Assert.Equal(new[] { "Demo.Sales.Order" }, TestHost.Values(scripts[0], "@FullName"));
            Assert.Equal(new[] { "Query", "Edit", "Audit" }, TestHost.Values(scripts[1], "@Name"));
            Assert.Equal(new[] { "Demo.Sales.Order.OrderList", "Demo.Sales.Order.OrderReport" }, TestHost.Values(scripts[2], "@FullName"));
            Assert.DoesNotContain("SO_Customer", scripts[3]);
            Assert.Equal(new[] { "Common", "Demo/Sales/Order/OrderList", "Demo/Sales/Order/OrderEdit" }, Deployed());
        }

        [Fact]
        public void TheWizardPublishesWhatIsTickedWithTheChosenOptions()
        {
            // CreateTable starts false so the test can see the dialog take its default from the
            // context.
            _host.Context.CreateTable = false;
            string[] metadata = null;
            bool createTable = true;
            Publish(ExtenMetadataNodeType.Invalid, AllForms, form =>
            {
                var dialog = (PublishDialog)form;
                // Read before any tick changes: the dialog offers the three publishable forms
                // without their packages.
                metadata = dialog.SelectedModelTreeNodes.Select(n => n.FullName).ToArray();
                createTable = dialog.CreateTable;
                TestHost.Find<CheckBox>(dialog, "cbPublishAuth").Checked = false;
                TestHost.Find<CheckBox>(dialog, "cbCreateTable").Checked = true;
                dialog.DialogResult = DialogResult.OK;
            });

            Assert.Equal(new[] { "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Basic.Region" }, metadata);
            Assert.False(createTable);
            // Unticking permissions is kept in StudioConfig.PublishContext and drops that script.
            // Three scripts remain: module tree, portal and tables.
            Assert.False(_host.Env.StudioConfig.PublishContext.PublishAuth);
            string[] scripts = _host.Texts(ExecuteGSqlCmdName);
            Assert.Equal(new[] { "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Basic.Region" }, TestHost.Values(scripts[0], "@FullName"));
            Assert.Contains("PortalPage", scripts[1]);
            Assert.Contains("CREATE TABLE BD_Region", scripts[2]);
            // With the wizard, the deployment lists single files, and the theme file is not among
            // them.
            string[] files = Deployed();
            Assert.Contains("Common/Scripts/common.js", files);
            Assert.Contains("Demo/Sales/Order/OrderList/OrderList.aspx", files);
            Assert.DoesNotContain("Themes/Default/theme.css", files);
        }

        [Fact]
        public void CancellingTheWizardPublishesNothing()
        {
            // Cancelling still counts as success: nothing is executed, no prompt appears, and the
            // output records the cancel.
            Assert.True(Publish(ExtenMetadataNodeType.Invalid, AllForms, dialog => dialog.DialogResult = DialogResult.Cancel).Success);
            Assert.Contains("用户取消了发布", Output);
            Assert.Empty(_host.Texts(ExecuteGSqlCmdName));
            Assert.Empty(_host.Texts(MessageBoxShowPromptCmdName));
        }

        [Fact]
        public void SelectMetadataTreeTicksThePublishableFormsOrTheCurrentForm()
        {
            IModelTree moduleTree = ModuleTreeBuilder.BuildModuleTree(_host.Engine, true, RootObjectType.BizFormInfo);
            var tree = new SelectMetadataTree();
            tree.BuildTreeByProject(moduleTree, _host.Engine);
            System.Func<string[]> ticked = () => tree.CheckedNodes.Select(n => n.FullName).ToArray();
            // The top nodes are the packages, shown as caption and name. Only the forms marked for
            // publishing start ticked, not their packages.
            Assert.Equal(new[] { "销售管理 (Sales)", "基础数据 (Basic)" }, tree.TreeView.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Basic.Region" }, ticked());

            tree.UnCheckNode<IModelTreeNode>("Demo.Sales.Customer");
            tree.CheckNode<IModelTreeNode>("demo.sales.draft", true);
            tree.ChangeNodeCheckState<IModelTreeNode>(false, "Demo.Basic.Region");
            tree.ChangeNodeCheckState<IModelTreeNode>(true, "Demo.Sales");
            // Each call changed one node only: ticking Demo.Sales did not tick Customer back, and
            // Demo.Basic never appears. The lower-case name in CheckNode still matched Draft.
            Assert.Equal(new[] { "Demo.Sales", "Demo.Sales.Order", "Demo.Sales.Draft" }, ticked());

            var byForm = new SelectMetadataTree();
            // By form, only the named form is ticked, matched regardless of case.
            byForm.BuildTreeByBizForm(moduleTree, _host.Engine, "demo.sales.customer");
            Assert.Equal(new[] { "Demo.Sales.Customer" }, byForm.CheckedNodes.Select(n => n.FullName));
        }

        [Theory]
        [InlineData("no metadata", "无法发布: 工程中没有元数据信息。")]
        [InlineData("no project", "无法发布: 没有选中元数据工程。")]
        [InlineData("empty install path", "无法发布：App安装路径为空。")]
        [InlineData("missing install path", "无法发布：App安装路径不存在或无法访问。")]
        public void PublishingStopsBeforeItStartsWhenTheEnvironmentIsIncomplete(string gap, string prompt)
        {
            // Each case removes one precondition: no forms, a failing project-info command, a
            // whitespace install path, or a path that does not exist.
            string[] forms = gap == "no metadata" ? new string[0] : AllForms;
            _host.Env.Failure = (name, args) => gap == "no project" && name == GetCurrentMeatadataProjectInfoCmdName ? "没有打开的工程" : null;
            _host.Env.StudioConfig.AppInstallPath = gap == "empty install path" ? " " : gap == "missing install path" ? "/nonexistent/app" : _host.Env.StudioConfig.AppInstallPath;
            _host.Run<PublishStudioAddin>("339", ExtenMetadataNodeType.Invalid, _host.Objects(forms));

            Assert.Equal(new[] { prompt }, _host.Texts(MessageBoxShowPromptCmdName));
            // Only the two install-path cases open the option page, once each. No case writes to
            // the output window.
            Assert.Equal(gap.EndsWith("install path") ? 1 : 0, _host.Env.Calls.Count(c => c.Key == ShowOptionPageCmdName));
            Assert.Empty(_host.Texts(WriteOutputWindowPaneCmdName));
        }

        [Fact]
        public void AFailedValidationStopsThePublishUnlessIgnored()
        {
            _host.Context.HideWizard = true;
            _host.Env.Failure = (name, args) => name == ValidateCurrMetaProjCmdName ? "表单缺少主键" : null;
            _host.Run<PublishStudioAddin>("339", ExtenMetadataNodeType.Invalid, _host.Objects(AllForms));
            Assert.Equal(new[] { "元数据工程校验失败，无法发布。详细信息: 表单缺少主键" }, _host.Texts(MessageBoxShowPromptCmdName));
            Assert.Empty(_host.Texts(ExecuteGSqlCmdName));

            // The failure hook stays set, so validation still fails, but with IgnoreValidateFailed
            // all four scripts run.
            _host.Context.IgnoreValidateFailed = true;
            Assert.True(Publish(ExtenMetadataNodeType.Invalid, AllForms).Success);
            Assert.Equal(4, _host.Texts(ExecuteGSqlCmdName).Length);
        }

        [Fact]
        public void AFailedCodeGenerationSkipsThePublishStepsUnlessIgnored()
        {
            _host.Context.HideWizard = true;
            _host.Env.Failure = (name, args) => name == CurrProjGnrCodeCmdName ? "编译错误" : null;
            // A failed code generation still returns Success and still deploys once, but runs no
            // script; its message is the first prompt.
            Assert.True(Publish(ExtenMetadataNodeType.Invalid, AllForms).Success);
            Assert.Equal("生成代码失败，无法发布。详细信息: 编译错误", _host.Texts(MessageBoxShowPromptCmdName).First());
            Assert.Empty(_host.Texts(ExecuteGSqlCmdName));
            Assert.Single(_host.Env.Calls, c => c.Key == DeployFileToAppCmdName);

            _host.Context.IgnoreGenerateCodeFailed = true;
            // The first run executed no scripts, so all four below come from this run.
            Assert.True(Publish(ExtenMetadataNodeType.Invalid, AllForms).Success);
            Assert.Equal(4, _host.Texts(ExecuteGSqlCmdName).Length);
        }

        [Fact]
        public void AFailedScriptInALaterStepIsRecordedAndThePublishGoesOn()
        {
            _host.Context.HideWizard = true;
            // Only the script containing AuthItem fails. The failure is written to output, the
            // later table step still ends, all four scripts are recorded, and the final prompt
            // reports errors.
            _host.Env.Failure = (name, args) => name == ExecuteGSqlCmdName && ((string)args[0]).Contains("AuthItem") ? "权限表不存在" : null;
            Assert.True(Publish(ExtenMetadataNodeType.Invalid, AllForms).Success);

            Assert.Contains("发布权限失败。详细信息：System.Exception: 执行GSql脚本发生错误，详细信息：权限表不存在", Output);
            Assert.Contains("创建数据库表结束", Output);
            Assert.Equal(4, _host.Texts(ExecuteGSqlCmdName).Length);
            Assert.Equal("发布结束，但有错误发生，详细信息请查看输出窗口。", _host.Texts(MessageBoxShowPromptCmdName).Single());
        }

        [Fact]
        public void DecliningTheTableWarningSkipsOnlyTheTables()
        {
            _host.Context.HideWizard = true;
            _host.Context.ShowCreateTableWarning = true;
            string warning = null;
            // The warning arrives as a dialog titled with the warning caption. Cancel skips only
            // the table script, so three scripts remain and the deployment still runs once.
            Publish(ExtenMetadataNodeType.Invalid, AllForms, box =>
            {
                warning = box.Text;
                box.DialogResult = DialogResult.Cancel;
            });
            Assert.Equal("警告", warning);
            string[] scripts = _host.Texts(ExecuteGSqlCmdName);
            Assert.Equal(3, scripts.Length);
            Assert.DoesNotContain("CREATE TABLE", string.Concat(scripts));
            Assert.Single(_host.Env.Calls, c => c.Key == DeployFileToAppCmdName);
        }
    }
}
