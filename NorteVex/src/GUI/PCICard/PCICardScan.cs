/*
 * Declares PCICardScan, whose constructor and RunGetPCICardInfo do nothing when called.
 */
using System.Windows.Forms;

using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;

namespace NorteVex.GUI.PCICard
{
	/// <summary>
	/// PCIカードを検出するクラス
	/// </summary>
	public class PCICardScan
	{
		public PCICardScan()
		{
		}
		public void RunGetPCICardInfo()
		{
		}
	}
}
