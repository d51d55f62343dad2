/*
 * Runs the permission, portal and data-dictionary script add-ins through the test host and answers
 * each GenerateGSqlDialog in a callback. It then reads the scripts the add-in hands to the GSql
 * editor. Of the four entries in Forms, Demo.Sales.Draft is not marked for publishing, so it can
 * be listed and ticked yet never reaches a script. Each test gets its own host, so its assertions
 * see only the commands of that test.
 */
using System.Linq;
using System.Windows.Forms;
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Addins;
using VALRELIO.StudioAddin.Publish.Controls;
using Xunit;
using static VALRELIO.Studio.Extensibility.StudioOpenCmdNames;

namespace VALRELIO.StudioAddin.Publish.Tests
{
    /// <summary>The permission, portal and data-dictionary scripts, through GenerateGSqlDialog.</summary>
    public class GenerateScriptTests
    {
        private static readonly string[] Forms = { "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Sales.Draft", "Demo.Basic.Region" };
        private readonly TestHost _host = new TestHost();

        private static void Ok(Form dialog)
        {
            dialog.DialogResult = DialogResult.OK;
        }

        [Fact]
        public void AuthScriptHoldsThePermissionsOfTheTickedFormsMarkedForPublishing()
        {
            _host.Run<AuthStudioAddin>("800", ExtenMetadataNodeType.Project, _host.Objects(Forms), dialog =>
            {
                var list = TestHost.Find<CheckedListBox>(dialog, "clbObject");
                Assert.Equal(new[] { "销售订单(Demo.Sales.Order)", "客户(Demo.Sales.Customer)", "草稿(Demo.Sales.Draft)", "地区(Demo.Basic.Region)" },
                    Enumerable.Range(0, list.Items.Count).Select(i => list.GetItemText(list.Items[i])));
                Assert.Equal(4, list.CheckedItems.Count);
                // All four rows start ticked, and unticking row 1 drops Customer. Draft is dropped
                // for not being marked, so the script has four rows: three permissions for Order
                // and one for Region.
                list.SetItemChecked(1, false);
                Ok(dialog);
            });
            string script = _host.Texts(OpenGSqlEditorCmdName).Single();
            Assert.Equal(new[] { "Demo.Sales.Order", "Demo.Sales.Order", "Demo.Sales.Order", "Demo.Basic.Region" }, TestHost.Values(script, "@BizForm"));
            Assert.Equal(new[] { "Query", "Edit", "Audit", "Query" }, TestHost.Values(script, "@Name"));
            Assert.Equal("生成成功", _host.Texts(ShowPromptInStatusBarCmdName).Last());
        }

        [Fact]
        public void PortalScriptHoldsThePortalPagesAndTheirMenuEntriesOnlyWhenAsked()
        {
            var pages = new[] { "Demo.Sales.Order.OrderList", "Demo.Sales.Order.OrderReport", "Demo.Sales.Customer.CustomerList", "Demo.Basic.Region.RegionList" };
            // The flag is read at each run. The first script therefore carries menu entries
            // (@PageFullName) and the second does not, while both list the same four pages: two
            // for Order, one each for Customer and Region, and none for Draft.
            _host.Context.PublishPortalMenu = true;
            _host.Run<PortalStudioAddin>("816", ExtenMetadataNodeType.Project, _host.Objects(Forms), Ok);
            _host.Context.PublishPortalMenu = false;
            _host.Run<PortalStudioAddin>("816", ExtenMetadataNodeType.Project, _host.Objects(Forms), Ok);

            string[] scripts = _host.Texts(OpenGSqlEditorCmdName);
            Assert.Equal(pages, TestHost.Values(scripts[0], "@FullName"));
            Assert.Equal(pages, TestHost.Values(scripts[0], "@PageFullName"));
            Assert.Equal(pages, TestHost.Values(scripts[1], "@FullName"));
            Assert.Empty(TestHost.Values(scripts[1], "@PageFullName"));
        }

        [Fact]
        public void DataDictScriptHoldsTheItemsOfTheTickedDictionaries()
        {
            _host.Run<DataDictStudioAddin>("832", ExtenMetadataNodeType.Project, _host.Objects("Demo.Sales.OrderStatus", "Demo.Basic"), dialog =>
            {
                // The title label shows the dialog was set up for data dictionaries rather than
                // forms.
                Assert.Equal("请选择数据字典元数据：", TestHost.Find<Label>(dialog, "lblTitle").Text);
                Ok(dialog);
            });
            string script = _host.Texts(OpenGSqlEditorCmdName).Single();
            // No ticks are changed, so both dictionaries are scripted in the order given: three
            // items for Demo.Sales.OrderStatus, then two for Demo.Basic.
            Assert.Equal(new[] { "1", "2", "3", "M", "F" }, TestHost.Values(script, "@Value"));
            Assert.Equal(new[] { "新建", "已审核", "已关闭", "男", "女" }, TestHost.Values(script, "@Text"));
        }

