/*
 * Keeps one hidden combo on the grid and moves it over whichever PortNo cell is being edited. Edit
 * records the currency manager and row in fields that the value override, Commit and the deferred
 * write all check. The choice reaches the row either from Commit or from a write queued after a
 * committed selection. Abort and ConcedeFocus only hide the combo, and a later Commit writes
 * nothing while it is hidden.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace NorteVex.GUI.PCICard
{
	/// <summary>
	/// DataGrid column that edits a port number with a DataGridComboBox (ports 0 to 9 or NA). While
	/// the combo edits a row, the cell reads as its choice, so the form's own
	/// SelectionChangeCommitted handler sees it (and may put the combo back to the row's port
	/// number when the choice is refused); the choice is written to the row after that handler.
	/// </summary>
	public class DataGridComboBoxColumn : DataGridColumnStyle
	{
		/// <summary>
		/// One combo serves every row; Edit moves and resizes it over the current cell.
		/// </summary>
		private DataGridComboBox m_ComboBox = new DataGridComboBox();
		private CurrencyManager m_Source;
		/// <summary>
		/// -1 means no row has been edited yet, so the deferred write and the value override do
		/// nothing.
		/// </summary>
		private int m_iRow = -1;

		public DataGridComboBoxColumn()
		{
			// Eleven entries, "0" to "9" then "NA"; Value is both the display and the value
			// member, so SelectedValue is exactly the text stored in PortNo.
			DataTable list = new DataTable("PortList");
			list.Columns.Add("Value", typeof(string));
			for (int i = 0; i < 10; i++)
			{
				list.Rows.Add(i.ToString());
			}
			list.Rows.Add("NA");
			m_ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_ComboBox.DataSource = new DataView(list);
			m_ComboBox.DisplayMember = "Value";
			m_ComboBox.ValueMember = "Value";
			m_ComboBox.Visible = false;
			m_ComboBox.SelectionChangeCommitted += new EventHandler(ComboBox_SelectionChangeCommitted);
		}

		public ComboBox ComboBox
		{
			get { return m_ComboBox; }
		}

		private void ComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// The queued write runs after the current handlers return and reads SelectedValue at
			// that moment, so any value the form's handler sets back is the one stored.
			m_ComboBox.BeginInvoke(new MethodInvoker(delegate
			{
				if (m_Source != null && m_iRow >= 0 && m_ComboBox.SelectedValue != null)
				{
					SetColumnValueAtRow(m_Source, m_iRow, m_ComboBox.SelectedValue);
				}
			}));
		}

		protected override object GetColumnValueAtRow(CurrencyManager source, int rowNum)
		{
			// Other rows, and this row once the combo is hidden, read from the data source.
			if (m_ComboBox.Visible && rowNum == m_iRow && m_ComboBox.SelectedValue != null)
			{
				return m_ComboBox.SelectedValue;
			}
			return base.GetColumnValueAtRow(source, rowNum);
		}

		protected override void SetDataGridInColumn(DataGrid value)
		{
			base.SetDataGridInColumn(value);
			if (m_ComboBox.Parent != null)
			{
				m_ComboBox.Parent.Controls.Remove(m_ComboBox);
			}
			if (value != null)
			{
				value.Controls.Add(m_ComboBox);
				// Mono binds the port list of a combo added to a grid already shown only when
				// its binding context is set.
				m_ComboBox.BindingContext = value.BindingContext;
			}
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			m_Source = source;
			m_iRow = rowNum;
			m_ComboBox.Bounds = bounds;
			// The base call reads the stored value, since the override would return the combo's
			// leftover choice for this row.
			object value = base.GetColumnValueAtRow(source, rowNum);
			// The selection changes only when the lookup gives something other than DBNull;
			// otherwise the combo keeps what it showed for the previous row.
			object found = (value == null || value == DBNull.Value) ? (object)DBNull.Value : m_ComboBox.FindDisplayMember(value.ToString());
			if (found != DBNull.Value)
			{
				m_ComboBox.SelectedValue = value.ToString();
			}
			// Disabled when either the cell or the whole column is read-only.
			m_ComboBox.Enabled = !readOnly && !this.ReadOnly;
			m_ComboBox.Visible = cellIsVisible;
			if (cellIsVisible)
			{
				m_ComboBox.BringToFront();
				m_ComboBox.Focus();
			}
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			// The row check keeps one row's choice from being written into another; true is
			// returned even when nothing is written.
			if (m_ComboBox.Visible && m_ComboBox.SelectedValue != null && rowNum == m_iRow)
			{
				SetColumnValueAtRow(dataSource, rowNum, m_ComboBox.SelectedValue);
			}
			m_ComboBox.Visible = false;
			return true;
		}

		protected override void Abort(int rowNum)
		{
			m_ComboBox.Visible = false;
		}

		protected override void ConcedeFocus()
		{
			m_ComboBox.Visible = false;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			// Row height follows the combo so it fits over the cell.
			return new Size(this.Width, m_ComboBox.PreferredHeight);
		}

		protected override int GetMinimumHeight()
		{
			return m_ComboBox.PreferredHeight;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return m_ComboBox.PreferredHeight;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Paint(g, bounds, source, rowNum, Brushes.White, Brushes.Black, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			// Through the override, so the edited row paints its pending choice.
			object value = GetColumnValueAtRow(source, rowNum);
			g.FillRectangle(backBrush, bounds);
			// A null or DBNull cell is painted blank.
			string text = (value == null || value == DBNull.Value) ? "" : value.ToString();
			g.DrawString(text, this.DataGridTableStyle.DataGrid.Font, foreBrush, bounds.X + 2, bounds.Y + 2);
		}
	}
}
