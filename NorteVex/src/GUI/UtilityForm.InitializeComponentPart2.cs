/*
 * Sets the position, size, text and event handlers of already-created controls on the form's tool
 * tabs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace NorteVex.GUI
{
    public partial class UtilityForm : System.Windows.Forms.Form
    {
        private void InitializeComponentPart2()
        {
            #region LabelDefine

            this.labelECCOTF.Size = new System.Drawing.Size(56, 15);
            // 
            // labelECCOTF
            // 
            this.labelECCOTF.TabIndex = 4;
            this.labelECCOTF.Text = "ECC OTF";
            this.labelDebOpt.AutoSize = true;
            this.labelDebOpt.Font = new System.Drawing.Font("Courier New", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDebOpt.Location = new System.Drawing.Point(137, 39);
            this.labelDebOpt.Name = "labelDebOpt";
            this.labelDebOpt.Size = new System.Drawing.Size(70, 15);
            this.labelDebOpt.TabIndex = 3;
            this.labelDebOpt.Text = "Debug Opt";
            this.labelSkRetry.AutoSize = true;
            this.labelSkRetry.Font = new System.Drawing.Font("Courier New", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSkRetry.Location = new System.Drawing.Point(6, 61);
            this.labelSkRetry.Name = "labelSkRetry";
            this.labelSkRetry.Size = new System.Drawing.Size(63, 15);
            this.labelSkRetry.TabIndex = 2;
            this.labelSkRetry.Text = "Sk Retry";
            this.labelWrRetry.AutoSize = true;
            this.labelWrRetry.Font = new System.Drawing.Font("Courier New", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWrRetry.Location = new System.Drawing.Point(6, 39);
            this.labelWrRetry.Name = "labelWrRetry";
            this.labelWrRetry.Size = new System.Drawing.Size(63, 15);
            this.labelWrRetry.TabIndex = 1;
            this.labelWrRetry.Text = "Wr Retry";
            this.labelRdRetry.AutoSize = true;
            this.labelRdRetry.Font = new System.Drawing.Font("Courier New", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRdRetry.Location = new System.Drawing.Point(6, 17);
            this.labelRdRetry.Name = "labelRdRetry";
            this.labelRdRetry.Size = new System.Drawing.Size(63, 15);
            this.labelRdRetry.TabIndex = 0;
            this.labelRdRetry.Text = "Rd Retry";
            #endregion

            #region For TABTools 3 
            this.tabFeatureDrv3.Controls.Add(this.btnChkPwrMode);
            this.tabFeatureDrv3.Controls.Add(this.butDebigProgress);
            this.tabFeatureDrv3.Controls.Add(this.button1);
            this.tabFeatureDrv3.Controls.Add(this.btnMATools);
            this.tabFeatureDrv3.Controls.Add(this.btnDebug);
            this.tabFeatureDrv3.Controls.Add(this.grRunTestClass);
            this.tabFeatureDrv3.Controls.Add(this.grSMART);
            this.tabFeatureDrv3.Controls.Add(this.btnPORChk);
            this.tabFeatureDrv3.Controls.Add(this.btnGetEEPROM);
            this.tabFeatureDrv3.Controls.Add(this.btnBarePOR);
            this.tabFeatureDrv3.Controls.Add(this.grEditRsrvArea);
            this.tabFeatureDrv3.Location = new System.Drawing.Point(4, 4);
            this.tabFeatureDrv3.Name = "tabFeatureDrv3";
            this.tabFeatureDrv3.Size = new System.Drawing.Size(834, 106);
            this.tabFeatureDrv3.TabIndex = 10;
            this.tabFeatureDrv3.Text = "Tools3";
            this.tabFeatureDrv3.UseVisualStyleBackColor = true;
            // 
            // btnChkPwrMode
            // 
            this.btnChkPwrMode.Location = new System.Drawing.Point(613, 36);
            this.btnChkPwrMode.Name = "btnChkPwrMode";
            this.btnChkPwrMode.Size = new System.Drawing.Size(75, 23);
            this.btnChkPwrMode.TabIndex = 57;
            this.btnChkPwrMode.Text = "CHKPWR";
            this.btnChkPwrMode.Click += new System.EventHandler(this.btnChkPwrMode_Click);
            // 
            // butDebigProgress
            // 
            this.butDebigProgress.Location = new System.Drawing.Point(467, 61);
            this.butDebigProgress.Name = "butDebigProgress";
            this.butDebigProgress.Size = new System.Drawing.Size(108, 22);
            this.butDebigProgress.TabIndex = 56;
            this.butDebigProgress.Text = "Debug Progress";
            this.butDebigProgress.Visible = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(467, 32);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(105, 23);
            this.button1.TabIndex = 54;
            this.button1.Text = "Exerciser";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.CommandExectuer_Click);
            // 
            // btnMATools
            // 
            this.btnMATools.Location = new System.Drawing.Point(466, 8);
            this.btnMATools.Name = "btnMATools";
            this.btnMATools.Size = new System.Drawing.Size(106, 23);
            this.btnMATools.TabIndex = 53;
            this.btnMATools.Text = "MATools";
            this.btnMATools.UseVisualStyleBackColor = true;
            this.btnMATools.Click += new System.EventHandler(this.btnMATools_Click);
            // 
            // btnDebug
            // 
            this.btnDebug.Location = new System.Drawing.Point(613, 6);
            this.btnDebug.Name = "btnDebug";
            this.btnDebug.Size = new System.Drawing.Size(75, 23);
            this.btnDebug.TabIndex = 52;
            this.btnDebug.Text = "Debug";
            this.btnDebug.UseVisualStyleBackColor = true;
            this.btnDebug.Click += new System.EventHandler(this.btnDebug_Click);
            // 
            // grRunTestClass
            // 
            this.grRunTestClass.Controls.Add(this.btnRunTestClass);
            this.grRunTestClass.Controls.Add(this.cmbRunTestClass);
            this.grRunTestClass.Location = new System.Drawing.Point(165, 5);
            this.grRunTestClass.Name = "grRunTestClass";
            this.grRunTestClass.Size = new System.Drawing.Size(144, 91);
            this.grRunTestClass.TabIndex = 51;
            this.grRunTestClass.TabStop = false;
            this.grRunTestClass.Text = "RunTestClass";
            // 
            // btnRunTestClass
            // 
            this.btnRunTestClass.Location = new System.Drawing.Point(55, 49);
            this.btnRunTestClass.Name = "btnRunTestClass";
            this.btnRunTestClass.Size = new System.Drawing.Size(75, 23);
            this.btnRunTestClass.TabIndex = 1;
            this.btnRunTestClass.Text = "Run";
            this.btnRunTestClass.UseVisualStyleBackColor = true;
            this.btnRunTestClass.Click += new System.EventHandler(this.btnRunTestClass_Click);
            // 
            // cmbRunTestClass
            // 
            this.cmbRunTestClass.AutoCompleteCustomSource.AddRange(new string[] {
            "CheckWriteAbortInEventLog",
            "CheckDefectMapReassignEntry"});
            this.cmbRunTestClass.FormattingEnabled = true;
            this.cmbRunTestClass.Items.AddRange(new object[] {
            "CheckWriteAbortInEventLog",
            "CheckDefectMapReassignEntry",
            "EventLog",
            "ClearSelfTestLog",
            "RDPERFORMANCE",
            "DUMPTFCLOG",
            "SUNSPECIAL"});
            this.cmbRunTestClass.Location = new System.Drawing.Point(9, 20);
            this.cmbRunTestClass.Name = "cmbRunTestClass";
            this.cmbRunTestClass.Size = new System.Drawing.Size(121, 23);
            this.cmbRunTestClass.TabIndex = 0;
            // 
            // grSMART
            // 
            this.grSMART.Controls.Add(this.btnRunSMART);
            this.grSMART.Controls.Add(this.cmbSMARTFunction);
            this.grSMART.Location = new System.Drawing.Point(6, 5);
            this.grSMART.Name = "grSMART";
            this.grSMART.Size = new System.Drawing.Size(153, 90);
            this.grSMART.TabIndex = 50;
            this.grSMART.TabStop = false;
            this.grSMART.Text = "SMART";
            // 
            // btnRunSMART
            // 
            this.btnRunSMART.Location = new System.Drawing.Point(84, 49);
            this.btnRunSMART.Name = "btnRunSMART";
            this.btnRunSMART.Size = new System.Drawing.Size(60, 23);
            this.btnRunSMART.TabIndex = 37;
            this.btnRunSMART.Text = "Run";
            this.btnRunSMART.UseVisualStyleBackColor = true;
            this.btnRunSMART.Click += new System.EventHandler(this.btnRunSMART_Click);
            // 
            // cmbSMARTFunction
            // 
            this.cmbSMARTFunction.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbSMARTFunction.FormattingEnabled = true;
            this.cmbSMARTFunction.Items.AddRange(new object[] {
            "Enable",
            "Disable",
            "VendorMode",
            "NomalMode",
            "ReturnStatus",
            "ReadAttributeValue",
            "ReadRawDataSet",
            "Error Log",
            "Self Test Log",
            "Clear Self Test Log",
            "Clear Attribute Raw / Wrost",
            "Clear Log Sector ( SMART Error Log )",
            "ReadThreshold"});
            this.cmbSMARTFunction.Location = new System.Drawing.Point(6, 20);
            this.cmbSMARTFunction.Name = "cmbSMARTFunction";
            this.cmbSMARTFunction.Size = new System.Drawing.Size(138, 23);
            this.cmbSMARTFunction.TabIndex = 36;
            // 
            // btnPORChk
            // 
            this.btnPORChk.Location = new System.Drawing.Point(697, 36);
            this.btnPORChk.Name = "btnPORChk";
            this.btnPORChk.Size = new System.Drawing.Size(75, 23);
            this.btnPORChk.TabIndex = 47;
            this.btnPORChk.Text = "PORCheck";
            this.btnPORChk.Click += new System.EventHandler(this.btnPORChk_Click);
            // 
            // btnGetEEPROM
            // 
            this.btnGetEEPROM.Location = new System.Drawing.Point(697, 66);
            this.btnGetEEPROM.Name = "btnGetEEPROM";
            this.btnGetEEPROM.Size = new System.Drawing.Size(75, 23);
            this.btnGetEEPROM.TabIndex = 46;
            this.btnGetEEPROM.Text = "EEPROM";
            this.btnGetEEPROM.Click += new System.EventHandler(this.btnGetEEPROM_Click);
            // 
            // btnBarePOR
            // 
            this.btnBarePOR.Location = new System.Drawing.Point(697, 6);
            this.btnBarePOR.Name = "btnBarePOR";
            this.btnBarePOR.Size = new System.Drawing.Size(75, 23);
            this.btnBarePOR.TabIndex = 45;
            this.btnBarePOR.Text = "BarePOR";
            this.btnBarePOR.Click += new System.EventHandler(this.btnBarePOR_Click);
            // 
            // grEditRsrvArea
            // 
            this.grEditRsrvArea.Controls.Add(this.btnReadRsrv);
            this.grEditRsrvArea.Controls.Add(this.label31);
            this.grEditRsrvArea.Controls.Add(this.txtRsrvAddr);
            this.grEditRsrvArea.Controls.Add(this.btnWriteRsrv);
            this.grEditRsrvArea.Location = new System.Drawing.Point(315, 5);
            this.grEditRsrvArea.Name = "grEditRsrvArea";
            this.grEditRsrvArea.Size = new System.Drawing.Size(145, 92);
            this.grEditRsrvArea.TabIndex = 0;
            this.grEditRsrvArea.TabStop = false;
            this.grEditRsrvArea.Text = "EditRsrvArea(HEX)";
            // 
            // btnReadRsrv
            // 
            this.btnReadRsrv.Location = new System.Drawing.Point(9, 65);
            this.btnReadRsrv.Name = "btnReadRsrv";
            this.btnReadRsrv.Size = new System.Drawing.Size(60, 21);
            this.btnReadRsrv.TabIndex = 9;
            this.btnReadRsrv.Text = "Read";
            this.btnReadRsrv.Click += new System.EventHandler(this.btnReadRsrv_Click);
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(8, 20);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(36, 18);
            this.label31.TabIndex = 3;
            this.label31.Text = "LBA";
            // 
            // txtRsrvAddr
            // 
            this.txtRsrvAddr.Location = new System.Drawing.Point(9, 42);
            this.txtRsrvAddr.Name = "txtRsrvAddr";
            this.txtRsrvAddr.Size = new System.Drawing.Size(126, 21);
            this.txtRsrvAddr.TabIndex = 2;
            this.txtRsrvAddr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnWriteRsrv
            // 
            this.btnWriteRsrv.Location = new System.Drawing.Point(75, 65);
            this.btnWriteRsrv.Name = "btnWriteRsrv";
            this.btnWriteRsrv.Size = new System.Drawing.Size(60, 21);
            this.btnWriteRsrv.TabIndex = 1;
            this.btnWriteRsrv.Text = "Write";
            this.btnWriteRsrv.Click += new System.EventHandler(this.btnWriteRsrv_Click);
            #endregion 

            #region For TABTools 2 
            // 
            // tabFeatureDrv2
            // 
            this.tabFeatureDrv2.Controls.Add(this.grPhyRdWr);
            this.tabFeatureDrv2.Controls.Add(this.grGPListControl);
            this.tabFeatureDrv2.Controls.Add(this.grCHStoLBA);
            this.tabFeatureDrv2.Location = new System.Drawing.Point(4, 4);
            this.tabFeatureDrv2.Name = "tabFeatureDrv2";
            this.tabFeatureDrv2.Size = new System.Drawing.Size(834, 106);
            this.tabFeatureDrv2.TabIndex = 9;
            this.tabFeatureDrv2.Text = "Tools2";
            this.tabFeatureDrv2.UseVisualStyleBackColor = true;
            // 
            // grPhyRdWr
            //
            this.grPhyRdWr.Controls.Add(this.label36);
            this.grPhyRdWr.Controls.Add(this.txtPhySctCnt);
            this.grPhyRdWr.Controls.Add(this.label35);
            this.grPhyRdWr.Controls.Add(this.btnPhyWrite);
            this.grPhyRdWr.Controls.Add(this.btnPhyRead);
            this.grPhyRdWr.Controls.Add(this.txtPhySector);
            this.grPhyRdWr.Controls.Add(this.txtPhyHead);
            this.grPhyRdWr.Controls.Add(this.txtPhyCylinder);
            this.grPhyRdWr.Location = new System.Drawing.Point(568, 4);
            this.grPhyRdWr.Name = "grPhyRdWr";
            this.grPhyRdWr.Size = new System.Drawing.Size(197, 95);
            this.grPhyRdWr.TabIndex = 46;
            this.grPhyRdWr.TabStop = false;
            this.grPhyRdWr.Text = "Phy R/W";
            // 
            // label36
            //
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(8, 53);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(26, 15);
            this.label36.TabIndex = 7;
            this.label36.Text = "Cnt";
            // 
            // txtPhySctCnt
            // 
            this.txtPhySctCnt.Location = new System.Drawing.Point(8, 70);
            this.txtPhySctCnt.Name = "txtPhySctCnt";
            this.txtPhySctCnt.Size = new System.Drawing.Size(60, 21);
            this.txtPhySctCnt.TabIndex = 6;
            this.txtPhySctCnt.Text = "0";
            this.txtPhySctCnt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label35
            //
            this.label35.AutoSize = true;
            this.label35.Font = new System.Drawing.Font("Courier New", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label35.Location = new System.Drawing.Point(5, 13);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(161, 15);
            this.label35.TabIndex = 5;
            this.label35.Text = "Cylinder :Head :Sector";
            // 
            // btnPhyWrite
            // 
            this.btnPhyWrite.Location = new System.Drawing.Point(134, 58);
            this.btnPhyWrite.Name = "btnPhyWrite";
            this.btnPhyWrite.Size = new System.Drawing.Size(57, 34);
            this.btnPhyWrite.TabIndex = 4;
            this.btnPhyWrite.Text = "Write";
            this.btnPhyWrite.UseVisualStyleBackColor = true;
            // 
            // btnPhyRead
            // 
            this.btnPhyRead.Location = new System.Drawing.Point(74, 58);
            this.btnPhyRead.Name = "btnPhyRead";
            this.btnPhyRead.Size = new System.Drawing.Size(55, 34);
            this.btnPhyRead.TabIndex = 3;
            this.btnPhyRead.Text = "Read";
            this.btnPhyRead.UseVisualStyleBackColor = true;
            this.btnPhyRead.Click += new System.EventHandler(this.btnPhyRead_Click);
            // 
            // txtPhySector
            // 
            this.txtPhySector.Font = new System.Drawing.Font("Courier New", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPhySector.Location = new System.Drawing.Point(116, 30);
            this.txtPhySector.Name = "txtPhySector";
            this.txtPhySector.Size = new System.Drawing.Size(48, 21);
            this.txtPhySector.TabIndex = 2;
            this.txtPhySector.Text = "0";
            this.txtPhySector.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtPhyHead
            //
            this.txtPhyHead.Font = new System.Drawing.Font("Courier New", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPhyHead.Location = new System.Drawing.Point(77, 30);
            this.txtPhyHead.Name = "txtPhyHead";
            this.txtPhyHead.Size = new System.Drawing.Size(29, 21);
            this.txtPhyHead.TabIndex = 1;
            this.txtPhyHead.Text = "0";
            this.txtPhyHead.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // txtPhyCylinder
            //
            this.txtPhyCylinder.Font = new System.Drawing.Font("Courier New", 9.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPhyCylinder.Location = new System.Drawing.Point(7, 30);
            this.txtPhyCylinder.Name = "txtPhyCylinder";
            this.txtPhyCylinder.Size = new System.Drawing.Size(61, 21);
            this.txtPhyCylinder.TabIndex = 0;
            this.txtPhyCylinder.Text = "0";
            this.txtPhyCylinder.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // grGPListControl
            // 
            this.grGPListControl.Controls.Add(this.btnMergeGtoP);
            this.grGPListControl.Controls.Add(this.btnFileToPlist);
            this.grGPListControl.Controls.Add(this.btnIniGlist);
            this.grGPListControl.Controls.Add(this.txtOutPutPDMFilePath);
            this.grGPListControl.Controls.Add(this.bntPlistToFile);
            this.grGPListControl.Location = new System.Drawing.Point(290, 2);
            this.grGPListControl.Name = "grGPListControl";
            this.grGPListControl.Size = new System.Drawing.Size(268, 98);
            this.grGPListControl.TabIndex = 45;
            this.grGPListControl.TabStop = false;
            this.grGPListControl.Text = "G-List/P-List";
            // 
            // btnMergeGtoP
            // 
            this.btnMergeGtoP.Location = new System.Drawing.Point(8, 70);
            this.btnMergeGtoP.Name = "btnMergeGtoP";
            this.btnMergeGtoP.Size = new System.Drawing.Size(250, 22);
            this.btnMergeGtoP.TabIndex = 48;
            this.btnMergeGtoP.Text = "MergeGlistToPlist";
            this.btnMergeGtoP.Click += new System.EventHandler(this.btnMergeGtoP_Click);
            // 
            // btnFileToPlist
            // 
            this.btnFileToPlist.Location = new System.Drawing.Point(170, 48);
            this.btnFileToPlist.Name = "btnFileToPlist";
            this.btnFileToPlist.Size = new System.Drawing.Size(88, 20);
            this.btnFileToPlist.TabIndex = 47;
            this.btnFileToPlist.Text = "UpDatePlist";
            this.btnFileToPlist.Click += new System.EventHandler(this.button7_Click_2);
            // 
            // btnIniGlist
            // 
            this.btnIniGlist.Location = new System.Drawing.Point(8, 50);
            this.btnIniGlist.Name = "btnIniGlist";
            this.btnIniGlist.Size = new System.Drawing.Size(68, 20);
            this.btnIniGlist.TabIndex = 46;
            this.btnIniGlist.Text = "IniGList";
            this.btnIniGlist.Click += new System.EventHandler(this.btnIniGlist_Click);
            // 
            // txtOutPutPDMFilePath
            // 
            this.txtOutPutPDMFilePath.Location = new System.Drawing.Point(8, 22);
            this.txtOutPutPDMFilePath.Name = "txtOutPutPDMFilePath";
            this.txtOutPutPDMFilePath.Size = new System.Drawing.Size(156, 21);
            this.txtOutPutPDMFilePath.TabIndex = 45;
            // 
            //bntPlistToFile
            // 
            this.bntPlistToFile.Location = new System.Drawing.Point(168, 22);
            this.bntPlistToFile.Name = "bntPlistToFile";
            this.bntPlistToFile.Size = new System.Drawing.Size(90, 20);
            this.bntPlistToFile.TabIndex = 44;
            this.bntPlistToFile.Text = "SaveToFile";
            this.bntPlistToFile.Click += new System.EventHandler(this.bntPlistToFile_Click);
            // 
            // grCHStoLBA
            // 
            this.grCHStoLBA.Controls.Add(this.checkSkew);
            this.grCHStoLBA.Controls.Add(this.labelSkew1);
            this.grCHStoLBA.Controls.Add(this.label30);
            this.grCHStoLBA.Controls.Add(this.label29);
            this.grCHStoLBA.Controls.Add(this.label28);
            this.grCHStoLBA.Controls.Add(this.txtSkewHead);
            this.grCHStoLBA.Controls.Add(this.txtSkewCyl);
            this.grCHStoLBA.Controls.Add(this.txtSkew1);
            this.grCHStoLBA.Controls.Add(this.txtSkew2);
            this.grCHStoLBA.Controls.Add(this.btnSkewTranslate);
            this.grCHStoLBA.Controls.Add(this.labelSkew2);
            this.grCHStoLBA.Location = new System.Drawing.Point(6, 2);
            this.grCHStoLBA.Name = "grCHStoLBA";
            this.grCHStoLBA.Size = new System.Drawing.Size(272, 98);
            this.grCHStoLBA.TabIndex = 43;
            this.grCHStoLBA.TabStop = false;
            this.grCHStoLBA.Text = "groupBox2";
            // 
            // checkSkew
            //
            this.checkSkew.Location = new System.Drawing.Point(210, 20);
            this.checkSkew.Name = "checkSkew";
            this.checkSkew.Size = new System.Drawing.Size(56, 24);
            this.checkSkew.TabIndex = 47;
            this.checkSkew.Text = "Skew";
            this.checkSkew.CheckedChanged += new System.EventHandler(this.checkSkew_CheckedChanged);
            // 
            // labelSkew1
            // 
            this.labelSkew1.Location = new System.Drawing.Point(208, 46);
            this.labelSkew1.Name = "labelSkew1";
            this.labelSkew1.Size = new System.Drawing.Size(58, 18);
            this.labelSkew1.TabIndex = 46;
            // 
            // label30
            //
            this.label30.Location = new System.Drawing.Point(144, 26);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(60, 16);
            this.label30.TabIndex = 45;
            this.label30.Text = "Sector";
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(112, 26);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(26, 16);
            this.label29.TabIndex = 44;
            this.label29.Text = "Hd";
            // 
            // label28
            //
            this.label28.Location = new System.Drawing.Point(8, 26);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(100, 16);
            this.label28.TabIndex = 43;
            this.label28.Text = "Cylinder";
            // 
            // txtSkewHead
            // 
            this.txtSkewHead.Location = new System.Drawing.Point(112, 44);
            this.txtSkewHead.Name = "txtSkewHead";
            this.txtSkewHead.Size = new System.Drawing.Size(26, 21);
            this.txtSkewHead.TabIndex = 41;
            this.txtSkewHead.Text = "0";
            // 
            // txtSkewCyl
            // 
            this.txtSkewCyl.Location = new System.Drawing.Point(8, 44);
            this.txtSkewCyl.Name = "txtSkewCyl";
            this.txtSkewCyl.Size = new System.Drawing.Size(100, 21);
            this.txtSkewCyl.TabIndex = 42;
            this.txtSkewCyl.Text = "0";
            // 
            // txtSkew1
            // 
            this.txtSkew1.Location = new System.Drawing.Point(142, 44);
            this.txtSkew1.Name = "txtSkew1";
            this.txtSkew1.Size = new System.Drawing.Size(62, 21);
            this.txtSkew1.TabIndex = 36;
            this.txtSkew1.Text = "100";
            // 
            // txtSkew2
            // 
            this.txtSkew2.Location = new System.Drawing.Point(142, 68);
            this.txtSkew2.Name = "txtSkew2";
            this.txtSkew2.Size = new System.Drawing.Size(62, 21);
            this.txtSkew2.TabIndex = 40;
            // 
            // btnSkewTranslate
            // 
            this.btnSkewTranslate.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSkewTranslate.Location = new System.Drawing.Point(8, 70);
            this.btnSkewTranslate.Name = "btnSkewTranslate";
            this.btnSkewTranslate.Size = new System.Drawing.Size(130, 20);
            this.btnSkewTranslate.TabIndex = 38;
            this.btnSkewTranslate.Text = "Translate";
            this.btnSkewTranslate.Click += new System.EventHandler(this.btnSkewTranslate_Click);
            // 
            // labelSkew2
            //
            this.labelSkew2.Location = new System.Drawing.Point(208, 72);
            this.labelSkew2.Name = "labelSkew2";
            this.labelSkew2.Size = new System.Drawing.Size(58, 18);
            this.labelSkew2.TabIndex = 37;
            this.labelSkew2.Text = "PSN";

            #endregion 

            #region For TABENG 2 
            this.tabENG2.Controls.Add(this.grRdWrOperation);
            this.tabENG2.Location = new System.Drawing.Point(4, 4);
            this.tabENG2.Name = "tabENG2";
            this.tabENG2.Padding = new System.Windows.Forms.Padding(3);
            this.tabENG2.Size = new System.Drawing.Size(834, 106);
            this.tabENG2.TabIndex = 14;
            this.tabENG2.Text = "ENG2";
            this.tabENG2.UseVisualStyleBackColor = true;
            // 
            // grRdWrOperation
            // 
            this.grRdWrOperation.Controls.Add(this.chkDataCompare);
            this.grRdWrOperation.Controls.Add(this.prgRWTestProgress);
            this.grRdWrOperation.Controls.Add(this.btnWriteReadCompareDMA);
            this.grRdWrOperation.Controls.Add(this.btnWriteReadTest);
            this.grRdWrOperation.Controls.Add(this.grRWSetWrBuff);
            this.grRdWrOperation.Controls.Add(this.btnRWTestAbort);
            this.grRdWrOperation.Controls.Add(this.txtErrLimit);
            this.grRdWrOperation.Controls.Add(this.LblRWErrLimit);
            this.grRdWrOperation.Controls.Add(this.radioRWHEX);
            this.grRdWrOperation.Controls.Add(this.radioRWDEC);
            this.grRdWrOperation.Controls.Add(this.chkRWRandomAccess);
            this.grRdWrOperation.Controls.Add(this.chkRWSetMaxLBAtoEndLBA);
            this.grRdWrOperation.Controls.Add(this.LblRWEndLBA);
            this.grRdWrOperation.Controls.Add(this.txtRWEndLBA);
            this.grRdWrOperation.Controls.Add(this.LblLoopCnt);
            this.grRdWrOperation.Controls.Add(this.txtRWLoop);
            this.grRdWrOperation.Controls.Add(this.btnNoXferWrite);
            this.grRdWrOperation.Controls.Add(this.btnReadDMA);
            this.grRdWrOperation.Controls.Add(this.btnReadSectors);
            this.grRdWrOperation.Controls.Add(this.btnWriteSectors);
            this.grRdWrOperation.Controls.Add(this.btnNoXferRead);
            this.grRdWrOperation.Controls.Add(this.btnWriteDMA);
            this.grRdWrOperation.Controls.Add(this.LblRWBlockSize);
            this.grRdWrOperation.Controls.Add(this.LblRWStartLBA);
            this.grRdWrOperation.Controls.Add(this.txtRWBlock);
            this.grRdWrOperation.Controls.Add(this.txtRWStartLBA);
            this.grRdWrOperation.Location = new System.Drawing.Point(6, 0);
            this.grRdWrOperation.Name = "grRdWrOperation";
            this.grRdWrOperation.Size = new System.Drawing.Size(818, 103);
            this.grRdWrOperation.TabIndex = 7100;
            this.grRdWrOperation.TabStop = false;
            this.grRdWrOperation.Text = "Read/Write Option";
            // 
            // chkDataCompare
            // 
            this.chkDataCompare.AutoSize = true;
            this.chkDataCompare.Checked = true;
            this.chkDataCompare.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDataCompare.Location = new System.Drawing.Point(159, 79);
            this.chkDataCompare.Name = "chkDataCompare";
            this.chkDataCompare.Size = new System.Drawing.Size(107, 19);
            this.chkDataCompare.TabIndex = 7119;
            this.chkDataCompare.Text = "Data Compare";
            this.chkDataCompare.UseVisualStyleBackColor = true;
            // 
            // prgRWTestProgress
            //
            this.prgRWTestProgress.Location = new System.Drawing.Point(633, 75);
            this.prgRWTestProgress.Name = "prgRWTestProgress";
            this.prgRWTestProgress.Size = new System.Drawing.Size(179, 19);
            this.prgRWTestProgress.TabIndex = 7118;
            // 
            // btnWriteReadCompareDMA
            // 
            this.btnWriteReadCompareDMA.Location = new System.Drawing.Point(629, 43);
            this.btnWriteReadCompareDMA.Name = "btnWriteReadCompareDMA";
            this.btnWriteReadCompareDMA.Size = new System.Drawing.Size(113, 24);
            this.btnWriteReadCompareDMA.TabIndex = 7108;
            this.btnWriteReadCompareDMA.Text = "WR/ RD DMA";
            this.btnWriteReadCompareDMA.UseVisualStyleBackColor = true;
            this.btnWriteReadCompareDMA.Click += new System.EventHandler(this.btnWriteReadCompareDMA_Click);
            // 
            // btnWriteReadTest
            //
            this.btnWriteReadTest.Location = new System.Drawing.Point(629, 15);
            this.btnWriteReadTest.Name = "btnWriteReadTest";
            this.btnWriteReadTest.Size = new System.Drawing.Size(113, 24);
            this.btnWriteReadTest.TabIndex = 7107;
            this.btnWriteReadTest.Text = "WR/ RD Test";
            this.btnWriteReadTest.UseVisualStyleBackColor = true;
            this.btnWriteReadTest.Click += new System.EventHandler(this.btnWriteReadCompare_Click);
            // 
            // grRWSetWrBuff
            // 
            this.grRWSetWrBuff.Controls.Add(this.chkRWDataFill);
            this.grRWSetWrBuff.Controls.Add(this.radioRWDataHEX);
            this.grRWSetWrBuff.Controls.Add(this.radioRWDataASCII);
            this.grRWSetWrBuff.Controls.Add(this.txtRWDataPattun);
            this.grRWSetWrBuff.Controls.Add(this.radioRWDataRandom);
            this.grRWSetWrBuff.Location = new System.Drawing.Point(271, 11);
            this.grRWSetWrBuff.Name = "grRWSetWrBuff";
            this.grRWSetWrBuff.Size = new System.Drawing.Size(152, 86);
            this.grRWSetWrBuff.TabIndex = 72;
            this.grRWSetWrBuff.TabStop = false;
            this.grRWSetWrBuff.Text = "Data Pattern";
            // 
            // chkRWDataFill
            // 
            this.chkRWDataFill.AutoSize = true;
            this.chkRWDataFill.Checked = true;
            this.chkRWDataFill.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRWDataFill.Location = new System.Drawing.Point(99, 40);
            this.chkRWDataFill.Name = "chkRWDataFill";
            this.chkRWDataFill.Size = new System.Drawing.Size(42, 19);
            this.chkRWDataFill.TabIndex = 71221;
            this.chkRWDataFill.Text = "Fill";
            this.chkRWDataFill.UseVisualStyleBackColor = true;
            // 
            // radioRWDataHEX
            // 
            this.radioRWDataHEX.AutoSize = true;
            this.radioRWDataHEX.Checked = true;
            this.radioRWDataHEX.Location = new System.Drawing.Point(6, 15);
            this.radioRWDataHEX.Name = "radioRWDataHEX";
            this.radioRWDataHEX.Size = new System.Drawing.Size(49, 19);
            this.radioRWDataHEX.TabIndex = 7119;
            this.radioRWDataHEX.TabStop = true;
            this.radioRWDataHEX.Text = "HEX";
            this.radioRWDataHEX.UseVisualStyleBackColor = true;
            // 
            // radioRWDataASCII
            // 
            this.radioRWDataASCII.AutoSize = true;
            this.radioRWDataASCII.Location = new System.Drawing.Point(6, 39);
            this.radioRWDataASCII.Name = "radioRWDataASCII";
            this.radioRWDataASCII.Size = new System.Drawing.Size(55, 19);
            this.radioRWDataASCII.TabIndex = 7120;
            this.radioRWDataASCII.Text = "ASCII";
            this.radioRWDataASCII.UseVisualStyleBackColor = true;
            // 
            // txtRWDataPattun
            // 
            this.txtRWDataPattun.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtRWDataPattun.Location = new System.Drawing.Point(61, 15);
            this.txtRWDataPattun.Name = "txtRWDataPattun";
            this.txtRWDataPattun.Size = new System.Drawing.Size(80, 19);
            this.txtRWDataPattun.TabIndex = 7118;
            this.txtRWDataPattun.Text = "0000";
            this.txtRWDataPattun.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // radioRWDataRandom
            // 
            this.radioRWDataRandom.AutoSize = true;
            this.radioRWDataRandom.Location = new System.Drawing.Point(6, 61);
            this.radioRWDataRandom.Name = "radioRWDataRandom";
            this.radioRWDataRandom.Size = new System.Drawing.Size(73, 19);
            this.radioRWDataRandom.TabIndex = 7122;
            this.radioRWDataRandom.Text = "Random";
            this.radioRWDataRandom.UseVisualStyleBackColor = true;
            // 
            // btnRWTestAbort
            // 
            this.btnRWTestAbort.Location = new System.Drawing.Point(748, 16);
            this.btnRWTestAbort.Name = "btnRWTestAbort";
            this.btnRWTestAbort.Size = new System.Drawing.Size(64, 51);
            this.btnRWTestAbort.TabIndex = 7117;
            this.btnRWTestAbort.Text = "Abort";
            this.btnRWTestAbort.UseVisualStyleBackColor = true;
            this.btnRWTestAbort.Click += new System.EventHandler(this.btnTestAbort_Click);
            // 
            // txtErrLimit
            // 
            this.txtErrLimit.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtErrLimit.Location = new System.Drawing.Point(222, 54);
            this.txtErrLimit.Name = "txtErrLimit";
            this.txtErrLimit.Size = new System.Drawing.Size(43, 19);
            this.txtErrLimit.TabIndex = 7112;
            this.txtErrLimit.Text = "1";
            this.txtErrLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // LblRWErrLimit
            // 
            this.LblRWErrLimit.AutoSize = true;
            this.LblRWErrLimit.Location = new System.Drawing.Point(159, 55);
            this.LblRWErrLimit.Name = "LblRWErrLimit";
            this.LblRWErrLimit.Size = new System.Drawing.Size(60, 15);
            this.LblRWErrLimit.TabIndex = 70;
            this.LblRWErrLimit.Text = "Error limit";
            // 
            // radioRWHEX
            // 
            this.radioRWHEX.AutoSize = true;
            this.radioRWHEX.Checked = true;
            this.radioRWHEX.Location = new System.Drawing.Point(14, 61);
            this.radioRWHEX.Name = "radioRWHEX";
            this.radioRWHEX.Size = new System.Drawing.Size(49, 19);
            this.radioRWHEX.TabIndex = 7113;
            this.radioRWHEX.TabStop = true;
            this.radioRWHEX.Text = "HEX";
            this.radioRWHEX.UseVisualStyleBackColor = true;
            // 
            // radioRWDEC
            // 
            this.radioRWDEC.AutoSize = true;
            this.radioRWDEC.Location = new System.Drawing.Point(14, 78);
            this.radioRWDEC.Name = "radioRWDEC";
            this.radioRWDEC.Size = new System.Drawing.Size(51, 19);
            this.radioRWDEC.TabIndex = 7114;
            this.radioRWDEC.Text = "DEC";
            this.radioRWDEC.UseVisualStyleBackColor = true;
            // 
            // chkRWRandomAccess
            // 
            this.chkRWRandomAccess.AutoSize = true;
            this.chkRWRandomAccess.Location = new System.Drawing.Point(78, 81);
            this.chkRWRandomAccess.Name = "chkRWRandomAccess";
            this.chkRWRandomAccess.Size = new System.Drawing.Size(74, 19);
            this.chkRWRandomAccess.TabIndex = 7116;
            this.chkRWRandomAccess.Text = "Random";
            this.chkRWRandomAccess.UseVisualStyleBackColor = true;
            // 
            // chkRWSetMaxLBAtoEndLBA
            // 
            this.chkRWSetMaxLBAtoEndLBA.AutoSize = true;
            this.chkRWSetMaxLBAtoEndLBA.Location = new System.Drawing.Point(78, 61);
            this.chkRWSetMaxLBAtoEndLBA.Name = "chkRWSetMaxLBAtoEndLBA";
            this.chkRWSetMaxLBAtoEndLBA.Size = new System.Drawing.Size(72, 19);
            this.chkRWSetMaxLBAtoEndLBA.TabIndex = 7115;
            this.chkRWSetMaxLBAtoEndLBA.Text = "Max LBA";
            this.chkRWSetMaxLBAtoEndLBA.UseVisualStyleBackColor = true;
            this.chkRWSetMaxLBAtoEndLBA.CheckedChanged += new System.EventHandler(this.chkRWMaxLBA_CheckedChanged);
            // 
            // LblRWEndLBA
            // 
            this.LblRWEndLBA.AutoSize = true;
            this.LblRWEndLBA.Location = new System.Drawing.Point(6, 34);
            this.LblRWEndLBA.Name = "LblRWEndLBA";
            this.LblRWEndLBA.Size = new System.Drawing.Size(54, 15);
            this.LblRWEndLBA.TabIndex = 24;
            this.LblRWEndLBA.Text = "End LBA";
            // 
            // txtRWEndLBA
            // 
            this.txtRWEndLBA.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtRWEndLBA.Location = new System.Drawing.Point(64, 36);
            this.txtRWEndLBA.Name = "txtRWEndLBA";
            this.txtRWEndLBA.Size = new System.Drawing.Size(86, 19);
            this.txtRWEndLBA.TabIndex = 7109;
            this.txtRWEndLBA.Text = "1";
            this.txtRWEndLBA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // LblLoopCnt
            // 
            this.LblLoopCnt.AutoSize = true;
            this.LblLoopCnt.Location = new System.Drawing.Point(181, 37);
            this.LblLoopCnt.Name = "LblLoopCnt";
            this.LblLoopCnt.Size = new System.Drawing.Size(35, 15);
            this.LblLoopCnt.TabIndex = 22;
            this.LblLoopCnt.Text = "Loop";
            // 
            // txtRWLoop
            //
            this.txtRWLoop.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtRWLoop.Location = new System.Drawing.Point(222, 35);
            this.txtRWLoop.Name = "txtRWLoop";
            this.txtRWLoop.Size = new System.Drawing.Size(43, 19);
            this.txtRWLoop.TabIndex = 7111;
            this.txtRWLoop.Text = "1";
            this.txtRWLoop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnNoXferWrite
            // 
            this.btnNoXferWrite.Location = new System.Drawing.Point(527, 73);
            this.btnNoXferWrite.Name = "btnNoXferWrite";
            this.btnNoXferWrite.Size = new System.Drawing.Size(94, 24);
            this.btnNoXferWrite.TabIndex = 7106;
            this.btnNoXferWrite.Text = "No Xfer Write";
            this.btnNoXferWrite.UseVisualStyleBackColor = true;
            this.btnNoXferWrite.Click += new System.EventHandler(this.btnNoXferWrite_Click);
            // 
            // btnReadDMA
            // 
            this.btnReadDMA.Location = new System.Drawing.Point(429, 43);
            this.btnReadDMA.Name = "btnReadDMA";
            this.btnReadDMA.Size = new System.Drawing.Size(94, 24);
            this.btnReadDMA.TabIndex = 7102;
            this.btnReadDMA.Text = "Read DMA";
            this.btnReadDMA.UseVisualStyleBackColor = true;
            this.btnReadDMA.Click += new System.EventHandler(this.btnReadDMA_Click);
            // 
            // btnReadSectors
            //
            this.btnReadSectors.Location = new System.Drawing.Point(429, 14);
            this.btnReadSectors.Name = "btnReadSectors";
            this.btnReadSectors.Size = new System.Drawing.Size(94, 24);
            this.btnReadSectors.TabIndex = 7101;
            this.btnReadSectors.Text = "Read Sectors";
            this.btnReadSectors.UseVisualStyleBackColor = true;
            this.btnReadSectors.Click += new System.EventHandler(this.btnReadSectors_Click);
            // 
            // btnWriteSectors
            // 
            this.btnWriteSectors.Location = new System.Drawing.Point(527, 14);
            this.btnWriteSectors.Name = "btnWriteSectors";
            this.btnWriteSectors.Size = new System.Drawing.Size(94, 24);
            this.btnWriteSectors.TabIndex = 7104;
            this.btnWriteSectors.Text = "Write Sectors";
            this.btnWriteSectors.UseVisualStyleBackColor = true;
            this.btnWriteSectors.Click += new System.EventHandler(this.btnWriteSectors_Click);
            // 
            // btnNoXferRead
            // 
            this.btnNoXferRead.Location = new System.Drawing.Point(429, 73);
            this.btnNoXferRead.Name = "btnNoXferRead";
            this.btnNoXferRead.Size = new System.Drawing.Size(94, 24);
            this.btnNoXferRead.TabIndex = 7103;
            this.btnNoXferRead.Text = "No Xfer Read";
            this.btnNoXferRead.UseVisualStyleBackColor = true;
            this.btnNoXferRead.Click += new System.EventHandler(this.btnNoXferRead_Click);
            // 
            // btnWriteDMA
            // 
            this.btnWriteDMA.Location = new System.Drawing.Point(527, 43);
            this.btnWriteDMA.Name = "btnWriteDMA";
            this.btnWriteDMA.Size = new System.Drawing.Size(94, 24);
            this.btnWriteDMA.TabIndex = 7105;
            this.btnWriteDMA.Text = "Write DMA";
            this.btnWriteDMA.UseVisualStyleBackColor = true;
            this.btnWriteDMA.Click += new System.EventHandler(this.btnWriteDMA_Click);
            // 
            // LblRWBlockSize
            // 
            this.LblRWBlockSize.AutoSize = true;
            this.LblRWBlockSize.Location = new System.Drawing.Point(156, 17);
            this.LblRWBlockSize.Name = "LblRWBlockSize";
            this.LblRWBlockSize.Size = new System.Drawing.Size(63, 15);
            this.LblRWBlockSize.TabIndex = 15;
            this.LblRWBlockSize.Text = "Block Size";
            // 
            // LblRWStartLBA
            // 
            this.LblRWStartLBA.AutoSize = true;
            this.LblRWStartLBA.Location = new System.Drawing.Point(6, 17);
            this.LblRWStartLBA.Name = "LblRWStartLBA";
            this.LblRWStartLBA.Size = new System.Drawing.Size(57, 15);
            this.LblRWStartLBA.TabIndex = 14;
            this.LblRWStartLBA.Text = "Start LBA";
            // 
            // txtRWBlock
            // 
            this.txtRWBlock.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtRWBlock.Location = new System.Drawing.Point(222, 16);
            this.txtRWBlock.Name = "txtRWBlock";
            this.txtRWBlock.Size = new System.Drawing.Size(43, 19);
            this.txtRWBlock.TabIndex = 7110;
            this.txtRWBlock.Text = "80";
            this.txtRWBlock.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtRWStartLBA
            // 
            this.txtRWStartLBA.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtRWStartLBA.Location = new System.Drawing.Point(64, 16);
            this.txtRWStartLBA.Name = "txtRWStartLBA";
            this.txtRWStartLBA.Size = new System.Drawing.Size(86, 19);
            this.txtRWStartLBA.TabIndex = 7108;
            this.txtRWStartLBA.Text = "0";
            this.txtRWStartLBA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            #endregion

            #region For tabENG 
            this.tabENG.Controls.Add(this.grWriteUnc);
            this.tabENG.Controls.Add(this.grLBAtoCHS);
            this.tabENG.Controls.Add(this.grRdRsvArea);
            this.tabENG.Controls.Add(this.grRHEReg);
            this.tabENG.Location = new System.Drawing.Point(4, 4);
            this.tabENG.Name = "tabENG";
            this.tabENG.Size = new System.Drawing.Size(834, 106);
            this.tabENG.TabIndex = 8;
            this.tabENG.Text = "ENG";
            this.tabENG.UseVisualStyleBackColor = true;
            // 
            // grWriteUnc
            // 
            this.grWriteUnc.Controls.Add(this.radioDECWrUNC);
            this.grWriteUnc.Controls.Add(this.txtWriteUNCSet);
            this.grWriteUnc.Controls.Add(this.radioHEXWrUNC);
            this.grWriteUnc.Controls.Add(this.label46);
            this.grWriteUnc.Controls.Add(this.btnWriteUNC);
            this.grWriteUnc.Controls.Add(this.txtWriteUNCLBA);
            this.grWriteUnc.Controls.Add(this.label45);
            this.grWriteUnc.Location = new System.Drawing.Point(13, 6);
            this.grWriteUnc.Name = "grWriteUnc";
            this.grWriteUnc.Size = new System.Drawing.Size(169, 90);
            this.grWriteUnc.TabIndex = 6100;
            this.grWriteUnc.TabStop = false;
            this.grWriteUnc.Text = "Write UNC Ext";
            // 
            // radioDECWrUNC
            // 
            this.radioDECWrUNC.AutoSize = true;
            this.radioDECWrUNC.Location = new System.Drawing.Point(106, 42);
            this.radioDECWrUNC.Name = "radioDECWrUNC";
            this.radioDECWrUNC.Size = new System.Drawing.Size(51, 19);
            this.radioDECWrUNC.TabIndex = 6103;
            this.radioDECWrUNC.TabStop = true;
            this.radioDECWrUNC.Text = "DEC";
            this.radioDECWrUNC.UseVisualStyleBackColor = true;
            // 
            // txtWriteUNCSet
            // 
            this.txtWriteUNCSet.Location = new System.Drawing.Point(47, 66);
            this.txtWriteUNCSet.Name = "txtWriteUNCSet";
            this.txtWriteUNCSet.Size = new System.Drawing.Size(44, 21);
            this.txtWriteUNCSet.TabIndex = 6104;
            this.txtWriteUNCSet.Text = "55";
            this.txtWriteUNCSet.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // radioHEXWrUNC
            // 
            this.radioHEXWrUNC.AutoSize = true;
            this.radioHEXWrUNC.Checked = true;
            this.radioHEXWrUNC.Location = new System.Drawing.Point(42, 43);
            this.radioHEXWrUNC.Name = "radioHEXWrUNC";
            this.radioHEXWrUNC.Size = new System.Drawing.Size(49, 19);
            this.radioHEXWrUNC.TabIndex = 6102;
            this.radioHEXWrUNC.TabStop = true;
            this.radioHEXWrUNC.Text = "HEX";
            this.radioHEXWrUNC.UseVisualStyleBackColor = true;
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(6, 68);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(57, 18);
            this.label46.TabIndex = 6;
            this.label46.Text = "Param";
            // 
            // btnWriteUNC
            // 
            this.btnWriteUNC.Location = new System.Drawing.Point(112, 62);
            this.btnWriteUNC.Name = "btnWriteUNC";
            this.btnWriteUNC.Size = new System.Drawing.Size(45, 24);
            this.btnWriteUNC.TabIndex = 6105;
            this.btnWriteUNC.Text = "Reg";
            this.btnWriteUNC.Click += new System.EventHandler(this.btnWriteUNC_Click);
            // 
            // txtWriteUNCLBA
            // 
            this.txtWriteUNCLBA.Location = new System.Drawing.Point(42, 20);
            this.txtWriteUNCLBA.Name = "txtWriteUNCLBA";
            this.txtWriteUNCLBA.Size = new System.Drawing.Size(115, 21);
            this.txtWriteUNCLBA.TabIndex = 6101;
            this.txtWriteUNCLBA.Text = "0";
            this.txtWriteUNCLBA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(6, 24);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(42, 18);
            this.label45.TabIndex = 1;
            this.label45.Text = "LBA";
            // 
            // grLBAtoCHS
            // 
            this.grLBAtoCHS.Controls.Add(this.radioLBAHEX);
            this.grLBAtoCHS.Controls.Add(this.radioLBADEC);
            this.grLBAtoCHS.Controls.Add(this.label42);
            this.grLBAtoCHS.Controls.Add(this.label41);
            this.grLBAtoCHS.Controls.Add(this.label40);
            this.grLBAtoCHS.Controls.Add(this.txtLBAtpCHS_H);
            this.grLBAtoCHS.Controls.Add(this.txtLBAtpCHS_C);
            this.grLBAtoCHS.Controls.Add(this.txtLBAtpCHS_S);
            this.grLBAtoCHS.Controls.Add(this.txtLBAtoCHS);
            this.grLBAtoCHS.Controls.Add(this.btnLBAtoCHS);
            this.grLBAtoCHS.Location = new System.Drawing.Point(402, 4);
            this.grLBAtoCHS.Name = "grLBAtoCHS";
            this.grLBAtoCHS.Size = new System.Drawing.Size(191, 97);
            this.grLBAtoCHS.TabIndex = 6400;
            this.grLBAtoCHS.TabStop = false;
            this.grLBAtoCHS.Text = "LBA to CHS";
            // 
            // radioLBAHEX
            // 
            this.radioLBAHEX.AutoSize = true;
            this.radioLBAHEX.Checked = true;
            this.radioLBAHEX.Location = new System.Drawing.Point(121, 11);
            this.radioLBAHEX.Name = "radioLBAHEX";
            this.radioLBAHEX.Size = new System.Drawing.Size(49, 19);
            this.radioLBAHEX.TabIndex = 6401;
            this.radioLBAHEX.TabStop = true;
            this.radioLBAHEX.Text = "HEX";
            this.radioLBAHEX.UseVisualStyleBackColor = true;
            // 
            // radioLBADEC
            // 
            this.radioLBADEC.AutoSize = true;
            this.radioLBADEC.Location = new System.Drawing.Point(121, 28);
            this.radioLBADEC.Name = "radioLBADEC";
            this.radioLBADEC.Size = new System.Drawing.Size(51, 19);
            this.radioLBADEC.TabIndex = 6403;
            this.radioLBADEC.Text = "DEC";
            this.radioLBADEC.UseVisualStyleBackColor = true;
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(79, 76);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(16, 15);
            this.label42.TabIndex = 64;
            this.label42.Text = "H";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(127, 76);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(15, 15);
            this.label41.TabIndex = 63;
            this.label41.Text = "S";
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(8, 76);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(16, 15);
            this.label40.TabIndex = 62;
            this.label40.Text = "C";
            // 
            // txtLBAtpCHS_H
            // 
            this.txtLBAtpCHS_H.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLBAtpCHS_H.Location = new System.Drawing.Point(101, 72);
            this.txtLBAtpCHS_H.Name = "txtLBAtpCHS_H";
            this.txtLBAtpCHS_H.ReadOnly = true;
            this.txtLBAtpCHS_H.Size = new System.Drawing.Size(20, 21);
            this.txtLBAtpCHS_H.TabIndex = 27;
            this.txtLBAtpCHS_H.Text = "0";
            this.txtLBAtpCHS_H.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtLBAtpCHS_C
            // 
            this.txtLBAtpCHS_C.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLBAtpCHS_C.Location = new System.Drawing.Point(25, 72);
            this.txtLBAtpCHS_C.Name = "txtLBAtpCHS_C";
            this.txtLBAtpCHS_C.ReadOnly = true;
            this.txtLBAtpCHS_C.Size = new System.Drawing.Size(45, 21);
            this.txtLBAtpCHS_C.TabIndex = 26;
            this.txtLBAtpCHS_C.Text = "0";
            this.txtLBAtpCHS_C.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtLBAtpCHS_S
            // 
            this.txtLBAtpCHS_S.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLBAtpCHS_S.Location = new System.Drawing.Point(145, 72);
            this.txtLBAtpCHS_S.Name = "txtLBAtpCHS_S";
            this.txtLBAtpCHS_S.ReadOnly = true;
            this.txtLBAtpCHS_S.Size = new System.Drawing.Size(40, 21);
            this.txtLBAtpCHS_S.TabIndex = 28;
            this.txtLBAtpCHS_S.Text = "0";
            this.txtLBAtpCHS_S.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtLBAtoCHS
            // 
            this.txtLBAtoCHS.Location = new System.Drawing.Point(11, 49);
            this.txtLBAtoCHS.Name = "txtLBAtoCHS";
            this.txtLBAtoCHS.Size = new System.Drawing.Size(174, 21);
            this.txtLBAtoCHS.TabIndex = 6401;
            this.txtLBAtoCHS.Text = "0";
            this.txtLBAtoCHS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnLBAtoCHS
            // 
            this.btnLBAtoCHS.Location = new System.Drawing.Point(11, 20);
            this.btnLBAtoCHS.Name = "btnLBAtoCHS";
            this.btnLBAtoCHS.Size = new System.Drawing.Size(89, 22);
            this.btnLBAtoCHS.TabIndex = 6405;
            this.btnLBAtoCHS.Text = "LBA to CHS";
            this.btnLBAtoCHS.Click += new System.EventHandler(this.btnLBAtoCHS_Click);
            // 
            // grRdRsvArea
            // 
            this.grRdRsvArea.Controls.Add(this.btnRsvAreaSave);
            this.grRdRsvArea.Controls.Add(this.labelNumOfSec);
            this.grRdRsvArea.Controls.Add(this.txtNumOfSec);
            this.grRdRsvArea.Controls.Add(this.btnReadRsvArea);
            this.grRdRsvArea.Controls.Add(this.txtRsvAreaKEY);
            this.grRdRsvArea.Controls.Add(this.btnRsvAreaMap);
            this.grRdRsvArea.Controls.Add(this.labelRsvAreaKEY);
            this.grRdRsvArea.Controls.Add(this.chkSpecial01);
            this.grRdRsvArea.Location = new System.Drawing.Point(188, 6);
            this.grRdRsvArea.Name = "grRdRsvArea";
            this.grRdRsvArea.Size = new System.Drawing.Size(208, 90);
            this.grRdRsvArea.TabIndex = 6300;
            this.grRdRsvArea.TabStop = false;
            this.grRdRsvArea.Text = "Read Rsv Area";
            // 
            // btnRsvAreaSave
            // 
            this.btnRsvAreaSave.Location = new System.Drawing.Point(144, 43);
            this.btnRsvAreaSave.Name = "btnRsvAreaSave";
            this.btnRsvAreaSave.Size = new System.Drawing.Size(50, 22);
            this.btnRsvAreaSave.TabIndex = 6306;
            this.btnRsvAreaSave.Text = "Save";
            this.btnRsvAreaSave.Click += new System.EventHandler(this.btnRsvAreaSave_Click);
            // 
            // labelNumOfSec
            // 
            this.labelNumOfSec.Enabled = false;
            this.labelNumOfSec.Location = new System.Drawing.Point(82, 48);
            this.labelNumOfSec.Name = "labelNumOfSec";
            this.labelNumOfSec.Size = new System.Drawing.Size(46, 16);
            this.labelNumOfSec.TabIndex = 46;
            this.labelNumOfSec.Text = "Sector";
            // 
            // txtNumOfSec
            // 
            this.txtNumOfSec.Enabled = false;
            this.txtNumOfSec.Location = new System.Drawing.Point(78, 66);
            this.txtNumOfSec.Name = "txtNumOfSec";
            this.txtNumOfSec.Size = new System.Drawing.Size(50, 21);
            this.txtNumOfSec.TabIndex = 6302;
            // 
            // btnReadRsvArea
            // 
            this.btnReadRsvArea.Location = new System.Drawing.Point(144, 18);
            this.btnReadRsvArea.Name = "btnReadRsvArea";
            this.btnReadRsvArea.Size = new System.Drawing.Size(50, 22);
            this.btnReadRsvArea.TabIndex = 6305;
            this.btnReadRsvArea.Text = "Read";
            this.btnReadRsvArea.Click += new System.EventHandler(this.btnReadRsvArea_Click);
            // 
            // txtRsvAreaKEY
            // 
            this.txtRsvAreaKEY.Location = new System.Drawing.Point(4, 66);
            this.txtRsvAreaKEY.Name = "txtRsvAreaKEY";
            this.txtRsvAreaKEY.Size = new System.Drawing.Size(72, 21);
            this.txtRsvAreaKEY.TabIndex = 6301;
            // 
            // btnRsvAreaMap
            // 
            this.btnRsvAreaMap.Enabled = false;
            this.btnRsvAreaMap.Location = new System.Drawing.Point(6, 18);
            this.btnRsvAreaMap.Name = "btnRsvAreaMap";
            this.btnRsvAreaMap.Size = new System.Drawing.Size(122, 22);
            this.btnRsvAreaMap.TabIndex = 6304;
            this.btnRsvAreaMap.Text = "RsvAreaMaping";
            this.btnRsvAreaMap.Visible = false;
            this.btnRsvAreaMap.Click += new System.EventHandler(this.btnRsvAreaMap_Click);
            // 
            // labelRsvAreaKEY
            // 
            this.labelRsvAreaKEY.Location = new System.Drawing.Point(6, 48);
            this.labelRsvAreaKEY.Name = "labelRsvAreaKEY";
            this.labelRsvAreaKEY.Size = new System.Drawing.Size(70, 16);
            this.labelRsvAreaKEY.TabIndex = 42;
            this.labelRsvAreaKEY.Text = "Signature";
            // 
            // chkSpecial01
            // 
            this.chkSpecial01.Location = new System.Drawing.Point(132, 66);
            this.chkSpecial01.Name = "chkSpecial01";
            this.chkSpecial01.Size = new System.Drawing.Size(68, 20);
            this.chkSpecial01.TabIndex = 44;
            this.chkSpecial01.Text = "Special";
            this.chkSpecial01.CheckedChanged += new System.EventHandler(this.chkSpecial01_CheckedChanged);
            // 
            // grRHEReg
            // 
            this.grRHEReg.Controls.Add(this.radioDECRHE);
            this.grRHEReg.Controls.Add(this.radioHEXRHE);
            this.grRHEReg.Controls.Add(this.btnRHEReg);
            this.grRHEReg.Controls.Add(this.txtRHEReg);
            this.grRHEReg.Controls.Add(this.label25);
            this.grRHEReg.Location = new System.Drawing.Point(599, 7);
            this.grRHEReg.Name = "grRHEReg";
            this.grRHEReg.Size = new System.Drawing.Size(165, 90);
            this.grRHEReg.TabIndex = 6200;
            this.grRHEReg.TabStop = false;
            this.grRHEReg.Text = "RHE Registration";
            // 
            // radioDECRHE
            // 
            this.radioDECRHE.AutoSize = true;
            this.radioDECRHE.Location = new System.Drawing.Point(27, 64);
            this.radioDECRHE.Name = "radioDECRHE";
            this.radioDECRHE.Size = new System.Drawing.Size(51, 19);
            this.radioDECRHE.TabIndex = 6203;
            this.radioDECRHE.TabStop = true;
            this.radioDECRHE.Text = "DEC";
            this.radioDECRHE.UseVisualStyleBackColor = true;
            // 
            // radioHEXRHE
            // 
            this.radioHEXRHE.AutoSize = true;
            this.radioHEXRHE.Checked = true;
            this.radioHEXRHE.Location = new System.Drawing.Point(27, 46);
            this.radioHEXRHE.Name = "radioHEXRHE";
            this.radioHEXRHE.Size = new System.Drawing.Size(49, 19);
            this.radioHEXRHE.TabIndex = 6202;
            this.radioHEXRHE.TabStop = true;
            this.radioHEXRHE.Text = "HEX";
            this.radioHEXRHE.UseVisualStyleBackColor = true;
            // 
            // btnRHEReg
            // 
            this.btnRHEReg.Location = new System.Drawing.Point(111, 46);
            this.btnRHEReg.Name = "btnRHEReg";
            this.btnRHEReg.Size = new System.Drawing.Size(48, 42);
            this.btnRHEReg.TabIndex = 6204;
            this.btnRHEReg.Text = "Reg";
            this.btnRHEReg.Click += new System.EventHandler(this.btnRHEReg_Click);
            // 
            // txtRHEReg
            // 
            this.txtRHEReg.Location = new System.Drawing.Point(54, 19);
            this.txtRHEReg.Name = "txtRHEReg";
            this.txtRHEReg.Size = new System.Drawing.Size(105, 21);
            this.txtRHEReg.TabIndex = 6201;
            this.txtRHEReg.Text = "0";
            this.txtRHEReg.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(6, 22);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(42, 18);
            this.label25.TabIndex = 1;
            this.label25.Text = "LBA";
            #endregion

            #region For btnSenceUEC
            // 
            // btnSenceUEC
            // 
            this.btnSenceUEC.Controls.Add(this.btnStopUnit);
            this.btnSenceUEC.Controls.Add(this.grRequestSense);
            this.btnSenceUEC.Controls.Add(this.btnTestUnitReady);
            this.btnSenceUEC.Controls.Add(this.grModeSense);
            this.btnSenceUEC.Controls.Add(this.btnSenseStatUnit);
            this.btnSenceUEC.Location = new System.Drawing.Point(4, 4);
            this.btnSenceUEC.Name = "btnSenceUEC";
            this.btnSenceUEC.Size = new System.Drawing.Size(834, 106);
            this.btnSenceUEC.TabIndex = 6;
            this.btnSenceUEC.Text = "ModePage";
            this.btnSenceUEC.UseVisualStyleBackColor = true;
            // 
            // btnStopUnit
            // 
            this.btnStopUnit.Location = new System.Drawing.Point(720, 72);
            this.btnStopUnit.Name = "btnStopUnit";
            this.btnStopUnit.Size = new System.Drawing.Size(104, 22);
            this.btnStopUnit.TabIndex = 2;
            this.btnStopUnit.Text = "Stop Unit";
            this.btnStopUnit.UseVisualStyleBackColor = true;
            this.btnStopUnit.Click += new System.EventHandler(this.btnStopUnit_Click_1);
            // 
            // grRequestSense
            //
            this.grRequestSense.Controls.Add(this.btnSCSIRDSCT);
            this.grRequestSense.Controls.Add(this.btnSCSIFormatCorrupt);
            this.grRequestSense.Location = new System.Drawing.Point(314, 0);
            this.grRequestSense.Name = "grRequestSense";
            this.grRequestSense.Size = new System.Drawing.Size(226, 103);
            this.grRequestSense.TabIndex = 1;
            this.grRequestSense.TabStop = false;
            this.grRequestSense.Text = "Sense Code";
            // 
            // btnSCSIRDSCT
            //
            this.btnSCSIRDSCT.Location = new System.Drawing.Point(116, 53);
            this.btnSCSIRDSCT.Name = "btnSCSIRDSCT";
            this.btnSCSIRDSCT.Size = new System.Drawing.Size(104, 22);
            this.btnSCSIRDSCT.TabIndex = 3;
            this.btnSCSIRDSCT.Text = "Read Sector";
            this.btnSCSIRDSCT.UseVisualStyleBackColor = true;
            this.btnSCSIRDSCT.Click += new System.EventHandler(this.btnSCSIRDSCT_Click);
            // 
            // btnSCSIFormatCorrupt
            //
            this.btnSCSIFormatCorrupt.Location = new System.Drawing.Point(6, 53);
            this.btnSCSIFormatCorrupt.Name = "btnSCSIFormatCorrupt";
            this.btnSCSIFormatCorrupt.Size = new System.Drawing.Size(104, 22);
            this.btnSCSIFormatCorrupt.TabIndex = 2;
            this.btnSCSIFormatCorrupt.Text = "Fmt Corrupt";
            this.btnSCSIFormatCorrupt.UseVisualStyleBackColor = true;
            this.btnSCSIFormatCorrupt.Click += new System.EventHandler(this.btnSCSIFormatCorrupt_Click);
            // 
            // btnTestUnitReady
            //
            this.btnTestUnitReady.Location = new System.Drawing.Point(720, 44);
            this.btnTestUnitReady.Name = "btnTestUnitReady";
            this.btnTestUnitReady.Size = new System.Drawing.Size(104, 22);
            this.btnTestUnitReady.TabIndex = 1;
            this.btnTestUnitReady.Text = "TestUnitReady";
            this.btnTestUnitReady.UseVisualStyleBackColor = true;
            this.btnTestUnitReady.Click += new System.EventHandler(this.btnTestUnitReady_Click_1);
            // 
            // grModeSense
            // 
            this.grModeSense.Controls.Add(this.chkDumpNewWindow2);
            this.grModeSense.Controls.Add(this.btnModeDump);
            this.grModeSense.Controls.Add(this.cmbMdCtrl);
            this.grModeSense.Controls.Add(this.label22);
            this.grModeSense.Controls.Add(this.txtPage);
            this.grModeSense.Controls.Add(this.label17);
            this.grModeSense.Location = new System.Drawing.Point(6, 0);
            this.grModeSense.Name = "grModeSense";
            this.grModeSense.Size = new System.Drawing.Size(296, 103);
            this.grModeSense.TabIndex = 0;
            this.grModeSense.TabStop = false;
            this.grModeSense.Text = "Mode Sense";
            // 
            // chkDumpNewWindow2
            // 
            this.chkDumpNewWindow2.Location = new System.Drawing.Point(12, 68);
            this.chkDumpNewWindow2.Name = "chkDumpNewWindow2";
            this.chkDumpNewWindow2.Size = new System.Drawing.Size(104, 26);
            this.chkDumpNewWindow2.TabIndex = 5;
            this.chkDumpNewWindow2.Text = "new Window";
            // 
            // btnModeDump
            // 
            this.btnModeDump.Location = new System.Drawing.Point(130, 64);
            this.btnModeDump.Name = "btnModeDump";
            this.btnModeDump.Size = new System.Drawing.Size(154, 28);
            this.btnModeDump.TabIndex = 4;
            this.btnModeDump.Text = "Dump";
            this.btnModeDump.Click += new System.EventHandler(this.btnModeDump_Click);
            // 
            // cmbMdCtrl
            // 
            this.cmbMdCtrl.Location = new System.Drawing.Point(170, 28);
            this.cmbMdCtrl.Name = "cmbMdCtrl";
            this.cmbMdCtrl.Size = new System.Drawing.Size(116, 23);
            this.cmbMdCtrl.TabIndex = 3;
            this.cmbMdCtrl.Text = "cmbMdCtrl";
            // 
            // label22
            //
            this.label22.Location = new System.Drawing.Point(112, 30);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(52, 18);
            this.label22.TabIndex = 2;
            this.label22.Text = "Control:";
            // 
            // txtPage
            // 
            this.txtPage.Location = new System.Drawing.Point(56, 28);
            this.txtPage.Name = "txtPage";
            this.txtPage.Size = new System.Drawing.Size(40, 21);
            this.txtPage.TabIndex = 1;
            this.txtPage.Text = "txtPage";
            this.txtPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPage_KeyPress);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(8, 26);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(42, 32);
            this.label17.TabIndex = 0;
            this.label17.Text = "Page (Hex)";
            // 
            // btnSenseStatUnit
            // 
            this.btnSenseStatUnit.Location = new System.Drawing.Point(720, 16);
            this.btnSenseStatUnit.Name = "btnSenseStatUnit";
            this.btnSenseStatUnit.Size = new System.Drawing.Size(104, 22);
            this.btnSenseStatUnit.TabIndex = 0;
            this.btnSenseStatUnit.Text = "Stat Unit";
            this.btnSenseStatUnit.UseVisualStyleBackColor = true;
            this.btnSenseStatUnit.Click += new System.EventHandler(this.btnSenseStartUnit_Click);
            #endregion

            #region For tab RWStream 

            this.tabRWStream.Controls.Add(this.grRWStreamDump);
            this.tabRWStream.Location = new System.Drawing.Point(4, 4);
            this.tabRWStream.Name = "tabRWStream";
            this.tabRWStream.Size = new System.Drawing.Size(834, 106);
            this.tabRWStream.TabIndex = 5;
            this.tabRWStream.Text = "R/W Stream";
            this.tabRWStream.UseVisualStyleBackColor = true;
            // 
            // grRWStreamDump
            // 
            this.grRWStreamDump.Controls.Add(this.label24);
            this.grRWStreamDump.Controls.Add(this.label23);
            this.grRWStreamDump.Controls.Add(this.label19);
            this.grRWStreamDump.Controls.Add(this.labSCT_STM);
            this.grRWStreamDump.Controls.Add(this.label21);
            this.grRWStreamDump.Controls.Add(this.txtCurFT);
            this.grRWStreamDump.Controls.Add(this.label20);
            this.grRWStreamDump.Controls.Add(this.txtPreFT);
            this.grRWStreamDump.Controls.Add(this.txtSCnt_STM);
            this.grRWStreamDump.Controls.Add(this.btnWTStream);
            this.grRWStreamDump.Controls.Add(this.labLBA_STM);
            this.grRWStreamDump.Controls.Add(this.label18);
            this.grRWStreamDump.Controls.Add(this.txtLBA_STM);
            this.grRWStreamDump.Controls.Add(this.btnRDStream);
            this.grRWStreamDump.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.grRWStreamDump.Location = new System.Drawing.Point(8, 8);
            this.grRWStreamDump.Name = "grRWStreamDump";
            this.grRWStreamDump.Size = new System.Drawing.Size(382, 92);
            this.grRWStreamDump.TabIndex = 14;
            this.grRWStreamDump.TabStop = false;
            this.grRWStreamDump.Text = "R/W Stream && Dump Sector";
            // 
            // label24
            // 
            this.label24.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label24.Location = new System.Drawing.Point(256, 68);
            #endregion
        }
    }
}
