using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace FenveLor
{
	public partial class DriveLoginForm1 : System.Windows.Forms.Form
	{
		private void input_Modelid(string stemp)
		{
			// The scan length picks the format. These are separate ifs rather than else-ifs, so a
			// 20-character scan goes through both the manufacturing-date step and the MFGID
			// switch.
			int i_bclen = stemp.Length;
			if (i_bclen == 20)
				if (bc.GET_MFGDATE(stemp, ref sMFGdateTemp))
				{
					string stmp = "";
					// sMFGdateTemp is read as fixed fields: characters 0-1 are the month, 3-4 the
					// day and 6-9 the year. It must therefore be at least 10 characters long, or
					// Substring throws.
					stmp = sMFGdateTemp.Substring(0, 2);
					if (cmbMonthMfg.Items.Contains(stmp))
						cmbMonthMfg.SelectedText = stmp;

					stmp = sMFGdateTemp.Substring(3, 2);
					if (cmbDayMfg.Items.Contains(stmp))
						cmbDayMfg.Text = stmp;

					stmp = sMFGdateTemp.Substring(6, 4);
					if (cmbYearMfg.Items.Contains(stmp))
					{
						cmbYearMfg.Text = stmp;
						// The date is kept only when the year is in the list, yet the month and
						// day combos may already have been changed by then.
						sMFGdate = sMFGdateTemp;
					}
				}

			switch (i_bclen)
			{
				case 6:
				case 14:
				case 20:
					// The one-argument call only tests the format; the ref overload below then
					// fills sModelid from mfg2p.
					if (bc.CASE_MFGID(stemp))
						if (bc.CASE_MFGID(stemp, ref sModelid, mfg2p))
						{
							if (sModelid == "")
							{
								txbModelid.BackColor = System.Drawing.Color.White;
								lblCaution.Text = "Please update VelviBex or MFGID definition file !";
							}
							else
							{
								mfg2p.getPN(sModelid, ref sPN);
								// The MFGID route clears bMndCsn, while every model-label route
								// below sets it.
								bMndCsn = false;
								txbModelid.Enabled = false;
								txbModelid.Text = sModelid;
								// This reads the value back from the box, so the field holds what
								// the box shows after its TextChanged handling.
								sModelid = txbModelid.Text;
								lblLBL.Text = txbModelid.Text;
								txbModelid.BackColor = System.Drawing.Color.LightGreen;
								txbBC.Clear();
							}
							// The box is re-enabled on both the found and the empty path.
							txbModelid.Enabled = true;
						}
						else
						{
							txbModelid.BackColor = System.Drawing.Color.White;
							lblCaution.Text = "Please update MFGID definition or VelviBex !";
							txbModelid.Text = "";
							sModelid = "";
						}
					break;
				default:
					break;
			}

			if (i_bclen == 10)
				if (bc.CASE_MODEL_DRAVIRIA_SCSI(stemp, ref sModel, ref sModelid))
				{
					// getPN runs before the empty check, so an unknown id still ends with sPN
					// cleared below.
					pn.getPN(sModel, ref sPN);
					if (sModelid == "")
					{
						sModel = "";
						sDPN = "";
						sPN = "";
						bMndCsn = false;
						txbModelid.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
					}
					else
					{
						bMndCsn = true;
						txbModelid.Enabled = false;
						txbModelid.Text = sModelid;
						sModelid = txbModelid.Text;
						lblLBL.Text = txbModelid.Text;
						txbModelid.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					// sCPN copies sDPN. On the empty path sDPN was just cleared, so sCPN becomes
					// empty too.
					sCPN = sDPN;
					txbModelid.Enabled = true;
					lblDmodel.Text = sModel;
				}

			if (i_bclen == 15)
				if (bc.CASE_MODEL_15(stemp))
				{
					if (pn.contain(stemp))
					{
						sModel = stemp;
						// chkMD is tested after chkOD, so a code that passes both ends as
						// "UNKNOWN".
						if (pn.chkOD(stemp))
						{
							sModelid = stemp;
						}
						if (pn.chkMD(stemp))
						{
							sModelid = "UNKNOWN";
						}
					}
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sModelid = "";
						sDPN = "";
						sPN = "";
						bMndCsn = false;
						txbModelid.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
					}
					else
					{
						bMndCsn = true;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.Text = sModel;
						// A known model with no id is still accepted. Only the model label turns
						// green and txbModelid stays unchanged.
						if (sModelid != "")
						{
							txbModelid.Enabled = false;
							txbModelid.Text = sModelid;
							sModelid = txbModelid.Text;
							lblLBL.Text = txbModelid.Text;
							txbModelid.BackColor = System.Drawing.Color.LightGreen;
						}
						txbBC.Clear();
					}
					txbModelid.Enabled = true;
				}

			if (i_bclen == 11)
				if (bc.CASE_MODEL_DRAVIRIA_FCAL(stemp, ref sModel, ref sModelid))
				{
					pn.getPN(sModel, ref sPN);
					if (sModelid == "")
					{
						sModel = "";
						sDPN = "";
						sPN = "";
						bMndCsn = false;
						txbModelid.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
					}
					else
					{
						bMndCsn = true;
						txbModelid.Enabled = false;
						txbModelid.Text = sModelid;
						sModelid = txbModelid.Text;
						lblLBL.Text = txbModelid.Text;
						txbModelid.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					sCPN = sDPN;
					txbModelid.Enabled = true;
					lblDmodel.Text = sModel;
				}
			if (i_bclen == 9)
			{
				// 9-character model labels are taken only while bModelLabel is false.
				if (bModelLabel == false)
					if (bc.CASE_MODEL_MCF(stemp, ref sModel, ref sModelid))
					{
						pn.getPN(sModel, ref sPN);
						if (sModel == "")
						{
							sModelid = "";
							sDPN = "";
							sPN = "";
							bMndCsn = false;
							txbModelid.BackColor = System.Drawing.Color.White;
							lblDmodel.BackColor = System.Drawing.Color.White;
						}
						else
						{
							bMndCsn = true;
							// mcf.getModelid replaces the id that CASE_MODEL_MCF returned.
							mcf.getModelid(stemp, ref sModelid);
							txbModelid.Enabled = false;
							txbModelid.Text = sModelid;
							sModelid = txbModelid.Text;
							lblLBL.Text = txbModelid.Text;
							txbModelid.BackColor = System.Drawing.Color.LightGreen;
							lblDmodel.BackColor = System.Drawing.Color.LightGreen;
							txbBC.Clear();
						}
						sCPN = sDPN;
						txbModelid.Enabled = true;
						lblDmodel.Text = sModel;
					}
			}
		}

		private void input_Sn(string stemp)
		{
			int i_bclen = stemp.Length;
			switch (i_bclen)
			{
				case 8:
				case 14:
				case 20:
					// This tests first and then parses with s2p. sLsn keeps the whole scan only
					// for the 20-character form.
					if (bc.GET_SN_8(stemp))
					{
						if (bc.GET_SN_8(stemp, ref sSn, s2p))
						{
							sLogsn = sSn;
							if (stemp.Length == 20)
								sLsn = stemp;
							// Setting txbSn.Text raises txbSn_TextChanged, which clears sSn. The
							// read-back on the next line restores it.
							txbSn.Enabled = false;
							txbSn.Text = sSn;
							sSn = txbSn.Text;
							lblLBL.Text = txbSn.Text;
							txbSn.BackColor = System.Drawing.Color.LightGreen;
							txbBC.Clear();
							bSerialComp = true;
						}
						else
						{
							txbSn.BackColor = System.Drawing.Color.White;
							lblCaution.Text = "Please update S/N definition or VelviBex !";
							sSn = "";
							sLogsn = "";
							txbSn.BackColor = System.Drawing.Color.White;
							txbSn.Text = "";
						}
						txbSn.Enabled = true;
					}
					break;
				default:
					break;
			}
			// Three 8-character parsers follow with no else between them. When several match, the
			// last one overwrites sSn, sISN and sLogsn, so their order decides the result.
			if (i_bclen == 8)
				if (bc.GET_SN_MicroDrive(stemp, ref sSn, ref sModelid, s2p))
				{
					// getPN is called before sSn is checked for empty.
					s2p.getPN(sSn, ref sPN);
					sISN = stemp;
					sLogsn = sSn;
					if (sSn != "")
					{
						txbSn.Enabled = false;
						txbSn.Text = sSn;
						sSn = txbSn.Text;
						txbSn.BackColor = System.Drawing.Color.LightGreen;
						txbSn.Enabled = true;
						txbModelid.Enabled = false;
						// The MicroDrive parser also yields the model id, so both boxes are filled
						// from one scan.
						txbModelid.Text = sModelid;
						sModelid = txbModelid.Text;
						txbModelid.BackColor = System.Drawing.Color.LightGreen;
						txbModelid.Enabled = true;
						lblLBL.Text = txbSn.Text;
						txbBC.Clear();
						bSerialComp = true;
					}
				}

			if (i_bclen == 8)
				if (bc.GET_SN_10PY(stemp, ref sSn))
				{
					// The whole scan becomes the serial, replacing what the parser wrote into sSn.
					sSn = stemp;
					sISN = stemp;
					sLogsn = sISN;
					txbSn.Enabled = false;
					txbSn.Text = sSn;
					sSn = txbSn.Text;
					lblLBL.Text = txbSn.Text;
					txbSn.BackColor = System.Drawing.Color.LightGreen;
					txbBC.Clear();
					txbSn.Enabled = true;
					bSerialComp = true;
				}
			if (i_bclen == 8)
			{
				if (bc.GET_SN_8GS(stemp, ref sSn, s2p))
				{
					s2p.getPN(sSn, ref sPN);
					// sISN is characters 2-7 of sSn, for example "AB123456" gives "123456". sSn
					// must be at least 8 characters long.
					sISN = sSn.Substring(2, 6);
					sLogsn = sISN;
					if (sSn != "")
					{
						txbSn.Enabled = false;
						txbSn.Text = sSn;
						sSn = txbSn.Text;
						txbSn.BackColor = System.Drawing.Color.LightGreen;
						txbSn.Enabled = true;
						lblLBL.Text = txbSn.Text;
						txbBC.Clear();
						bSerialComp = true;
					}
				}
			}

			if (i_bclen == 10)
				if (bc.GET_SN_10(stemp, ref sSn))
				{
					sSn = stemp;
					// sISN is the last six of ten characters, for example "ABCD123456" gives
					// "123456".
					sISN = stemp.Substring(4, 6);
					sLogsn = sISN;
					txbSn.Enabled = false;
					txbSn.Text = sSn;
					sSn = txbSn.Text;
					lblLBL.Text = txbSn.Text;
					txbSn.BackColor = System.Drawing.Color.LightGreen;
					txbBC.Clear();
					txbSn.Enabled = true;
					bSerialComp = true;
				}
			// This runs after GET_SN_10. If both match, this block wins and sISN becomes the last
			// eight characters.
			if (i_bclen == 10)
			{
				if (bc.GET_SN_10PY(stemp, ref sSn))
				{
					sSn = stemp;
					sISN = stemp.Substring(2, 8);
					sLogsn = sISN;
					txbSn.Enabled = false;
					txbSn.Text = sSn;
					sSn = txbSn.Text;
					lblLBL.Text = txbSn.Text;
					txbSn.BackColor = System.Drawing.Color.LightGreen;
					txbBC.Clear();
					txbSn.Enabled = true;
					bSerialComp = true;
				}
			}
			// A 12-character scan already taken as the customer S/N is not taken again as the
			// serial.
			if (i_bclen == 12 && sCsn != stemp)
				if (bc.GET_SN_12(stemp, ref sSn))
				{
					sSn = stemp;
					// sISN is the last six of twelve characters, for example "ABCDEF123456" gives
					// "123456".
					sISN = stemp.Substring(6, 6);
					sLogsn = sISN;
					txbSn.Enabled = false;
					txbSn.Text = sSn;
					sSn = txbSn.Text;
					lblLBL.Text = txbSn.Text;
					txbSn.BackColor = System.Drawing.Color.LightGreen;
					txbBC.Clear();
					txbSn.Enabled = true;
					bSerialComp = true;
				}
			// A 6-character scan equal to the model id just taken from the MFGID route is not
			// reused as a serial. The same scan is also refused while bModelLabel is set.
			if (i_bclen == 6 && bModelLabel == false && sModelid != stemp)
			{
				if (bc.GET_SN_6(stemp, ref sSn))
				{
					sSn = stemp;
					sISN = stemp;
					sLogsn = sISN;
					txbSn.Enabled = false;
					txbSn.Text = sSn;
					sSn = txbSn.Text;
					lblLBL.Text = txbSn.Text;
					txbSn.BackColor = System.Drawing.Color.LightGreen;
					txbBC.Clear();
					txbSn.Enabled = true;
					bSerialComp = true;
				}
			}
		}

		private void input_Csn(string stemp)
		{
			int i_bclen = stemp.Length;
			// The IBM_EVRITRA parser is tried first and GENERIC_22 fills the fields only when it
			// fails.
			if (i_bclen == 22)
				if (bc.CASE_IBM_EVRITRA(stemp) || bc.CASE_GENERIC_22(stemp))
				{
					if (!bc.CASE_IBM_EVRITRA(stemp, ref sCPN, ref sDPN, ref sModel))
						bc.CASE_GENERIC_22(stemp, ref sCPN, ref sDPN, ref sModel);
					// The lookup order is the label parser, then the USER_DPN table, then
					// registerUserDPN with the CPN. If sModel is still empty after that, the scan
					// is rejected below.
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}
			// The non-short-circuit | on two bools gives the same result as ||.
			if (i_bclen == 20 | i_bclen == 23)
				if (bc.CASE_TORRITIX(stemp))
				{
					bc.CASE_TORRITIX(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}
			if (i_bclen == 17)
				if (bc.CASE_GENERIC_17(stemp))
				{
					bc.CASE_GENERIC_17(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sPN = "";
						sCsn = "";
						sCPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}
			if (i_bclen == 14)
				if (bc.CASE_HP_MOBILE(stemp))
				{
					bc.CASE_HP_MOBILE(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}
			if (i_bclen == 13)
			{
				if (bc.CASE_APPLE(stemp))
				{
					bc.CASE_APPLE(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}
				// This runs even when CASE_APPLE matched. If both match, the PELVITIA result
				// overwrites the APPLE one.
				if (bc.CASE_PELVITIA(stemp))
				{
					bc.CASE_PELVITIA(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}
			}
			if (i_bclen == 12)
			{
				if (bc.CASE_SOLVIMEX(stemp))
				{
					bc.CASE_SOLVIMEX(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}
			}
			if (i_bclen == 11)
			{
				if (bc.CASE_DRAVIRIA_RSD(stemp))
				{
					bc.CASE_DRAVIRIA_RSD(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
					// The return keeps SUN_11 from also parsing a label already accepted as
					// DRAVIRIA_RSD.
					return;
				}
				if (bc.CASE_SUN_11(stemp))
				{
					bc.CASE_SUN_11(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}
			}
			if (i_bclen == 10)
			{
				if (bc.CASE_SUN_10(stemp))
				{
					bc.CASE_SUN_10(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}
			}
			if (i_bclen == 9)
				if (bc.CASE_HP_DESKTOP(stemp))
				{
					bc.CASE_HP_DESKTOP(stemp, ref sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						ud.getDpnModel(sCPN, ref sDPN, ref sModel);
					if (sModel == "")
						registerUserDPN(stemp, sCPN);
					pn.getPN(sModel, ref sPN);
					if (sModel == "")
					{
						sCsn = "";
						sCPN = "";
						sPN = "";
						sDPN = "";
						txbCsn.BackColor = System.Drawing.Color.White;
						lblDmodel.BackColor = System.Drawing.Color.White;
						lblDPN.BackColor = System.Drawing.Color.White;
						lblCaution.Text = "Not support Drive Part Number !";
					}
					else
					{
						sCsn = stemp;
						txbCsn.Enabled = false;
						txbCsn.Text = stemp;
						sCsn = txbCsn.Text;
						lblLBL.Text = sCsn;
						txbCsn.BackColor = System.Drawing.Color.LightGreen;
						lblDmodel.BackColor = System.Drawing.Color.LightGreen;
						lblDPN.BackColor = System.Drawing.Color.LightGreen;
						txbBC.Clear();
					}
					txbCsn.Enabled = true;
					lblDmodel.Text = sModel;
					lblDPN.Text = sDPN;
				}

			// A bare 7-character drive part number is handled here. Listed numbers map straight to
			// a model and a family name in sPN.
			if (i_bclen == 7)
				if (bc.JUDGE_CORRECT_PN(stemp, ref sDPN))
				{
					if (sDPN != "")
					{
						switch (sDPN)
						{
							case "0A40244":
							case "0A40247":
							case "0A40250":
							case "0A40253":
							case "0A40284":
							case "0A40030":
								sModel = "HMS360606D5CF00";
								sPN = "DANAPLUS";
								break;
							case "0A40241":
							case "0A40243":
							case "0A40246":
							case "0A40249":
							case "0A40252":
							case "0A40264":
								sModel = "HMS360604D5CF00";
								sPN = "DANAPLUS";
								break;
							case "0A40240":
							case "0A40242":
							case "0A40245":
							case "0A40263":
								sModel = "HMS360602D5CF00";
								sPN = "DANAPLUS";
								break;
							case "13G1760":
							case "13G1762":
							case "13G1764":
							case "13G1766":
							case "13G1774":
							case "0A40181":
							case "0A40183":
							case "0A40184":
							case "08K2532":
								sModel = "HMS360404D5CF00";
								sPN = "DANA";
								break;
							case "13G1761":
							case "13G1765":
							case "0A40182":
							case "08K2531":
								sModel = "HMS360402D5CF00";
								sPN = "DANA";
								break;
							default:
								break;
						}
						// USER_DPN entries are applied after the table, so they can replace the
						// model set by the switch.
						ud.getDpnModel(sDPN, ref sDPN, ref sModel);
						if (sModel != "")
						{
							lblDmodel.Text = sModel;
							lblDmodel.BackColor = System.Drawing.Color.LightGreen;
							lblDPN.Text = sDPN;
							lblDPN.BackColor = System.Drawing.Color.LightGreen;
						}
					}
					// This runs only while no customer S/N is held; the label then shows the drive
					// part number.
					if (sCsn == "" && sDPN != "")
					{
						lblLBL.Text = sDPN;
						// isbc becomes 0 for IBM or LENOVO with a model matching the sc.Chk
						// pattern. In every other case isbc_pre is restored.
						if ((scmbC1 == "IBM" || scmbC1 == "LENOVO") && sc.Chk(sModel, "HMS36####&&&&##"))
							isbc = 0;
						else
							isbc = isbc_pre;
						txbBC.Clear();
					}
				}
		}


		private void txbSn_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit drops the stored serial until model_sn_input accepts the text again.
			sSn = "";
			model_sn_input(txbSn);
		}

		private void txbCsn_TextChanged(object sender, System.EventArgs e)
		{
			sCsn = "";
			model_sn_input(txbCsn);
		}

		private void cmbWeek_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cmbWeek.BackColor = System.Drawing.Color.LightGreen;
			sWeek = cmbWeek.SelectedItem.ToString();
			bisinput = true;
			lblCaution.Text = "";
			txbBC.Focus();
		}

		private void cmbWeek_TextChanged(object sender, System.EventArgs e)
		{
			sWeek = "";
			cmbWeek.BackColor = System.Drawing.Color.White;
			// An exact typed match selects the item. That raises SelectedIndexChanged, which
			// stores sWeek and colors the box green.
			if (cmbWeek.Items.Contains(cmbWeek.Text)) cmbWeek.SelectedItem = cmbWeek.Text;
		}

		private void cmbDay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cmbDay.BackColor = System.Drawing.Color.LightGreen;
			sDay = cmbDay.SelectedItem.ToString();
			lblCaution.Text = "";
			// Focus moves year, month, day, week, then the barcode box, in the order the operator
			// fills them.
			cmbWeek.Focus();
			// makeYMD runs even while a part is still empty; dtFAIL is built only when all three
			// are set.
			makeYMD(sYear, sMonth, sDay, ref sFaildate);

			if (sYear != "" && sMonth != "" && sDay != "")
			{
				// The day is clamped to the month length, for example day 31 in month 2 of 2023
				// gives 28 February and in 2024 gives 29. Non-numeric parts make Convert.ToInt32
				// throw.
				dtFAIL = new DateTime(Convert.ToInt32(sYear), Convert.ToInt32(sMonth), Math.Min(Convert.ToInt32(sDay), DateTime.DaysInMonth(Convert.ToInt32(sYear), Convert.ToInt32(sMonth))));
			}
		}

		private void cmbDay_TextChanged(object sender, System.EventArgs e)
		{
			sDay = "";
			// Changing any date part clears sFaildate so an old date is never kept while the parts
			// are being edited.
			sFaildate = "";
			cmbDay.BackColor = System.Drawing.Color.White;
			if (cmbDay.Items.Contains(cmbDay.Text)) cmbDay.SelectedItem = cmbDay.Text;
		}

		private void cmbMonth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cmbMonth.BackColor = System.Drawing.Color.LightGreen;
			// The month combo holds DataRowView items. Column 0 of the selected row is the month
			// value.
			DataRowView dr = (DataRowView)cmbMonth.SelectedItem;
			sMonth = dr.Row[0].ToString();
			bisinput = true;
			lblCaution.Text = "";
			cmbDay.Focus();
			makeYMD(sYear, sMonth, sDay, ref sFaildate);

			if (sYear != "" && sMonth != "" && sDay != "")
			{
				dtFAIL = new DateTime(Convert.ToInt32(sYear), Convert.ToInt32(sMonth), Math.Min(Convert.ToInt32(sDay), DateTime.DaysInMonth(Convert.ToInt32(sYear), Convert.ToInt32(sMonth))));
			}
		}

		private void cmbMonth_TextChanged(object sender, System.EventArgs e)
		{
			sMonth = "";
			sFaildate = "";
			cmbMonth.BackColor = System.Drawing.Color.White;
			if (cmbMonth.Items.Contains(cmbMonth.Text)) cmbMonth.SelectedItem = cmbMonth.Text;
		}

		private void cmbYear_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cmbYear.BackColor = System.Drawing.Color.LightGreen;
			sYear = cmbYear.SelectedItem.ToString();
			bisinput = true;
			lblCaution.Text = "";
			cmbMonth.Focus();
			makeYMD(sYear, sMonth, sDay, ref sFaildate);

			if (sYear != "" && sMonth != "" && sDay != "")
			{
				dtFAIL = new DateTime(Convert.ToInt32(sYear), Convert.ToInt32(sMonth), Math.Min(Convert.ToInt32(sDay), DateTime.DaysInMonth(Convert.ToInt32(sYear), Convert.ToInt32(sMonth))));
			}
		}
	}
}
