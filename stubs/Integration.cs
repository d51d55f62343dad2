// Stand-in for the integration library and the runtime's GSql code generator (the maker's; can't be had).
// A script is an XML document of statements; each names its parameters in its SQL text and carries their
// values beside it, so no value is ever spliced into SQL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using VALRELIO.Integration.Common;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.BizForm;
using VALRELIO.Runtime.Metadata.Model.DataDict;
using VALRELIO.Runtime.Metadata.Model.Table;
using VALRELIO.Runtime.Metadata.ModelTree;

namespace VALRELIO.Integration
{
    public class IntegrationBase
    {
        /// <summary>The app's address; port 0 adds no port.</summary>
        public static string CombineUrl(string address, uint port)
        {
            string url = address.Contains("://") ? address : "http://" + address;
            return port == 0 ? url : url + ":" + port;
        }
    }

    /// <summary>Builds a GSql script; "" when it holds no statement.</summary>
    public class GSqlScript
    {
        private readonly XElement _root = new XElement("gsql");

        /// <summary>Adds a statement; the values go, in order, to the @parameters its SQL names.</summary>
        public void Add(string sql, params object[] values)
        {
            var statement = new XElement("statement", new XAttribute("sql", sql));
            var names = Regex.Matches(sql, @"@\w+").Cast<Match>().Select(m => m.Value).ToArray();
            for (int i = 0; i < names.Length; i++)
            {
                statement.Add(new XElement("param", new XAttribute("name", names[i]), new XAttribute("value", values[i] ?? "")));
            }
            _root.Add(statement);
        }

        public override string ToString()
        {
            return _root.HasElements ? _root.ToString() : "";
        }
    }

    public class ModuleTreeFacade
    {
        public static string GetPublishScript(IEnumerable<IModelTreeNode> nodes)
        {
            var script = new GSqlScript();
            foreach (var node in nodes)
            {
                script.Add("INSERT INTO ModuleTree (FullName, Name, Alias, NodeType) VALUES (@FullName, @Name, @Alias, @NodeType)",
                    node.FullName, node.Name, node.Alias, node.NodeType);
            }
            return script.ToString();
        }
    }

    public class AuthFacade
    {
        public static string GetPublishScript(IEnumerable<IBizFormInfo> bizForms, IMetadataEngine engine)
        {
            var script = new GSqlScript();
            foreach (var bizForm in bizForms)
            {
                foreach (var authItem in bizForm.AuthItems)
                {
                    script.Add("INSERT INTO AuthItem (BizForm, Name) VALUES (@BizForm, @Name)", bizForm.FullName, authItem.Name);
                }
            }
            return script.ToString();
        }
    }

    public class PortalFacade
    {
        /// <summary>A statement per portal page of each form, and its menu entry when publishMenu is set.</summary>
        public static string GetPublishScript(IEnumerable<IBizFormInfo> bizForms, bool publishMenu)
        {
            var script = new GSqlScript();
            foreach (var bizForm in bizForms)
            {
                foreach (var page in bizForm.GetPublishPages())
                {
                    script.Add("INSERT INTO PortalPage (FullName, BizForm, Alias) VALUES (@FullName, @BizForm, @Alias)",
                        page.FullName, bizForm.FullName, page.Alias);
                    if (publishMenu)
                    {
                        script.Add("INSERT INTO PortalMenu (PageFullName, Text) VALUES (@PageFullName, @Text)",
                            page.FullName, string.IsNullOrEmpty(page.Alias) ? page.FullName : page.Alias);
                    }
                }
            }
            return script.ToString();
        }
    }

    public class DataDictFacade
    {
        public static IDataDictInfo[] ConvertToDataDict(IEnumerable<IRootMetadataObject> metadataObjects)
        {
            return metadataObjects == null ? new IDataDictInfo[0] : metadataObjects.OfType<IDataDictInfo>().ToArray();
        }

        public static string GetPublishScript(IEnumerable<IDataDictInfo> dataDicts)
        {
            var script = new GSqlScript();
            foreach (var dataDict in dataDicts)
            {
                foreach (var item in dataDict.Items)
                {
                    script.Add("INSERT INTO DataDictItem (DataDict, Value, Text) VALUES (@DataDict, @Value, @Text)",
                        dataDict.FullName, item.Value, item.Text);
                }
            }
            return script.ToString();
        }
    }
}

namespace VALRELIO.Integration.Common
{
    public static class BizFormUtils
    {
        public static IBizFormInfo[] ConvertToBizForm(IEnumerable<IRootMetadataObject> metadataObjects)
        {
            return metadataObjects.OfType<IBizFormInfo>().ToArray();
        }

        /// <summary>The forms of the business-form nodes, looked up in the engine.</summary>
        public static IBizFormInfo[] ConvertToBizForm(IEnumerable<IModelTreeNode> nodes, IMetadataEngine engine)
        {
            return nodes.Where(n => n.NodeType == RootObjectType.BizFormInfo.ToNodeType())
                .Select(n => engine.GetObject<IBizFormInfo>(n.FullName))
                .Where(f => f != null).ToArray();
        }

        public static IBizFormInfo[] FilterPublishBizForm(IEnumerable<IBizFormInfo> bizForms)
        {
            return bizForms.Where(IsPublish).ToArray();
        }

        public static TableInfo[] GetAllTables(IEnumerable<IModelTreeNode> nodes, IMetadataEngine engine)
        {
            return ConvertToBizForm(nodes, engine).SelectMany(f => f.Tables).ToArray();
        }

        public static bool IsPublish(this IBizFormInfo bizForm)
        {
            return bizForm.Publish;
        }

        /// <summary>The form's pages marked for the portal.</summary>
        public static IBizPageBase[] GetPublishPages(this IBizFormInfo bizForm)
        {
            return bizForm.Pages.Where(p => p.Portal).ToArray();
        }
    }
}

namespace VALRELIO.Runtime.Metadata.CodeGen
{
    [Flags]
    public enum GenerateGSqlFlag
    {
        DropColumn = 1, DropConstraint = 2, DropTable = 4
    }

    public class GSqlCodeGenerator
    {
        /// <summary>DDL: the DROP statements the flags ask for, then CREATE TABLE from the file's columns.</summary>
        public string Generate(IEnumerable<TableInfo> tables, GenerateGSqlFlag flag)
        {
            var script = new VALRELIO.Integration.GSqlScript();
            foreach (var table in tables)
            {
                var keys = table.Columns.Where(c => c.IsKey).Select(c => c.Name).ToArray();
                if (flag.HasFlag(GenerateGSqlFlag.DropConstraint) && keys.Length > 0)
                {
                    script.Add(string.Format("ALTER TABLE {0} DROP CONSTRAINT PK_{0}", table.Name));
                }
                if (flag.HasFlag(GenerateGSqlFlag.DropColumn))
                {
                    foreach (var column in table.Columns)
                    {
                        script.Add(string.Format("ALTER TABLE {0} DROP COLUMN {1}", table.Name, column.Name));
                    }
                }
                if (flag.HasFlag(GenerateGSqlFlag.DropTable))
                {
                    script.Add(string.Format("DROP TABLE {0}", table.Name));
                }
                var definitions = table.Columns.Select(c => c.Name + " " + c.DataType).ToList();
                if (keys.Length > 0)
                {
                    definitions.Add(string.Format("CONSTRAINT PK_{0} PRIMARY KEY ({1})", table.Name, string.Join(", ", keys)));
                }
                script.Add(string.Format("CREATE TABLE {0} ({1})", table.Name, string.Join(", ", definitions)));
            }
            return script.ToString();
        }
    }
}
