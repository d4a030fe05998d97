using System;
using System.Data;
using System.Windows.Forms;

namespace NorteVex.GUI.PCICard
{
	/// <summary>
	/// Builds the data sets behind FormPCICheck's grids, which SaveGridDataToXML writes to
	/// portinfo.xml and portinfoForServer.xml. Table "ATACardInfo" has one row per ATA channel of
	/// the cards, "Detail" the card's IDs for the same No; the ATACardInfo rows come first in the
	/// file, as PortInfoClass and PCIChkXMLDecode read them. Addresses are hex text.
	/// </summary>
	public class PortDataSet
	{
		private const int MAX_PORT = 10;

		/// <summary>
		/// One row per channel of each card. A channel is a command block range; on IDE
		/// controllers (class 0101) only the ranges with a control block, so the bus master range
		/// is left out. The channel at uiSystemDrvAddr (the system drive) is disabled.
		/// AllPortuseFlag is never set (its check box is hidden and disabled): every channel is listed.
		/// </summary>
		public DataSet MakeDataSet(CardInfoStruct[] CardInfoData, bool AllPortuseFlag, uint uiSystemDrvAddr)
		{
			DataSet ds = new DataSet("PortInfo");
			DataTable tbl = ds.Tables.Add("ATACardInfo");
			foreach (string col in new string[] { "No", "PortNo", "Description", "Base_From", "To", "DevC_From", "DevC_To" })
				tbl.Columns.Add(col, typeof(string));
			tbl.Columns.Add("Enable", typeof(bool));
			foreach (string col in new string[] { "PortType", "CardNumber", "Slot", "MemIO_BaseAddr", "HDD_Serial", "AddressSpace" })
				tbl.Columns.Add(col, typeof(string));
			DataTable det = ds.Tables.Add("Detail");
			foreach (string col in new string[] { "No", "PortNo", "Vender_ID", "Device_ID", "VenderName", "DeviceName", "Bus", "Function", "Irq" })
				det.Columns.Add(col, typeof(string));

			if (CardInfoData == null)
			{
				return ds;
			}
			int iNo = 0;
			for (int card = 0; card < CardInfoData.Length; card++)
			{
				CardInfoStruct ci = CardInfoData[card];
				if (ci.StartAddress == null || ci.DevCtrlStart == null)
				{
					continue;
				}
				bool blIDE = (ci.BaseCode >> 16) == 0x0101;
				for (int p = 0; p < ci.StartAddress.Length; p++)
				{
					if (ci.StartAddress[p] == 0 || (blIDE && ci.DevCtrlStart[p] == 0))
					{
						continue;
					}
					bool blSystem = (uiSystemDrvAddr != 0) && (ci.StartAddress[p] == uiSystemDrvAddr);
					string portNo = (blSystem || iNo >= MAX_PORT) ? "NA" : iNo.ToString();
					DataRow row = tbl.NewRow();
					row["No"] = iNo.ToString();
					row["PortNo"] = portNo;
					row["Description"] = (ci.Description != null && ci.Description != "") ? ci.Description : ci.DeviceName;
					row["Base_From"] = ci.StartAddress[p].ToString("X4");
					row["To"] = ci.EndAddress[p].ToString("X4");
					row["DevC_From"] = ci.DevCtrlStart[p].ToString("X4");
					row["DevC_To"] = ci.DevCtrlEnd[p].ToString("X4");
					row["Enable"] = !blSystem;
					row["PortType"] = ci.bPortType[p].ToString("X2");
					row["CardNumber"] = ((ci.bCardCnt != 0) ? ci.bCardCnt : (byte)1).ToString();
					row["Slot"] = ci.Slot.ToString("X2");
					row["MemIO_BaseAddr"] = ci.MemIOBaseAddr.ToString("X8");
					row["HDD_Serial"] = "";
					row["AddressSpace"] = ((ci.bPortType[p] & 0x10) != 0 ? 1 : 0).ToString("X2");
					tbl.Rows.Add(row);

					DataRow drow = det.NewRow();
					drow["No"] = iNo.ToString();
					drow["PortNo"] = portNo;
					drow["Vender_ID"] = ci.VenderID.ToString("X4");
					drow["Device_ID"] = ci.DeviceID.ToString("X4");
					drow["VenderName"] = ci.VenderName;
					drow["DeviceName"] = ci.DeviceName;
					drow["Bus"] = ci.BusNo.ToString();
					drow["Function"] = ci.Function.ToString();
					drow["Irq"] = (ci.Irq != null) ? ci.Irq[0].ToString() : "";
					det.Rows.Add(drow);
					iNo++;
				}
			}
			ds.AcceptChanges();
			return ds;
		}

