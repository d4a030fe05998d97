using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;


#region Add
using NorteVex.GUI.PCICard;
using NorteVex.HDDTestSequence;
using NorteVex.Common;
using NorteVex.ATATestSequence;
#endregion

namespace NorteVex.BLBViewForms
{
    public partial class BLBViewForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Lets the user pick a .blb file and decompresses a copy of it. It then pulls seven binary
        /// test steps out of the decoded results, attaches each one to a single LogCSVFile and
        /// saves that log. The steps run in a fixed order: decode, confirm every step is present,
        /// then set the update flag and save.
        /// </summary>
        private void btnTABRestore_Click(object sender, EventArgs e)
        {
            string str_Filename = m_RootPath;
            ArrayList alResults = new ArrayList();
            ArrayList arlResult = new ArrayList();
            HDDTests hddTestSteps = new HDDTests();
            CheckDingTest cliDingResults = new CheckDingTest(m_Hddinfo);
            List<CHSRecord[]> alZAPRecords = new List<CHSRecord[]>();

            Stream myStream;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.InitialDirectory = str_Filename;
            openFileDialog1.Filter = "blb files (*.blb)|*.blb";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;

            // If the dialog is cancelled, str_Filename keeps m_RootPath, and only the File.Exists
            // check below decides whether processing goes on.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The stream is opened and closed at once, so it only confirms the selection can
                // be opened. The code uses the file name from here on.
                if ((myStream = openFileDialog1.OpenFile()) != null)
                {
                    myStream.Close();
                }

                str_Filename = openFileDialog1.FileName;
            }
            GZLibClass gzlib = new GZLibClass();