        [Fact]
        public void NoInputNoEngineCancelNothingTickedAndAnEmptyScriptOpenNoEditor()
        {
            // Execute is called directly, not through Run, so the environment has to be set by
            // hand. The two calls hit the empty-input check and the null-engine check, in that
            // order.
            var command = new AuthStudioAddin().QueryCommands().Single();
            command.StudioEnviroment = _host.Env;
            command.Execute(new VALRELIO.Runtime.Metadata.Model.IRootMetadataObject[0], _host.Engine);
            command.Execute(_host.Objects(Forms), null);
            Assert.Equal(new[] { "元数据为空。", "元数据引擎为空。" }, _host.Texts(MessageBoxShowErrorCmdName));

            // Cancel, and OK with Select All cleared, both leave the status bar blank and open no
            // editor. Setting DialogResult directly gets past the OK button, which would be
            // disabled with nothing ticked.
            _host.Run<AuthStudioAddin>("800", ExtenMetadataNodeType.Project, _host.Objects(Forms), dialog => dialog.DialogResult = DialogResult.Cancel);
            Assert.Equal("", _host.Texts(ShowPromptInStatusBarCmdName).Last());
            _host.Run<AuthStudioAddin>("800", ExtenMetadataNodeType.Project, _host.Objects(Forms), dialog =>
            {
                TestHost.Find<CheckBox>(dialog, "cbSelectAll").Checked = false;
                Ok(dialog);
            });
            Assert.Equal("", _host.Texts(ShowPromptInStatusBarCmdName).Last());
            // Only a form that is not marked for publishing: the script is empty.
            _host.Run<AuthStudioAddin>("800", ExtenMetadataNodeType.Project, _host.Objects("Demo.Sales.Draft"), Ok);
            Assert.Equal(new[] { "生成GSql脚本为空。" }, _host.Texts(MessageBoxShowPromptCmdName));
            // Covers all four runs above, since none of them may reach the editor.
            Assert.Empty(_host.Texts(OpenGSqlEditorCmdName));
        }

        [Fact]
        public void SelectAllFollowsTheTickedItemsAndOkNeedsOne()
        {
            _host.Run<AuthStudioAddin>("800", ExtenMetadataNodeType.Project, _host.Objects(Forms), dialog =>
            {
                var list = TestHost.Find<CheckedListBox>(dialog, "clbObject");
                var selectAll = TestHost.Find<CheckBox>(dialog, "cbSelectAll");
                var ok = TestHost.Find<Button>(dialog, "btnOK");
                list.SetItemChecked(0, false);
                // With one row unticked, Select All turns indeterminate and OK stays enabled. With
                // all rows unticked it turns unchecked and OK is disabled; with all ticked it is
                // checked again.
                Assert.Equal(CheckState.Indeterminate, selectAll.CheckState);
                Assert.True(ok.Enabled);
                for (int i = 1; i < list.Items.Count; i++)
                {
                    list.SetItemChecked(i, false);
                }
                Assert.Equal(CheckState.Unchecked, selectAll.CheckState);
                Assert.False(ok.Enabled);
                for (int i = 0; i < list.Items.Count; i++)
                {
                    list.SetItemChecked(i, true);
                }
                Assert.Equal(CheckState.Checked, selectAll.CheckState);
                Assert.True(ok.Enabled);
                // Clearing Select All unticks every row, the reverse direction of the sync checked
                // above.
                selectAll.Checked = false;
                Assert.Empty(list.CheckedItems);
                dialog.DialogResult = DialogResult.Cancel;
            });
            // A lazy sequence is listed like an array, every item ticked.
            using (var dialog = new GenerateGSqlDialog(_host.Objects(Forms).Where(o => o.FullName != "Demo.Sales.Draft"), GenerateGSqlType.Auth))
            {
                // Draft is filtered out before the dialog, so SelectedObjects holds the three
                // other forms in source order.
                Assert.Equal(new[] { "Demo.Sales.Order", "Demo.Sales.Customer", "Demo.Basic.Region" }, dialog.SelectedObjects.Select(o => o.FullName));
            }
        }
    }
}
