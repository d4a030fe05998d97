using System;
using System.IO;

namespace NorteVex.GUI.PCICard
{
	/// <summary>
	/// Names of a PCI card from its vendor and device IDs (the hex text pci.ini holds), looked up
	/// in PCIDEVS.TXT beside the program (the PCI device list's tab-separated format: a vendor line
	/// "V vvvv name", then its devices "D dddd chip description"; other lines are skipped).
	/// </summary>
	public class PCIVenderID
	{
		private uint uiVenderID;
		private uint uiDeviceID;
		private string strVenderName = "";
		private string strDeviceName = "";
		private string strDescription = "";

		public void SetSerchConditions(string venderID, string deviceID)
		{
			uiVenderID = Convert.ToUInt32(venderID.Trim(), 16);
			uiDeviceID = Convert.ToUInt32(deviceID.Trim(), 16);
		}

		/// <summary>0 when the vendor and the device are both found, 1 otherwise.</summary>
		public int ExecuteSerch()
		{
			strVenderName = strDeviceName = strDescription = "";
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PCIDEVS.TXT");
			if (!File.Exists(path))
			{
				return 1;
			}
			bool inVender = false;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				uint id;
				if (f.Length < 3 || !uint.TryParse(f[1].Trim(), System.Globalization.NumberStyles.HexNumber, null, out id))
				{
					continue;
				}
				if (f[0] == "V")
				{
					if (inVender)
					{
						break;
					}
					inVender = (id == uiVenderID);
					if (inVender)
					{
						strVenderName = f[2].Trim();
					}
				}
				else if (f[0] == "D" && inVender && id == uiDeviceID)
				{
					strDeviceName = f[2].Trim();
					strDescription = (f.Length > 3) ? f[3].Trim() : "";
					return 0;
				}
			}
			return 1;
		}

		public string GetPCIVenderName()
		{
			return strVenderName;
		}

		public string GetPCIDeviceName()
		{
			return strDeviceName;
		}

		public string GetPCIDescription()
		{
			return strDescription;
		}
	}
}
