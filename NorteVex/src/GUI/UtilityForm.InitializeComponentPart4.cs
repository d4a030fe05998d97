/*
 * Places the lower tabs' controls, wires their event handlers, then resumes layout.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace NorteVex.GUI
{
	public partial class UtilityForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// Ends by calling EndInit on the status bar panels.
		/// </summary>
		private void InitializeComponentPart4()
		{
			
			this.btnDCOSettoVelviBex.Location = new System.Drawing.Point(70, 19);
			this.btnDCOSettoVelviBex.Name = "btnDCOSettoVelviBex";
			this.btnDCOSettoVelviBex.Size = new System.Drawing.Size(49, 23);
			this.btnDCOSettoVelviBex.TabIndex = 5;
			this.btnDCOSettoVelviBex.Text = "VelviBex";
			this.btnDCOSettoVelviBex.UseVisualStyleBackColor = true;
			this.btnDCOSettoVelviBex.Click += new System.EventHandler(this.btnDCOSettoVelviBex_Click);
			// 
			// txtDCOParameter
			// 
			this.txtDCOParameter.Location = new System.Drawing.Point(70, 72);
			this.txtDCOParameter.Name = "txtDCOParameter";
			this.txtDCOParameter.Size = new System.Drawing.Size(49, 21);
			this.txtDCOParameter.TabIndex = 4;
			this.txtDCOParameter.Text = "0";
			this.txtDCOParameter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnDCORestore
			// 
			this.btnDCORestore.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnDCORestore.Location = new System.Drawing.Point(7, 71);
			this.btnDCORestore.Name = "btnDCORestore";
			this.btnDCORestore.Size = new System.Drawing.Size(57, 23);
			this.btnDCORestore.TabIndex = 2;
			this.btnDCORestore.Text = "Restore";
			this.btnDCORestore.UseVisualStyleBackColor = true;
			this.btnDCORestore.Click += new System.EventHandler(this.btnDCORestore_Click);
			// 
			// btnDCOSet
			// 
			this.btnDCOSet.Location = new System.Drawing.Point(7, 46);
			this.btnDCOSet.Name = "btnDCOSet";
			this.btnDCOSet.Size = new System.Drawing.Size(57, 23);
			this.btnDCOSet.TabIndex = 1;
			this.btnDCOSet.Text = "Set";
			this.btnDCOSet.UseVisualStyleBackColor = true;
			this.btnDCOSet.Click += new System.EventHandler(this.btnDCOSet_Click);
			// 
			// btnDCOIdentify
			// 
			this.btnDCOIdentify.Location = new System.Drawing.Point(7, 19);
			this.btnDCOIdentify.Name = "btnDCOIdentify";
			this.btnDCOIdentify.Size = new System.Drawing.Size(57, 23);
			this.btnDCOIdentify.TabIndex = 0;
			this.btnDCOIdentify.Text = "Identify";
			this.btnDCOIdentify.UseVisualStyleBackColor = true;
			this.btnDCOIdentify.Click += new System.EventHandler(this.btnDCOIdentify_Click);
			// 
			// grSecurity
			// 
			grSecurity.Controls.Add(this.btnUnlockSecuirty);
			grSecurity.Controls.Add(this.BtnFreeze);
			grSecurity.Controls.Add(this.groupBox13);
			grSecurity.Controls.Add(this.groupBox10);
			grSecurity.Controls.Add(this.label32);
			grSecurity.Controls.Add(this.TextPswd);
			grSecurity.Controls.Add(this.btnRemovePswd);
			grSecurity.Controls.Add(this.btnSetPswd);
			grSecurity.Location = new System.Drawing.Point(6, 3);
			grSecurity.Name = "grSecurity";
			grSecurity.Size = new System.Drawing.Size(399, 97);
			grSecurity.TabIndex = 0;
			grSecurity.TabStop = false;
			grSecurity.Text = "Security";
			// 
			// btnUnlockSecuirty
			// 
			this.btnUnlockSecuirty.Font = new System.Drawing.Font("Arial", 8F);
			this.btnUnlockSecuirty.Location = new System.Drawing.Point(318, 45);
			this.btnUnlockSecuirty.Name = "btnUnlockSecuirty";
			this.btnUnlockSecuirty.Size = new System.Drawing.Size(74, 24);
			this.btnUnlockSecuirty.TabIndex = 7;
			this.btnUnlockSecuirty.Text = "Unlock";
			this.btnUnlockSecuirty.UseVisualStyleBackColor = true;
			this.btnUnlockSecuirty.Click += new System.EventHandler(this.btnUnlockSecuirty_Click);
			// 
			// BtnFreeze
			// 
			this.BtnFreeze.Font = new System.Drawing.Font("Arial", 8F);
			this.BtnFreeze.Location = new System.Drawing.Point(318, 16);
			this.BtnFreeze.Name = "BtnFreeze";
			this.BtnFreeze.Size = new System.Drawing.Size(74, 24);
			this.BtnFreeze.TabIndex = 6;
			this.BtnFreeze.Text = "FreezeLock";
			this.BtnFreeze.UseVisualStyleBackColor = true;
			this.BtnFreeze.Click += new System.EventHandler(this.BtnFreeze_Click);
			// 
			// groupBox13
			// 
			this.groupBox13.Controls.Add(this.radioUserPswd);
			this.groupBox13.Controls.Add(this.radiomasterPswd);
			this.groupBox13.Font = new System.Drawing.Font("Arial", 8F);
			this.groupBox13.Location = new System.Drawing.Point(219, 7);
			this.groupBox13.Name = "groupBox13";
			this.groupBox13.Size = new System.Drawing.Size(92, 63);
			this.groupBox13.TabIndex = 5;
			this.groupBox13.TabStop = false;
			this.groupBox13.Text = "Identifier";
			// 
			// radioUserPswd
			// 
			this.radioUserPswd.AutoSize = true;
			this.radioUserPswd.Checked = true;
			this.radioUserPswd.Location = new System.Drawing.Point(6, 17);
			this.radioUserPswd.Name = "radioUserPswd";
			this.radioUserPswd.Size = new System.Drawing.Size(48, 18);
			this.radioUserPswd.TabIndex = 1;
			this.radioUserPswd.TabStop = true;
			this.radioUserPswd.Text = "User";
			this.radioUserPswd.UseVisualStyleBackColor = true;
			// 
			// radiomasterPswd
			// 
			this.radiomasterPswd.AutoSize = true;
			this.radiomasterPswd.Location = new System.Drawing.Point(6, 34);
			this.radiomasterPswd.Name = "radiomasterPswd";
			this.radiomasterPswd.Size = new System.Drawing.Size(58, 18);
			this.radiomasterPswd.TabIndex = 0;
			this.radiomasterPswd.Text = "Master";
			this.radiomasterPswd.UseVisualStyleBackColor = true;
			// 
			// groupBox10
			// 
			this.groupBox10.Controls.Add(this.radioSecurityMAX);
			this.groupBox10.Controls.Add(this.radioSecurityHigh);
			this.groupBox10.Font = new System.Drawing.Font("Arial", 8F);
			this.groupBox10.Location = new System.Drawing.Point(120, 7);
			this.groupBox10.Name = "groupBox10";
			this.groupBox10.Size = new System.Drawing.Size(95, 63);
			this.groupBox10.TabIndex = 4;
			this.groupBox10.TabStop = false;
			this.groupBox10.Text = "SecurityLevel";
			// 
			// radioSecurityMAX
			// 
			this.radioSecurityMAX.AutoSize = true;
			this.radioSecurityMAX.Checked = true;
			this.radioSecurityMAX.Location = new System.Drawing.Point(11, 16);
			this.radioSecurityMAX.Name = "radioSecurityMAX";
			this.radioSecurityMAX.Size = new System.Drawing.Size(45, 18);
			this.radioSecurityMAX.TabIndex = 1;
			this.radioSecurityMAX.TabStop = true;
			this.radioSecurityMAX.Text = "Max";
			this.radioSecurityMAX.UseVisualStyleBackColor = true;
			// 
			// radioSecurityHigh
			// 
			this.radioSecurityHigh.AutoSize = true;
			this.radioSecurityHigh.Location = new System.Drawing.Point(11, 35);
			this.radioSecurityHigh.Name = "radioSecurityHigh";
			this.radioSecurityHigh.Size = new System.Drawing.Size(46, 18);
			this.radioSecurityHigh.TabIndex = 0;
			this.radioSecurityHigh.Text = "High";
			this.radioSecurityHigh.UseVisualStyleBackColor = true;
			// 
			// label32
			// 
			this.label32.AutoSize = true;
			this.label32.Location = new System.Drawing.Point(6, 75);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(63, 15);
			this.label32.TabIndex = 1;
			this.label32.Text = "Password";
			// 
			// TextPswd
			// 
			this.TextPswd.Location = new System.Drawing.Point(75, 72);
			this.TextPswd.Name = "TextPswd";
			this.TextPswd.Size = new System.Drawing.Size(252, 21);
			this.TextPswd.TabIndex = 3;
			// 
			// btnRemovePswd
			// 
			this.btnRemovePswd.Font = new System.Drawing.Font("Arial", 8F);
			this.btnRemovePswd.Location = new System.Drawing.Point(9, 45);
			this.btnRemovePswd.Name = "btnRemovePswd";
			this.btnRemovePswd.Size = new System.Drawing.Size(108, 24);
			this.btnRemovePswd.TabIndex = 2;
			this.btnRemovePswd.Text = "RemovePassWord";
			this.btnRemovePswd.UseVisualStyleBackColor = true;
			this.btnRemovePswd.Click += new System.EventHandler(this.btnRemovePswd_Click);
			// 
			// btnSetPswd
			// 
			this.btnSetPswd.Font = new System.Drawing.Font("Arial", 8F);
			this.btnSetPswd.Location = new System.Drawing.Point(9, 17);
			this.btnSetPswd.Name = "btnSetPswd";
			this.btnSetPswd.Size = new System.Drawing.Size(108, 24);
			this.btnSetPswd.TabIndex = 1;
			this.btnSetPswd.Text = "SetPassWord";
			this.btnSetPswd.UseVisualStyleBackColor = true;
			this.btnSetPswd.Click += new System.EventHandler(this.btnSetPswd_Click);
			// 
			// tabStdTools
			// 
			this.tabStdTools.Controls.Add(this.grSetVndFT);
			this.tabStdTools.Controls.Add(this.grSetFeature);
			this.tabStdTools.Controls.Add(this.grCapacityClip);
			this.tabStdTools.Controls.Add(this.grFWDownLoad);
			this.tabStdTools.Location = new System.Drawing.Point(4, 4);
			this.tabStdTools.Name = "tabStdTools";
			this.tabStdTools.Size = new System.Drawing.Size(834, 106);
			this.tabStdTools.TabIndex = 2;
			this.tabStdTools.Text = "Tools";
			this.tabStdTools.UseVisualStyleBackColor = true;
			// 
			// grSetVndFT
			// 
			this.grSetVndFT.Controls.Add(this.grSetVendSSC);
			this.grSetVndFT.Controls.Add(this.grSpeed);
			this.grSetVndFT.Controls.Add(this.btnSetVndFT);
			this.grSetVndFT.Location = new System.Drawing.Point(652, 3);
			this.grSetVndFT.Name = "grSetVndFT";
			this.grSetVndFT.Size = new System.Drawing.Size(172, 100);
			this.grSetVndFT.TabIndex = 2400;
			this.grSetVndFT.TabStop = false;
			this.grSetVndFT.Text = "SetVenderFeature(HEX)";
			// 
			// grSetVendSSC
			// 
			this.grSetVendSSC.Controls.Add(this.radioSSC_DIS);
			this.grSetVendSSC.Controls.Add(this.radioSSC_EN);
			this.grSetVendSSC.Location = new System.Drawing.Point(91, 15);
			this.grSetVendSSC.Name = "grSetVendSSC";
			this.grSetVendSSC.Size = new System.Drawing.Size(78, 54);
			this.grSetVendSSC.TabIndex = 26;
			this.grSetVendSSC.TabStop = false;
			this.grSetVendSSC.Text = "SSC";
			// 
			// radioSSC_DIS
			// 
			this.radioSSC_DIS.AutoSize = true;
			this.radioSSC_DIS.Checked = true;
			this.radioSSC_DIS.Font = new System.Drawing.Font("Arial", 8F);
			this.radioSSC_DIS.Location = new System.Drawing.Point(6, 32);
			this.radioSSC_DIS.Name = "radioSSC_DIS";
			this.radioSSC_DIS.Size = new System.Drawing.Size(60, 18);
			this.radioSSC_DIS.TabIndex = 2405;
			this.radioSSC_DIS.TabStop = true;
			this.radioSSC_DIS.Text = "Disable";
			this.radioSSC_DIS.UseVisualStyleBackColor = true;
			// 
			// radioSSC_EN
			// 
			this.radioSSC_EN.AutoSize = true;
			this.radioSSC_EN.Font = new System.Drawing.Font("Arial", 8F);
			this.radioSSC_EN.Location = new System.Drawing.Point(6, 14);
			this.radioSSC_EN.Name = "radioSSC_EN";
			this.radioSSC_EN.Size = new System.Drawing.Size(57, 18);
			this.radioSSC_EN.TabIndex = 2404;
			this.radioSSC_EN.TabStop = true;
			this.radioSSC_EN.Text = "Enable";
			this.radioSSC_EN.UseVisualStyleBackColor = true;
			// 
			// grSpeed
			// 
			this.grSpeed.Controls.Add(this.radioSATA60);
			this.grSpeed.Controls.Add(this.radioSATA30);
			this.grSpeed.Controls.Add(this.radioSATA15);
			this.grSpeed.Location = new System.Drawing.Point(7, 14);
			this.grSpeed.Name = "grSpeed";
			this.grSpeed.Size = new System.Drawing.Size(78, 81);
			this.grSpeed.TabIndex = 24;
			this.grSpeed.TabStop = false;
			this.grSpeed.Text = "Speed";
			// 
			// radioSATA60
			// 
			this.radioSATA60.AutoSize = true;
			this.radioSATA60.Font = new System.Drawing.Font("Arial", 8F);
			this.radioSATA60.Location = new System.Drawing.Point(6, 58);
			this.radioSATA60.Name = "radioSATA60";
			this.radioSATA60.Size = new System.Drawing.Size(60, 18);
			this.radioSATA60.TabIndex = 2403;
			this.radioSATA60.TabStop = true;
			this.radioSATA60.Text = "6.0Gps";
			this.radioSATA60.UseVisualStyleBackColor = true;
			// 
			// radioSATA30
			// 
			this.radioSATA30.AutoSize = true;
			this.radioSATA30.Checked = true;
			this.radioSATA30.Font = new System.Drawing.Font("Arial", 8F);
			this.radioSATA30.Location = new System.Drawing.Point(6, 37);
			this.radioSATA30.Name = "radioSATA30";
			this.radioSATA30.Size = new System.Drawing.Size(60, 18);
			this.radioSATA30.TabIndex = 2402;
			this.radioSATA30.TabStop = true;
			this.radioSATA30.Text = "3.0Gps";
			this.radioSATA30.UseVisualStyleBackColor = true;
			// 
			// radioSATA15
			// 
			this.radioSATA15.AutoSize = true;
			this.radioSATA15.Font = new System.Drawing.Font("Arial", 8F);
			this.radioSATA15.Location = new System.Drawing.Point(6, 16);
			this.radioSATA15.Name = "radioSATA15";
			this.radioSATA15.Size = new System.Drawing.Size(60, 18);
			this.radioSATA15.TabIndex = 2401;
			this.radioSATA15.TabStop = true;
			this.radioSATA15.Text = "1.5Gps";
			this.radioSATA15.UseVisualStyleBackColor = true;
			// 
			// btnSetVndFT
			// 
			this.btnSetVndFT.Location = new System.Drawing.Point(88, 73);
			this.btnSetVndFT.Name = "btnSetVndFT";
			this.btnSetVndFT.Size = new System.Drawing.Size(79, 25);
			this.btnSetVndFT.TabIndex = 2406;
			this.btnSetVndFT.Text = "Set";
			this.btnSetVndFT.Click += new System.EventHandler(this.btnSetVndFT_Click);
			// 
			// grSetFeature
			// 
			this.grSetFeature.Controls.Add(this.txtSetFeatureParm);
			this.grSetFeature.Controls.Add(this.txtSetFeature);
			this.grSetFeature.Controls.Add(this.btnSetFeature);
			this.grSetFeature.Controls.Add(this.label26);
			this.grSetFeature.Controls.Add(this.label27);
			this.grSetFeature.Location = new System.Drawing.Point(498, 8);
			this.grSetFeature.Name = "grSetFeature";
			this.grSetFeature.Size = new System.Drawing.Size(148, 90);
			this.grSetFeature.TabIndex = 2300;
			this.grSetFeature.TabStop = false;
			this.grSetFeature.Text = "SetFeature(HEX)";
			// 
			// txtSetFeatureParm
			// 
			this.txtSetFeatureParm.Location = new System.Drawing.Point(52, 64);
			this.txtSetFeatureParm.Name = "txtSetFeatureParm";
			this.txtSetFeatureParm.Size = new System.Drawing.Size(38, 21);
			this.txtSetFeatureParm.TabIndex = 2302;
			this.txtSetFeatureParm.Text = "0";
			// 
			// txtSetFeature
			// 
			this.txtSetFeature.Location = new System.Drawing.Point(52, 38);
			this.txtSetFeature.Name = "txtSetFeature";
			this.txtSetFeature.Size = new System.Drawing.Size(38, 21);
			this.txtSetFeature.TabIndex = 2301;
			this.txtSetFeature.Text = "0";
			// 
			// btnSetFeature
			// 
			this.btnSetFeature.Location = new System.Drawing.Point(96, 38);
			this.btnSetFeature.Name = "btnSetFeature";
			this.btnSetFeature.Size = new System.Drawing.Size(48, 48);
			this.btnSetFeature.TabIndex = 2303;
			this.btnSetFeature.Text = "Set";
			this.btnSetFeature.Click += new System.EventHandler(this.btnSetFeature_Click);
			// 
			// label26
			// 
			this.label26.Location = new System.Drawing.Point(6, 40);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(31, 16);
			this.label26.TabIndex = 3;
			this.label26.Text = "Sub";
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(6, 68);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(48, 16);
			this.label27.TabIndex = 4;
			this.label27.Text = "Param";
			// 
			// grCapacityClip
			// 
			this.grCapacityClip.Controls.Add(this.txtClipCapa);
			this.grCapacityClip.Controls.Add(this.btnSetMaxAddress);
			this.grCapacityClip.Controls.Add(this.chkMaxCapa);
			this.grCapacityClip.Location = new System.Drawing.Point(344, 8);
			this.grCapacityClip.Name = "grCapacityClip";
			this.grCapacityClip.Size = new System.Drawing.Size(148, 90);
			this.grCapacityClip.TabIndex = 2200;
			this.grCapacityClip.TabStop = false;
			this.grCapacityClip.Text = "CapacityClip(DEC)";
			// 
			// txtClipCapa
			// 
			this.txtClipCapa.Location = new System.Drawing.Point(6, 64);
			this.txtClipCapa.Name = "txtClipCapa";
			this.txtClipCapa.Size = new System.Drawing.Size(84, 21);
			this.txtClipCapa.TabIndex = 2201;
			this.txtClipCapa.Text = "0";
			this.txtClipCapa.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtClipCapa.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtClipCapa_KeyPress);
			// 
			// btnSetMaxAddress
			// 
			this.btnSetMaxAddress.Location = new System.Drawing.Point(96, 44);
			this.btnSetMaxAddress.Name = "btnSetMaxAddress";
			this.btnSetMaxAddress.Size = new System.Drawing.Size(48, 42);
			this.btnSetMaxAddress.TabIndex = 2203;
			this.btnSetMaxAddress.Text = "Set";
			this.btnSetMaxAddress.Click += new System.EventHandler(this.btnSetMaxAddress_Click);
			// 
			// chkMaxCapa
			// 
			this.chkMaxCapa.Location = new System.Drawing.Point(6, 46);
			this.chkMaxCapa.Name = "chkMaxCapa";
			this.chkMaxCapa.Size = new System.Drawing.Size(90, 18);
			this.chkMaxCapa.TabIndex = 2202;
			this.chkMaxCapa.Text = "SetToMax";
			this.chkMaxCapa.CheckedChanged += new System.EventHandler(this.chkMaxCapa_CheckedChanged);
			// 
			// grFWDownLoad
			// 
			this.grFWDownLoad.Controls.Add(this.btnFWDirOpen);
			this.grFWDownLoad.Controls.Add(this.txtFWDLDir);
			this.grFWDownLoad.Controls.Add(this.cmbNewFW);
			this.grFWDownLoad.Controls.Add(this.btnFWDL);
			this.grFWDownLoad.Controls.Add(this.labelNewFW);
			this.grFWDownLoad.Controls.Add(this.labelDownLoadPath);
			this.grFWDownLoad.Location = new System.Drawing.Point(8, 8);
			this.grFWDownLoad.Name = "grFWDownLoad";
			this.grFWDownLoad.Size = new System.Drawing.Size(328, 90);
			this.grFWDownLoad.TabIndex = 2100;
			this.grFWDownLoad.TabStop = false;
			this.grFWDownLoad.Text = "Firmware Update";
			// 
			// btnFWDirOpen
			// 
			this.btnFWDirOpen.Location = new System.Drawing.Point(272, 24);
			this.btnFWDirOpen.Name = "btnFWDirOpen";
			this.btnFWDirOpen.Size = new System.Drawing.Size(48, 24);
			this.btnFWDirOpen.TabIndex = 2103;
			this.btnFWDirOpen.Text = "Open";
			this.btnFWDirOpen.Click += new System.EventHandler(this.btnFWDirOpen_Click);
			// 
			// txtFWDLDir
			// 
			this.txtFWDLDir.Location = new System.Drawing.Point(48, 24);
			this.txtFWDLDir.Name = "txtFWDLDir";
			this.txtFWDLDir.Size = new System.Drawing.Size(216, 21);
			this.txtFWDLDir.TabIndex = 2101;
			this.txtFWDLDir.TextChanged += new System.EventHandler(this.txtFWDLDir_TextChanged);
			// 
			// cmbNewFW
			// 
			this.cmbNewFW.IntegralHeight = false;
			this.cmbNewFW.Location = new System.Drawing.Point(48, 56);
			this.cmbNewFW.MaxDropDownItems = 20;
			this.cmbNewFW.Name = "cmbNewFW";
			this.cmbNewFW.Size = new System.Drawing.Size(136, 23);
			this.cmbNewFW.TabIndex = 2102;
			this.cmbNewFW.SelectedIndexChanged += new System.EventHandler(this.cmbNewFW_SelectedIndexChanged);
			this.cmbNewFW.Enter += new System.EventHandler(this.cmbNewFW_Enter);
			this.cmbNewFW.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbNewFW_KeyPress);
			// 
			// btnFWDL
			// 
			this.btnFWDL.Location = new System.Drawing.Point(216, 56);
			this.btnFWDL.Name = "btnFWDL";
			this.btnFWDL.Size = new System.Drawing.Size(104, 24);
			this.btnFWDL.TabIndex = 2104;
			this.btnFWDL.Text = "Start Update";
			this.btnFWDL.Click += new System.EventHandler(this.btnFWDL_Click);
			// 
			// labelNewFW
			// 
			this.labelNewFW.Location = new System.Drawing.Point(8, 56);
			this.labelNewFW.Name = "labelNewFW";
			this.labelNewFW.Size = new System.Drawing.Size(48, 16);
			this.labelNewFW.TabIndex = 1;
			this.labelNewFW.Text = "List";
			// 
			// labelDownLoadPath
			// 
			this.labelDownLoadPath.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelDownLoadPath.Location = new System.Drawing.Point(8, 24);
			this.labelDownLoadPath.Name = "labelDownLoadPath";
			this.labelDownLoadPath.Size = new System.Drawing.Size(32, 16);
			this.labelDownLoadPath.TabIndex = 0;
			this.labelDownLoadPath.Text = "Path";
			// 
			// tabIdentify
			// 
			this.tabIdentify.Controls.Add(this.btnReset);
			this.tabIdentify.Controls.Add(this.grSpinTest);
			this.tabIdentify.Controls.Add(this.grGraph);
			this.tabIdentify.Controls.Add(this.grPrimaryData);
			this.tabIdentify.Controls.Add(this.btnSpinUp);
			this.tabIdentify.Controls.Add(this.btnSpinDown);
			this.tabIdentify.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tabIdentify.Location = new System.Drawing.Point(4, 4);
			this.tabIdentify.Name = "tabIdentify";
			this.tabIdentify.Size = new System.Drawing.Size(834, 106);
			this.tabIdentify.TabIndex = 0;
			this.tabIdentify.Text = "Primary Functions";
			this.tabIdentify.UseVisualStyleBackColor = true;
			// 
			// btnReset
			// 
			this.btnReset.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnReset.Location = new System.Drawing.Point(733, 57);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(91, 37);
			this.btnReset.TabIndex = 1402;
			this.btnReset.Text = "Soft Reset";
			// 
			// grSpinTest
			// 
			this.grSpinTest.Controls.Add(this.btnSpinTestAbort);
			this.grSpinTest.Controls.Add(this.btnSpinTestStart);
			this.grSpinTest.Controls.Add(this.label44);
			this.grSpinTest.Controls.Add(this.label43);
			this.grSpinTest.Controls.Add(this.txtSpinNofTimes);
			this.grSpinTest.Controls.Add(this.txtSpinInterval);
			this.grSpinTest.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.grSpinTest.Location = new System.Drawing.Point(578, 6);
			this.grSpinTest.Name = "grSpinTest";
			this.grSpinTest.Size = new System.Drawing.Size(150, 92);
			this.grSpinTest.TabIndex = 1300;
			this.grSpinTest.TabStop = false;
			this.grSpinTest.Text = "Spin Up/Down";
			// 
			// btnSpinTestAbort
			// 
			this.btnSpinTestAbort.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSpinTestAbort.Location = new System.Drawing.Point(76, 62);
			this.btnSpinTestAbort.Name = "btnSpinTestAbort";
			this.btnSpinTestAbort.Size = new System.Drawing.Size(58, 24);
			this.btnSpinTestAbort.TabIndex = 1304;
			this.btnSpinTestAbort.Text = "Abort";
			this.btnSpinTestAbort.UseVisualStyleBackColor = true;
			this.btnSpinTestAbort.Click += new System.EventHandler(this.btnSpinTestAbort_Click);
			// 
			// btnSpinTestStart
			// 
			this.btnSpinTestStart.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSpinTestStart.Location = new System.Drawing.Point(12, 62);
			this.btnSpinTestStart.Name = "btnSpinTestStart";
			this.btnSpinTestStart.Size = new System.Drawing.Size(58, 25);
			this.btnSpinTestStart.TabIndex = 1303;
			this.btnSpinTestStart.Text = "Start";
			this.btnSpinTestStart.UseVisualStyleBackColor = true;
			this.btnSpinTestStart.Click += new System.EventHandler(this.btnSpinTestStart_Click);
			// 
			// label44
			// 
			this.label44.AutoSize = true;
			this.label44.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label44.Location = new System.Drawing.Point(12, 46);
			this.label44.Name = "label44";
			this.label44.Size = new System.Drawing.Size(69, 12);
			this.label44.TabIndex = 63;
			this.label44.Text = "Interval(sec)";
			// 
			// label43
			// 
			this.label43.AutoSize = true;
			this.label43.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label43.Location = new System.Drawing.Point(12, 22);
			this.label43.Name = "label43";
			this.label43.Size = new System.Drawing.Size(36, 12);
			this.label43.TabIndex = 62;
			this.label43.Text = "Times";
			// 
			// txtSpinNofTimes
			// 
			this.txtSpinNofTimes.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtSpinNofTimes.Location = new System.Drawing.Point(87, 17);
			this.txtSpinNofTimes.Name = "txtSpinNofTimes";
			this.txtSpinNofTimes.Size = new System.Drawing.Size(36, 19);
			this.txtSpinNofTimes.TabIndex = 1301;
			this.txtSpinNofTimes.Text = "1";
			this.txtSpinNofTimes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txtSpinInterval
			// 
			this.txtSpinInterval.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtSpinInterval.Location = new System.Drawing.Point(87, 40);
			this.txtSpinInterval.Name = "txtSpinInterval";
			this.txtSpinInterval.Size = new System.Drawing.Size(36, 19);
			this.txtSpinInterval.TabIndex = 1302;
			this.txtSpinInterval.Text = "1";
			this.txtSpinInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// grGraph
			// 
			this.grGraph.Controls.Add(this.btnBitFlip);
			this.grGraph.Controls.Add(this.chkEnaPList);
			this.grGraph.Controls.Add(this.btnServoPic);
			this.grGraph.Controls.Add(this.btnDiskPlotPic);
			this.grGraph.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.grGraph.Location = new System.Drawing.Point(372, 6);
			this.grGraph.Name = "grGraph";
			this.grGraph.Size = new System.Drawing.Size(198, 92);
			this.grGraph.TabIndex = 1200;
			this.grGraph.TabStop = false;
			this.grGraph.Text = "Plot";
			// 
			// btnBitFlip
			// 
			this.btnBitFlip.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnBitFlip.Location = new System.Drawing.Point(8, 56);
			this.btnBitFlip.Name = "btnBitFlip";
			this.btnBitFlip.Size = new System.Drawing.Size(88, 32);
			this.btnBitFlip.TabIndex = 1202;
			this.btnBitFlip.Text = "Bit Flip";
			this.btnBitFlip.Click += new System.EventHandler(this.btnBitFlip_Click);
			// 
			// chkEnaPList
			// 
			this.chkEnaPList.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.chkEnaPList.Location = new System.Drawing.Point(104, 56);
			this.chkEnaPList.Name = "chkEnaPList";
			this.chkEnaPList.Size = new System.Drawing.Size(88, 16);
			this.chkEnaPList.TabIndex = 4;
			this.chkEnaPList.Text = "PDM/PList";
			// 
			// btnServoPic
			// 
			this.btnServoPic.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnServoPic.Location = new System.Drawing.Point(8, 16);
			this.btnServoPic.Name = "btnServoPic";
			this.btnServoPic.Size = new System.Drawing.Size(88, 32);
			this.btnServoPic.TabIndex = 1201;
			this.btnServoPic.Text = "Servo";
			this.btnServoPic.Click += new System.EventHandler(this.btnShowServo_Click);
			// 
			// btnDiskPlotPic
			// 
			this.btnDiskPlotPic.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnDiskPlotPic.Location = new System.Drawing.Point(102, 16);
			this.btnDiskPlotPic.Name = "btnDiskPlotPic";
			this.btnDiskPlotPic.Size = new System.Drawing.Size(96, 32);
			this.btnDiskPlotPic.TabIndex = 1203;
			this.btnDiskPlotPic.Text = "Disk Plot";
			this.btnDiskPlotPic.Click += new System.EventHandler(this.btnShowPlot_Click);
			// 
			// grPrimaryData
			// 
			this.grPrimaryData.Controls.Add(this.RadioDEC);
			this.grPrimaryData.Controls.Add(this.RadioHEX);
			this.grPrimaryData.Controls.Add(this.btnDLLInq);
			this.grPrimaryData.Controls.Add(this.btnWriteLong);
			this.grPrimaryData.Controls.Add(this.btnWrite);
			this.grPrimaryData.Controls.Add(this.btnReadLong);
			this.grPrimaryData.Controls.Add(this.chkDumpNewWindow);
			this.grPrimaryData.Controls.Add(this.labLBARange);
			this.grPrimaryData.Controls.Add(this.label1);
			this.grPrimaryData.Controls.Add(this.txtSetLBA);
			this.grPrimaryData.Controls.Add(this.btnRead);
			this.grPrimaryData.Controls.Add(this.btnGetID);
			this.grPrimaryData.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.grPrimaryData.Location = new System.Drawing.Point(6, 6);
			this.grPrimaryData.Name = "grPrimaryData";
			this.grPrimaryData.Size = new System.Drawing.Size(360, 92);
			this.grPrimaryData.TabIndex = 1100;
			this.grPrimaryData.TabStop = false;
			this.grPrimaryData.Text = "Identify/Inquiry && Dump Sector";
			// 
			// RadioDEC
			// 
			this.RadioDEC.AutoSize = true;
			this.RadioDEC.Location = new System.Drawing.Point(117, 70);
			this.RadioDEC.Name = "RadioDEC";
			this.RadioDEC.Size = new System.Drawing.Size(49, 16);
			this.RadioDEC.TabIndex = 1103;
			this.RadioDEC.TabStop = true;
			this.RadioDEC.Text = "DEC";
			this.RadioDEC.UseVisualStyleBackColor = true;
			// 
			// RadioHEX
			// 
			this.RadioHEX.AutoSize = true;
			this.RadioHEX.Checked = true;
			this.RadioHEX.Location = new System.Drawing.Point(117, 55);
			this.RadioHEX.Name = "RadioHEX";
			this.RadioHEX.Size = new System.Drawing.Size(48, 16);
			this.RadioHEX.TabIndex = 1102;
			this.RadioHEX.TabStop = true;
			this.RadioHEX.Text = "HEX";
			this.RadioHEX.UseVisualStyleBackColor = true;
			// 
			// btnDLLInq
			// 
			this.btnDLLInq.Location = new System.Drawing.Point(264, 16);
			this.btnDLLInq.Name = "btnDLLInq";
			this.btnDLLInq.Size = new System.Drawing.Size(88, 24);
			this.btnDLLInq.TabIndex = 19;
			this.btnDLLInq.Text = "DLL Inquiry";
			this.btnDLLInq.Visible = false;
			this.btnDLLInq.Click += new System.EventHandler(this.btnDLLInq_Click);
			// 
			// btnWriteLong
			// 
			this.btnWriteLong.Enabled = false;
			this.btnWriteLong.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnWriteLong.Location = new System.Drawing.Point(264, 64);
			this.btnWriteLong.Name = "btnWriteLong";
			this.btnWriteLong.Size = new System.Drawing.Size(88, 24);
			this.btnWriteLong.TabIndex = 18;
			this.btnWriteLong.Text = "Write Long";
			this.btnWriteLong.Visible = false;
			this.btnWriteLong.Click += new System.EventHandler(this.btnWriteLong_Click);
			// 
			// btnWrite
			// 
			this.btnWrite.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnWrite.Location = new System.Drawing.Point(176, 64);
			this.btnWrite.Name = "btnWrite";
			this.btnWrite.Size = new System.Drawing.Size(88, 24);
			this.btnWrite.TabIndex = 1106;
			this.btnWrite.Text = "Write";
			this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
			// 
			// btnReadLong
			// 
			this.btnReadLong.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnReadLong.Location = new System.Drawing.Point(264, 40);
			this.btnReadLong.Name = "btnReadLong";
			this.btnReadLong.Size = new System.Drawing.Size(88, 24);
			this.btnReadLong.TabIndex = 16;
			this.btnReadLong.Text = "Read Long";
			this.btnReadLong.Click += new System.EventHandler(this.btnReadLong_Click);
			// 
			// chkDumpNewWindow
			// 
			this.chkDumpNewWindow.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.chkDumpNewWindow.Location = new System.Drawing.Point(18, 62);
			this.chkDumpNewWindow.Name = "chkDumpNewWindow";
			this.chkDumpNewWindow.Size = new System.Drawing.Size(88, 24);
			this.chkDumpNewWindow.TabIndex = 15;
			this.chkDumpNewWindow.Text = "new Window";
			// 
			// labLBARange
			// 
			this.labLBARange.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.labLBARange.Location = new System.Drawing.Point(48, 16);
			this.labLBARange.Name = "labLBARange";
			this.labLBARange.Size = new System.Drawing.Size(120, 16);
			this.labLBARange.TabIndex = 3;
			this.labLBARange.Text = "(0-0)";
			this.labLBARange.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "LBA";
			// 
			// txtSetLBA
			// 
			this.txtSetLBA.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.txtSetLBA.Location = new System.Drawing.Point(16, 32);
			this.txtSetLBA.Name = "txtSetLBA";
			this.txtSetLBA.Size = new System.Drawing.Size(152, 19);
			this.txtSetLBA.TabIndex = 1101;
			this.txtSetLBA.Text = "0";
			this.txtSetLBA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnRead
			// 
			this.btnRead.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnRead.Location = new System.Drawing.Point(176, 40);
			this.btnRead.Name = "btnRead";
			this.btnRead.Size = new System.Drawing.Size(88, 24);
			this.btnRead.TabIndex = 1105;
			this.btnRead.Text = "Read";
			this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
			// 
			// btnGetID
			// 
			this.btnGetID.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnGetID.Location = new System.Drawing.Point(176, 16);
			this.btnGetID.Name = "btnGetID";
			this.btnGetID.Size = new System.Drawing.Size(88, 24);
			this.btnGetID.TabIndex = 1104;
			this.btnGetID.Text = "Identify";
			this.btnGetID.Click += new System.EventHandler(this.btnGetID_Click);
			// 
			// btnSpinUp
			// 
			this.btnSpinUp.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSpinUp.Location = new System.Drawing.Point(717, 64);
			this.btnSpinUp.Name = "btnSpinUp";
			this.btnSpinUp.Size = new System.Drawing.Size(64, 32);
			this.btnSpinUp.TabIndex = 59;
			this.btnSpinUp.Text = "SpinUp";
			this.btnSpinUp.Click += new System.EventHandler(this.btnSpinUp_Click);
			// 
			// btnSpinDown
			// 
			this.btnSpinDown.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSpinDown.Location = new System.Drawing.Point(733, 12);
			this.btnSpinDown.Name = "btnSpinDown";
			this.btnSpinDown.Size = new System.Drawing.Size(91, 37);
			this.btnSpinDown.TabIndex = 1401;
			this.btnSpinDown.Text = "SpinDown";
			this.btnSpinDown.Click += new System.EventHandler(this.btnSpinDown_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabIdentify);
			this.tabControl1.Controls.Add(this.tabStdTools);
			this.tabControl1.Controls.Add(this.tabExpTools);
			this.tabControl1.Controls.Add(this.tabSMARTandLog);
			this.tabControl1.Controls.Add(this.btnSenceUEC);
			this.tabControl1.Controls.Add(this.tabENG);
			this.tabControl1.Controls.Add(this.tabENG2);
			this.tabControl1.Controls.Add(this.tabPlot);
			this.tabControl1.Controls.Add(this.tabCMD);
			this.tabControl1.Controls.Add(this.tabRWStream);
			this.tabControl1.Controls.Add(this.tabFeatureDrv2);
			this.tabControl1.Controls.Add(this.tabFeatureDrv3);
			this.tabControl1.Controls.Add(this.tabFeatureDrv4);
			this.tabControl1.ItemSize = new System.Drawing.Size(127, 18);
			this.tabControl1.Location = new System.Drawing.Point(2, 394);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(842, 132);
			this.tabControl1.TabIndex = 1;
			this.tabControl1.EnabledChanged += new System.EventHandler(this.tabControl1_EnabledChanged);
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// UtilityForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(850, 537);
			this.Controls.Add(this.tabDisp);
			this.Controls.Add(this.groupBox7);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnEnable);
			this.Controls.Add(this.btnVendor);
			this.Controls.Add(this.btnAttrThresh);
			this.Controls.Add(this.btnAttrAtribute);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Menu = this.mainMenu1;
			this.Name = "UtilityForm";
			this.Text = "Utility";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Closed += new System.EventHandler(this.UtilityForm_Closed);
			this.Activated += new System.EventHandler(this.UtilityForm_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TestFrom_Closing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabDisp.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel4)).EndInit();
			this.tabFeatureDrv4.ResumeLayout(false);
			this.grDMADebug.ResumeLayout(false);
			this.grDMADebug.PerformLayout();
			this.grSetGetOneWord.ResumeLayout(false);
			this.grSetGetOneWord.PerformLayout();
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			this.tabFeatureDrv3.ResumeLayout(false);
			this.grRunTestClass.ResumeLayout(false);
			this.grSMART.ResumeLayout(false);
			this.grEditRsrvArea.ResumeLayout(false);
			this.grEditRsrvArea.PerformLayout();
			this.tabFeatureDrv2.ResumeLayout(false);
			this.grPhyRdWr.ResumeLayout(false);
			this.grPhyRdWr.PerformLayout();
			this.grGPListControl.ResumeLayout(false);
			this.grGPListControl.PerformLayout();
			this.grCHStoLBA.ResumeLayout(false);
			this.grCHStoLBA.PerformLayout();
			this.tabENG2.ResumeLayout(false);
			this.grRdWrOperation.ResumeLayout(false);
			this.grRdWrOperation.PerformLayout();
			this.grRWSetWrBuff.ResumeLayout(false);
			this.grRWSetWrBuff.PerformLayout();
			this.tabENG.ResumeLayout(false);
			this.grWriteUnc.ResumeLayout(false);
			this.grWriteUnc.PerformLayout();
			this.grLBAtoCHS.ResumeLayout(false);
			this.grLBAtoCHS.PerformLayout();
			this.grRdRsvArea.ResumeLayout(false);
			this.grRdRsvArea.PerformLayout();
			this.grRHEReg.ResumeLayout(false);
			this.grRHEReg.PerformLayout();
			this.btnSenceUEC.ResumeLayout(false);
			this.grRequestSense.ResumeLayout(false);
			this.grModeSense.ResumeLayout(false);
			this.grModeSense.PerformLayout();
			this.tabRWStream.ResumeLayout(false);
			this.grRWStreamDump.ResumeLayout(false);
			this.grRWStreamDump.PerformLayout();
			this.tabCMD.ResumeLayout(false);
			this.groupBox12.ResumeLayout(false);
			this.groupBox12.PerformLayout();
			this.groupBox11.ResumeLayout(false);
			this.groupBox11.PerformLayout();
			this.tabPlot.ResumeLayout(false);
			this.grServoMeasure.ResumeLayout(false);
			this.grServoMeasure.PerformLayout();
			this.grServoMode2.ResumeLayout(false);
			this.grServoMode1.ResumeLayout(false);
			this.grDefectMap.ResumeLayout(false);
			this.grDefectMap.PerformLayout();
			this.grZoneInfo.ResumeLayout(false);
			this.grHeadAMP.ResumeLayout(false);
			this.tabSMARTandLog.ResumeLayout(false);
			this.grLogViewer.ResumeLayout(false);
			this.grReadLogExt.ResumeLayout(false);
			this.grReadLogExt.PerformLayout();
			this.grSMARTSwtch.ResumeLayout(false);
			this.grDriveSelfTest.ResumeLayout(false);
			this.grDSTMode1.ResumeLayout(false);
			this.grDSTMode1.PerformLayout();
			this.grDSTMode2.ResumeLayout(false);
			this.grDSTMode2.PerformLayout();
			this.tabExpTools.ResumeLayout(false);
			this.grDCO.ResumeLayout(false);
			this.grDCO.PerformLayout();
			this.grSecurity.ResumeLayout(false);
			this.grSecurity.PerformLayout();
			this.groupBox13.ResumeLayout(false);
			this.groupBox13.PerformLayout();
			this.groupBox10.ResumeLayout(false);
			this.groupBox10.PerformLayout();
			this.tabStdTools.ResumeLayout(false);
			this.grSetVndFT.ResumeLayout(false);
			this.grSetVendSSC.ResumeLayout(false);
			this.grSetVendSSC.PerformLayout();
			this.grSpeed.ResumeLayout(false);
			this.grSpeed.PerformLayout();
			this.grSetFeature.ResumeLayout(false);
			this.grSetFeature.PerformLayout();
			this.grCapacityClip.ResumeLayout(false);
			this.grCapacityClip.PerformLayout();
			this.grFWDownLoad.ResumeLayout(false);
			this.grFWDownLoad.PerformLayout();
			this.tabIdentify.ResumeLayout(false);
			this.grSpinTest.ResumeLayout(false);
			this.grSpinTest.PerformLayout();
			this.grGraph.ResumeLayout(false);
			this.grPrimaryData.ResumeLayout(false);
			this.grPrimaryData.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
