/*
 * Loads a test script into per-port test conditions, keeps the status bar, port grids and progress
 * window in step with them, and handles the login, options and toolbar commands. SecriptFileLoad
 * fills ListTestCondition with one array per port: element 0 is the script header and the
 * following elements are steps up to and including "END". It also sets bMode and ScriptFilePath.
 * StatusBarTestModeDisp and both SetTestCondGrid overloads read that shared list, so they must run
 * after it is filled. Grid rows are one-based ports and each step uses a name column followed by a
 * status column, a layout that SetTestStepGrid relies on when it writes results.
 */
namespace NorteVex.GUI
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Test Script File Load
        /// </summary>
        private bool SecriptFileLoad(bool blRevWarning)
        {
            // The result stays true unless the file is missing or SetTestCondition reports a
            // syntax error. A serialization or cast exception during the .SCT load is caught below
            // and leaves every field unchanged, but still returns true.
            bool bRes = true;
            string filter = ScriptFilePath;
            string strMessage = "";
            int iRtn = 0;
            if (System.IO.File.Exists(filter))
            {
                // The check is on the upper-cased whole path, and the match must be past index 0.
                // "C:\x\a.sct" takes the .SCT branch, and so does "a.SCT.bak". Any path without
                // ".SCT" is parsed as text by SetTestCondition instead.
                if (filter.ToUpper().IndexOf(".SCT") > 0)
                {
                    // [SCTスクリプトファイルの場合は、内容をTestCondition[0]に読み込む]
                    NorteVex.Common.FileWriteRead io = new NorteVex.Common.FileWriteRead();
                    if (System.IO.File.Exists(filter))
                    {
                        try
                        {
                            // FileLoad returns an object that is cast to the condition array; a
                            // wrong type throws InvalidCastException, which is caught below.
                            // Element 0 is treated as the script header: its ItemName and Rev are
                            // compared with the revision tables, and later elements are steps.
                            NorteVex.Common.TestConditionStruct[] TestCondition = (NorteVex.Common.TestConditionStruct[])io.FileLoad(filter);

                            #region [check newer script version]
                            // The revision warnings run only when the caller passes true;
                            // timer2_Tick passes true when it reloads the last script at startup.
                            if (blRevWarning)
                            {
                                bool blnSCTFlg = false;
                                // [SCT file check]
                                NorteVex.Common.TestRevisionManagement mngSctFile = new NorteVex.Common.TestRevisionManagement();
                                // Every table entry is scanned, with a case-insensitive name match
                                // against the header. Each matching entry whose bRev is above the
                                // file's Rev raises its own warning. For example, a table revision
                                // of 3 against a file revision of 2 warns, while 2 against 2 shows
                                // nothing.
                                for (int cnt = 0; cnt < mngSctFile.TestScriptTableList.Count; cnt++)
                                {
                                    NorteVex.Common.TestRevisionManagementStruct CheckItem = (NorteVex.Common.TestRevisionManagementStruct)mngSctFile.TestScriptTableList[cnt];
                                    if (CheckItem.stScriptName.ToUpper() == TestCondition[0].ItemName.ToUpper())
                                    {
                                        blnSCTFlg = true;
                                        if (CheckItem.bRev > TestCondition[0].Rev)
                                        {
                                            System.Windows.Forms.MessageBox.Show("Selected script file is not the latest version. Please update the script file.", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                                        }
                                    }
                                }

                                // [HTE file check]unless sct file
                                if (blnSCTFlg == false)
                                {
                                    // The per-step check below runs only when no script-table
                                    // entry matched the header name. A matched .SCT header skips
                                    // it, even if no warning was shown.
                                    NorteVex.Common.StringSeikika cstStr = new NorteVex.Common.StringSeikika();
                                    string StepManageScript = "";
                                    string TestManageScript = "";
                                    int      StepManagementRev  = 0;
                                    int      TestConditionRev   = 0;

                                    // テストステップ番号
                                    NorteVex.Common.TestStepManagement StepManage = new NorteVex.Common.TestStepManagement();
                                    // StepManage.Table is a two-dimensional string table. Column 0
                                    // holds a step script name and column 1 that step's revision
                                    // as text.
                                    int iScriptCol = 0;
                                    int iStepMngCol = 1;
                                    System.Console.WriteLine("Upper 0:" + StepManage.Table.GetUpperBound(0).ToString());
                                    System.Console.WriteLine("Upper 1:" + StepManage.Table.GetUpperBound(1).ToString());
                                    bool blnHTE=false;
                                    bool blnScriptSeq=false;

                                    // Counting starts at 1 so the header is skipped. Each step
                                    // name is upper-cased and passed through Seikika before it is
                                    // compared with the table, and the scan stops at the first
                                    // "END" step.
                                    for (int cntTestManage = 1; cntTestManage < TestCondition.Length; cntTestManage++)
                                    {
                                        TestManageScript = TestCondition[cntTestManage].ItemName.ToUpper();

                                        // [clean line fead]
                                        TestManageScript = cstStr.Seikika(TestManageScript);
                                        TestConditionRev = TestCondition[cntTestManage].Rev;

                                        // [check end step]
                                        if (TestManageScript == "END")
                                        {
                                            // Steps after "END" are never checked, even if the
                                            // array holds more elements.
                                            break;
                                        }

                                        // [file check flg reset]
                                        blnHTE = true;
                                        blnScriptSeq = false;

                                        // This is a linear search over the table rows, and only
                                        // the first row with an equal name decides the outcome.
                                        // For example, a table revision of 4 against a step
                                        // revision of 2 warns that the script is old. A table
                                        // revision of 1 against 2 warns that the program is old.
                                        // Equal revisions raise no message.
                                        for (int cntStep = 0; cntStep <= StepManage.Table.GetUpperBound(0); cntStep++)
                                        {
                                            StepManageScript = StepManage.Table[cntStep, iScriptCol];
                                            // Convert.ToInt32 on non-numeric text throws
                                            // FormatException. That exception is not among the two
                                            // caught below, so it leaves this method.
                                            StepManagementRev = System.Convert.ToInt32(StepManage.Table[cntStep, iStepMngCol]);

                                            if (StepManageScript == TestManageScript)
                                            {
                                                if (StepManagementRev > TestConditionRev)
                                                {
                                                    System.Windows.Forms.MessageBox.Show("Selected script file is not the latest version. Please update the script file.", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                                                    // [HTE script file check false]
                                                    blnHTE = false;
                                                }
                                                else if (StepManagementRev < TestConditionRev)
                                                {
                                                    System.Windows.Forms.MessageBox.Show("This VelviBex is not the latest version. Please update the VelviBex.", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                                                    blnHTE = false;
                                                }
                                                blnScriptSeq = true;
                                                break;
                                            }
                                        }
                                        // A step name found nowhere in the table is treated like a
                                        // newer script. The user gets the program-update warning,
                                        // so a script can raise one message box per step.
                                        if (blnScriptSeq == false)
                                        {
                                            System.Windows.Forms.MessageBox.Show("This VelviBex is not the latest version. Please update the VelviBex.", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                                            blnHTE = false;
                                        }
                                    }
                                    // blnHTE is reset to true at the start of each step. What is
                                    // printed therefore reflects only the last step checked before
                                    // "END" or the end of the array.
                                    System.Console.Write(blnHTE.ToString());
                                }
                            }
                            #endregion

                            #region [pre-check : script op edit]
                            // iLeng becomes the index of the first "END" plus one, so "END" is
                            // kept as the last element of each port's array. For header, A, B,
                            // END, the value is 4. This match is exact and case-sensitive, unlike
                            // the upper-cased check above. With no "END" at all, iLeng stays 0 and
                            // each port gets an empty array.
                            int iLeng = 0;
                            for (int i = 0; i < TestCondition.Length; i++)
                            {
                                if (TestCondition[i].ItemName == "END")
                                {
                                    iLeng = i + 1;
                                    break;
                                }
                            }
                            #endregion

                            #region [Get Test Condition]
                            // ListTestCondition and m_ATAPort_sts are indexed for every port up to
                            // MAXPORTNUMBER, so both must already hold that many entries. Ports
                            // whose pSts is 5, 6 or 9 are skipped and keep the arrays they had
                            // before.
                            for (int i = 0; i < MAXPORTNUMBER; i++)
                            {
                                if (m_ATAPort_sts[i].pSts != 5 &&
                                    m_ATAPort_sts[i].pSts != 9 &&
                                    m_ATAPort_sts[i].pSts != 6)
                                {
                                    // Test Condition Reset
                                    ListTestCondition[i] = new NorteVex.Common.TestConditionStruct[iLeng];
                                    for (int j = 0; j < iLeng; j++)
                                    {
                                        // Each port receives newly constructed elements filled by
                                        // MemberOverride from the loaded item at the same index.
                                        // The option fields set below are therefore written per
                                        // port.
                                        ListTestCondition[i][j] = new NorteVex.Common.TestConditionStruct();
                                        ListTestCondition[i][j].MemberOverride(TestCondition[j]);
                                    }

                                    #region [Option Data Set From ProductInfoTable]
                                    // The criteria for the port's drive model are split on tabs.
                                    // Field 0 feeds the head-amp steps and field 1 the servo-check
                                    // steps, and each field is split on ':' with only the text
                                    // after the first colon used. For example, "HA:2\tSV:1" sets
                                    // TestOption1string to "2" and TestOption4string to "1".
                                    string strTmp = m_PRDInfoTable.GetCriteria(m_ATAHdd_info[i].ModelName);

                                    string[] strArgvInf = strTmp.Split('\t');
                                    string[] strArgvBuf = new string[0];
                                    // The loop starts at 1, so the header element never receives
                                    // option data.
                                    for (int j = 1; j < ListTestCondition[i].Length; j++)
                                    {
                                        // [Head Amp]
                                        if (ListTestCondition[i][j].ItemName.ToUpper() == "HEAD AMP" ||
                                            ListTestCondition[i][j].ItemName.ToUpper() == "HEAD_AMP" ||
                                            ListTestCondition[i][j].ItemName.ToUpper() == "OPTION HEAD AMP")
                                        {
                                            // Split always returns at least one element, so this
                                            // guard holds for any string. A field without a colon
                                            // yields a single part and leaves TestOption1string
                                            // unchanged.
                                            if (strArgvInf.Length >= 1)
                                            {
                                                strArgvBuf = strArgvInf[0].Split(':');
                                                if (strArgvBuf.Length >= 2)
                                                {
                                                    ListTestCondition[i][j].TestOption1string = strArgvBuf[1];
                                                }
                                            }
                                        }
                                        // [Servo Check]
                                        else if (ListTestCondition[i][j].ItemName.ToUpper() == "SERVO CHECK" ||
                                            ListTestCondition[i][j].ItemName.ToUpper() == "OPTION SERVO CHECK")
                                        {
                                            // When the criteria have no tab, there is no second
                                            // field and the servo option stays as loaded from the
                                            // script.
                                            if (strArgvInf.Length >= 2)
                                            {
                                                strArgvBuf = strArgvInf[1].Split(':');
                                                if (strArgvBuf.Length >= 2)
                                                {
                                                    ListTestCondition[i][j].TestOption4string = strArgvBuf[1];
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                            #endregion

                            // These updates run only after every port array is built. bMode 3
                            // makes StatusBarTestModeDisp read ListTestCondition[0][0], and the
                            // script folder is remembered both in FileFolderNames and in the ini
                            // file under section "Folder".
                            strMessage = "Test condition Load done.";
                            bMode = 3;
                            ScriptFilePath = filter;
                            StatusBarTestModeDisp();
                            FileFolderNames.TestScriptFolder = System.IO.Path.GetDirectoryName(filter);
                            NorteVex.Common.IniFile inif = new NorteVex.Common.IniFile();
                            inif.WriteIniFileWithAPI("Folder", "Test Script Folder", System.IO.Path.GetDirectoryName(filter));
                        }
                        catch (System.Runtime.Serialization.SerializationException)
                        {
                        }
                        catch (System.InvalidCastException)
                        {
                        }
                    }
                    else
                    {
                        strMessage = "Loadf fail. \r\n(" + filter + ")";
                        bRes = false;
                    }
                }
                else
                {
                    // SetTestCondition returns -1 on success; any other value is a zero-based item
                    // index, shown one-based. For example, a return of 4 produces "Item No:5".
                    // This path performs no revision check and fills no per-port option fields
                    // here.
                    iRtn = SetTestCondition(filter, out strMessage);
                    if (iRtn == -1)
                    {
                        strMessage = "Test condition Load done.";
                        bMode = 3;
                        ScriptFilePath = filter;
                        StatusBarTestModeDisp();
                    }
                    else
                    {
                        strMessage = "Syntax Error : " + strMessage + " (Item No:" + (iRtn + 1).ToString() + ").";
                        bRes = false;
                    }
                }
            }
            else
            {
                // A missing file returns false and leaves bMode, ScriptFilePath and
                // ListTestCondition as they were.
                strMessage = "Not found Test Condition File.";
                strMessage = strMessage + "\r\n" + filter;
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// ステータスバーのモード表示
        /// </summary>
        private void StatusBarTestModeDisp()
        {
            // The first three panels are cleared first, so a bMode outside 1 to 15 leaves panel 0
            // empty.
            statusBar1.Panels[0].Text = "";
            statusBar1.Panels[1].Text = "";
            statusBar1.Panels[2].Text = "";

            switch (bMode)
            {
                case 1:
                    statusBar1.Panels[0].Text = "Standard Sequence";
                    break;
                case 2:
                    statusBar1.Panels[0].Text = "Quick Test Mode";
                    break;
                case 3:
                    // Script mode shows the first port's header display name. It is shown only
                    // when the list has an entry and that header element is not null; otherwise
                    // the panel stays empty.
                    if (ListTestCondition.Count > 0 && ListTestCondition[0][0] != null)
                    {
                        statusBar1.Panels[0].Text = ListTestCondition[0][0].ItemNameForDisplay;
                    }
                    break;
                case 4:
                    statusBar1.Panels[0].Text = "Data Erase Mode";
                    break;
                case 5:
                    statusBar1.Panels[0].Text = "Standard Sequence + Sequential Read Verify";
                    break;
                case 6:
                    statusBar1.Panels[0].Text = "Sequential Read Verify + Standard Sequence";
                    break;
                case 7:
                    statusBar1.Panels[0].Text = "Standard Sequence + RDM to PDM merge";
                    break;
                case 8:
                    statusBar1.Panels[0].Text = "Standard Sequence + Format User Area";
                    break;
                case 9:
                    statusBar1.Panels[0].Text = "Standard Sequence + DST Log Clear";
                    break;
                case 10:
                    statusBar1.Panels[0].Text = "Standard Sequence + DST Log Clear & Format";
                    break;
                case 11:
                    statusBar1.Panels[0].Text = "Standard Sequence + POH Check";
                    break;
                case 12:
                    statusBar1.Panels[0].Text = "Standard Sequence + Write + Read";
                    break;
                case 13:
                    statusBar1.Panels[0].Text = "Standard Sequence + Seq Read Write Read";
                    break;
                case 14:
                    statusBar1.Panels[0].Text = "Standard Sequence + Read + Write";
                    break;
                case 15:
                    statusBar1.Panels[0].Text = "Standard Sequence + MBR Erase";
                    break;
            }
            // Panel widths are fixed here. Each panel's tooltip is copied from its text, so it
            // shows whatever text the panel holds at this point.
            statusBarPanel1.Width = 300;
            statusBarPanel1.ToolTipText = statusBarPanel1.Text;
            statusBarPanel2.Width = 100;
            statusBarPanel2.ToolTipText = statusBarPanel2.Text;
            statusBarPanel3.Width = 100;
            statusBarPanel3.ToolTipText = statusBarPanel3.Text;
            statusBarPanel4.Width = 90;
            statusBarPanel4.ToolTipText = statusBarPanel4.Text;
            statusBarPanel5.Width = 110;
            statusBarPanel5.ToolTipText = statusBarPanel5.Text;
        }

        private void ShowProgressForm()
        {
            // A new window is created only when none exists or the previous one was disposed.
            // Repeated clicks while it is open do nothing.
            if (frmPrgrs == null || frmPrgrs.IsDisposed == true)
            {
                frmPrgrs = new frmProgress();
                // The window's label count comes from MAXPORTNUMBER, and SetProgressLabelColor
                // indexes those labels by port.
                frmPrgrs.MaxProgressItemNo = MAXPORTNUMBER; // ポートの数を変更する場合は変える！！ 特に68ピンの時は注意
                frmPrgrs.Show();
                btnProgress.Visible = true;
            }
        }

        private void SetProgressLabelColor(int iPort, System.Drawing.Color cgForeColor, System.Drawing.Color cgBackColor)
        {
            // Ports are numbered from 1, so port 1 colors LabPortNo[0].
            int index = iPort - 1;

            // With no progress window, or one that was closed and disposed, the color change is
            // dropped.
            if (frmPrgrs != null)
            {
                if (frmPrgrs.IsDisposed == true)
                {
                    return;
                }
                frmPrgrs.LabPortNo[index].ForeColor = cgForeColor;
                frmPrgrs.LabPortNo[index].BackColor = cgBackColor;
            }
        }

        private void btnProgress_Click(object sender, System.EventArgs e)
        {
            // This reopens the progress window after the user has closed it.
            ShowProgressForm();
        }

        /// <summary>
        /// Step NumをGridに表示
        /// </summary>
        private void SetTestCondGrid(ref AxMSFlexGridLib.AxMSFlexGrid flxPort, NorteVex.Common.PortStatusStruct[] port_sts, int iType)
        {
            int i, j;
            // Each step uses two columns, one for its name and one for its status. For example,
            // with 5 column heads the step columns start at 6. A CheckStepNumMax of 7 gives 5
            // steps, 10 step columns and 16 columns in all, with step i's name at 6+2i and its
            // status at 7+2i.
            int iStepVariable = (CheckStepNumMax() - 2);
            int iStepColumns;
            int iNoOfDefaultStepCol = m_strColHeads.Length + 1;
            int iStep2ndColPosition = iNoOfDefaultStepCol;
            iStepColumns = iStepVariable * 2;	// [Step有効数×2(Step名とStepStsの表示分を2倍)]
            flxPort.Cols = iNoOfDefaultStepCol + iStepColumns;	// [試験内容+キット数で必要な列数]

            //Grid Headerの作成
            i = 0;
            j = i;

            flxPort.Row = j;
            // With free merging and row 0 merged, the two adjacent header cells of a step that
            // both read "StepN" display as one label.
            flxPort.MergeCells = MSFlexGridLib.MergeCellsSettings.flexMergeFree;
            flxPort.set_MergeRow(0, true);

            for (i = 0; i < iStepVariable; i++)
            {
                //ヘッダー部の設定（中央）
                flxPort.set_ColAlignment(iStep2ndColPosition + (i * 2), (short)MSFlexGridLib.AlignmentSettings.flexAlignCenterBottom);
                flxPort.set_ColAlignment(iStep2ndColPosition + ((i * 2) + 1), (short)MSFlexGridLib.AlignmentSettings.flexAlignCenterBottom);
                flxPort.set_TextMatrix(j, iStep2ndColPosition + (i * 2), "Step" + (i + 1).ToString());
                flxPort.set_TextMatrix(j, iStep2ndColPosition + ((i * 2) + 1), "Step" + (i + 1).ToString());

                flxPort.set_ColWidth(iStep2ndColPosition + (i * 2), m_COLWIDTH_STEPNAME);
                flxPort.set_ColWidth(iStep2ndColPosition + ((i * 2) + 1), m_COLWIDTH_STEPSTS);
            }

            int iIdx;
            string wStrText;
            System.Drawing.Color cgForeColor;
            System.Drawing.Color cgBackColor;
            string[] strWkItemTmp;
            // Grid rows are port numbers from 1, so row j shows port j-1. Both port_sts and
            // ListTestCondition must hold at least MAXPORTNUMBER entries.
            for (j = 1; j <= MAXPORTNUMBER; j++)
            {
                iIdx = j - 1;
                // Rows for ports with no drive keep their text and colors unchanged. Ports in any
                // other state get the header name and step names rewritten.
                if (port_sts[iIdx].pSts != NorteVex.Common.PortStatusStruct.STS_NODRIVE)
                {
                    flxPort.set_TextMatrix(j, FLEX_TESTNM, ListTestCondition[iIdx][0].ItemNameForDisplay);
                    // The colors of column 1 are read before the step cells change.
                    // SetGridRowColor then reapplies them across the row, so the newly written
                    // step columns match the rest of the row.
                    flxPort.Row = j;
                    flxPort.Col = 1;
                    cgForeColor = flxPort.CellForeColor;
                    cgBackColor = flxPort.CellBackColor;

                    for (i = 0; i < iStepVariable; i++)
                    {
                        // SCTファイルのステップ名にvendor Test 名を連ねる運用をサポートしたので
                        // 先頭メソッドの呼び出し以外では必要ないが、ファイル転送とかに支障が出るので
                        // 特定の@使ったらそれ以降は別物扱いとする
                        strWkItemTmp = ListTestCondition[iIdx][i + 1].ItemNameForDisplay.Split('@');
                        // Step i is read from element i+1, so each port array needs at least
                        // iStepVariable+1 elements. With an '@' in the name, iType 1 shows the
                        // text before it and any other iType shows the text after it. For example,
                        // "Read@Vend" shows "Read" in the SATA grid and "Vend" in the SAS grid; a
                        // name without '@' is shown whole.
                        if (strWkItemTmp.Length >= 2)
                        {
                            if (iType == 1)
                            {
                                wStrText = strWkItemTmp[0];
                            }
                            else
                            {
                                wStrText = strWkItemTmp[1];
                            }
                        }
                        else
                        {
                            wStrText = ListTestCondition[iIdx][i + 1].ItemNameForDisplay;
                        }

                        flxPort.set_TextMatrix(j, iStep2ndColPosition + (i * 2), wStrText);
                        flxPort.set_TextMatrix(j, iStep2ndColPosition + ((i * 2) + 1), "");
                    }

                    // 行色をなおしておく
                    SetGridRowColor(ref flxPort, j, cgForeColor, cgBackColor);
                }
                else
                {
                    // Drive None は色のリセットしない
                }
            }
        }

        //プロトコルチェック情報をGridに表示
        private void SetTestCondGrid(ref AxMSFlexGridLib.AxMSFlexGrid flxPort, int row, int iType)
        {
            int i, j;
            // This overload fills one row and counts one more step than the port-status overload.
            // It reads ListTestCondition[row-1] without checking port status, so row must be at
            // least 1.
            int iStepVariable = (CheckStepNumMax() - 1);
            int iStepColumns;
            int iNoOfDefaultStepCol = m_strColHeads.Length + 1;
            int iStep2ndColPosition = iNoOfDefaultStepCol;
            iStepColumns = iStepVariable * 2;	// [Step有効数×2(Step名とStepStsの表示分を2倍)]
            flxPort.Cols = iNoOfDefaultStepCol + iStepColumns;	// [試験内容+キット数で必要な列数]

            //Grid Headerの作成
            j = 0;
            j = row;

            flxPort.Row = j;
            flxPort.MergeCells = MSFlexGridLib.MergeCellsSettings.flexMergeFree;
            flxPort.set_MergeRow(0, true);

            for (i = 0; i < iStepVariable; i++)
            {
                //ヘッダー部の設定（中央）
                flxPort.set_ColAlignment(iStep2ndColPosition + (i * 2), (short)MSFlexGridLib.AlignmentSettings.flexAlignCenterBottom);
                flxPort.set_ColAlignment(iStep2ndColPosition + ((i * 2) + 1), (short)MSFlexGridLib.AlignmentSettings.flexAlignCenterBottom);
                flxPort.set_TextMatrix(j, iStep2ndColPosition + (i * 2), "Step" + (i + 1).ToString());
                flxPort.set_TextMatrix(j, iStep2ndColPosition + ((i * 2) + 1), "Step" + (i + 1).ToString());

                flxPort.set_ColWidth(iStep2ndColPosition + (i * 2), m_COLWIDTH_STEPNAME);
                flxPort.set_ColWidth(iStep2ndColPosition + ((i * 2) + 1), m_COLWIDTH_STEPSTS);
            }

            int iIdx;
            string wStrText;
            System.Drawing.Color cgForeColor;
            System.Drawing.Color cgBackColor;
            string[] strWkItemTmp;
            // The row maps to a port the same way as in the other overload: row j shows port j-1.
            iIdx = j - 1;

            flxPort.set_TextMatrix(j, FLEX_TESTNM, ListTestCondition[iIdx][0].ItemNameForDisplay);
            flxPort.Row = j;
            flxPort.Col = 1;
            cgForeColor = flxPort.CellForeColor;
            cgBackColor = flxPort.CellBackColor;

            for (i = 0; i < iStepVariable; i++)
            {
                // SCTファイルのステップ名にvendor Test 名を連ねる運用をサポートしたので
                // 先頭メソッドの呼び出し以外では必要ないが、ファイル転送とかに支障が出るので
                // 特定の@使ったらそれ以降は別物扱いとする
                strWkItemTmp = ListTestCondition[iIdx][i + 1].ItemNameForDisplay.Split('@');
                if (strWkItemTmp.Length >= 2)
                {
                    if (iType == 1)
                    {
                        wStrText = strWkItemTmp[0];
                    }
                    else
                    {
                        wStrText = strWkItemTmp[1];
                    }
                }
                else
                {
                    wStrText = ListTestCondition[iIdx][i + 1].ItemNameForDisplay;
                }

                flxPort.set_TextMatrix(j, iStep2ndColPosition + (i * 2), wStrText);
                flxPort.set_TextMatrix(j, iStep2ndColPosition + ((i * 2) + 1), "");
            }

            // 行色をなおしておく
            SetGridRowColor(ref flxPort, j, cgForeColor, cgBackColor);
        }


        /// <summary>
        /// GridのRow内 のForeColorとBackColorを指定値に再設定する
        /// Col0は除く
        /// </summary>
        private void SetGridRowColor(ref AxMSFlexGridLib.AxMSFlexGrid flxPort, int nRow, System.Drawing.Color cgForeColor, System.Drawing.Color cgBackColor)
        {
            int i;
            int iColMax;
            // Coloring starts at column 1, so column 0 keeps its own color. The grid's current Row
            // and Col are left at nRow and the last column.
            flxPort.Row = nRow;
            iColMax = flxPort.Cols;
            for (i = 1; i < iColMax; i++)
            {
                flxPort.Col = i;
                flxPort.CellForeColor = cgForeColor;
                flxPort.CellBackColor = cgBackColor;
            }
        }

        private void SetTestStepGrid(ref AxMSFlexGridLib.AxMSFlexGrid flxPort, int iPortNum, int iStepNum, int iPortSts)
        {
            int iStep2ndColPosition;
            int iStepStatusCol;
            string strRetStr;

            //GridにStepの結果表示
            switch (iPortSts)
            {
                // STS_OK and any status not listed here both display "COMPLETED".
                case NorteVex.Common.PortStatusStruct.STS_RUN:
                    strRetStr = "RUNNING";
                    break;
                case NorteVex.Common.PortStatusStruct.STS_NOTSUPPORT:
                    strRetStr = "SKIPPED";
                    break;
                case NorteVex.Common.PortStatusStruct.STS_ABORT:
                    strRetStr = "ABORT";
                    break;
                case NorteVex.Common.PortStatusStruct.STS_OK:
                default:
                    strRetStr = "COMPLETED";
                    break;
            }
            int iStepVariable = CheckStepNumMax();
            int iNoOfDefaultStepCol = m_strColHeads.Length + 1;
            iStep2ndColPosition = iNoOfDefaultStepCol;
            // iStepNum is one-based and picks the second of the step's two columns. For example,
            // with a base of 6, step 3 writes column 6+5=11, which is the status cell next to the
            // name at column 10 in SetTestCondGrid.
            iStepStatusCol = ((iStepNum - 1) * 2) + 1;

            // iPortNum is used directly as the grid row, matching the one-based port rows written
            // by SetTestCondGrid.
            flxPort.set_TextMatrix(iPortNum, iStep2ndColPosition + iStepStatusCol, strRetStr);
        }

        private void textTestFile_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only file drops are accepted as a copy; any other dragged data shows the no-drop
            // cursor.
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
            }
        }

        private void textTestFile_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            string filter = "";
            string strMessage = "";
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                int iRtn;

                // Only the first dropped file is used, even if several are dropped.
                System.Collections.ArrayList files = new System.Collections.ArrayList((System.Array)(e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop)));

                filter = (string)files[0];

                System.IO.FileInfo fInfo = new System.IO.FileInfo(filter);
                this.textTestFile.Text = fInfo.Name;
                if (System.IO.File.Exists(filter))
                {
                    // This path uses the same -1 success convention as SecriptFileLoad. It does
                    // not set bMode, ScriptFilePath or the status bar, and a .SCT file is passed
                    // to SetTestCondition like any other file.
                    iRtn = SetTestCondition(filter, out strMessage);
                    if (iRtn == -1)
                    {
                        strMessage = "Load test condition successfully.";
                    }
                    else
                    {
                        strMessage = "Syntax Error : " + strMessage + " (Item No:" + (iRtn + 1).ToString() + ").";
                    }
                }
                else
                {
                    strMessage = "Not found Test Condition File.";
                    strMessage = strMessage + "\r\n" + filter;
                }

                // The result message is always shown, and both grids are refreshed afterwards even
                // when loading failed.
                System.Windows.Forms.MessageBox.Show(strMessage);

                // The SATA grid passes iType 1, so its step names show the text before '@'; the
                // SAS grid passes 2 and shows the text after it.
                SetTestCondGrid(ref flexATAPortInfo, m_ATAPort_sts, 1);	// [SATA]
                SetTestCondGrid(ref flexSCSIPortInfo, m_SCSIPort_sts, 2);	// [SAS]
            }
        }

        private void EnterUserInfo()
        {
            // The dialog is modal, so the security check and the ini read below run only after it
            // closes.
            EnterUserName enterUserName = new EnterUserName(m_userInfo);
            enterUserName.ShowDialog();
            CheckSecurityLevel(SecurityLevel, 0);

            // All fields are read from section "User Information" of uty\UserLogin.ini under the
            // startup folder. A missing key gives an empty string.
            NorteVex.Common.IniFile iniFileName = new NorteVex.Common.IniFile(System.Windows.Forms.Application.StartupPath + ("\\uty\\UserLogin.ini"));
            string section = "User Information";
            string key = "UserName";
            m_userInfo.VelviBex_UserName = iniFileName.ReadIniFileWithAPI(section, key, "");

            key = "CustomerName";
            m_userInfo.Customer_Name = iniFileName.ReadIniFileWithAPI(section, key, "");

            key = "TesterName";
            m_userInfo.Tester_Name = iniFileName.ReadIniFileWithAPI(section, key, "");

            key = "Location";
            m_userInfo.Location = iniFileName.ReadIniFileWithAPI(section, key, "");

            key = "FailedAt";
            m_userInfo.Failedat = iniFileName.ReadIniFileWithAPI(section, key, "");

            key = "CustomerCountry";
            m_userInfo.Country = iniFileName.ReadIniFileWithAPI(section, key, "");

            key = "CustomerCity";
            m_userInfo.City = iniFileName.ReadIniFileWithAPI(section, key, "");
            // The edition letter follows SecurityLevel as it stands after CheckSecurityLevel has
            // run.
            m_userInfo.VelviBex_Edition = GetEdition(SecurityLevel);
        }

        private string GetEdition(byte mSecurityLevel)
        {
            // A level below 5 gives "S", a level from 5 up to BAR_LOGIN-1 gives "E", and BAR_LOGIN
            // or above gives "L". For example, level 3 yields "S".
            string strEdition = "";

            //Standard Edition
            if (mSecurityLevel < 5)
            {
                strEdition = "S";
            }
            else if (mSecurityLevel < BAR_LOGIN)
            {
                strEdition = "E";
            }
            else if (mSecurityLevel >= BAR_LOGIN)
            {
                strEdition = "L";
            }
            else
            {
                strEdition = "";
            }

            return strEdition;
        }

        private void timer2_Tick(object sender, System.EventArgs e)
        {
            // This runs only while sp is set, and the timer is disabled right away, so the startup
            // sequence runs once. Login, OpenHiUtil and LoadIniFile come before the bMode test
            // because that test uses bMode as it stands after them.
            if (this.sp != null)
            {
                sp.Close();
                timer2.Enabled = false;
                m_userInfo.Customer_Name = "";
                m_userInfo.User_Name = "";
                EnterUserInfo();
                OpenHiUtil();
                LoadIniFile();
                #region TestCondition.Setup Loader
                // Any mode other than 1 or 2 asks the user. Yes reloads the last script with the
                // revision warnings on. Any other answer opens the script editor.
                if (bMode != 1 && bMode != 2)
                {
                    string strMessage = "Optional sequence was selected last time.\r\nPlease confirm before performing a test.";
                    if (System.Windows.Forms.DialogResult.Yes != System.Windows.Forms.MessageBox.Show(strMessage, "Warning!", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1))
                    {
                        // RunningFlag is set to true when the Start button is enabled and false
                        // when it is disabled, the same mapping as the "EditScript" toolbar case.
                        if (toolBar1.Buttons[(int)Standard_Type.StartBtn].Enabled == false)
                        {
                            frmSetTestCond.RunningFlag = false;
                        }
                        else
                        {
                            frmSetTestCond.RunningFlag = true;
                        }
                        button1_Click_1(sender, e);
                    }
                    else
                    {
                        SecriptFileLoad(true);
                    }
                }
                #endregion
            }
        }

        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Buttons are dispatched by the text of their Tag, and a tag not listed here does
            // nothing.
            switch (e.Button.Tag.ToString())
            {
                case "PCI":
                    menuPCICard_Click(sender, e);
                    break;
                case "SCAN":
                    btnScan_Click(sender, e);
                    break;
                case "Start":
                    btnTestAll_Click(sender, e);
                    break;
                case "Abort":
                    btnAbort_Click(sender, e);
                    break;
                case "LoadScript":
                    butSetTestCond_Click(sender, e);
                    break;
                case "EditScript":
                    if (toolBar1.Buttons[(int)Standard_Type.StartBtn].Enabled == false)
                    {
                        frmSetTestCond.RunningFlag = false;
                    }
                    else
                    {
                        frmSetTestCond.RunningFlag = true;
                    }
                    button1_Click_1(sender, e);
                    break;
                case "Login":
                    OpenHiUtil();
                    break;
                case "E2PRomCheck":
                    btnE2PRomCheck_Click(sender, e);
                    break;
                // Only a level of 5 or more is offered the prompt. The default button is No, and
                // only an explicit Yes raises the level to 10.
                case "LoginENG":
                    if (pSecurityLevel >= 5)
                    {
                        string msg = "";

                        msg += "This mode enables Enhanced Log Dump and Utiltiy Window.\r\n";
                        msg += "Official L1.5 FA training is required to use the utilities.\r\n";
                        msg += "\r\n";
                        msg += "WRITE operation may cause erasure of evidence to lead \r\n";
                        msg += "difficulties for L2-L4 FA.\r\n";   
                        msg += "\r\n";
                        msg += "Recommended to send Log/BLB files and consult with PS team\r\n";
                        msg += "for WRITE operation.\r\n";

                        if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(msg, "Get into ENG Mode", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2))
                        {
                            pSecurityLevel = 10;
                        }
                    }
                    break;
            }
        }

        private void CurrentTimeDisp()
        {
            // The date and time are written with a leading space into the TIMER panel.
            statusBar1.Panels[(int)NorteVex.Common.StatusBarInfo.TIMER].Text = " " + System.DateTime.Now.ToShortDateString() + "  " + System.DateTime.Now.ToShortTimeString();
            // The interval is reset to one second on every call, including each tick.
            this.timerOnlyForDisply.Interval = 1000;
        }

        private void timerOnlyForDisply_Tick(object sender, System.EventArgs e)
        {
            CurrentTimeDisp();
        }

        private void menuUsrLogin_Click(object sender, System.EventArgs e)
        {
            this.EnterUserInfo();

            LoadIniFile();

            // Unless the user is set to "QUALIFICATION", every port with status 0 is set to 10 and
            // its grid redrawn. m_iTestDriveType 1 covers both grids, 2 only ATA and 3 only SCSI.
            if (m_userInfo.Failedat != "QUALIFICATION")
            {
                // Drive Connected 状態に
                if (m_iTestDriveType == 1 ||
                    m_iTestDriveType == 2)
                {
                    for (int i = 0; i < m_ATAPort_sts.Length; i++)
                    {
                        if (m_ATAPort_sts[i].pSts == 0)
                        {
                            m_ATAPort_sts[i].pSts = 10;
                        }
                    }
                    // ATA Drive Connected 状態に
                    UpdatePortInfoGrid(ref flexATAPortInfo, ref m_ATAPortDrives, m_ATAPort_sts);
                }

                if (m_iTestDriveType == 1 ||
                    m_iTestDriveType == 3)
                {
                    for (int i = 0; i < m_SCSIPort_sts.Length; i++)
                    {
                        if (m_SCSIPort_sts[i].pSts == 0)
                        {
                            m_SCSIPort_sts[i].pSts = 10;
                        }
                    }
                    // SCSI Drive Connected 状態に
                    UpdatePortInfoGrid(ref flexSCSIPortInfo, ref m_SCSIPortDrives, m_SCSIPort_sts);
                }
            }

            // Levels from 6 to 19 are brought back to 5, or to 6 for "QUALIFICATION", so a level
            // of 10 set through "LoginENG" drops on the next login. Levels of 5 or less and 20 or
            // more stay unchanged.
            if (pSecurityLevel < 20 && pSecurityLevel > 5)
            {
                if (m_userInfo.Failedat != "QUALIFICATION")
                {
                    pSecurityLevel = 5;
                }
                else
                {
                    pSecurityLevel = 6;

                }
            }
        }

        private void menuItem3_Click(object sender, System.EventArgs e)
        {
            // The options dialog is modal and receives the current ListTestCondition, so
            // everything below runs after it closes.
            frmPrgOption fPrgOption = new frmPrgOption(SecurityLevel, ListTestCondition, m_ATAHdd_info, pCustomerFlag);
            fPrgOption.ShowDialog();

            LoadIniFile();

            string filename;
            // TestCond.inf in the startup folder replaces ListTestCondition only when FileLoad
            // returns a non-null list; otherwise the current list is kept. FileLoad is called once
            // for the test and again for the assignment.
            filename = System.Windows.Forms.Application.StartupPath + "\\TestCond.inf";
            NorteVex.Common.FileWriteRead fileIO = new NorteVex.Common.FileWriteRead();
            textTestFile.Text = System.IO.Path.GetFileName(ScriptFilePath);
            if ((System.Collections.Generic.List<NorteVex.Common.TestConditionStruct[]>)fileIO.FileLoad(filename) != null)
            {
                ListTestCondition = (System.Collections.Generic.List<NorteVex.Common.TestConditionStruct[]>)fileIO.FileLoad(filename);
            }


            // The grids and status bar are redrawn after the list may have been replaced, so they
            // show the reloaded conditions.
            SetTestCondGrid(ref flexATAPortInfo, m_ATAPort_sts, 1);	// [SATA]
            SetTestCondGrid(ref flexSCSIPortInfo, m_SCSIPort_sts, 2);	// [SAS]
            StatusBarTestModeDisp();

            // Drive Connected 状態に
            if (m_iTestDriveType == 1 ||
                m_iTestDriveType == 2)
            {
                // The same 0-to-10 port status change as in menuUsrLogin_Click follows, here
                // without the "QUALIFICATION" exception.
                for (int i = 0; i < m_ATAPort_sts.Length; i++)
                {
                    if (m_ATAPort_sts[i].pSts == 0)
                    {
                        m_ATAPort_sts[i].pSts = 10;
                    }
                }
                // ATA Drive Connected 状態に
                UpdatePortInfoGrid(ref flexATAPortInfo, ref m_ATAPortDrives, m_ATAPort_sts);
            }

            if (m_iTestDriveType == 1 ||
                m_iTestDriveType == 3)
            {
                for (int i = 0; i < m_SCSIPort_sts.Length; i++)
                {
                    if (m_SCSIPort_sts[i].pSts == 0)
                    {
                        m_SCSIPort_sts[i].pSts = 10;
                    }
                }
                // SCSI Drive Connected 状態に
                UpdatePortInfoGrid(ref flexSCSIPortInfo, ref m_SCSIPortDrives, m_SCSIPort_sts);
            }

            // A new LED object is created from sLEDDeviceName and initialized each time the
            // options dialog closes.
            m_LedIO = new VelviBex.LEDOperations.CLEDOperations(sLEDDeviceName);
            m_LedIO.InitLED_IO();
        }
    }
}