            if (System.IO.File.Exists(str_Filename))
            {
                // Two temp file names come from GetTempFileName. The source is copied, so the
                // user's .blb file is never passed to the unzip call.
                string str_TmpFilename = System.IO.Path.GetTempFileName();
                string str_DecodeFilename = System.IO.Path.GetTempFileName();

                System.IO.File.Copy(str_Filename, str_TmpFilename, true);

                // A copy of a read-only source would stay read-only, and File.Delete below would
                // then fail on it. Resetting the attributes to Normal avoids that.
                System.IO.File.SetAttributes(str_TmpFilename, System.IO.FileAttributes.Normal);

                // Any non-zero return from UnZipFile counts as failure, and both temp files are
                // removed before returning.
                if (gzlib.UnZipFile(str_TmpFilename, ref str_DecodeFilename, true) != 0)
                {
                    System.IO.File.Delete(str_TmpFilename);
                    System.IO.File.Delete(str_DecodeFilename);
                    MessageBox.Show("Do not Decoded !!");
                    return;
                }

                //delete temp blb file
                System.IO.File.Delete(str_TmpFilename);

                System.IO.FileInfo fi = new System.IO.FileInfo(str_Filename);
                // Only the last extension is stripped: "A1.2.blb" gives "A1.2". Because the test
                // is iIndex > 0, a name whose only dot is its first character, such as ".blb", is
                // kept whole.
                int iIndex = fi.Name.LastIndexOf(".");

                if (iIndex > 0)
                {
                    m_BLBFilename = fi.Name.Substring(0, fi.Name.LastIndexOf("."));
                }
                else
                {
                    m_BLBFilename = fi.Name;
                }

                // blSkippedstep starts true and is cleared whenever a step is missing. Despite its
                // name, true means all seven steps were found.
                bool blSkippedstep = true;
                alResults = GetDecodeResult(str_DecodeFilename);

                // The four header items are added before any step so they are first in the CSV.
                // Each step then receives csvFile by ref through SetCSVDataRef.
                LogCSVFile csvFile = new LogCSVFile();
                csvFile.AddStepResult(m_barCode);
                csvFile.AddStepResult(m_TotalResult);
                csvFile.AddStepResult(m_Hddinfo);
                csvFile.AddStepResult(m_UserInfo);


                // GetBinaryTestStep finds a step in alResults by its StepTable ID and returns null
                // when it is absent. The result is cast to the class that matches that ID, so an
                // ID and its cast type must change together.
                hddTestSteps = GetBinaryTestStep(ref alResults, (uint)StepTable.tHeadAmpInfo_ID);
                if (hddTestSteps != null)
                {
                    // The head amp log is built from the step's own stored status before the CSV
                    // reference is set.
                    int iStatus = ((CHeadAmp)hddTestSteps).m_Status;
                    ((CHeadAmp)hddTestSteps).GetHeadAmpLog(iStatus);
                    ((CHeadAmp)hddTestSteps).SetCSVDataRef(ref csvFile);
                }
                else
                    blSkippedstep = false;

                hddTestSteps = GetBinaryTestStep(ref alResults, (uint)StepTable.tSMARTReturnToReady_ID);
                if (hddTestSteps != null)
                {
                    ((SMARTRTNSTS)hddTestSteps).SetCSVDataRef(ref csvFile);
                }
                else
                    blSkippedstep = false;

                hddTestSteps = GetBinaryTestStep(ref alResults, (uint)StepTable.tSMARTReadAttributeThresholds_ID);
                // The SMART attribute step and the servo step below each call an extra method
                // before SetCSVDataRef.
                if (hddTestSteps != null)
                {
                    ((SMARTRDATTRI)hddTestSteps).GetSMARTTorbetixLog();
                    ((SMARTRDATTRI)hddTestSteps).SetCSVDataRef(ref csvFile);
                }
                else
                    blSkippedstep = false;

                hddTestSteps = GetBinaryTestStep(ref alResults, (uint)StepTable.tSMARTReadErrorLog_ID);
                if (hddTestSteps != null)
                {
                    ((SMARTRDERRLOG)hddTestSteps).SetCSVDataRef(ref csvFile);
                }
                else
                    blSkippedstep = false;

                hddTestSteps = GetBinaryTestStep(ref alResults, (uint)StepTable.tSMARTReadLogSector_ID);
                if (hddTestSteps != null)
                {
                    ((SMARTRDLOGSEC)hddTestSteps).SetCSVDataRef(ref csvFile);
                }
                else
                    blSkippedstep = false;

                hddTestSteps = GetBinaryTestStep(ref alResults, (uint)StepTable.tCheckServo_ID);
                if (hddTestSteps != null)
                {
                    ((ServoCheck)hddTestSteps).GetServoStructForTAB();
                    ((ServoCheck)hddTestSteps).SetCSVDataRef(ref csvFile);
                }
                else
                    blSkippedstep = false;

                hddTestSteps = GetBinaryTestStep(ref alResults, (uint)StepTable.tCheckDefectMap_ID);
                if (hddTestSteps != null)
                {
                    ((CheckDefectMapTest)hddTestSteps).SetCSVDataRef(ref csvFile);
                }
                else
                    blSkippedstep = false;

                // A missing step, whichever of the seven it is, stops the handler before anything
                // is saved.
                if (!blSkippedstep)
                {
                    MessageBox.Show("This file is broken.");
                    return;
                }

                // pUpdataFlag is reset to 0 and set to 1 only when CheckBaseTestResult returns a
                // value other than -1. sMsg is filled by the check but is not shown here.
                csvFile.pUpdataFlag = 0;

                string sMsg = "";
                int iResult = csvFile.CheckBaseTestResult(m_Hddinfo, ref sMsg);

                if (iResult != -1)
                {
                    csvFile.pUpdataFlag = 1;
                }
                // The log is saved under the port number taken from m_TotalResult.
                csvFile.SaveCSVLog(m_TotalResult.TestPortNumber);
                MessageBox.Show("Complete.");
            }
        }

        /// <summary>
        /// Decodes the TFCFA data already held in m_alDecodeResults and picks the decoder by
        /// m_Hddinfo.ModelType.
        /// </summary>
        private void btnTFCFA_Click(object sender, System.EventArgs e)
        {
            // Nothing is decoded unless blTFCFADump is set.
            if (!blTFCFADump)
            {
                MessageBox.Show("This file does not have TFC Log");
                return;
            }

            // Model types 39 and 42 use the Gen1 decoder, which needs only the channel table and
            // detail images.
            if (m_Hddinfo.ModelType == 39 || m_Hddinfo.ModelType == 42)
            {
                byte[] byChannelInfo = GetBinaryImage("ChannelTable", ref m_alDecodeResults);
                byte[] byDetail = GetBinaryImage("TFCFA Detail", ref m_alDecodeResults);

                Decode_TFCFA_Gen1(byChannelInfo, byDetail);
                return;
            }
            else if (m_Hddinfo.ModelType == 46 || m_Hddinfo.ModelType == 47
                || m_Hddinfo.ModelType == 48 || m_Hddinfo.ModelType == 49 || m_Hddinfo.ModelType == 53
                || m_Hddinfo.ModelType == 54 || m_Hddinfo.ModelType == 55 || m_Hddinfo.ModelType == 56)
            {
                // Model types 46 to 49 and 53 to 56 use Gen2, which also needs the summary and
                // usage images. Each image is fetched by its section name.
                byte[] byChannelInfo = GetBinaryImage("ChannelTable", ref m_alDecodeResults);
                byte[] byDetail = GetBinaryImage("TFCFA Detail", ref m_alDecodeResults);
                byte[] bySummary = GetBinaryImage("TFCFA Summary", ref m_alDecodeResults);
                byte[] byUsage = GetBinaryImage("TFCFA Usage", ref m_alDecodeResults);

                Decode_TFCFA_Gen2(byChannelInfo, byDetail, bySummary, byUsage);
                return;
            }
            else
            {
                // Any other model type is rejected with a message.
                MessageBox.Show("Not Support Product...");
                return;
            }
        }
    }
}
