// Stand-in for the metadata runtime's model and engine (the maker's; can't be had): the objects come from the
// stand-in project file, which ProjectFileEngine loads.
using System.Collections.Generic;
using VALRELIO.Runtime.Metadata.Model.Table;

namespace VALRELIO.Runtime.Metadata.Engine
{
    public interface IMetadataEngine
    {
        /// <summary>The object of type T with that full name, or null.</summary>
        T GetObject<T>(string fullName) where T : class;
    }
}

namespace VALRELIO.Studio.Metadata.Engine
{
    public interface IMetadataDesigntimeEngine : VALRELIO.Runtime.Metadata.Engine.IMetadataEngine
    {
        /// <summary>True when the object comes from a referenced engine or assembly.</summary>
        bool IsFromRefEngineOrRefAssembly(string fullName);
    }
}

namespace VALRELIO.Runtime.Metadata.Model
{
    public enum RootObjectType
    {
        PackageInfo, BizFormInfo, DataRepository, BizForm = BizFormInfo
    }

    public interface IRootMetadataObject
    {
        string FullName { get; }
        string Name { get; }
        /// <summary>Never null; empty when the object has none.</summary>
        string Alias { get; }
        RootObjectType ObjectType { get; }
    }

    public class MetadataObject : IRootMetadataObject
    {
        public string FullName { get; set; }
        public string Name
        {
            get { return FullName.Substring(FullName.LastIndexOf('.') + 1); }
        }
        public string Alias { get; set; }
        public RootObjectType ObjectType { get; set; }
        /// <summary>Marked in the file as coming from a referenced engine or assembly.</summary>
        public bool Referenced { get; set; }
    }

    public class PackageInfo : MetadataObject
    {
        public PackageInfo()
        {
            ObjectType = RootObjectType.PackageInfo;
        }

        public Dictionary<string, string> ExtData { get; } = new Dictionary<string, string>();
        /// <summary>Sub-packages, forms and data dictionaries, in file order.</summary>
        public List<MetadataObject> Children { get; } = new List<MetadataObject>();
    }
}

namespace VALRELIO.Runtime.Metadata.Model.BizForm
{
    public interface IBizPageBase
    {
        string FullName { get; }
        string Alias { get; }
        /// <summary>Marked in the file for the portal.</summary>
        bool Portal { get; }
    }

    /// <summary>A page kind that may have no folder of its own.</summary>
    public interface IBizCustomPageInfo : IBizPageBase
    {
    }

    public class BizPageInfo : IBizPageBase
    {
        public string FullName { get; set; }
        public string Alias { get; set; }
        public bool Portal { get; set; }
    }

    public class BizCustomPageInfo : BizPageInfo, IBizCustomPageInfo
    {
    }

    public class AuthItemInfo
    {
        public string Name { get; set; }
    }

    public interface IBizFormInfo : IRootMetadataObject
    {
        /// <summary>The form's publish flag in the file.</summary>
        bool Publish { get; }
        IBizPageBase[] Pages { get; }
        AuthItemInfo[] AuthItems { get; }
        TableInfo[] Tables { get; }
    }

    public class BizFormInfo : MetadataObject, IBizFormInfo
    {
        public BizFormInfo()
        {
            ObjectType = RootObjectType.BizFormInfo;
        }

        public bool Publish { get; set; }
        public IBizPageBase[] Pages { get; set; }
        public AuthItemInfo[] AuthItems { get; set; }
        public TableInfo[] Tables { get; set; }
    }
}

namespace VALRELIO.Runtime.Metadata.Model.DataDict
{
    public class DataDictItem
    {
        public string Value { get; set; }
        public string Text { get; set; }
    }

    public interface IDataDictInfo : IRootMetadataObject
    {
        DataDictItem[] Items { get; }
    }

    public class DataDictInfo : MetadataObject, IDataDictInfo
    {
        public DataDictInfo()
        {
            ObjectType = RootObjectType.DataRepository;
        }

        public DataDictItem[] Items { get; set; }
    }
}

namespace VALRELIO.Runtime.Metadata.Model.Table
{
    public class ColumnInfo
    {
        public string Name { get; set; }
        public string DataType { get; set; }
        public bool IsKey { get; set; }
    }

    public class TableInfo
    {
        public string FullName { get; set; }
        public string Name
        {
            get { return FullName.Substring(FullName.LastIndexOf('.') + 1); }
        }
        public ColumnInfo[] Columns { get; set; }
    }
}
