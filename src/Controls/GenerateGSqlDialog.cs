/*
 * Check-list dialog for picking root metadata objects. The constructor fills the list with every
 * given object checked. A Select All box mirrors whether all, none or some items are checked, OK
 * stays enabled only while something is checked, and SelectedObjects returns the checked items.
 * Items display as Alias(FullName), or FullName alone when the alias is blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VALRELIO.Runtime.Metadata.Model;

namespace VALRELIO.StudioAddin.Publish.Controls
{
	public partial class GenerateGSqlDialog : Form
	{
		#region 构造函数
		public GenerateGSqlDialog(IEnumerable<IRootMetadataObject> metadataObjects, GenerateGSqlType type)
		{
			this.InitializeComponent();
			this.Init(metadataObjects, type);
		}
		#endregion

		#region 公共属性
		public string Title
		{
			get { return lblTitle.Text; }
			set { lblTitle.Text = value; }
		}

		public IRootMetadataObject[] SelectedObjects
		{
			get 
			{ 
				// Returns the checked items in list order, each cast back to IRootMetadataObject.
				return clbObject.CheckedItems.Cast<IRootMetadataObject>().ToArray();
			}
		} 
		#endregion

		#region 内部方法
		private void Init(IEnumerable<IRootMetadataObject> metadataObjects, GenerateGSqlType type)
		{
			this.InitTitle(type);
			// With no objects the list stays empty and OK disabled, so the dialog can only be
			// cancelled.
			if (metadataObjects == null || metadataObjects.Count() == 0)
			{
				this.btnOK.Enabled = false;
				return;
			}
			this.clbObject.DataSource = metadataObjects.ToList();
			this.SetAllItemChecked(true);
			this.btnOK.Enabled = true;
		}

		private void InitTitle(GenerateGSqlType type)
		{
			switch (type)
			{
				case GenerateGSqlType.Auth:
				case GenerateGSqlType.Portal:
					lblTitle.Text = "请选择业务组件元数据：";
					break;
				case GenerateGSqlType.DataDict:
					lblTitle.Text = "请选择数据字典元数据：";
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		#endregion

		#region 事件响应

		private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
		{
			// Only a fully Checked box checks every item; Unchecked or Indeterminate clears them
			// all.
			this.SetAllItemChecked(this.cbSelectAll.CheckState == CheckState.Checked);
		}

		private void SetAllItemChecked(bool isChecked)
		{
			for (int i = 0; i < this.clbObject.Items.Count; i++)
			{
				this.clbObject.SetItemChecked(i, isChecked);
			}
			// OK is enabled only after checking all items of a non-empty list and disabled after
			// clearing them.
			this.btnOK.Enabled = isChecked && this.clbObject.Items.Count > 0;
		}

		private void clbObject_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the check changes, so CheckedItems still holds the old count.
			// With 3 items and 2 checked, checking the third makes all checked; with 1 checked,
			// unchecking it leaves none; anything else is a partial selection shown as
			// Indeterminate.
			if (this.clbObject.CheckedItems.Count == this.clbObject.Items.Count - 1
				&& e.NewValue == CheckState.Checked)
			{
				this.cbSelectAll.CheckState = CheckState.Checked;
				this.btnOK.Enabled = true;
				return;
			}
			if (this.clbObject.CheckedItems.Count == 1 && e.NewValue == CheckState.Unchecked)
			{
				this.cbSelectAll.CheckState = CheckState.Unchecked;
				this.btnOK.Enabled = false;
				return;
			}
			this.cbSelectAll.CheckState = CheckState.Indeterminate;
			this.btnOK.Enabled = true;
		}

		private void clbObject_Format(object sender, ListControlConvertEventArgs e)
		{
			IRootMetadataObject obj = e.ListItem as IRootMetadataObject;
			// For example, alias Order with full name Sales.Order displays as Order(Sales.Order).
			if (string.IsNullOrWhiteSpace(obj.Alias.ToString()))
			{
				e.Value = obj.FullName;
			}
			else
			{
				e.Value = string.Format("{0}({1})", obj.Alias.ToString(), obj.FullName);
			}
		} 
		#endregion
	}
}
