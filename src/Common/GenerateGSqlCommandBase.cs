/*
 * Shared flow for the script-generation commands. Execute checks the metadata and engine, stores
 * the engine and calls InnerExecute. InnerExecute picks objects through SelectPublishMetadata,
 * hands them to the subclass's GenerateGSqlAction and opens any non-blank script in the GSql
 * editor. Subclasses supply GenerateGSqlType, which picks the dialog title, along with the script
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Controls;

namespace VALRELIO.StudioAddin.Publish.Common
{
	public abstract class GenerateGSqlCommandBase : PublishCommandBase
	{
		#region 字段变量
		private IMetadataEngine _engine; 
		#endregion

		#region 属性
		/// <summary>
		/// Hides the design-time Engine of PublishCommandBase, so subclasses reading Engine get the
		/// engine stored by Execute.
		/// </summary>
		protected new IMetadataEngine Engine
		{
			get { return _engine; }
		}

		protected abstract GenerateGSqlType GenerateGSqlType
		{
			get;
		}
		#endregion

		#region 方法

		#region InnerExecute
		protected virtual void InnerExecute(IRootMetadataObject[] metadataObjects)
		{
			StudioEnviroment.StudioShowPromptInStatusBar("正在生成...");
			IRootMetadataObject[] result = SelectPublishMetadata(metadataObjects, GenerateGSqlType);
	        // SelectPublishMetadata in this class always returns an array, so the null test
	        // matters only for overrides. An empty result means the dialog was cancelled or
	        // nothing was checked, and the run ends quietly.
	        if (result == null || result.Length == 0)
	        {
		        StudioEnviroment.StudioShowPromptInStatusBar("");
		        return;
	        }
			string selectedGSql = GenerateGSqlAction(result);
			if (string.IsNullOrWhiteSpace(selectedGSql))
			{
				StudioEnviroment.StudioShowPrompt("生成GSql脚本为空。");
				return;
			}
			StudioEnviroment.StudioShowPromptInStatusBar("生成成功");
			StudioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.OpenGSqlEditorCmdName, selectedGSql);
		}

		protected abstract string GenerateGSqlAction(IEnumerable<IRootMetadataObject> metadataObjects); 
		#endregion

		#region SelectPublishMetadata
		/// <summary>
		/// 选择发布的元数据
		/// </summary>
		public virtual IRootMetadataObject[] SelectPublishMetadata(IEnumerable<IRootMetadataObject> metadataObjects, GenerateGSqlType type)
		{
			if (metadataObjects == null || metadataObjects.Count() == 0)
				return new IRootMetadataObject[0];
			// The dialog constructor throws ArgumentOutOfRangeException for any type other than
			// Auth, Portal or DataDict, and Execute's catch turns that into an error message.
			using (GenerateGSqlDialog dlg = new GenerateGSqlDialog(metadataObjects, type))
			{
				if (dlg.ShowDialog() == DialogResult.OK && dlg.SelectedObjects != null && dlg.SelectedObjects.Length > 0)
				{
					return dlg.SelectedObjects;
				}
			}
			return new IRootMetadataObject[0];
		} 
		#endregion

		#region Execute
		public override void Execute(IRootMetadataObject[] metadataObjects, IMetadataEngine engine, params object[] args)
		{
			try
			{
				if (metadataObjects == null || metadataObjects.Length == 0)
				{
					StudioEnviroment.StudioShowError("元数据为空。");
					return;
				}
				if (engine == null)
				{
					StudioEnviroment.StudioShowError("元数据引擎为空。");
					return;
				}
				_engine = engine;
				InnerExecute(metadataObjects);
			}
			catch (Exception ex)
			{
				// The error text appends ex.ToString(), so the stack trace is shown too.
				StudioEnviroment.StudioShowPromptInStatusBar("生成失败");
				StudioEnviroment.StudioShowError("生成GSql脚本失败\r\n。详细信息：" + ex);
			}
		} 
		#endregion

		#endregion
	}
}
