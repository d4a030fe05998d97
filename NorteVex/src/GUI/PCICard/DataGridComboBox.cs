/*
 * A ComboBox bound to a DataView that ignores key-up messages and maps between the display column
 * and the value column in either direction by scanning the view's rows in order.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace NorteVex.GUI.PCICard
{
	/// <summary>
	/// DataGridコンボボックスの処理増量
	/// </summary>
	public class DataGridComboBox : ComboBox
	{
		private const int WM_KEYUP = 0x0101;
		protected override void WndProc(ref Message theMessage) 
		{ 
			// Key-up messages return before reaching the base class, so the control never handles
			// them.
			if( theMessage.Msg == WM_KEYUP )
			{ 
				return; 
			} 
			base.WndProc(ref theMessage); 
		}
		/// <summary>
		/// Value検索
		/// </summary>
		/// <param name="display"></param>
		/// <returns></returns>
		public object FindValueMember(object display)
		{
			// DataSource must be a DataView or this cast throws; the first row whose display
			// column equals the argument wins, and DBNull.Value means no row matched.
			DataView dv = (DataView)this.DataSource;
			for(int i=0;i<dv.Count;i++)
			{
				object o = dv[i][DisplayMember];
				if(display.Equals(o))
				{
					return dv[i][ValueMember];
				}
			}
			return System.DBNull.Value;
		}

		/// <summary>
		/// Display検索
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public object FindDisplayMember(object value)
		{
			DataView dv = (DataView)this.DataSource;
			for(int i=0;i<dv.Count;i++)
			{
				object o = dv[i][ValueMember];
				if(value.Equals(o))
				{
					return dv[i][DisplayMember];
				}
			}
			return System.DBNull.Value;
		}

	}
}
