/*
 * Runs as a setup custom action that registers or removes the WinDriver kernel driver by launching
 * wdreg.exe from the install directory. Install passes the "dir" parameter straight to
 * SetupWinDriver in install mode. Uninstall first deletes a fixed list of old FFTControl files,
 * then asks the user and runs wdreg in uninstall mode only on Yes. Failures from wdreg are
 * swallowed, so setup does not stop on them.
 */
namespace InstallLibrary
{
	using System;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.Threading;
	using System.IO;
	using System.Windows.Forms;
	using System.Collections.Generic;

	[RunInstaller(true)]
	public class Installer1 : System.Configuration.Install.Installer
	{
		/// <summary>
		/// Chooses whether SetupWinDriver passes install or uninstall to wdreg.
		/// </summary>
		public enum InstallMode : int { Install = 0, Uninstall }

		public override void Install(System.Collections.IDictionary stateSaver)
		{
			base.Install(stateSaver);
			// The directory comes from the custom action's "dir" parameter; Uninstall reads the
			// same key.
			string sStartPath = Context.Parameters["dir"];
			int err = SetupWinDriver(InstallMode.Install, sStartPath);
		}

		//UnInstall:WinDriverのUnInstall
		public override void Uninstall(System.Collections.IDictionary savedState)
		{
			base.Uninstall(savedState);
			string sStartPath = Context.Parameters["dir"];
			DeleteOldFiles(sStartPath);

			// Button2 makes No the default, so pressing Enter keeps windrvr6.sys in place.
			if (DialogResult.Yes == MessageBox.Show("Do you want to remove the  windrvr6.sys file ?" + "\r\n\r\n" +
				"If the file is used by another applications, it may cause the troubles. " + "\r\n" +
				"We will recommend to select \"NO\".", "VelviBex UnInstaller", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
			{
				int err = SetupWinDriver(InstallMode.Uninstall, sStartPath);
			}
			return;
		}

		//古いFFTControlのファイルを削除する
		static void DeleteOldFiles(string sStartPath)
		{
			List<string> slstFileName = new List<string>();
			slstFileName.Add(sStartPath + "\\AxInterop.FFTControl.dll");
			slstFileName.Add(sStartPath + "\\FFTCalculation.dll");
			slstFileName.Add(sStartPath + "\\FFTControl.ocx");
			slstFileName.Add(sStartPath + "\\FJEX.bin");
			slstFileName.Add(sStartPath + "\\Grid.bin");
			slstFileName.Add(sStartPath + "\\Interop.FFTControl.dll");
			slstFileName.Add(sStartPath + "\\Microsoft.VC80.CRT.manifest");
			slstFileName.Add(sStartPath + "\\msvcm80.dll");
			slstFileName.Add(sStartPath + "\\msvcp80.dll");
			slstFileName.Add(sStartPath + "\\msvcr80.dll");
			slstFileName.Add(sStartPath + "\\SmartAttrInfomation.txt");
			slstFileName.Add(sStartPath + "\\wd811.cat");
			slstFileName.Add(sStartPath + "\\wdapi811.dll");

			// 可能な限り削除する
			foreach (String file in slstFileName)
			{
				// Files that are absent are skipped without an attempt to delete them.
				if (!File.Exists(file))
					continue;

				try
				{
					File.Delete(file);
				}
				// 使用中は削除できない	
				catch (IOException)
				{
					// A locked file is only logged, and the loop moves on to the next one.
					Console.WriteLine("Can not delete file : " + file);
				}
			}
		}

		// WinDriverのインストール・アンインストール
		// .NET Framework 2.0のProcess.Startで、c#でコマンドを投入できるようにする
		private static int SetupWinDriver(InstallMode Mode, string sStartPath)
		{
			// 起動するファイル（wdreg.exe）のパスを指定する
			string sFileName = "\"" + sStartPath + "\\wdreg.exe" + "\"";
			string sArgument;
			if (InstallMode.Install == Mode) 
			{
				// For dir C:\App this gives -inf "C:\App\windrvr6.inf" -compat install; the quotes
				// keep a path with spaces as one argument.
				sArgument = "-inf " + "\"" + sStartPath + "\\windrvr6.inf"   + "\"" + " -compat install";
			}
			else                             
			{
				sArgument = "-inf " + "\"" + sStartPath + "\\windrvr6.inf"   + "\"" + " -compat uninstall";
			}

			// ProcessStartInfO(起動するexe,パラメータ)
			try
			{
				ProcessStartInfo p   = new System.Diagnostics.ProcessStartInfo(sFileName, sArgument);
				p.CreateNoWindow     = true;
				p.WindowStyle        = ProcessWindowStyle.Hidden;
				System.Diagnostics.Process oProcess = System.Diagnostics.Process.Start(p);
				oProcess.WaitForExit(); // 終了したら抜けてくる
			}
			catch
			{
				// WiNdriverとASSPが同じディレクトリにある場合、実行できないので、
				// エラーが発生しても無視無いと、Installerを氏、Custom Actionで使えない。
			}

			Thread.Sleep(100);

			// Always 0 whatever wdreg did, so the callers' err values carry no outcome.
			return 0; // Uninstallは異常で氏ねない
		}
	}
}