		/// <summary>
		/// One row per ASPI host adapter, as HBAInfoClass reads them (HBA_No, Device_Name,
		/// Enable).
		/// </summary>
		public DataSet MakeDataSetForServerHBA(CardInfoStructForServer[] CardInfoDataSrv, bool AllPortuseFlag, uint uiSystemDrvAddr)
		{
			DataSet ds = new DataSet("PortInfoForServer");
			DataTable tbl = ds.Tables.Add("ServerCardInfo");
			tbl.Columns.Add("No", typeof(string));
			tbl.Columns.Add("HBA_No", typeof(string));
			tbl.Columns.Add("Device_Name", typeof(string));
			tbl.Columns.Add("Enable", typeof(bool));
			if (CardInfoDataSrv != null)
			{
				for (int i = 0; i < CardInfoDataSrv.Length; i++)
				{
					DataRow row = tbl.NewRow();
					row["No"] = i.ToString();
					row["HBA_No"] = CardInfoDataSrv[i].usHBA_No.ToString();
					row["Device_Name"] = CardInfoDataSrv[i].strDeviceName;
					row["Enable"] = true;
					tbl.Rows.Add(row);
				}
			}
			ds.AcceptChanges();
			return ds;
		}

		/// <summary>
		/// Copies each row's port number to its Detail row (same No), where PortInfoClass takes
		/// the card IDs from; an empty port number becomes NA.
		/// </summary>
		public void CheckPortNo(ref DataSet ds)
		{
			DataTable tbl = ds.Tables["ATACardInfo"];
			DataTable det = ds.Tables["Detail"];
			foreach (DataRow row in tbl.Rows)
			{
				string portNo = row["PortNo"].ToString();
				if (portNo == "")
				{
					portNo = "NA";
					row["PortNo"] = portNo;
				}
				foreach (DataRow drow in det.Select("No = '" + row["No"].ToString() + "'"))
				{
					drow["PortNo"] = portNo;
				}
			}
			ds.AcceptChanges();
		}

		/// <summary>
		/// Columns of the ATA grid in table order: column 1 is the port number combo, column 12
		/// the drive serial that Scan Device fills in.
		/// </summary>
		public DataGridTableStyle makeDataStyleForDataGrid(string sMappingName)
		{
			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = sMappingName;
			AddText(style, "No", "No", 30);
			DataGridComboBoxColumn combo = new DataGridComboBoxColumn();
			combo.MappingName = "PortNo";
			combo.HeaderText = "PortNo";
			combo.Width = 60;
			style.GridColumnStyles.Add(combo);
			AddText(style, "Description", "Description", 180);
			AddText(style, "Base_From", "Base From", 70);
			AddText(style, "To", "To", 70);
			AddText(style, "DevC_From", "DevC From", 70);
			AddText(style, "DevC_To", "DevC To", 70);
			AddEnable(style);
			AddText(style, "PortType", "Type", 40);
			AddText(style, "CardNumber", "CardCnt", 50);
			AddText(style, "Slot", "Slot", 40);
			AddText(style, "MemIO_BaseAddr", "MemIO Base", 80);
			AddText(style, "HDD_Serial", "HDD Serial #", 120);
			return style;
		}

		public DataGridTableStyle makeDataStyleServerForDataGrid(string sMappingName)
		{
			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = sMappingName;
			AddText(style, "No", "No", 30);
			AddText(style, "HBA_No", "HBA No", 60);
			AddText(style, "Device_Name", "Device Name", 200);
			AddEnable(style);
			return style;
		}

		private static void AddEnable(DataGridTableStyle style)
		{
			DataGridBoolColumn enable = new DataGridBoolColumn();
			enable.MappingName = "Enable";
			enable.HeaderText = "Enable";
			enable.Width = 50;
			enable.AllowNull = false;
			style.GridColumnStyles.Add(enable);
		}

		private static void AddText(DataGridTableStyle style, string sMapping, string sHeader, int iWidth)
		{
			DataGridTextBoxColumn col = new DataGridTextBoxColumn();
			col.MappingName = sMapping;
			col.HeaderText = sHeader;
			col.Width = iWidth;
			col.ReadOnly = true;
			style.GridColumnStyles.Add(col);
		}
	}
}
