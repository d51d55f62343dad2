/*
 * Builds a new web-site folder under the temp directory for each test and runs SelectFolderPage
 * and SelectFilePage against it with the namespace App.Sales. The tests check which nodes the
 * trees show and which are ticked. xUnit makes a new instance per test, so the constructor lays
 * the folders out again and Dispose removes them. The second test ticks and unticks nodes by hand
 * and reads CheckedItems, to see how a tick spreads up to parents and down to children.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VALRELIO.StudioAddin.Publish.Controls;
using Xunit;

namespace VALRELIO.StudioAddin.Publish.Tests
{
    /// <summary>SelectFolderPage, and the check rules of TreeViewPageBase through SelectFilePage.</summary>
    public class FolderPageTests : IDisposable
    {
        /// <summary>
        /// The GUID folder gives each test its own site, so runs never share files; App.WebSite
        /// sits one level below it.
        /// </summary>
        private readonly DirectoryInfo _webSite = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "App.WebSite"));

        public FolderPageTests()
        {
            // .svn, Properties, bin and obj are created only so the first test can show that the
            // tree leaves them out: just App, Common and Themes appear under the root.
            foreach (var dir in new[] { "Common/Scripts", "App/Sales/Order", "App/Basic", "App/.svn", "Themes", "Properties", "bin", "obj" })
            {
                Directory.CreateDirectory(Path.Combine(_webSite.FullName, dir));
            }
            foreach (var file in new[] { "Common/Scripts/a.js", "App/Sales/Order/Order.aspx", "App/Basic/Basic.aspx", "Themes/site.css" })
            {
                File.WriteAllText(Path.Combine(_webSite.FullName, file), file);
            }
        }

        public void Dispose()
        {
            // Deletes the GUID folder rather than App.WebSite, so nothing of the test stays in the
            // temp directory.
            _webSite.Parent.Delete(true);
        }

        private static string[] Texts(TreeNodeCollection nodes)
        {
            // Sorted so the assertions do not hang on the order in which the page adds nodes.
            return nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray();
        }

        [Fact]
        public void FolderTreeTicksCommonAndTheNamespaceFoldersAndGivesTheTickedLeafFolders()
        {
            var page = new SelectFolderPage();
            page.BuildTree(_webSite, "App.Sales");

            TreeNode root = page.CurrentTreeView.Nodes.Cast<TreeNode>().Single();
            Assert.Equal(new[] { "App", "Common", "Themes" }, Texts(root.Nodes));
            TreeNode app = TreeViewPageBase.FindNode(root.Nodes, "app", false);
            Assert.Equal(new[] { "Basic", "Sales" }, Texts(app.Nodes));
            TreeNode sales = TreeViewPageBase.FindNode(app.Nodes, "Sales", false);
            // Sales has no children although App/Sales/Order exists, so Sales is a leaf and
            // CheckedItems returns it rather than Order; with Common that gives the two names
            // below.
            Assert.Empty(sales.Nodes);
            Assert.True(root.Checked && app.Checked && sales.Checked);
            Assert.False(TreeViewPageBase.FindNode(app.Nodes, "Basic", false).Checked);
            Assert.False(TreeViewPageBase.FindNode(root.Nodes, "Themes", false).Checked);
            Assert.Equal(new[] { "Common", "Sales" }, page.CheckedItems.Select(d => d.Name).OrderBy(n => n));
        }

        [Fact]
        public void CheckingANodeChecksItsParentsAndUncheckingOneUnchecksItsChildren()
        {
            var page = new SelectFilePage();
            page.BuildTree(_webSite, "App.Sales");
            TreeNode root = page.CurrentTreeView.Nodes[0];
            Assert.Equal(new[] { "a.js", "Order.aspx" }, page.CheckedItems.Select(f => f.Name).OrderBy(n => n));

            // With true, site.css is found although it lies under Themes, not directly in
            // root.Nodes.
            TreeNode css = TreeViewPageBase.FindNode(root.Nodes, "site.css", true);
            css.Checked = true;
            Assert.True(css.Parent.Checked);
            TreeNode app = TreeViewPageBase.FindNode(root.Nodes, "App", false);
            // Unticking App must clear every node on the App.Sales.Order path, so Order.aspx drops
            // out and only a.js and site.css stay ticked.
            app.Checked = false;
            Assert.DoesNotContain(TreeViewPageBase.FindHierarchyNode(root.Nodes, "App.Sales.Order", false), n => n.Checked);
            Assert.Equal(new[] { "a.js", "site.css" }, page.CheckedItems.Select(f => f.Name).OrderBy(n => n));
        }
    }
}
