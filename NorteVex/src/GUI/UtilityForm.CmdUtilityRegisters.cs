/*
 * Reads and writes byte registers at offsets from the hex base address in txtBaseAddr and at the
 * separate txtAltAddr, moves word data through offset 0, and runs named commands looked up in
 * atcmdlst.inf in the application folder. The form controls hold all shared state: the txtReg
 * boxes, txtDataLength (a decimal count or "L"), radWordFlag, txtDataPat, txtECCData and the
 * reusable frmDump window. CMDExecuteFrame fills the boxes from a file entry, then calls
 * RegWrite(0) for a data pattern, RegWrite(7) for registers and command byte, WaitBusy, and
 * RegRead(0) or RegWrite(0) by direction, ending with a status display and RegRead(9). WaitBusy
 * polls the byte at base+7 until its top bit clears. The KeyPress handlers keep typed input to hex
 * or decimal digits.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using NorteVex.Common;
using NorteVex.DumpForms;


namespace NorteVex.GUI
{
	public partial class UtilityForm : System.Windows.Forms.Form
	{
		#region Register R/W
		/// <summary>
		/// Read register.
		/// </summary>
		/// <param name="i">Reg No</param>
		private void RegRead(int i)
		{
			string		smsg;
			int			ilength,i1,i2;
			ushort		utemp;
			byte		btemp;
			ArrayList	cAlist	= new ArrayList();					
			// i selects the action: 0 reads the data buffer at the base address, 1 to 7 read one
			// byte register at base+i, 8 reads the alternate address, 9 refreshes registers 1 to
			// 7, and any other value does nothing.
			if(i == 0)
			{//RegRead 0
				smsg = "";
				// Buffer size in bytes: "L" gives 512; otherwise a count N gives N*2 (one word
				// each), or N*512 when radWordFlag is checked, and 0 gives 1024 in either mode.
				// Example: "2" with radWordFlag checked gives 1024 bytes, which is 512 word reads.
				if(txtDataLength.Text == "L")
				{
					i2 = 512;
				}
				else
				{
					// Any text other than "L" must parse as a decimal integer here, or Convert
					// throws before any port is read.
					i1 = Convert.ToInt32(txtDataLength.Text);
					i2 = i1*2;
					if(radWordFlag.Checked == true)
					{
						i2 = i1*512;
					}
					if(i1 == 0)
					{
						i2 = 1024;
					}
				}
				byte[] abuf = new byte[i2];
				progressBar1.Value = 20;
				bool	bBigEndianflag;
				// "EC" in txtRegCMD, in any case, stores each word high byte first; otherwise the
				// low byte goes first. Example: a word of 0x1234 becomes 12 34 in the first case
				// and 34 12 in the second.
				if(this.txtRegCMD.Text.ToUpper() == "EC")
				{
					bBigEndianflag = true;
				}
				else
				{
					bBigEndianflag = false;
				}
				// i is always 0 on this path, so every word comes from the base address itself.
				uint usum = Convert.ToUInt32(txtBaseAddr.Text,16);
				usum += (uint)i;
				// Each loop step reads one word and fills two bytes; every size chosen above is
				// even, so i1+1 stays inside abuf.
				for (i1=0;i1<i2;i1+=2)
				{
					utemp = m_diScan.in_portw((int)m_ptAtaIO.bPortIndex, usum);
					if(bBigEndianflag == true)
					{
						abuf[i1+0] = (byte)((utemp & 0xFF00)/256);
						abuf[i1+1] = (byte)(utemp & 0x00FF);
					}
					else
					{
						abuf[i1+1] = (byte)((utemp & 0xFF00)/256);
						abuf[i1+0] = (byte)(utemp & 0x00FF);
					}
				}
				progressBar1.Value = 40;
				// Only the first 512 bytes go into txtDataPat, as four hex digits per word in
				// buffer order; the full buffer still goes to the dump.
				ilength = i2;
				if(ilength>512)
				{
					ilength=512;
				}
				for (i1=0;i1<ilength;i1+=2)
				{
					smsg = smsg + abuf[i1].ToString("X").PadLeft(2,'0') + abuf[i1+1].ToString("X").PadLeft(2,'0');
				}
				txtDataPat.Text = smsg;
				smsg = "";	
					
				//ECC = 0
				i1 = 0;
				WaitBusy(m_WaitTime);
				// In "L" mode, after the 512 data bytes, single extra bytes are read from the same
				// address while the status byte at base+7 has its top bit clear, bit 0x08 set and
				// bit 0x01 clear, stopping after 512 bytes.
				if(txtDataLength.Text == "L")
				{
					btemp = m_diScan.in_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+7);
					while ((btemp <0x80) && ((btemp & 0x08) == 0x08 &&  (btemp & 0x01) != 0x01)) 
					{
						// データをリードする。
						btemp = m_diScan.in_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+(uint)i);
						// The extra bytes are kept twice: as hex text for txtECCData and as raw
						// bytes for the dump window.
						smsg += btemp.ToString("X2");
						cAlist.Add(btemp);
						i1++;
						if(i1 >= 512)
						{
							break;
						}
						btemp = m_diScan.in_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+7);
					}
				}
				progressBar1.Value = 50;
				// This DumpForm is never shown; it only formats abuf as a hex dump for the log
				// box.
				DumpForm df = new DumpForm(0,0,m_SecurityLevel);
				StringBuilder strBuilder = new StringBuilder();
				strBuilder = df.GetDumpFast512(abuf);
				progressBar1.Value = 80;
				this.textBox1.AppendText("\r\n" + strBuilder);
				progressBar1.Value = 95;
				if(this.chkUseDumpForm.Checked == true)
				{
					// frmDump is created once and reused, so later reads replace its contents
					// instead of opening new windows.
					if(this.frmDump == null)
					{
						this.frmDump = new DumpForm(0,0,m_SecurityLevel);
						this.frmDump.Show();
					}
					ArrayList alist = new ArrayList();
					// ADATA gets the data bytes followed by any extra "L" bytes; RegWrite(0) later
					// reads ADATA back as its pattern.
					alist.AddRange(abuf);
					if(txtDataLength.Text == "L")
					{
						alist.AddRange(cAlist);
					}
					this.frmDump.ADATA = alist;
					this.frmDump.SetTextBox(df.GetDumpFast512((byte[])alist.ToArray(typeof(byte))).ToString());
					this.frmDump.Text = "Data buffer for Write / Read";
				}
				if(txtDataLength.Text == "L")
				{
					// txtECCData is the source RegWrite(0) uses when it sends the extra bytes in
					// "L" mode.
					this.textBox1.Text = this.textBox1.Text + "[ ECC ] : " + smsg +"\r\n";
					txtECCData.Text = smsg;
				}	
			}
			else
			{
				if(i<8)
				{
					txtReg[i].Text = m_diScan.in_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+(uint)i).ToString("X").PadLeft(2,'0');
				}
				else if(i == 8)
				{
					txtReg[i].Text = m_diScan.in_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtAltAddr.Text,16)).ToString("X").PadLeft(2,'0');
				}
				else if(i == 9)
				{
					// The loop reuses the parameter i as its counter, so registers 1 to 7 are each
					// read into txtReg[1] to txtReg[7].
					for (i=1;i<8;i++)
					{
						txtReg[i].Text = m_diScan.in_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+(uint)i).ToString("X").PadLeft(2,'0');
					}
				}
			}
		}
		/// <summary>
		/// i selects: 1 to 6 write one register, 8 the alternate address, 9 registers 1 to 6, 7
		/// registers 1 to 6 plus the command byte, and 0 the data pattern. Register text is parsed
		/// as hex and empty boxes are skipped.
		/// </summary>
		private void RegWrite(int i)
		{
			int			i1,i2,j2,k2;
			string		ilist,F6step;			// ECC Pattenの一時格納
			byte		btemp;
			ArrayList	datalist;
			StringBuilder sb;
			byte		strtmp;

			if(i<7 &&  i > 0)
			{
				if(this.txtReg[i].Text != "")
				{
					m_diScan.out_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+(uint)i, Convert.ToByte(this.txtReg[i].Text,16));
				}

			}				
			else if(i == 8)
			{
				if(this.txtReg[i].Text != "")
				{
					m_diScan.out_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtAltAddr.Text,16), Convert.ToByte(this.txtReg[i].Text,16));
				}
			}
			else if(i == 9)
			{
				for (i=1;i<7;i++)
				{
					if(this.txtReg[i].Text != "")
					{
						m_diScan.out_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+(uint)i, Convert.ToByte(this.txtReg[i].Text,16));
					}
				}
			}
			else if(i == 7)
			{//RegWrite 7
				for (i=1;i<7;i++)
				{
					if(this.txtReg[i].Text != "")
					{
						m_diScan.out_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+(uint)i, Convert.ToByte(this.txtReg[i].Text,16));
					}
				}					

				// Outside "L" mode the data length follows txtReg[2] read as hex, with 0 meaning
				// 256. Example: "10" sets the length to "16".
				if(this.txtDataLength.Text != "L")
				{
					if(Convert.ToUInt32(txtReg[2].Text,16) == 0)
					{
						txtDataLength.Text = "256";
					}
					else
					{
						txtDataLength.Text = Convert.ToUInt32(txtReg[2].Text,16).ToString();
					}
				}//if(this.txtDataLength.Text != "L")
				if(this.txtRegCMD.Text != "")
				{
					// The command byte goes to base+7 only after WaitBusy has returned, and only
					// after registers 1 to 6 are written.
					WaitBusy(this.m_WaitTime);
					m_diScan.out_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+7, Convert.ToByte(this.txtRegCMD.Text,16));
				}
			}
			else if(i == 0)
			{//RegWrite 0
				// When frmDump exists its ADATA replaces the typed pattern; the loop appends bytes
				// 0 through 512, so at most 513 bytes.
				if(this.frmDump != null)
				{
					datalist = new ArrayList();
					datalist = this.frmDump.ADATA;
					sb = new StringBuilder();
					if(datalist.Count>0)
					{
						for(i1=0; i1<datalist.Count;i1++)
						{
							sb.Append(((byte)datalist[i1]).ToString("X2"));
							if(i1>=512)
							{
								break;
							}
						}
						this.txtDataPat.Text = sb.ToString();
					}				
				}
				// An empty pattern falls back to the single word in txtReg0.
				if(this.txtDataPat.Text=="")
				{
					this.txtDataPat.Text = this.txtReg0.Text;
				}
				ilist = this.txtDataPat.Text;
				// Passing the string's own length as the limit means only an empty or non-hex
				// pattern is rejected.
				if(CheckStringSuuti(ilist,ilist.Length) > 0)
				{
					textBox1.Text = textBox1.Text + " - Data Pattern Invalid. \r\n";
					return;
				}
				i1 = ilist.Length;
				// Pads with zeros to whole words of four hex digits. Example: "ABC12" (5 digits)
				// becomes "ABC12000".
				if((i1 % 4) != 0)
				{
					i1 = i1 + (4 - (i1 % 4));
				}
				ilist = ilist.PadRight(i1,'0');
				ilist = ilist.ToUpper();//Input Data Small Capital.
				this.txtDataPat.Text = ilist;
				this.txtReg0.Text = ilist.Substring(0,4);
				// Sizing follows RegRead; "L" forces radWordFlag on with a count of 1, which gives
				// 512 bytes.
				if(this.txtDataLength.Text == "L")
				{
					i1 = 1;
					this.radWordFlag.Checked = true;
				}
				else
				{
					i1 = Convert.ToInt32(txtDataLength.Text);
				}
				i2 = i1*2;
				if(this.radWordFlag.Checked == true)
				{
					i2 = i1*512;
				}
				if(i1==0)
				{
					i2 = 1024;
				}
				j2 = 0;
				k2 = ilist.Length;
				for (i1=0;i1<i2; i1+=2)
				{
					// The two digit pairs are swapped, so the pattern's first byte goes out as the
					// low byte. The pattern repeats when j2 reaches its end. Example: "12345678"
					// over four words sends 0x3412, 0x7856, 0x3412, 0x7856.
					F6step = ilist.Substring(j2+2,2) + ilist.Substring(j2,2);
					m_diScan.out_portw((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+(uint)i, Convert.ToUInt16(F6step,16) );
					j2 += 4;
					if((j2)>=k2)
					{
						j2=0;
					}
				}
				if(this.txtDataLength.Text == "L")
				{
					//ECC
					ilist = txtECCData.Text;
					// Padding to 1024 digits with zeros lets an empty txtECCData pass the hex
					// check as all zeros.
					ilist = ilist.PadRight(1024,'0');
					ilist = ilist.ToUpper();
					if(CheckStringSuuti(ilist,ilist.Length) > 0)
					{
						return;
					}

					WaitBusy(this.m_WaitTime);
					// i1 counts hex digits, not bytes, so the 512 limit below allows at most 256
					// bytes.
					i1=0;// eccbuf length
					btemp = m_diScan.in_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+7);
					// Bytes are written one at a time only while the status byte has top bit
					// clear, bit 0x08 set and bit 0x01 clear; WaitBusy runs before each fresh
					// status read.
					while ((btemp <0x80) && ((btemp & 0x08) == 0x08 &&  (btemp & 0x01) != 0x01)) 
					{
						Console.Write("["  + i1.ToString() +  "]:[" + ilist.Substring(i1,2) + "=" + Convert.ToByte(ilist.Substring(i1,2),16) + "] ");
						strtmp = Convert.ToByte(ilist.Substring(i1,2),16);
						m_diScan.out_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+(uint)i, strtmp);
						i1+=2;
						if(i1 >= 512)
						{
							break;
						}
						if((i1+1)>ilist.Length)
						{
							return;
						}
						WaitBusy(this.m_WaitTime);
						btemp = m_diScan.in_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+7);
					}
				}	
			}
		}
		#endregion

		#region Event Handler (btn)
		private void butRegWt_Click(object sender, System.EventArgs e)
		{
			// The register number comes from the clicked button's caption through clickbutonNo.
			// The whole form is disabled during the port I/O and re-enabled afterwards.
			int i = clickbutonNo(((Button)sender).Text);
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			this.Enabled = false;
			RegWrite(i);
			textBox1LastLineDisp();
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			this.Enabled = true;
			this.progressBar1.Value = 0;
		}
		#endregion

		#region Event Handler (txtBox)
		private void txtReg7_TextChanged(object sender, System.EventArgs e)
		{
			// Command codes 22, 23, 32 and 33 typed into txtReg7 switch the length box to "L" and
			// clear radWordFlag.
			if(txtReg7.Text == "22" || txtReg7.Text == "23" || txtReg7.Text == "32" || txtReg7.Text == "33")
			{
				txtDataLength.Text = "L";
				this.radWordFlag.Checked = false;
			}
		}

		private void cmbCMDList_SelectedIndexChanged(object sender, System.EventArgs e)
		{

		}

		private void cmbCMDList_SelectedValueChanged(object sender, System.EventArgs e)
		{
			Console.WriteLine("cmbCMDList_SelectedIndexChanged:" + cmbCMDList.Text);
			// Copies the chosen command into the input box and shows which option it needs, using
			// CmdOptLoad.
			cmbCMDInput.Text = cmbCMDList.Text;
			labCommandOption.Text = CmdOptLoad(cmbCMDList.Text);
		}

		private void cmbCMDInput_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter runs the same path as the Execute button.
			if(e.KeyCode.ToString() == "Enter")
			{
				butCMDExecute_Click(sender,e);
			}
		}
		#endregion

		#region Check String String
		/// <summary>
		/// Check String 16
		/// </summary>
		/// <param name="stemp">Checked String</param>
		/// <param name="ilength">Legthu</param>
		public int CheckStringSuuti(string stemp,int ilength)
		{
			char	steststr;
			// Returns 1 for an empty string or one longer than ilength, 2 when any character is
			// not 0-9 or A-F after upper-casing, and 0 otherwise. Example: "1G" returns 2. Callers
			// treat any result above 0 as invalid.
			if(stemp.Length>ilength)
			{
				return 1;//Length Error.
			}
			if(stemp.Length==0)
			{
				return 1;//Length Error.
			}
			stemp = stemp.ToUpper();
			for (int i1=0;i1<stemp.Length;i1++)
			{
				steststr = Convert.ToChar(stemp.Substring(i1,1));
				if((steststr>=0x41) && (steststr <= 0x46))
				{
					continue;
				}
				if((steststr>=0x30) && (steststr <= 0x39))
				{
					continue;
				}
				return 2;//Data Error;
			}
			return 0;//0k.
		}
		/// <summary>
		/// Same return codes as CheckStringSuuti, but only the digits 0-9 are accepted.
		/// </summary>
		public int CheckStringSuutiNotHex(string stemp,int ilength)
		{
			char	steststr;
			if(stemp.Length>ilength)
			{
				return 1;//Length Error.
			}
			if(stemp.Length==0)
			{
				return 1;//Length Error.
			}
			stemp = stemp.ToUpper();
			for (int i1=0;i1<stemp.Length;i1++)
			{
				steststr = Convert.ToChar(stemp.Substring(i1,1));
				if((steststr>=0x30) && (steststr <= 0x39))//0-9
				{
					continue;
				}
				return 2;//Data Error;
			}
			return 0;//0k.
		}
		#endregion

		#region CmdOpt
		private string CmdOptLoad(string s0)
		{
			int i0=0;
			// The column titles of an atcmdlst.inf line; the index of the first field starting
			// with '*' picks the title returned as the option label.
			string[] stält1 = new string[]{"Command Name","CMD","I/O","DataLength","FT","SC","SN","CL","CH","DH","DEV","DT","Wait","BSYWait"};
			string[] s1;
			string stmp = "",sfilename;
			Common.StringSeikika sg1 = new Common.StringSeikika();
			this.txtCommandOption.BackColor = Color.FromKnownColor(KnownColor.Menu);
			s0 = sg1.Seikika(s0);
			sfilename = Application.StartupPath + "\\atcmdlst.inf";
			// SETLBA and SETLBA(EX) are handled without the file and always need an LBA option.
			if((s0 == "SETLBA") || (s0 == "SETLBA(EX)"))
			{
				this.txtCommandOption.BackColor = Color.FromKnownColor(KnownColor.Yellow);
				return "LBA";
			}
			if(File.Exists(sfilename))
			{
				StreamReader objCommandFile = File.OpenText(sfilename);
				while (objCommandFile.Peek() != -1) 
				{
					string sLine = objCommandFile.ReadLine();
					// Only the first line whose normalized first field equals the command is used.
					s1 = sLine.Split(',');
					stmp = sg1.Seikika(s1[0].ToString());
					if(stmp ==s0)
					{//Opt
						i0 = 0;
						// The scan stops before the last field, so i0 stays at the last-but-one
						// index when no field starts with '*'. Example: "READ,20,I,SC,,*1,..."
						// gives i0 = 5, which returns "SC".
						while(i0<s1.GetUpperBound(0))
						{
							if(s1[i0].ToString().StartsWith("*"))
							{
								break;
							}
							i0++;
						}
						break;
					}
				}
				objCommandFile.Close();
			}
			// Index 0 (no matching line, or '*' in the name field) and indexes from 13 up give "No
			// Opt"; a usable option also turns the option box yellow.
			if(i0>=stält1.GetUpperBound(0))
			{
				return "No Opt";
			}
			if(i0==0)
			{
				return "No Opt";
			}
			this.txtCommandOption.BackColor = Color.FromKnownColor(KnownColor.Yellow);
			return stält1[i0];
		}
		#endregion

		#region TextBox Key Press (0-9 and A-F only.)
		private void txtDataLength_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// The negated class matches any key that is not a digit, uppercase L or backspace, and
			// Handled = true drops it.
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9L"+'\b'+']');
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtReg0_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// This and the matching handlers below allow only hex digits of either case plus
			// backspace.
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtReg8_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtReg7_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtReg6_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtReg5_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtReg4_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtReg3_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtReg2_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtReg1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtDataPat_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void txtCommandOption_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Option input is limited to decimal digits and backspace; CMDExecuteFrame parses it
			// as decimal.
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		private void InputRestrictOfHex(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9A-Fa-f"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		/// <summary>
		/// Shared decimal-only filter, wired to boxes by event assignment outside this listing.
		/// </summary>
		private void InputRestrictOfDec(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			System.Text.RegularExpressions.Regex IpStr = new System.Text.RegularExpressions.Regex(@"[^0-9"+'\b'+"]");
			if (IpStr.IsMatch(e.KeyChar.ToString())) 
			{
				e.Handled = true;//Key input prevention
				return;
			}
		}
		#endregion

		#region Button Make Capital String
		/// <summary>
		/// Capital String for txtRegCMD
		/// </summary>
		private void butRegW7_Click(object sender, System.EventArgs e)
		{
			txtRegCMD.Text = txtRegCMD.Text.ToUpper();
		}
		#endregion

		#region CMD
		private void butCMDExecute_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Only the tab control is disabled while a command runs; afterwards the option box is
			// cleared and focus goes back to the command list.
			this.tabControl1.Enabled = false;
			CMDExecuteFrame();		
			this.tabControl1.Enabled = true;
			this.textBox1LastLineDisp();
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			this.txtCommandOption.Text = "";
			progressBar1.Value = 0;
			this.cmbCMDList.Focus();
		}
		#endregion


		/// <summary>
		/// Split for Execute AT-I/F.
		/// </summary>
		private void CMDExecuteFrame()
		{
			string stmp,sfilename,stmp2,stmp3,param1,sapp1;
			int tmpreg=0;
			int iwait;
			sapp1 = "";
			StreamReader objCommandFile;
			string[,] AryCmdList = new string[5,15];
			stmp = this.cmbCMDInput.Text;
			// sapp1 collects the echoed command and any messages, and goes into the log in one
			// append.
			sapp1 =">"+stmp;
			Console.WriteLine("入力文字：" + stmp);
			Common.StringSeikika sg3 = new Common.StringSeikika();
			stmp = sg3.Seikika(stmp);//Upper 
			// SETLBA only stages values: the decimal option goes into txtReg[3], [4] and [5] as
			// bits 0-23, and txtReg[6] gets bits 24-27 ORed with 0xE0. Example: 1000000 = 0xF4240
			// gives "40", "42", "0F", "E0". No command byte is sent.
			if((stmp == "SETLBA") || (stmp == "SETLBA(EX)"))
			{
				stmp3 = sg3.Seikika(this.txtCommandOption.Text);
				sapp1 = sapp1 + " " + stmp3;
				tmpreg = CheckStringSuutiNotHex(stmp3,999);
				if((tmpreg != 0) || stmp3 == "")//Length
				{
					sapp1 += "\r\n - Option Invalid. \r\n";
					textBox1.AppendText(sapp1);
					return;
				}
				ulong tmpop = Convert.ToUInt64(stmp3);
				sapp1 = sapp1 + " (Hex:" + tmpop.ToString("X") + ")";
				// For SETLBA(EX) the count is set to 00 and bits 24-47 are written through
				// RegWrite(9) first, which also sends the current txtReg[1] and [6]. The low bytes
				// below are then left in the boxes for the next write.
				if(stmp=="SETLBA(EX)")
				{
					this.txtReg[2].Text = "00";
					this.txtReg[3].Text = ((byte)((tmpop>>24) & (ulong)0xff)).ToString("X2");
					this.txtReg[4].Text = ((byte)((tmpop>>32) & (ulong)0xff)).ToString("X2");
					this.txtReg[5].Text = ((byte)((tmpop>>40) & (ulong)0xff)).ToString("X2");
					RegWrite(9);
				}
				this.txtReg[3].Text = ((byte)(tmpop & (ulong)0xff)).ToString("X2");
				this.txtReg[4].Text = ((byte)((tmpop>>8) & (ulong)0xff)).ToString("X2");
				this.txtReg[5].Text = ((byte)((tmpop>>16) & (ulong)0xff)).ToString("X2");
				this.txtReg[6].Text = ((byte)(((tmpop>>24) & 0x0f) | (ulong)0xE0)).ToString("X2");
				textBox1.AppendText(sapp1+"\r\n");
				return;
			}

			if(stmp == "CLS")
			{
				textBox1.Clear();
				return;
			}
			sfilename = Application.StartupPath + "\\atcmdlst.inf";
			// A line with an empty first field continues the last named command (stmp2), so one
			// command can span several lines, each becoming one step row.
			if(File.Exists(sfilename))
			{
				objCommandFile = File.OpenText(sfilename);
				stmp2 = "";
				while (objCommandFile.Peek() != -1) 
				{
					string sLine = objCommandFile.ReadLine();
					string[] s1;
					s1 = sLine.Split(',');
					stmp3 = sg3.Seikika(s1[0].ToString());
					if(stmp3 != "")
					{//Command is Executed Update CmdName.
						stmp2 = stmp3;
					}
					Console.WriteLine("Inupt:["+stmp+"] In File:["+stmp3+"]");
					if(stmp3 == stmp || stmp2 == stmp)
					{
						int i1 = 0;
						while(i1<s1.GetUpperBound(0))
						{
							// Fields 0 to count-2 are copied into at most 15 columns; the last
							// field of each line is never copied.
							if(i1<=AryCmdList.GetUpperBound(1))
							{
								AryCmdList[tmpreg,i1] = s1[i1];
							}
							if(stmp3 != "")
							{
								AryCmdList[tmpreg,0] = stmp3;
							}
							i1++;
						}
						tmpreg++;
						// GetUpperBound(0) is 4, so at most four step rows are collected.
						if(tmpreg>=AryCmdList.GetUpperBound(0))
						{
							break;
						}
					}
				}
				objCommandFile.Close();
			}
			if(tmpreg==0)
			{
				sapp1 += "\r\n - Syntax Error!!. \r\n";
				textBox1.AppendText(sapp1);
				return;
			}
			for(int i2=0;i2<tmpreg;i2++)
			{
				Console.Write("\r\n NO(" + i2.ToString() + ") ");
				for(int i3=0;i3<15;i3++)
				{
					Console.Write(" "+i3.ToString() + ":["+AryCmdList[i2,i3]+"]");
				}
				txtRegCMD.Text = sg3.Seikika(AryCmdList[i2,1]);

				// Columns 4 to 9 fill txtReg[1] to txtReg[6]; a field starting with '*' takes its
				// value from txtCommandOption instead.
				for(int i1=1;i1<7;i1++)
				{
					if(!(sg3.Seikika(AryCmdList[i2,i1+3]) == ""))
					{
						Console.WriteLine(AryCmdList[i2,i1+3].Substring(0,1));
						if(AryCmdList[i2,i1+3].Substring(0,1) != "*")
						{
							this.txtReg[i1].Text = sg3.Seikika(AryCmdList[i2,i1+3]);
						}
						else
						{
							param1 = sg3.Seikika(this.txtCommandOption.Text);
							sapp1 = sapp1 + " : " + labCommandOption.Text + " = " + param1;
							// The option may be up to three characters, must be 1 to 256 when read
							// as decimal, and is stored as two hex digits with 256 mapped to 00.
							// Example: "200" becomes "C8".
							int ichk = CheckStringSuuti(param1,3);//Length
							if((ichk != 0) || param1 == "")//Length
							{
								sapp1 += "\r\n - Option Invalid. \r\n";
								textBox1.AppendText(sapp1);
								return;
							}
							ulong usop = Convert.ToUInt32(param1);
							if(usop>256)
							{
								sapp1 += "\r\n - Option Invalid. \r\n";
								textBox1.AppendText(sapp1);
								return;
							}
							if(usop==256)
							{
								usop=0;
							}
							this.txtReg[i1].Text= param1 = usop.ToString("X2");
						}
					}
				}
				if(!(sg3.Seikika(AryCmdList[i2,10]) == ""))//DEV
				{
					this.txtReg[8].Text = sg3.Seikika(AryCmdList[i2,10]);
				}
				if(!(sg3.Seikika(AryCmdList[i2,11]) == ""))//DT
				{
					this.txtReg[0].Text = sg3.Seikika(AryCmdList[i2,11]);//data
				}
				radWordFlag.Checked = true;
				// Column 3 sets the length: "SC" uses txtReg[2] as hex (empty becomes "01", 0
				// becomes 256), a decimal count of up to three digits is used with uLength capped
				// at 256, "L" is kept, and anything else means 1.
				stmp = sg3.Seikika(AryCmdList[i2,3]);
				ulong uLength;
				uLength = 0x1;
				if(stmp == "SC")
				{
					if(this.txtReg[2].Text == "")
					{
						this.txtReg[2].Text = "01";
					}
					uLength = Convert.ToUInt32(this.txtReg[2].Text,16);
					if(uLength == 0)
					{
						uLength = 256;
					}
					txtDataLength.Text = uLength.ToString();
				}
				else if(CheckStringSuutiNotHex(stmp,3) == 0)
				{
					txtDataLength.Text = stmp;
					uLength = Convert.ToUInt32(stmp);
					if(uLength > 256)
					{
						uLength = 256;
					}
				}
				else if(stmp == "L")
				{
					txtDataLength.Text = "L";
					uLength = 0x1;
				}
				else
				{
					uLength = 0x1;
					txtDataLength.Text = "1";					
				}
				// When a DT value is present the data pattern is written before the registers and
				// the command byte.
				if(!(sg3.Seikika(AryCmdList[i2,11]) == ""))
				{
					RegWrite(0);
				}
				textBox1.AppendText(sapp1);
				if(!(sg3.Seikika(AryCmdList[i2,1]) == ""))
				{
					RegWrite(7);
				}
				else if(!(sg3.Seikika(AryCmdList[i2,10]) == ""))
				{
					// With no command byte but a DEV value, registers 1 to 6 and then the
					// alternate address are written.
					RegWrite(9);//All send
					RegWrite(8);//Drive 
				}
				iwait = 10;//あらかじめM1M2コマンド以外で使われているようなので短いWaitにしています(m_WaitTime)
				// Column 12 sets the wait in seconds, clamped to 1 to 10; a value outside that
				// range becomes 10.
				if(!(sg3.Seikika(AryCmdList[i2,12]) == ""))
				{
					iwait = Convert.ToInt32(sg3.Seikika(AryCmdList[i2,12]));
					if(iwait>10 || iwait<1)
					{
						iwait = 10;
					}
				}
				WaitBusy(iwait);
				// Column 2 selects the transfer direction: "I" reads the data buffer and "O"
				// writes it, both using uLength unless the length box holds "L".
				if(sg3.Seikika(AryCmdList[i2,2]) == "I")
				{
					radWordFlag.Checked = true;
					if(!(txtDataLength.Text == "L"))
					{
						txtDataLength.Text = uLength.ToString();
					}
					RegRead(0);
				}
				else if(sg3.Seikika(AryCmdList[i2,2]) == "O")
				{
					radWordFlag.Checked = true;
					if(!(txtDataLength.Text == "L"))
					{
						txtDataLength.Text = uLength.ToString();
					}
					RegWrite(0);
				}
			}
			// After all steps the input is added to the history list, even if already there, and
			// registers 1 to 7 are read back for display.
			tmpreg = WaitBusy(this.m_WaitTime);
			this.cmbCMDInput.Items.Add(this.cmbCMDInput.Text);
			tmpreg = DispStatus(this.chkAltSts.Checked);
			RegRead(9);
		}
		/// <summary>
		/// Waiting HDD Reception
		/// </summary>
		/// <param name="ntm">Timeout in seconds</param>
		public int WaitBusy(int ntm)
		{
			DateTime	nt1,nt2;
			TimeSpan	lastNT;
			int  i = 0;
			byte btemp=0;

			nt1 = DateTime.Now;
			// Polls the byte at base+7 until its top bit clears or the whole elapsed seconds
			// exceed ntm, and returns the last byte read. Example: ntm = 10 keeps polling until 11
			// full seconds pass. A negative ntm reads nothing and returns 0.
			while (i<= ntm) 
			{
				btemp = m_diScan.in_port((int)m_ptAtaIO.bPortIndex, Convert.ToUInt32(txtBaseAddr.Text,16)+7);
				if (btemp < 0x80) 
				{
					break;
				}
				nt2 = DateTime.Now;
				lastNT = nt2.Subtract(nt1);
				// Elapsed time is the seconds part plus minutes times 60; hours are not counted.
				i = lastNT.Seconds;
				i += (lastNT.Minutes * 60);
			}
			return btemp;
		}
		public int Wait_msec(int mSec)
		{
			DateTime	nt1,nt2;
			TimeSpan	lastNT;
			int  i = 0;
			byte btemp=0;
			nt1 = DateTime.Now;
			// Spins without touching any port until the elapsed milliseconds exceed mSec, then
			// returns 0. Elapsed time counts only the seconds and milliseconds parts.
			while (i<= mSec) 
			{
				nt2 = DateTime.Now;
				lastNT = nt2.Subtract(nt1);
				i = lastNT.Milliseconds;
				i += (lastNT.Seconds*1000);
			}
			return btemp;
		}
	}
}
