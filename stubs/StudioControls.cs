// Stand-in for the studio's shared controls and utilities, and for the GSql ADO client (the maker's; can't be had).
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace VALRELIO.Studio.Extensibility.Controls
{
    /// <summary>A user control holding a check-box tree.</summary>
    public class TreeWrapper : UserControl
    {
        private readonly TreeView _treeView = new TreeView { CheckBoxes = true, Dock = DockStyle.Fill, Name = "treeView" };

        public TreeWrapper()
        {
            Controls.Add(_treeView);
        }

        public TreeView TreeView
        {
            get { return _treeView; }
        }

        /// <summary>The tags of type T of every checked node, depth-first.</summary>
        public T[] GetCheckedNodes<T>(TreeNodeCollection nodes)
        {
            var result = new List<T>();
            foreach (TreeNode node in nodes)
            {
                if (node.Checked && node.Tag is T)
                {
                    result.Add((T)node.Tag);
                }
                result.AddRange(GetCheckedNodes<T>(node.Nodes));
            }
            return result.ToArray();
        }

        public static void ExpandParentNodes(TreeNode node)
        {
            for (TreeNode parent = node.Parent; parent != null; parent = parent.Parent)
            {
                parent.Expand();
            }
        }
    }
}

namespace VALRELIO.Studio.Common.Utils
{
    public static class FileInfoUtils
    {
        /// <summary>A blank 16x16 placeholder icon; the studio reads the shell's icon of the path.</summary>
        public static Icon GetSmallIcon(string path)
        {
            using (var bitmap = new Bitmap(16, 16))
            {
                return Icon.FromHandle(bitmap.GetHicon());
            }
        }
    }
}

namespace VALRELIO.Studio.Common.DB
{
    // The add-in imports this namespace and uses nothing from it; a type makes the namespace exist.
    internal static class NamespaceMarker
    {
    }
}

namespace VALRELIO.Portal.Service.Metadata.NodeAttached
{
    // The add-in imports this namespace and uses nothing from it; a type makes the namespace exist.
    internal static class NamespaceMarker
    {
    }
}

namespace VALRELIO.Runtime.Metadata.Model.BizComponent
{
    // The add-in imports this namespace and uses nothing from it; a type makes the namespace exist.
    internal static class NamespaceMarker
    {
    }
}

namespace VALRELIO.Runtime.Metadata.CodeGen.Table
{
    // The add-in imports this namespace and uses nothing from it; a type makes the namespace exist.
    internal static class NamespaceMarker
    {
    }
}

namespace VALRELIO.Runtime.GSql.Client.ADO
{
    /// <summary>A connection to the app's default data source, as named in the project file.</summary>
    public class GSqlConnection
    {
        public GSqlConnection(string dataSource, string database)
        {
            DataSource = dataSource;
            Database = database;
            State = ConnectionState.Open;
        }

        public string DataSource { get; private set; }
        public string Database { get; private set; }
        public ConnectionState State { get; private set; }

        public void Close()
        {
            State = ConnectionState.Closed;
        }
    }
}
