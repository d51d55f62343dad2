/*
 * Menu command that builds the module tree publish GSql script from nodes chosen in a tree dialog,
 * not from the metadata list. It replaces the inherited Execute entirely, so the base validation,
 * metadata selection dialog and exception handling are not used. Its GenerateGSqlType and
 * GenerateGSqlAction members throw NotSupportedException and are not reached through this Execute.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VALRELIO.Integration;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Common;
using VALRELIO.StudioAddin.Publish.Controls;

namespace VALRELIO.StudioAddin.Publish.Commands
{
	public class GenerateModuleTreeGSqlCommand : GenerateGSqlCommandBase
	{
		#region 属性
		public override string ID
		{
			get { return 784.ToString(); }
		}

		public override string Text
		{
			get { return "生成发布模块树脚本"; }
		}

		public override uint Priority
		{
			get { return AddinMenuPriorityList.GenerateModuleTreeGSql; }
		}

		public override bool IsVisable(ExtenMetadataNodeType nodeType)
		{
			return nodeType == ExtenMetadataNodeType.Project;
		}

		public override bool AccessNodeType(ExtenMetadataNodeType nodeType)
		{
			switch (nodeType)
			{
				case ExtenMetadataNodeType.Project:
				case ExtenMetadataNodeType.Folder:
				case ExtenMetadataNodeType.ModelPackage:
					return true;
			}
			return false;
		} 

		protected override GenerateGSqlType GenerateGSqlType
		{
			get { throw new System.NotSupportedException(); }
		} 
		#endregion

		#region 方法
		/// <summary>
		/// The passed metadataObjects and args are ignored; only the engine feeds the dialog. Any
		/// exception from the dialog or the facade reaches the caller uncaught.
		/// </summary>
		public override void Execute(IRootMetadataObject[] metadataObjects, IMetadataEngine engine, params object[] args)
		{
			this.StudioEnviroment.StudioShowPromptInStatusBar("正在生成...");
			using (GenerateModuleTreeGSqlDialog dlg = new GenerateModuleTreeGSqlDialog(engine))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					string script = ModuleTreeFacade.GetPublishScript(dlg.SelectedNodes);
					if (string.IsNullOrEmpty(script))
					{
						this.StudioEnviroment.StudioShowError("生成模块树初始化脚本为空。");
					}
					else
					{
						this.StudioEnviroment.StudioShowPromptInStatusBar("生成成功");
						this.StudioEnviroment.StudioOpenGSqlEditor(script);						
					}
				}
				else
				{
					// Cancelling clears the status bar text set at the start.
					this.StudioEnviroment.StudioShowPromptInStatusBar("");
				}
			}
		}

		protected override string GenerateGSqlAction(IEnumerable<IRootMetadataObject> metadataObjects)
		{
			throw new System.NotSupportedException();
		} 
		#endregion
	}
}
