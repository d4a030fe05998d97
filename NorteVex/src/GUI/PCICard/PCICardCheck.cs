/*
 * Runs a PCI card check in one of two ways and returns a status code.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;

namespace NorteVex.GUI.PCICard
{
	/// <summary>
	/// PCIカードの情報を確認するクラス
	/// </summary>
	public class PCICardCheck
	{
		/// <summary>
		/// pcicheck.exe を実行して、ハードウェア情報を取得する
		/// </summary>
		public int RunGetPCICardInfo_OLD()
		{
			// Runs pcicheck.exe from the startup folder with no window and waits for it. Returns 1
			// after a message box if the file is missing, otherwise 0 once the process ends,
			// whatever its exit code.
			if (File.Exists(Application.StartupPath + @"\pcicheck.exe") != true)
			{
				MessageBox.Show("File Not Found !!:\n\n" + Application.StartupPath + @"\pcicheck.exe");
				return 1;
			}
			
			else
			{
					Process p = new Process();
					p.StartInfo.FileName = Application.StartupPath + @"\pcicheck.exe";
					p.StartInfo.CreateNoWindow = true;
					p.StartInfo.UseShellExecute = false;
					//起動したプロセスの終了を待機する。
					p.Start();
					p.WaitForExit();
					return 0;
			}
		}

		/// <summary>
		/// pcickdll を実行して、ハードウェア情報を取得する
		/// </summary>
		public int RunGetPCICardInfo()
		{
					// Calls the pcickdll component with both flags cleared and returns its
					// execute() result unchanged.
					pcickdll.Pcicheck ck =  new pcickdll.Pcicheck();

					ck.check_all_flag = 0;
					ck.with_raw_data_flag = 0;

					int result = ck.execute();

					return result;
		}
	}
}
