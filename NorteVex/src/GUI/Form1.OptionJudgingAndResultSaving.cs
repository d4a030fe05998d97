/*
 * Judges the option part of a drive test run and writes per-step and total results to each port's
 * log file. The judging methods scan one port's row of the StepResult table from step 1 to
 * LastStep: one finds the step with the highest OptionRunFlag and others find the first or last
 * step carrying an option error code. The judge then maps the run mode, the test name and that
 * code onto the Result fields: pass/fail text, colour code, standard error code and message.
 * SaveStepResult writes one step's log, SaveTotalResult writes the header and disposition block,
 * and SaveAbortMessage adds an abort notice to an ATA or SCSI port's file.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;
using MSFlexGridLib;
using NorteVex.HDDTestSequence;
using NorteVex.Common;

namespace NorteVex.GUI
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Judges the option result of one port and updates Result in place; StepResult is only
        /// read, here and in the two step searches it calls. Step index 0 is the "nothing found"
        /// answer of both searches, so ret == 0 sends the code to the branch that marks the option
        /// code "FFFF".
        /// </summary>
        private void JudgeTotalOptionResult(int PortIndex, int LastStep, ref StepResultStruct[,] StepResult, ref ResultStruct Result)
        {
            // ret is reused for two different searches: first the step with the highest run flag,
            // then the last step with an option error code.
            int ret = 0;
            string ErrCodeTmp = "";

            // Main 편 判断
            ret = JudgeStepResults_Option_main(PortIndex, LastStep, ref StepResult);
            // If no step has a positive OptionRunFlag, ret is 0 and step 0's flag is copied.
            Result.OptionRunFlag = StepResult[PortIndex, ret].OptionRunFlag;

            // ret is now the last step whose ErrCodeOption is non-null, non-empty and not "FFFF",
            // or 0 when no step qualifies.
            ret = JudgeStepResults_Option_sub(PortIndex, LastStep, ref StepResult);

            // When ret is 0 this reads step 0's code, but ErrCodeTmp is only used inside the ret >
            // 0 branch below.
            ErrCodeTmp = StepResult[PortIndex, ret].ErrCodeOption;

            // This step name is compared later, upper-cased, with "OPTION DING JUDGE" in the fail
            // branch.
            Result.OptionErrStepName = ListTestCondition[PortIndex][ret].ItemName;

            // ret > 0 means at least one step reported an option code, so a real judgement is
            // made.
            if(ret > 0)
            {
                // Example: steps 3 and 5 hold "0000" and "4BE0", and every other step is null,
                // empty or "FFFF". Then ret is 5 and ErrCodeOption becomes "4BE0".
                Result.ErrCodeOption = ErrCodeTmp;

                // In mode 5 only the all-zero test decides the outcome; the test name is not
                // consulted.
                if (bMode == 5)
                {
                    // "00" + "00" is simply "0000", the all-zero option code.
                    if (Result.ErrCodeOption == "00" + "00")
                    {
                        Result.ErrCodeL10_Std = "0100";
                        Result.ErrCodeL10_Std_Msg = "NO ERROR";
                    }
                    else
                    {
                        Result.Test_Result = "Drive FAIL";
                        // The colour is only raised from 0 to 1, so a higher colour set by earlier
                        // judging is kept.
                        if (Result.Test_Result_Color == 0)
                        {
                            Result.Test_Result_Color = 1;
                        }

                        Result.ErrCodeL10_Std = "0310";
                        Result.ErrCodeL10_Std_Msg = "OPTION TEST ERROR";
                    }

                }
                else if (bMode == 11)
                {
                    // In mode 11 the option code itself is not checked. Only a drive whose colour
                    // is still 0 can change here.
                    if (Result.Test_Result_Color == 0)
                    {
                            if (m_ATAHdd_info[PortIndex].ProductType == 2)
                            {
                                if ((m_ATAHdd_info[PortIndex].ModelType == 12) || (m_ATAHdd_info[PortIndex].ModelType == 20))
                                {
                                    // Example: product type 2, model 20 and power-on hours at or
                                    // above m_POHLimit give colour 3 and option code "49E0". The
                                    // standard code and message are left as they were.
                                    if (m_ATAHdd_info[PortIndex].PowerOnHours >= (ulong)m_POHLimit)
                                    {
                                        Result.Test_Result_Color = 3;
                                        Result.ErrCodeOption = "49" + "E0";
                                    }
                                }
                            }
                    }
                }
                else
                {
                    // All-zero option code: the outcome is picked by test name, with a pass as the
                    // default.
                    if (Result.ErrCodeOption == "00" + "00")
                    {
                        switch (Result.TestName)
                        {
                            case "TORRITIX Ohio NFF Test":
                                Result.Test_Result_Color = 3;
                                Result.Test_Result = "Drive PASS";
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";
                                break;
                            case "TORRITIX Puncture":

                                Result.Test_Result_Color = 0;

                                Result.Test_Result = "Drive PASS";
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";
                                break;
                            case "Evvenia Evaluation":
                            case "Evvenia Option":
                            case "STD SEQ + Extended Self Test(Always)":
                            case "Telrera Screening":
                            case "FA LAB Request + Ding Judgement":
                            case "STD SEQ + Ding Judgement":
                            case "SUN Special Seq":
                                // The seven names grouped here leave Result untouched, so whatever
                                // the main-step judgement set stands.
                                break;

                            case "Spin up at POR":
                            case "Not spin up at POR":
                            case "RI Seq for Draviria Norverix":
                                Result.Test_Result_Color = 0;
                                Result.Test_Result = "Drive PASS";
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";

                                break;

                            case "Change SATA Speed 1.5 Gbps":
                            case "Change SATA Speed 3.0 Gbps":
                            case "Change SATA Speed 6.0 Gbps":
                            case "Change Quiet Seek Mode":
                            case "Change Nomal Seek Mode":
                                Result.Test_Result_Color = 0;
                                Result.Test_Result = "Drive PASS";
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";

                                break;
                            // This name sets colour 1 and a no-error code but does not touch
                            // Test_Result.
                            case "Google Test and Security Erase":
                                Result.Test_Result_Color = 1;
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";
                                break;

                            case "Google Test Only":
                            case "Google Test + Erase + Verify":
                            case "Google Erase + Verify":
                                // PadLeft(3) makes Substring(0, 3) safe for messages shorter than
                                // three characters; for example "NF" becomes " NF" and matches
                                // neither prefix.
                                string tmp = Result.ErrCodeL10_Message.PadLeft(3).Substring(0, 3);
                                // Priority order: a "CID" prefix, then one of the four listed main
                                // codes, then an "NFF" prefix, and otherwise "RTV" with colour 1.
                                if (tmp == ("CID"))
                                {
                                    Result.Test_Result_Color = 2;
                                    Result.Test_Result = "Crush";
                                }
                                else if (Result.ErrCodeL10_main == 0x0310
                                    || Result.ErrCodeL10_main == 0x0311
                                    || Result.ErrCodeL10_main == 0x0317
                                    || Result.ErrCodeL10_main == 0x0422
                                    )
                                {
                                    Result.Test_Result_Color = 2;
                                    Result.Test_Result = "Crush";
                                }
                                else if (tmp == ("NFF"))
                                {
                                    Result.Test_Result_Color = 0;
                                    Result.Test_Result = "NTF";
                                }
                                else
                                {
                                    Result.Test_Result_Color = 1;
                                    Result.Test_Result = "RTV";
                                }
                                break;
                            // Other names pass. A colour already set to a non-zero value becomes
                            // 3, while colour 0 stays 0.
                            default:
                                Result.Test_Result = "Drive PASS";
                                if (Result.Test_Result_Color != 0)
                                {
                                    Result.Test_Result_Color = 3;
                                }
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";
                                break;
                        }
                    }

                    else
                    {
                        // One builder per call. Each case appends exactly two bytes with the "X2"
                        // format, so the comparisons see four uppercase hex digits.
                        StringBuilder Hex = new StringBuilder();
                        switch (Result.TestName)
                        {
                            case "SUN Special Seq":
                                Result.Test_Result_Color = 1;
                                Result.Test_Result = "Drive FAIL";
                                Result.ErrCodeL10_Std = "0310";
                                Result.ErrCodeL10_Std_Msg = "OPTION TEST ERROR";

                                // 0x4B and 0xE0 give "4BE0", the same literal SaveTotalResult
                                // checks before adding an extra disposition line.
                                Hex.AppendFormat("{0:X2}", 0x4B);
                                Hex.AppendFormat("{0:X2}", 0xE0);
                                if (Result.ErrCodeOption == Hex.ToString())
                                {
                                    // The colour and standard code change, but the message stays
                                    // "OPTION TEST ERROR".
                                    Result.Test_Result_Color = 2;
                                    Result.ErrCodeL10_Std = "0250";
                                }
                                break;
                            case "Telrera Screening":
                                Result.Test_Result_Color = 1;
                                Result.Test_Result = "Drive FAIL";
                                Result.ErrCodeL10_Std = "0310";
                                Result.ErrCodeL10_Std_Msg = "OPTION TEST ERROR";

                                // 0x48 and 0x80 give "4880". A match only changes the result text;
                                // the colour and codes stay at fail.
                                Hex.AppendFormat("{0:X2}", 0x48);
                                Hex.AppendFormat("{0:X2}", 0x80);
                                if (Result.ErrCodeOption == Hex.ToString())
                                {
                                    Result.Test_Result = "Serial number found !!";
                                }
                                break;
                            case "FA LAB Request + Ding Judgement":
                            case "STD SEQ + Ding Judgement":
                            case "STD SEQ + MBR + WABORT + DING":
                                Result.Test_Result_Color = 1;
                                Result.Test_Result = "Drive FAIL";
                                Result.ErrCodeL10_Std = "0310";
                                Result.ErrCodeL10_Std_Msg = "OPTION TEST ERROR";
                                // ToUpper makes the step-name check case-insensitive, so a step
                                // named "Option Ding Judge" also matches.
                                if (Result.OptionErrStepName.ToUpper() == "OPTION DING JUDGE")
                                {
                                    // Builds "4580"; a match raises the colour from 1 to 2.
                                    Hex.AppendFormat("{0:X2}", 0x45);
                                    Hex.AppendFormat("{0:X2}", 0x80);
                                    if (Result.ErrCodeOption == Hex.ToString())
                                    {
                                        Result.Test_Result_Color = 2;
                                    }
                                }
                                break;
                            case "TORRITIX Puncture":
                                Result.Test_Result_Color = 1;
                                Result.Test_Result = "Drive FAIL";
                                Result.ErrCodeL10_Std = "0310";
                                Result.ErrCodeL10_Std_Msg = "OPTION TEST ERROR";

                                // A "4180" code turns the failure set just above back into a pass
                                // with colour 0.
                                Hex.AppendFormat("{0:X2}", 0x41);
                                Hex.AppendFormat("{0:X2}", 0x80);
                                if (Result.ErrCodeOption == Hex.ToString())
                                {
                                    Result.Test_Result_Color = 0;
                                    Result.Test_Result = "Drive PASS";
                                    Result.ErrCodeL10_Std = "0100";
                                    Result.ErrCodeL10_Std_Msg = "NO ERROR";
                                }
                                break;
                            case "Evvenia Evaluation":
                            case "Evvenia Option":

                                // "X2" writes uppercase digits, so 0xf0 becomes "F0" and the code
                                // compared is "46F0".
                                Hex.AppendFormat("{0:X2}", 0x46);
                                Hex.AppendFormat("{0:X2}", 0xf0);
                                // Any code other than "46F0" marks a fail; "46F0" leaves Result as
                                // the main-step judgement set it.
                                if (Result.ErrCodeOption != Hex.ToString())
                                {
                                    Result.Test_Result_Color = 1;
                                    Result.Test_Result = "Drive FAIL";
                                    Result.ErrCodeL10_Std = "0310";
                                    Result.ErrCodeL10_Std_Msg = "OPTION TEST ERROR";
                                }
                                break;
                            case "Google Test and Security Erase":
                            case "Google Test Only":
                            case "Google Test + Erase + Verify":
                            case "Google Erase + Verify":
                                // bErr is set by whichever prefix block matches, so the
                                // unknown-prefix fallback further down is skipped once a code has
                                // been classified.
                                bool bErr = false;
                                // Colour 2 is the starting point; only the final CID/NFF
                                // classification can lower it to 0 or 1.
                                Result.Test_Result_Color = 2;

                                // 1st Command (Erase or Google Unlock)
                                if (Result.ErrCodeOption.Substring(0, 2) == "13" && !bErr)
                                {
                                    //fail command
                                    switch (Result.ErrCodeOption.Substring(2, 2))
                                    {
                                        // The first two hex digits pick the failing command and
                                        // the last two the failure kind. Example: "1308" gives
                                        // "0311", and "1348" or "13E1" give "0312".
                                        case "08":
                                            Result.ErrCodeL10_Std_Msg = "SECURITY ERASE ERROR - COMMAD FAIL";
                                            Result.ErrCodeL10_Std = "0311";
                                            break;

                                        case "1E":
                                            Result.ErrCodeL10_Std_Msg = "SECURITY ERASE ERROR - OTHER";
                                            Result.ErrCodeL10_Std = "0313";
                                            break;

                                        case "1F":
                                            Result.ErrCodeL10_Std_Msg = "SECURITY ERASE ERROR - OTHER";
                                            Result.ErrCodeL10_Std = "0313";
                                            break;

                                        case "48":
                                            Result.ErrCodeL10_Std_Msg = "SECURITY ERASE ERROR - TIMEOUT";
                                            Result.ErrCodeL10_Std = "0312";
                                            break;

                                        case "E1":
                                            Result.ErrCodeL10_Std_Msg = "SECURITY ERASE ERROR - TIMEOUT";
                                            Result.ErrCodeL10_Std = "0312";
                                            break;

                                        // Any other second pair after prefix "13" falls back to
                                        // "0314".
                                        default:
                                            Result.ErrCodeL10_Std_Msg = "UNKOWN ERROR";
                                            Result.ErrCodeL10_Std = "0314";
                                            break;
                                    }
                                    bErr = true;
                                }

                                // 2nd Command (Set Security Data or Set Google Password)
                                if (Result.ErrCodeOption.Substring(0, 2) == "1F" && !bErr) // Set Security Data
                                {
                                    //Fail command
                                    switch (Result.ErrCodeOption.Substring(2, 2))
                                    {
                                        // Example: "1F5F" maps to "0315", and "1FF0" to "0316".
                                        case "1F":
                                            Result.ErrCodeL10_Std_Msg = "SECURITY CHANGE - COMMAND FAIL";
                                            Result.ErrCodeL10_Std = "0314";
                                            break;

                                        case "5F":
                                            Result.ErrCodeL10_Std_Msg = "SECURITY CHANGE -COMMAND TIMEOUT";
                                            Result.ErrCodeL10_Std = "0315";
                                            break;

                                        case "F0":
                                            Result.ErrCodeL10_Std_Msg = "IDENFIFY DEVICE COMMAND - FAIL";
                                            Result.ErrCodeL10_Std = "0316";
                                            break;

                                        default:
                                            Result.ErrCodeL10_Std_Msg = "SECURITY CHANGE - OTHER FAIL";
                                            Result.ErrCodeL10_Std = "0316";
                                            break;
                                    }
                                    bErr = true;
                                }
                                if (Result.ErrCodeOption.Substring(0, 2) == "4D" && !bErr)
                                {
                                    //Data Comparing Fail
                                    switch (Result.ErrCodeOption.Substring(2, 2))
                                    {

                                        // Example: "4D00" and "4D40" give "0317", while "4DE0"
                                        // gives "0319".
                                        case "00":
                                            Result.ErrCodeL10_Std_Msg = "DATA COMPARE FAIL - READ FAIL";
                                            Result.ErrCodeL10_Std = "0317";
                                            break;
                                        case "40":
                                            Result.ErrCodeL10_Std_Msg = "DATA COMPARE FAIL - READ FAIL";
                                            Result.ErrCodeL10_Std = "0317";
                                            break;

                                        case "03":
                                            Result.ErrCodeL10_Std_Msg = "DATA COMPARE FAIL - WRITE FAIL";
                                            Result.ErrCodeL10_Std = "0318";
                                            break;
                                        case "0F":
                                            Result.ErrCodeL10_Std_Msg = "DATA COMPARE FAIL - WRITE FAIL";
                                            Result.ErrCodeL10_Std = "0318";
                                            break;

                                        case "43":
                                            Result.ErrCodeL10_Std_Msg = "DATA COMPARE FAIL - WRITE FAIL";
                                            Result.ErrCodeL10_Std = "0318";
                                            break;
                                        case "07":
                                            Result.ErrCodeL10_Std_Msg = "DATA COMPARE FAIL - TIME OUT";
                                            Result.ErrCodeL10_Std = "0320";
                                            break;

                                        case "E0":
                                            Result.ErrCodeL10_Std_Msg = "DATA COMPARE FAIL - CRITERIA OVER";
                                            Result.ErrCodeL10_Std = "0319";
                                            break;

                                        default:
                                            Result.ErrCodeL10_Std_Msg = "DATA COMPARE FAIL - OTHER FAIL";
                                            Result.ErrCodeL10_Std = "0321";
                                            break;
                                    }
                                    bErr = true;
                                }
                                // This runs when the prefix is not "13", "1F", "4D", "00" or "FF".
                                // Its break leaves the switch before the classification below, so
                                // colour stays 2 and Test_Result keeps its earlier text.
                                if (Result.ErrCodeOption.Substring(0, 2) != "00"
                                    && Result.ErrCodeOption.Substring(0, 2) != "FF"
                                    && !bErr)
                                {
                                    Result.ErrCodeL10_Std = "0316";
                                    Result.ErrCodeL10_Std_Msg = "UNKOWN ERROR";
                                    break;
                                }

                                // Codes with prefix "00" or "FF" reach here, along with classified
                                // "13", "1F" and "4D" codes, which also get a Crush/NTF/RTV label.
                                string cmd = Result.ErrCodeOption;
                                // Same padded three-character prefix as in the all-zero branch
                                // above.
                                string tmp = Result.ErrCodeL10_Message.PadLeft(3).Substring(0, 3);
                                if (tmp == ("CID"))
                                {
                                    Result.Test_Result_Color = 2;
                                    Result.Test_Result = "Crush";
                                }
                                else if (Result.ErrCodeL10_main == 0x0310
                                    || Result.ErrCodeL10_main == 0x0311
                                    || Result.ErrCodeL10_main == 0x0317
                                    || Result.ErrCodeL10_main == 0x0422
                                    )
                                {
                                    Result.Test_Result_Color = 2;
                                    Result.Test_Result = "Crush";
                                }
                                else if (cmd == "FFFF")
                                {
                                    Result.Test_Result_Color = 2;
                                    Result.Test_Result = "Crush";
                                }
                                else if (cmd == "0000")
                                {
                                    if (tmp == ("NFF"))
                                    {
                                        Result.Test_Result_Color = 0;
                                        Result.Test_Result = "NTF";
                                    }
                                    else
                                    {
                                        Result.Test_Result_Color = 1;
                                        Result.Test_Result = "RTV";
                                    }
                                }
                                else
                                {
                                    // Every other option code ends as Crush with colour 2,
                                    // including classified codes such as "4DE0".
                                    Result.Test_Result_Color = 2;
                                    Result.Test_Result = "Crush";
                                }
                                break;

                            // Test names without their own case get the generic option-fail
                            // values.
                            default:
                                Result.Test_Result_Color = 1;
                                Result.Test_Result = "Drive FAIL";
                                Result.ErrCodeL10_Std = "0310";
                                Result.ErrCodeL10_Std_Msg = "OPTION TEST ERROR";
                                break;
                        }
                    }
                }
            }
            else
            {
                // "FFFF" marks that no step produced an option code; the colour and text are
                // mostly left to the main judgement.
                Result.ErrCodeOption = "FFFF";
                switch (Result.TestName)
                {
                    case "TORRITIX Ohio NFF Test":
                        Result.Test_Result = "Drive FAIL";
                        break;
                    case "TORRITIX Ohio Pre-Screaning Test":


                        // Colour 4 is set only when the main error code is zero.
                        if (Result.ErrCodeL10_main == 0)
                        {
                            Result.Test_Result_Color = 4;
                        }
                        break;
                    // Other test names keep Result unchanged apart from the "FFFF" option code.
                    default:


                        break;
                }

            }

        }

        /// <summary>
        /// Same judgement as JudgeTotalOptionResult, but the stored code is prefixed with the
        /// number of steps spanned by the option codes. It uses GetOptionStartStep and
        /// JudgeStepResults_Option_sub_old instead of the single last-step search.
        /// </summary>
        private void JudgeTotalOptionResult_OLD(int PortIndex, int LastStep, ref StepResultStruct[,] StepResult, ref ResultStruct Result)
        {
            int ret = 0;
            string ErrCodeTmp = "";

            // Main 編 判断
            ret = JudgeStepResults_Option_main(PortIndex, LastStep, ref StepResult);
            Result.OptionRunFlag = StepResult[PortIndex, ret].OptionRunFlag;

            // Unlike JudgeStepResults_Option_sub, this search returns 1 rather than 0 when no step
            // has an option code.
            ret = JudgeStepResults_Option_sub_old(PortIndex, LastStep, ref StepResult);

            // Step codes here are compared with three-character literals such as "000", not four.
            ErrCodeTmp = StepResult[PortIndex, ret].ErrCodeOption;

            Result.OptionErrStepName = ListTestCondition[PortIndex][ret].ItemName;

            string ErrCode = "";
            // startStep is -1 when no step has an option code, so the branch below is decided by
            // startStep, not by ret.
            int startStep = GetOptionStartStep(PortIndex, LastStep, ref StepResult);
            if (startStep > 0)
            {
                // len counts the steps from the first to the last flagged step, inclusive. For
                // example, startStep 4 and ret 6 give 3.
                int len = ret - startStep + 1;

                // len is written in decimal in front of the step code. For example, len 1 and
                // "100" give "1100", and len 3 and "100" give "3100".
                ErrCode = len.ToString("") + ErrCodeTmp;

                if (bMode == 5)
                {
                    // A three-character zero code is rewritten as the four-character "0000".
                    if (ErrCodeTmp == "000")
                    {
                        Result.ErrCodeOption = "0000";
                        Result.ErrCodeL10_Std = "0100";
                        Result.ErrCodeL10_Std_Msg = "NO ERROR";
                    }
                    else
                    {
                        Result.Test_Result = "Drive FAIL";
                        // On failure the stored option code is the step-count-prefixed string, not
                        // the raw step code.
                        Result.ErrCodeOption = ErrCode;
                        if (Result.Test_Result_Color == 0)
                        {
                            Result.Test_Result_Color = 1;
                        }

                        Result.ErrCodeL10_Std = "0310";
                        Result.ErrCodeL10_Std_Msg = "OPTION TEST ERROR";
                    }

                }
                else if (bMode == 11)
                {
                    // Same drive-info and power-on-hours rule as mode 11 in
                    // JudgeTotalOptionResult.
                    if (Result.Test_Result_Color == 0)
                    {
                        if (m_ATAHdd_info[PortIndex].ProductType == 2)
                        {
                            if ((m_ATAHdd_info[PortIndex].ModelType == 12) || (m_ATAHdd_info[PortIndex].ModelType == 20))
                            {
                                if (m_ATAHdd_info[PortIndex].PowerOnHours >= (ulong)m_POHLimit)
                                {
                                    Result.Test_Result_Color = 3;
                                    Result.ErrCodeOption = "49" + "E0";
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Only an all-zero code goes to the name-based pass handling below.
                    if (ErrCodeTmp == "000")
                    {
                        Result.ErrCodeOption = "0000";
                        switch (Result.TestName)
                        {
                            case "Evvenia Evaluation":
                            case "Evvenia Option":
                            case "STD SEQ + Extended Self Test(Always)":
                            case "Telrera Screening":
                            case "FA LAB Request + Ding Judgement":
                            case "STD SEQ + Ding Judgement":
                                break;

                            case "TORRITIX Ohio NFF Test":
                                Result.Test_Result_Color = 3;
                                Result.Test_Result = "Drive PASS";
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";
                                break;

                            case "TORRITIX Puncture":
                                Result.Test_Result_Color = 0;
                                Result.Test_Result = "Drive PASS";
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";

                                break;

                            case "Spin up at POR":
                            case "Not spin up at POR":
                            case "RI Seq for Draviria Norverix":
                                Result.Test_Result_Color = 0;
                                Result.Test_Result = "Drive PASS";
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";

                                break;

                            case "Change SATA Speed 1.5 Gbps":
                            case "Change SATA Speed 3.0 Gbps":
                            case "Change SATA Speed 6.0 Gbps":
                            case "Change Quiet Seek Mode":
                            case "Change Nomal Seek Mode":
                                Result.Test_Result_Color = 0;
                                Result.Test_Result = "Drive PASS";
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";

                                break;

                            default:
                                Result.Test_Result = "Drive PASS";
                                if (Result.Test_Result_Color != 0)
                                {
                                    Result.Test_Result_Color = 3;
                                }
                                Result.ErrCodeL10_Std = "0100";
                                Result.ErrCodeL10_Std_Msg = "NO ERROR";
                                break;
                        }

                    }
                    else
                    {
                        // Fail values are set first, then refined by name; names without a case
                        // keep them.
                        Result.Test_Result_Color = 1;
                        Result.Test_Result = "Drive FAIL";
                        Result.ErrCodeL10_Std = "0310";
                        Result.ErrCodeL10_Std_Msg = "OPTION TEST ERROR";
                        switch (Result.TestName)
                        {
                            case "SUN Special Seq":
                                // "1100" means a single-step span with step code "100".
                                if (ErrCode == "1100")
                                {
                                    Result.Test_Result_Color = 2;
                                    Result.ErrCodeL10_Std = "0250";
                                }
                                break;

                            case "Telrera Screening":
                                // Only the result text changes; the fail colour and codes stay.
                                if (ErrCode == "1998")
                                {
                                    Result.Test_Result = "Serial number found !!";
                                }
                                break;

                            case "FA LAB Request + Ding Judgement":
                            case "STD SEQ + Ding Judgement":
                            case "STD SEQ + MBR + WABORT + DING":
                                // Both the step-name check and the code must match before the
                                // colour is raised to 2.
                                if (Result.OptionErrStepName.ToUpper() == "OPTION DING JUDGE" && ErrCode == "1100")
                                    Result.Test_Result_Color = 2;
                                break;


                            default:
                                break;
                        }
                        // The switch compares the local ErrCode; ErrCodeOption only gets the
                        // prefixed value after it.
                        Result.ErrCodeOption = ErrCode;

                    }
                }
            }

            else
            {
                // Reached when GetOptionStartStep found no coded step; the option code is marked
                // "FFFF".
                Result.ErrCodeOption = "FFFF";
                switch (Result.TestName)
                {
                    case "TORRITIX Ohio NFF Test":
                        Result.Test_Result = "Drive FAIL";
                        break;
                    // Colour 4 is set only for this name and only when the main error code is
                    // zero.
                    case "TORRITIX Ohio Pre-Screaning Test":
                        if (Result.ErrCodeL10_main == 0)
                        {
                            Result.Test_Result_Color = 4;
                        }
                        break;
                    default:


                        break;
                }

            }

        }

        /// <summary>
        /// ステップ結果判定 [オプション]
        /// </summary>
        private int JudgeStepResults_Option_main(int PortIndex, int LastStep, ref StepResultStruct[,] StepResult)
        {
            // Returns the first step holding the strictly highest OptionRunFlag among steps 1 to
            // LastStep. Example: flags 2, 5, 5, 1 on steps 1 to 4 return 2. If every flag is 0 or
            // below, the result is 0.
            int Ret = 0;
            int OldFlag = 0;
            for (int i = 1; i < LastStep + 1; i++)
            {
                // The strict comparison keeps the earliest step on ties; starting OldFlag at 0
                // ignores non-positive flags.
                if (StepResult[PortIndex, i].OptionRunFlag > OldFlag)
                {
                    OldFlag = StepResult[PortIndex, i].OptionRunFlag;
                    Ret = i;
                }
            }

            return Ret;

        }

        private int JudgeStepResults_Option_sub(int PortIndex, int LastStep, ref StepResultStruct[,] StepResult)
        {
            // Returns the last step from 1 to LastStep whose ErrCodeOption is non-null, non-empty
            // and not "FFFF", or 0 if none. Example: codes on steps 2 and 5 return 5.
            int Ret = 0;

            for (int i = 1; i < LastStep + 1; i++)
            {
                if (StepResult[PortIndex, i].ErrCodeOption != null && !(StepResult[PortIndex, i].ErrCodeOption == "") && !(StepResult[PortIndex, i].ErrCodeOption == "FFFF"))
                {
                    Ret = i;
                }
            }

            return Ret;
        }


        private int JudgeStepResults_Option_sub_old(int PortIndex, int LastStep, ref StepResultStruct[,] StepResult)
        {
            // Same scan as JudgeStepResults_Option_sub, but it starts from 1, so "no coded step"
            // cannot be told apart from "step 1 is the last coded step".
            int Ret = 1;

            for (int i = 1; i < LastStep + 1; i++)
            {
                if (StepResult[PortIndex, i].ErrCodeOption != null && !(StepResult[PortIndex, i].ErrCodeOption == "") && !(StepResult[PortIndex, i].ErrCodeOption == "FFFF"))
                {
                    Ret = i;
                }
            }
            return Ret;
        }


        private int GetOptionStartStep(int PortIndex, int LastStep, ref StepResultStruct[,] StepResult)
        {
            // Returns the first step with a non-null, non-empty, non-"FFFF" option code, or -1 if
            // none. Together with JudgeStepResults_Option_sub_old it bounds the span counted by
            // the judge above.
            int Ret = -1;

            for (int i = 1; i < LastStep + 1; i++)
            {
                if (StepResult[PortIndex, i].ErrCodeOption != null && !(StepResult[PortIndex, i].ErrCodeOption == "") && !(StepResult[PortIndex, i].ErrCodeOption == "FFFF"))
                {
                    Ret = i;
                    // break stops at the first match, which makes this the start of the span
                    // rather than its end.
                    break;
                }
            }

            return Ret;
        }

        //saves single steps results
        private void SaveStepResult(ref HDDTests hdTest, HDDInfoStruct hddinfo, int index, int LastStep, int iHDDType, ref StepResultStruct[,] StepResult, ref PortStatusStruct port_sts)
        {
            // Builds the log text for step LastStep of port index and writes it to
            // port_sts.SaveFilePath. The two hdTest message calls write their text into that
            // step's StepResult entry through ref.
            StringBuilder LastLog = new StringBuilder();
            StringBuilder Reference = new StringBuilder();

            byte FmtType = 0x02;

            // The cast to byte keeps only the low eight bits of ErrCode if the field is wider.
            hdTest.GetErrMessage((byte)StepResult[index, LastStep].ErrCode, FmtType, ref StepResult[index, LastStep].ErrMessage);

            byte LevType = 0x01;

            hdTest.GetLevel10FAMessage(StepResult[index, LastStep].ErrCodeL10_main, LevType, ref StepResult[index, LastStep].ErrCodeL10_Message);

            // Security level 5 and above gets the detailed log with timing lines; lower levels get
            // only hdTest's standard error log.
            if (SecurityLevel >= 5)
            {
                StringSeikika sei = new StringSeikika();

                // The display name is upper-cased and then passed through Seikika, so the prefix
                // and "SEEK" checks below see the result of that call.
                string StepNameTmp = ListTestCondition[index][LastStep].ItemNameForDisplay;
                StepNameTmp = StepNameTmp.ToUpper();
                StepNameTmp = sei.Seikika(StepNameTmp);

                LastLog.Append(hdTest.GetErrorLog());
                LastLog.Append(" ----------------------------------------------------------------------------------------------\r\n");
                string LogTmp1 = "";
                // Result code 2 labels the end time "Skipped"; every other code labels it
                // "Completed".
                if (hdTest.GetResultCode() == 2)
                {
                    LogTmp1 = "Skipped  :" + string.Format("{0:MM/dd/yyyy HH:mm:ss}", StepResult[index, LastStep].TestEndTime);
                }
                else
                {
                    LogTmp1 = "Completed:" + string.Format("{0:MM/dd/yyyy HH:mm:ss}", StepResult[index, LastStep].TestEndTime);
                }


                LastLog.Append(PartialString.Align(LogTmp1, 94) + "\r\n");

                // Elapsed time is added for names starting with SEQ or RND, when
                // CheckOptionStepNumber(18) is true, or when "SEEK" appears after the first
                // character, except for the two seek-mode names. Substring(0, 3) needs a name of
                // at least three characters. Example: "FULLSEEK" has "SEEK" at index 4, so it
                // qualifies.
                if (StepNameTmp.Substring(0, 3) == "SEQ" || StepNameTmp.Substring(0, 3) == "RND" || hdTest.CheckOptionStepNumber(18) || (StepNameTmp.IndexOf("SEEK", 0, StepNameTmp.Length) > 0 && StepNameTmp != "SETQUIETSEEKMODE" && StepNameTmp != "SETNOMALSEEKMODE"))
                {
                    // Hours, Minutes and Seconds are TimeSpan components, not totals: a duration
                    // of 1 day 2 h 5 min prints as "2 hrs 5 min".
                    TimeSpan durationTime = StepResult[index, LastStep].TestEndTime.Subtract(StepResult[index, LastStep].TestStartTime);
                    LastLog.Append("                                ");
                    LastLog.Append("Elapsed Time : ");
                    LastLog.Append(durationTime.Hours + " hrs ");
                    LastLog.Append(durationTime.Minutes + " min ");
                    LastLog.Append(durationTime.Seconds + " sec ");
                    LastLog.Append("\r\n");
                }

                LastLog.Append(" ==============================================================================================\r\n");
                Reference.Append(hdTest.GetReferenceLog());
            }
            else
            {
                LastLog.Append(hdTest.GetStdErrorLog());
            }

            // A failed save only shows a message box; the exception is not passed to the caller.
            try
            {
                LogFile.SaveLog(ref port_sts.SaveFilePath, ref LastLog);
            }
            catch (Exception err)
            {
                MessageBox.Show("Data Save Faile.\r\n(" + err.Message + ")");
            }
        }


        private void SaveTotalResult(ref HDDInfoStruct hddinfo, ref ResultStruct rslt, int index, ref PortStatusStruct port_sts)
        {
            // Writes the total result for one port in two parts: a header with version and barcode
            // data, then a disposition and classification block.
            StringBuilder sb = new StringBuilder();
            System.String TotalString;

            //Program Version表示
            TotalString = m_userInfo.VelviBex_Ver + m_userInfo.VelviBex_Edition + "-" + m_userInfo.VelviBex_Build;
            // The header combines three version fields into one string and passes the security
            // level to CopyLight.
            sb.Append(LogFile.CopyLight(TotalString, m_userInfo.HiUtil_Ver, SecurityLevel));

            // rslt is passed by ref to both calls before any text is built, so the disposition and
            // classification printed below reflect its state after them.
            HDDTests hdTest = new HDDTests();
            hdTest.SetClassificationMsg(ref rslt);
            hdTest.SetDisposition(hddinfo, ref rslt);

            if (SecurityLevel >= 5)
            {
                BarcodeContsClass WorkLog = new BarcodeContsClass();
                // CompareBarCode returns an index into m_alBarCodeData, or -1 when nothing
                // matches.
                int Counter = CompareBarCode(ref m_alBarCodeData, hddinfo);
                if (Counter != -1)
                {
                    WorkLog = (BarcodeContsClass)m_alBarCodeData[Counter];
                }
                else
                {
                    // Without a match, the fresh WorkLog is padded with empty strings up to 35
                    // entries before BarTotalResult reads it.
                    if (WorkLog == null)
                    {
                        for (int sCnt = 0; sCnt < 35; sCnt++)
                        {
                            WorkLog.Add("");
                        }
                    }
                    else
                    {
                        if (WorkLog.Count < 35)
                        {
                            for (int HCnt = WorkLog.Count; HCnt < 35; HCnt++)
                            {
                                WorkLog.Add("");
                            }
                        }
                    }

                }

                sb.Append(LogFile.BarTotalResult(hddinfo, rslt, WorkLog));
            }
            else if (SecurityLevel > 0)
            {
                sb.Append(LogFile.BarTotalResultSTD(hddinfo, rslt));
            }



            // The header goes through InsertSaveLog, while the disposition text below goes through
            // SaveLog.
            LogFile.InsertSaveLog(ref port_sts.SaveFilePath, ref sb);

            StringBuilder sbDisp = new StringBuilder();
            // Main code 0x0990 replaces the boxed disposition with a single separator line.
            if (rslt.ErrCodeL10_main != 0x0990)
            {
                sbDisp.Append("    +-------------------------------------------------------------------------------------+\r\n");
                sbDisp.Append("    |" + PartialString.Align("DISPOSITION", 85) + "|\r\n");
                sbDisp.Append("    +-------------------------------------------------------------------------------------+\r\n");

                sbDisp.Append("                   ********************************************************\r\n");


                // "4BE0" is the option code JudgeTotalOptionResult compares for this same test
                // name, and it adds one extra line inside the box.
                if (rslt.TestName == "SUN Special Seq" && rslt.ErrCodeOption == "4BE0")
                {
                    string MsgAdd = "Do Not Return to Draviria";
                    sbDisp.Append("                   *" + PartialString.Align(MsgAdd.Trim(), 54) + "*\r\n");
                }

                // The disposition text is trimmed and aligned to 54 characters so it sits between
                // the asterisk borders.
                sbDisp.Append("                   *" + PartialString.Align(rslt.L1Disposition.Trim(), 54) + "*\r\n");
                sbDisp.Append("                   ********************************************************\r\n");

            }
            else
            {
                sbDisp.Append(" ==============================================================================================\r\n");
            }

            sbDisp.Append("\r\n");

            // The classification line is written for level 5 and above and for level 0 and below;
            // levels 1 to 4 omit it.
            if (SecurityLevel >= 5)
            {
                sbDisp.Append("     " + PartialString.Align(rslt.Classification.Trim(), 85) + "\r\n");
            }
            else if (SecurityLevel <= 0)
            {
                sbDisp.Append("     " + PartialString.Align(rslt.Classification.Trim(), 85) + "\r\n");
            }

            sbDisp.Append("\r\n");
            LogFile.SaveLog(ref port_sts.SaveFilePath, ref sbDisp);

        }

        private void SaveAbortMessage(int index, AxMSFlexGridLib.AxMSFlexGrid flxPort)
        {
            // Writes an abort notice with the current time to the port's log file, then calls
            // BainaryToGZ for the same port.
            StringBuilder LastLog = new StringBuilder();
            // This line has no line break, so the timestamp follows on the same line.
            LastLog.Append("          This Test was aborted by Abort button pushing.");
            LastLog.Append("         TimeStamp :" + string.Format("{0:MM/dd/yyyy HH:mm:ss}", DateTime.Now) + "\r\n");
            LastLog.Append(" ==============================================================================================\r\n");

            LogFile log = new LogFile();
            // A port of the ATA grid uses the ATA port and drive arrays, a port of the SCSI grid
            // the SCSI arrays with the same index.
            if (flxPort == flexATAPortInfo)
            {
                LogFile.SaveLog(ref m_ATAPort_sts[index].SaveFilePath, ref LastLog);
                // index + 1 is passed, so BainaryToGZ receives a number one higher than the array
                // index used here.
                BainaryToGZ(m_ATAHdd_info[index], index + 1);
            }
            else
            {
                LogFile.SaveLog(ref m_SCSIPort_sts[index].SaveFilePath, ref LastLog);
                BainaryToGZ(m_SCSIHdd_info[index], index + 1);
            }
        }
    }
}
