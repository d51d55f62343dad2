/*
 * Menu command, internal to this assembly, that builds the portal publish GSql script for business
 * forms picked in the inherited selection dialog.
 */
using System.Collections.Generic;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Common;
using VALRELIO.StudioAddin.Publish.Controls;

namespace VALRELIO.StudioAddin.Publish.Commands
{
	class GeneratePortalGSqlCommand : GenerateGSqlCommandBase
	{
		#region 属性
		public override string ID
		{
			get
			{
				return 816.ToString();
			}
		}

		public override string Text
		{
			get { return "生成发布门户脚本"; }
		}

		public override uint Priority
		{
			get { return AddinMenuPriorityList.GeneratePortalGSql; }
		}

		public override bool AccessNodeType(ExtenMetadataNodeType nodeType)
		{
			return nodeType == ExtenMetadataNodeType.ModelPackage;
		}

		public override bool IsVisable(ExtenMetadataNodeType nodeType)
		{
			return nodeType == ExtenMetadataNodeType.Project;
		} 

		protected override GenerateGSqlType GenerateGSqlType
		{
			get { return GenerateGSqlType.Portal; }
		}
		#endregion

		#region 方法

		protected override string GenerateGSqlAction(IEnumerable<IRootMetadataObject> metadataObjects)
		{
			var bizForms = Integration.Common.BizFormUtils.FilterPublishBizForm(Integration.Common.BizFormUtils.ConvertToBizForm(metadataObjects));
			// Uses the same form conversion and publish filter as the permission command, but the
			// facade gets the PublishPortalMenu setting from the studio's shared publish context
			// instead of an engine. That context is the one
			// PublishCommandBase.UpdatePublishContext writes.
			return Integration.PortalFacade.GetPublishScript(bizForms, StudioEnviroment.StudioConfig.PublishContext.PublishPortalMenu);
		}
		#endregion
	}
}
