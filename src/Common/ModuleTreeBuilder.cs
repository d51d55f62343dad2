/*
 * Builds a model tree from an XML definition assembled in memory. The definition has a fixed
 * modelTree element whose package selector filters on ShowInModuleTree, plus one metadataSelector
 * for each requested root object type. The public overloads only fill in defaults before
 * delegating: scope to the current engine is off and empty packages are included.
 */
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Runtime.Metadata.ModelTree.InternalTool;
using System.Linq;
using System;
using System.Xml.Linq;
using VALRELIO.Runtime.Metadata.ModelTree.Builder;

namespace VALRELIO.StudioAddin.Publish.Common
{
	internal class ModuleTreeBuilder
	{
		public static IModelTree BuildModuleTree(IMetadataEngine engine, params RootObjectType[] supportTypes)
		{
			return InnerBuildModuleTree(engine, false, true, supportTypes);
		}

		public static IModelTree BuildModuleTree(IMetadataEngine engine, bool currEngineScope, params RootObjectType[] supportTypes)
		{
			return InnerBuildModuleTree(engine, currEngineScope, true, supportTypes);
		}

		public static IModelTree BuildModuleTree(IMetadataEngine engine, bool currEngineScope, bool includeEmptyPackage, params RootObjectType[] supportTypes)
		{
			return InnerBuildModuleTree(engine, currEngineScope, includeEmptyPackage, supportTypes);
		}

		private static IModelTree InnerBuildModuleTree(IMetadataEngine engine, bool currEngineScope = false, bool includeEmptyPackage = true, params RootObjectType[] supportTypes)
		{
			if (supportTypes == null || supportTypes.Length == 0)
			{
				throw new ArgumentNullException("supportTypes", "构造模块树时包括的元数据类型不能为空。");
			}
			XElement moduleTreeConfigEle = InitModuleTreeConfig(includeEmptyPackage);
			foreach (var item in supportTypes)
			{
				XElement selectorEle = new XElement("metadataSelector");
				// A type listed twice adds two selectors.
				selectorEle.SetAttributeValue("type", item.ToNodeType());
				moduleTreeConfigEle.Element("modelTree").Add(selectorEle);
			}
			Accept nodeAccept = null;
			// With currEngineScope, CurrentEngineFilter drops metadata from referenced engines or
			// assemblies; otherwise the accept delegate passed on is null.
			if (currEngineScope)
			{
				nodeAccept = new Accept(new CurrentEngineFilter(engine).Accept);
			}
			// Only the first tree built from the definition is returned, or null if there is none.
			return ModelTreeInternalTool.CreateModelTreeByXmlString(moduleTreeConfigEle.ToString(), engine, nodeAccept).FirstOrDefault();
		}

		private static XElement InitModuleTreeConfig(bool includeEmptyPackage = true)
		{
			// string.Format renders the bool as True or False, so the attribute reads
			// includeEmptyPackage="True" by default.
			string defineStr = string.Format("<root><modelTree id=\"ModuleTreeID\" includeEmptyPackage=\"{0}\" description=\"业务组件树定义\"><packageSelector><extDataFilter key=\"ShowInModuleTree\" value=\"true\" defaultValue=\"true\"/></packageSelector></modelTree></root>"
				, includeEmptyPackage);
			return XElement.Parse(defineStr);
		}
	}
}
