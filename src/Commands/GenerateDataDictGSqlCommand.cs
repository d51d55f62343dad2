/*
 * Menu command that builds the data dictionary publish GSql script. The inherited Execute
 * validates input, shows the selection dialog titled for data dictionaries and opens the result in
 * the GSql editor.
 */
using System.Collections.Generic;
using VALRELIO.Runtime.Metadata.Model.DataDict;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Common;
using VALRELIO.StudioAddin.Publish.Controls;

namespace VALRELIO.StudioAddin.Publish.Commands
{
	public class GenerateDataDictGSqlCommand : GenerateGSqlCommandBase
	{
		public override string ID
		{
			get { return 832.ToString(); }
		}

		public override string Text
		{
			get { return "生成发布数据字典脚本"; }
		}

		public override uint Priority
		{
			get { return AddinMenuPriorityList.GenerateDataDictGSql; }
		}

		public override bool IsVisable(ExtenMetadataNodeType nodeType)
		{
			return nodeType == ExtenMetadataNodeType.Project;
		}

		public override bool AccessNodeType(ExtenMetadataNodeType nodeType)
		{
			return nodeType == ExtenMetadataNodeType.DataDictPublishFolder;
		}

		protected override GenerateGSqlType GenerateGSqlType
		{
			get { return GenerateGSqlType.DataDict; }
		}

		protected override string GenerateGSqlAction(IEnumerable<IRootMetadataObject> metadataObjects)
		{
			// Unlike the permission and portal commands, the selection is converted straight to
			// data dictionary info, with no publish filter and no engine passed to the facade.
			var dataDictInfos = Integration.DataDictFacade.ConvertToDataDict(metadataObjects);
			return Integration.DataDictFacade.GetPublishScript(dataDictInfos);
		}
	}
}
