// Stand-in for the studio's design-time metadata engine: it loads the stand-in project file (XML, see README)
// that holds the metadata project, its packages, forms and data dictionaries, and the studio's settings.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.BizForm;
using VALRELIO.Runtime.Metadata.Model.DataDict;
using VALRELIO.Runtime.Metadata.Model.Table;
using VALRELIO.Studio.Extensibility;

namespace VALRELIO.Studio.Metadata.Engine
{
    public class ProjectFileEngine : IMetadataDesigntimeEngine
    {
        private readonly List<MetadataObject> _objects = new List<MetadataObject>();

        /// <summary>The metadata project's folder; its name contains ".Metadata".</summary>
        public string ProjectPath { get; private set; }
        public string RootNamespace { get; private set; }
        public string DataSource { get; private set; }
        public string Database { get; private set; }
        public StudioConfig StudioConfig { get; private set; }
        /// <summary>The top-level packages, in file order.</summary>
        public List<PackageInfo> Packages { get; } = new List<PackageInfo>();
        /// <summary>Every package, form and data dictionary of the file.</summary>
        public IEnumerable<MetadataObject> Objects
        {
            get { return _objects; }
        }

        public static ProjectFileEngine Load(string file)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            XElement root = XElement.Load(file);
            var context = new PublishContext();
            XElement contextEle = root.Element("publishContext");
            foreach (var property in typeof(PublishContext).GetProperties())
            {
                XAttribute flag = contextEle == null ? null : contextEle.Attribute(property.Name);
                if (flag != null)
                {
                    property.SetValue(context, bool.Parse(flag.Value));
                }
            }
            string installPath = Text(root, "appInstallPath");
            var engine = new ProjectFileEngine
            {
                ProjectPath = Path.GetFullPath(Path.Combine(dir, Text(root, "path"))),
                RootNamespace = Text(root, "rootNamespace"),
                DataSource = Text(root, "dataSource"),
                Database = Text(root, "database"),
                StudioConfig = new StudioConfig
                {
                    AppAddress = Text(root, "appAddress"),
                    AppPort = Text(root, "appPort"),
                    AppInstallPath = installPath.Trim().Length == 0 ? installPath : Path.GetFullPath(Path.Combine(dir, installPath)),
                    PublishContext = context
                }
            };
            foreach (XElement packageEle in root.Elements("package"))
            {
                engine.Packages.Add(engine.LoadPackage(packageEle));
            }
            return engine;
        }

        private static string Text(XElement element, string name)
        {
            return (string)element.Attribute(name) ?? "";
        }

        private static bool Flag(XElement element, string name)
        {
            return bool.Parse((string)element.Attribute(name) ?? "false");
        }

        private T Add<T>(T obj, XElement element) where T : MetadataObject
        {
            obj.FullName = Text(element, "fullName");
            obj.Alias = Text(element, "alias");
            obj.Referenced = Flag(element, "referenced");
            _objects.Add(obj);
            return obj;
        }

        private PackageInfo LoadPackage(XElement packageEle)
        {
            PackageInfo package = Add(new PackageInfo(), packageEle);
            foreach (XAttribute data in packageEle.Elements("extData").Attributes())
            {
                package.ExtData[data.Name.LocalName] = data.Value;
            }
            foreach (XElement child in packageEle.Elements())
            {
                switch (child.Name.LocalName)
                {
                    case "package":
                        package.Children.Add(LoadPackage(child));
                        break;
                    case "bizForm":
                        package.Children.Add(Add(new BizFormInfo
                        {
                            Publish = Flag(child, "publish"),
                            Pages = child.Elements("page").Select(LoadPage).ToArray(),
                            AuthItems = child.Elements("authItem").Select(a => new AuthItemInfo { Name = Text(a, "name") }).ToArray(),
                            Tables = child.Elements("table").Select(t => new TableInfo
                            {
                                FullName = Text(t, "fullName"),
                                Columns = t.Elements("column").Select(c => new ColumnInfo { Name = Text(c, "name"), DataType = Text(c, "type"), IsKey = Flag(c, "key") }).ToArray()
                            }).ToArray()
                        }, child));
                        break;
                    case "dataDict":
                        package.Children.Add(Add(new DataDictInfo
                        {
                            Items = child.Elements("item").Select(i => new DataDictItem { Value = Text(i, "value"), Text = Text(i, "text") }).ToArray()
                        }, child));
                        break;
                }
            }
            return package;
        }

        private static IBizPageBase LoadPage(XElement pageEle)
        {
            BizPageInfo page = Flag(pageEle, "custom") ? new BizCustomPageInfo() : new BizPageInfo();
            page.FullName = Text(pageEle, "fullName");
            page.Alias = Text(pageEle, "alias");
            page.Portal = Flag(pageEle, "portal");
            return page;
        }

        public T GetObject<T>(string fullName) where T : class
        {
            return _objects.OfType<T>().FirstOrDefault(o => (o as MetadataObject).FullName == fullName);
        }

        public bool IsFromRefEngineOrRefAssembly(string fullName)
        {
            return _objects.Any(o => o.FullName == fullName && o.Referenced);
        }
    }
}
