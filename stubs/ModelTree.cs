// Stand-in for the metadata runtime's model trees (the maker's; can't be had): trees built from a tree
// definition over the packages, forms and data dictionaries of the stand-in project file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.ModelTree.Builder;
using VALRELIO.Studio.Metadata.Engine;

namespace VALRELIO.Runtime.Metadata.ModelTree
{
    public enum NodeLevel
    {
        First, Module = First, Child
    }

    public static class NodeTypeConstant
    {
        public static string ToNodeType(this RootObjectType type)
        {
            switch (type)
            {
                case RootObjectType.PackageInfo:
                    return "Package";
                case RootObjectType.BizFormInfo:
                    return "BizForm";
                default:
                    return type.ToString();
            }
        }
    }

    public interface IModelTreeNode
    {
        string FullName { get; }
        string Name { get; }
        string Alias { get; }
        string NodeType { get; }
        NodeLevel LevelType { get; }
        bool HasChildren { get; }
        IModelTreeNode[] Children { get; }
        /// <summary>The node itself (includeSelf) and its children, or all nodes below it (childrenOnly false).</summary>
        IModelTreeNode[] GetNodes(bool includeSelf, bool childrenOnly);
    }

    public interface IModelTree
    {
        IModelTreeNode[] Nodes { get; }
        IModelTreeNode GetNode(string fullName);
        /// <summary>Every node of the tree, depth-first.</summary>
        IModelTreeNode[] GetAllNodes();
    }

    public class ModelTreeNode : IModelTreeNode
    {
        private readonly List<IModelTreeNode> _children = new List<IModelTreeNode>();

        public ModelTreeNode(IRootMetadataObject metadata, NodeLevel level)
        {
            FullName = metadata.FullName;
            Name = metadata.Name;
            Alias = metadata.Alias ?? "";
            NodeType = metadata.ObjectType.ToNodeType();
            LevelType = level;
        }

        public string FullName { get; private set; }
        public string Name { get; private set; }
        public string Alias { get; private set; }
        public string NodeType { get; private set; }
        public NodeLevel LevelType { get; private set; }

        public bool HasChildren
        {
            get { return _children.Count > 0; }
        }

        public IModelTreeNode[] Children
        {
            get { return _children.ToArray(); }
        }

        public void AddChild(IModelTreeNode node)
        {
            _children.Add(node);
        }

        public IModelTreeNode[] GetNodes(bool includeSelf, bool childrenOnly)
        {
            var nodes = new List<IModelTreeNode>();
            if (includeSelf)
            {
                nodes.Add(this);
            }
            foreach (var child in _children)
            {
                nodes.AddRange(childrenOnly ? new[] { child } : child.GetNodes(true, false));
            }
            return nodes.ToArray();
        }
    }

    public class ModelTree : IModelTree
    {
        public ModelTree(IModelTreeNode[] nodes)
        {
            Nodes = nodes;
        }

        public IModelTreeNode[] Nodes { get; private set; }

        public IModelTreeNode GetNode(string fullName)
        {
            return GetAllNodes().FirstOrDefault(n => n.FullName == fullName);
        }

        public IModelTreeNode[] GetAllNodes()
        {
            return Nodes.SelectMany(n => n.GetNodes(true, false)).ToArray();
        }
    }

    public static class ModelTreeUtils
    {
        /// <summary>The nodes whose node type is one of the given types, in order.</summary>
        public static IModelTreeNode[] FindNodes(IEnumerable<IModelTreeNode> nodes, params string[] nodeTypes)
        {
            return nodes.Where(n => nodeTypes.Contains(n.NodeType)).ToArray();
        }

        /// <summary>The nodes the predicate keeps; with recursive, their descendants are tested too.</summary>
        public static IModelTreeNode[] Select(IEnumerable<IModelTreeNode> nodes, Func<IModelTreeNode, bool> predicate, bool recursive)
        {
            var candidates = recursive ? nodes.SelectMany(n => n.GetNodes(true, false)).Distinct() : nodes;
            return candidates.Where(predicate).ToArray();
        }

        public static IModelTreeNode GetNode(IModelTree tree, string fullName)
        {
            return tree.GetNode(fullName);
        }

        public static IModelTreeNode[] GetNodes(IModelTreeNode node, bool includeSelf, bool childrenOnly)
        {
            return node.GetNodes(includeSelf, childrenOnly);
        }
    }
}

namespace VALRELIO.Runtime.Metadata.ModelTree.Builder
{
    /// <summary>Decides whether an object becomes a node of the tree.</summary>
    public delegate bool Accept(IRootMetadataObject metadata, IMetadataEngine engine);
}

namespace VALRELIO.Runtime.Metadata.ModelTree.InternalTool
{
    public static class ModelTreeInternalTool
    {
        /// <summary>
        /// One tree per modelTree element: the file's packages that pass the extDataFilters, holding
        /// nodes for their objects of each metadataSelector type; objects that accept refuses are left out.
        /// </summary>
        public static IModelTree[] CreateModelTreeByXmlString(string xml, IMetadataEngine engine, Accept accept)
        {
            var project = engine as ProjectFileEngine;
            if (project == null)
            {
                throw new ArgumentException("元数据引擎为空。", "engine");
            }
            var trees = new List<IModelTree>();
            foreach (XElement treeEle in XElement.Parse(xml).Elements("modelTree"))
            {
                var builder = new TreeBuilder
                {
                    Engine = project,
                    Accept = accept,
                    IncludeEmptyPackage = bool.Parse((string)treeEle.Attribute("includeEmptyPackage") ?? "true"),
                    Filters = treeEle.Elements("packageSelector").Elements("extDataFilter").ToArray(),
                    NodeTypes = treeEle.Elements("metadataSelector").Select(s => (string)s.Attribute("type")).ToArray()
                };
                trees.Add(new ModelTree(project.Packages.Select(p => builder.Build(p, NodeLevel.First)).Where(n => n != null).ToArray()));
            }
            return trees.ToArray();
        }

        private class TreeBuilder
        {
            public ProjectFileEngine Engine;
            public Accept Accept;
            public bool IncludeEmptyPackage;
            public XElement[] Filters;
            public string[] NodeTypes;

            public ModelTreeNode Build(PackageInfo package, NodeLevel level)
            {
                if (!Accepts(package) || !Filters.All(f => PassFilter(package, f)))
                {
                    return null;
                }
                var node = new ModelTreeNode(package, level);
                foreach (MetadataObject child in package.Children)
                {
                    ModelTreeNode childNode = child is PackageInfo
                        ? Build((PackageInfo)child, NodeLevel.Child)
                        : NodeTypes.Contains(child.ObjectType.ToNodeType()) && Accepts(child) ? new ModelTreeNode(child, NodeLevel.Child) : null;
                    if (childNode != null)
                    {
                        node.AddChild(childNode);
                    }
                }
                return node.HasChildren || IncludeEmptyPackage ? node : null;
            }

            private bool Accepts(MetadataObject metadata)
            {
                return Accept == null || Accept(metadata, Engine);
            }

            private static bool PassFilter(PackageInfo package, XElement filter)
            {
                string value;
                if (!package.ExtData.TryGetValue((string)filter.Attribute("key"), out value))
                {
                    value = (string)filter.Attribute("defaultValue");
                }
                return string.Equals(value, (string)filter.Attribute("value"), StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
