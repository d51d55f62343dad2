/*
 * Predicate for model-tree building that rejects metadata coming from a referenced engine or
 * referenced assembly.
 */
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Studio.Metadata.Engine;

namespace VALRELIO.StudioAddin.Publish.Common
{
	public class CurrentEngineFilter
	{
		#region 字段成员
		private IMetadataDesigntimeEngine _engine;
		#endregion

		#region 构造函数
		public CurrentEngineFilter(IMetadataEngine engine)
		{
			_engine = engine as IMetadataDesigntimeEngine;
		} 
		#endregion

		#region 公共方法
		public bool Accept(IRootMetadataObject metadata, IMetadataEngine engine)
		{
			// A null or non-design-time engine makes the cast yield null, so every object is
			// accepted. The engine argument of Accept is never consulted; the one fixed at
			// construction decides.
			if (_engine == null)
			{
				return true;
			}
			return !_engine.IsFromRefEngineOrRefAssembly(metadata.FullName);
		} 
		#endregion
	}
}
