/*
 * Menu command that builds the permission publish GSql script for business forms the user picks.
 * The inherited Execute shows the selection dialog and opens the editor, and this class only turns
 * the chosen metadata into script text.
 */
using System.Collections.Generic;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Common;
using VALRELIO.StudioAddin.Publish.Controls;

namespace VALRELIO.StudioAddin.Publish.Commands
{
	public class GenerateAuthGSqlCommand : GenerateGSqlCommandBase
	{
		#region 属性
		public override string ID
		{
			get
			{
				return 800.ToString(); 
			}
		}

		public override string Text
		{
			get { return "生成发布权限脚本"; }
		}

		public override uint Priority
		{
			get { return AddinMenuPriorityList.GenerateAuthGSql; }
		}

		public override bool IsVisable(ExtenMetadataNodeType nodeType)
		{
			return nodeType == ExtenMetadataNodeType.Project;
		}

		public override bool AccessNodeType(ExtenMetadataNodeType nodeType)
		{
			return nodeType == ExtenMetadataNodeType.ModelPackage;
		} 

		protected override GenerateGSqlType GenerateGSqlType
		{
			get { return GenerateGSqlType.Auth; }
		} 
		#endregion

		#region 方法

		protected override string GenerateGSqlAction(IEnumerable<IRootMetadataObject> metadataObjects)
		{
			// Converts the chosen metadata to business forms and keeps only those marked for
			// publishing. It passes them with Engine, which here is the IMetadataEngine stored by
			// the base Execute, not the design-time one.
			var bizForms = Integration.Common.BizFormUtils.FilterPublishBizForm(Integration.Common.BizFormUtils.ConvertToBizForm(metadataObjects));
			return Integration.AuthFacade.GetPublishScript(bizForms, Engine);
		} 
		#endregion
	}
}
