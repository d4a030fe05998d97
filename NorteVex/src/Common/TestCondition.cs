/*
 * Builds preset drive-test sequences as arrays of TestConditionStruct and provides the helpers
 * that check and score them. Each builder fills an array of MaxTestItem + 1 slots with filler
 * items that have ExecuFlag set. It then writes a header at slot 0, the runnable steps, an "END"
 * marker after them and a second "END" in the last slot, and returns the array as object. A caller
 * can check such an array with TestSeqSyntaxCheck, which looks up each item name in command.ini
 * through CheckSyntax, and can copy it to several ports with SetDefaultConditionForAllPort. Spec
 * checks use KugiriMoji2Byte to turn an operator into a code and CheckData to apply that code, and
 * GetLBAfromPercent turns a percentage into an LBA window. The class has no fields, so calls share
 * no state and can come in any order.
 */
using System;
using System.Collections.Generic;

namespace NorteVex.Common
{
    /// <summary>
    /// The class has no fields and no constructor, so one instance can serve any number of calls.
    /// The builders return object, so a caller must cast the result back to TestConditionStruct[],
    /// or to TestConditionStruct[,] for SetDefaultConditionForAllPort, before reading it.
    /// </summary>
    public class TestCondition
    {
        #region TestConditionのDefault初期化(標準条件)

        /// <summary>
        /// Builds the default item list for the standard sequence. Slot 0 is the sequence header,
        /// slots 1 to 7 are the test steps, and slot 8 is "END". MaxTestItem must be at least 8, or
        /// the fixed index writes below throw IndexOutOfRangeException.
        /// </summary>
        public object SetDefaultCondition(byte MaxTestItem)
        {
            // The cap of 254 keeps the array at 255 or fewer slots, so every index still fits the
            // (byte) casts of Number and NumberForDisplay.
            if (MaxTestItem >= 254)
            {
                // A byte holds at most 255, so this branch only changes an input of 255, which
                // becomes 254. An input of 254 is assigned to itself.
                MaxTestItem = 254;
            }
            // The array has one slot more than MaxTestItem, so MaxTestItem is itself a valid
            // index. Example: MaxTestItem 20 gives 21 slots, 0 to 20, and the closing END goes in
            // slot 20.
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            // Every slot starts as an enabled "Seq Read Verify" with a sector count of 0. Slots
            // after the "END" marker keep this filler.
            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                // Every slot gets its own new object before any fixed index is set. The step
                // blocks below therefore only overwrite fields, and every slot past the configured
                // steps already holds a complete filler item.
                t_cond[i] = new TestConditionStruct();
                // The filler name "Seq Read Verify" is not the same string as "Sequential Read
                // Verify", which the configured read-verify steps in the other builders use.
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                // Number always equals the array index. Later blocks change only NumberForDisplay,
                // so the header keeps Number 0 while it displays 30.
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                // The header block sets NumberForSubItem to -1 again, so every slot in the
                // returned array has -1.
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            // Slot 0 names the whole sequence, not a step. It always shows as number 30, whatever
            // its index.
            t_cond[0].ItemName = "Standard Sequence";
            // ItemName keeps the long name and ItemNameForDisplay the short one. The two fields
            // are set separately here, while the filler loop and the END slot copy one into the
            // other.
            t_cond[0].ItemNameForDisplay = "Std. Seq";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            // Slots 1 to 7 set only names, display numbers and the options shown. Every other
            // field keeps its filler value, so each step still has SectorCount 0 and ExecuFlag
            // true.
            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            // SpecString1 labels Spec1. This step has a head gain spec of 60 with SpecDef1 set to
            // 1. Head AMP is the only step in this class that fills the Spec fields.
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            // NumberForDisplay is set to the slot's own index, the same value the filler loop
            // already gave it. In this builder the display numbers therefore match the indices
            // from slot 1 to slot 8.
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            // The display name joins two labels with '@'. This class only stores the string and
            // never splits it.
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            // The four SMART steps, slots 2 to 5, set only their names and display numbers. They
            // have no options, spec values or limits.
            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            // Each TestOptionNstring names the TestOptionN value written after it, so the two
            // fields read as a label and a value, here Filter = 1 and Read/Write = 1.
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            // Defect Map Check has three labelled options here and a fourth just below. Detail Log
            // is 3 and the other values are 0.
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;
            // The @ prefix makes a verbatim string, which changes nothing for this text. Among the
            // slot-7 Defect Map Check blocks in the builders, only this one sets a fourth option.
            t_cond[7].TestOption4string = @"TypeOfLogOut";
            t_cond[7].TestOption4 = 0;

            // The first "END" marks where the runnable steps stop. TestSeqSyntaxCheck stops
            // scanning at the first item named END.
            t_cond[8].ItemName = "END";
            // END copies its ItemName into the display name, so the marker shows as END.
            t_cond[8].ItemNameForDisplay = t_cond[8].ItemName;
            t_cond[8].NumberForDisplay = 8;

            // The last slot is always "END", even when MaxTestItem is larger than the number of
            // configured steps.
            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        /// <summary>
        /// Holds the same steps as SetDefaultCondition under a "Quick Test" header. Defect Map
        /// Check sets no fourth option here. MaxTestItem must be at least 8.
        /// </summary>
        public object SetDefaultShortTestCondition(byte MaxTestItem)
        {
            // Same clamp as the standard builder: an input of 255 becomes 254.
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }

            // The layout below repeats the standard builder slot for slot in separate code, so
            // editing the shared steps in one builder leaves the other unchanged.
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            // Only the header differs from the standard sequence. ItemName is "Standard Test",
            // while the display shows "Quick Test".
            t_cond[0].ItemName = "Standard Test";
            t_cond[0].ItemNameForDisplay = "Quick Test";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            // Slots 1 to 7 repeat the standard builder's values exactly, the Head AMP spec of 60
            // included.
            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            t_cond[8].ItemName = "END";
            t_cond[8].ItemNameForDisplay = t_cond[8].ItemName;
            t_cond[8].NumberForDisplay = 8;

            // With MaxTestItem 8 the final END goes in slot 8, which already holds END. Larger
            // values leave slots 9 up to MaxTestItem - 1 as filler.
            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        /// <summary>
        /// Builds the erase sequence: header, one "Data Erase" step, then "END" at slot 2.
        /// MaxTestItem must be at least 2.
        /// </summary>
        public object SetDefaultDataEraseTestCondition(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }

            // With MaxTestItem 2 the array has just three slots: header, Data Erase and END.
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                // Filler slots here are named "Seq Vfy", not "Seq Read Verify".
                t_cond[i].ItemName = "Seq Vfy";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            // The display name "Data Erase" is the same as the single step's name and display name
            // below.
            t_cond[0].ItemName = "Standard Data Erase";
            t_cond[0].ItemNameForDisplay = "Data Erase";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;
            
            // The Data Erase step sets no options, LBA range or error limit. It keeps the filler's
            // SectorCount 0 and ExecuFlag true.
            t_cond[1].ItemName = "Data Erase";
            t_cond[1].ItemNameForDisplay = "Data Erase";
            t_cond[1].NumberForDisplay = 1;


            t_cond[2].ItemName = "END";
            t_cond[2].ItemNameForDisplay = t_cond[2].ItemName;
            // END displays 2, the same as its slot index.
            t_cond[2].NumberForDisplay = 2;


            // Slots from 3 up to MaxTestItem - 1 keep the "Seq Vfy" filler. Example: MaxTestItem
            // 10 leaves slots 3 to 9 as filler and makes slot 10 END.
            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        #endregion

        #region 標準Seq + シーケンシャル・リード・ベリファイ

        /// <summary>
        /// Puts a full-range read verify (slot 1) before the standard steps, which move down by
        /// one. "END" is at slot 9, so MaxTestItem must be at least 9.
        /// </summary>
        public object SetDefaultConditionthanSeqRdVerify(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            // With MaxTestItem 9 the array holds exactly slots 0 to 9, header through END, with no
            // filler.
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            // This header ItemName is the same text that GetTestModeName returns for mode 6.
            t_cond[0].ItemName = "Sequential Read Verify + Standard Sequence";
            t_cond[0].ItemNameForDisplay = "Seq RD VFY+Std. Seq.";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;


            // The step is named "Sequential Read Verify", a different string from the filler's
            // "Seq Read Verify", and it displays as "Seq Vfy".
            t_cond[1].ItemName = "Sequential Read Verify";
            t_cond[1].ItemNameForDisplay = "Seq Vfy";
            t_cond[1].NumberForDisplay = 1;
            t_cond[1].TestOption1string = "Defect Limit";
            // Defect Limit is stored in TestOption1 as 1. ErrorLimit, set below, is a separate
            // field.
            t_cond[1].TestOption1 = 1;
            // Covers 100 percent of the LBA range, and one defect fails the step (ErrorLimit 1).
            t_cond[1].TestLBAPercent = 100;
            t_cond[1].SectorCount = 0;
            t_cond[1].ErrorLimit = 1;

            // The standard steps start one slot later than in SetDefaultCondition, and their
            // display numbers move with them, now 2 to 8.
            t_cond[2].ItemName = "Head AMP";
            t_cond[2].ItemNameForDisplay = "Head Amp";
            t_cond[2].SpecString1 = "Head Gain(%)";
            t_cond[2].Spec1 = 60;
            t_cond[2].SpecDef1 = 1;
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read Status";
            t_cond[3].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read ATTRI";
            t_cond[4].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Errlog";
            t_cond[5].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "SMART Read Log Sect";
            t_cond[6].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[6].NumberForDisplay = 6;

            t_cond[7].ItemName = "Servo Check";
            t_cond[7].ItemNameForDisplay = "Servo Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Filter";
            t_cond[7].TestOption1 = 1;
            t_cond[7].TestOption2string = "Read/Write";
            t_cond[7].TestOption2 = 1;

            // Defect Map Check is at slot 8 here, with the same three options as in the standard
            // builder.
            t_cond[8].ItemName = "Defect Map Check";
            t_cond[8].ItemNameForDisplay = "Defect Map Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "Defect Type";
            t_cond[8].TestOption1 = 0;
            t_cond[8].TestOption2string = "G-List Limit";
            t_cond[8].TestOption2 = 0;
            t_cond[8].TestOption3string = "Detail Log";
            t_cond[8].TestOption3 = 3;


            t_cond[9].ItemName = "END";
            t_cond[9].ItemNameForDisplay = t_cond[9].ItemName;
            // END is at slot 9 and displays 9, so in this builder display numbers still match
            // indices.
            t_cond[9].NumberForDisplay = 9;


            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        #endregion

        #region 標準Seq  -  シーケンシャル・リード・ベリファイ  - 標準Seqのコンベ

        /// <summary>
        /// Runs the standard steps, then a JUDGE Result step, then a full-range read verify. "END"
        /// is at slot 10, so MaxTestItem must be at least 10.
        /// </summary>
        public object SetDefaultConditionWithSeqRdVerify(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            // With MaxTestItem 10 the array holds exactly slots 0 to 10, with no filler.
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            // This header ItemName is the same text that GetTestModeName returns for mode 5.
            t_cond[0].ItemName = "Standard Sequence + Sequential Read Verify";
            t_cond[0].ItemNameForDisplay = "Std. Seq.+Seq RD VFY";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            // Slots 1 to 7 are the standard steps with the standard builder's values. All added
            // steps come after the JUDGE Result step.
            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            // The JudgeType value differs from one sequence builder to the next (0 to 4). It is
            // the only field that tells these JUDGE Result steps apart.
            t_cond[8].ItemName = "JUDGE Result";
            t_cond[8].ItemNameForDisplay = "Result Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "JudgeType";
            // JudgeType 0 also appears in the Format User Area, write-read, read-write-read and
            // MBR Erase builders. JudgeType 1 to 4 each appear in one builder only.
            t_cond[8].TestOption1 = 0;


            // Steps after JUDGE Result restart their display numbers at 8, so both this step and
            // JUDGE Result display 8. Number still follows the index and is 9 here.
            t_cond[9].ItemName = "Sequential Read Verify";
            t_cond[9].ItemNameForDisplay = "Seq Vfy";
            t_cond[9].NumberForDisplay = 8;
            t_cond[9].TestOption1string = "Defect Limit";
            t_cond[9].TestOption1 = 1;
            t_cond[9].TestLBAPercent = 100;
            t_cond[9].SectorCount = 0;
            t_cond[9].ErrorLimit = 1;

            t_cond[10].ItemName = "END";
            t_cond[10].ItemNameForDisplay = t_cond[10].ItemName;
            // END is at slot 10 but displays 9, which follows the display count and not the index.
            t_cond[10].NumberForDisplay = 9;


            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        #endregion

        #region RDM->PDM 追加修復

        /// <summary>
        /// Runs the standard steps and a JUDGE Result step. Then it checks the RDM count, runs a
        /// read verify with a very high error limit, merges RDM into PDM, runs a strict read
        /// verify, and checks the defect map again. "END" is at slot 14, so MaxTestItem must be at
        /// least 14.
        /// </summary>
        public object SetDefaultConditionAddRepair(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            // With MaxTestItem 14 the array holds exactly the header, thirteen steps and END.
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            // This header ItemName is the same text that GetTestModeName returns for mode 7.
            t_cond[0].ItemName = "Standard Sequence + RDM to PDM merge";
            t_cond[0].ItemNameForDisplay = "Std. Seq.+ R to P merge";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            // This JUDGE Result step comes between the standard steps and the repair steps after
            // it.
            t_cond[8].ItemName = "JUDGE Result";
            t_cond[8].ItemNameForDisplay = "Result Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "JudgeType";
            // JudgeType 1 appears only in this builder.
            t_cond[8].TestOption1 = 1;

            // Every step name from here to END starts with "Option", so none equals the slot-7
            // "Defect Map Check". This step has five labelled options.
            t_cond[9].ItemName = "Option Defect Map Check";
            t_cond[9].ItemNameForDisplay = "RDM Count Chk";
            // Display numbers run 8 to 12 across slots 9 to 13, one less than each index.
            t_cond[9].NumberForDisplay = 8;
            t_cond[9].TestOption1string = "Defect Type";
            t_cond[9].TestOption1 = 0;
            t_cond[9].TestOption2string = "G-List Limit";
            // The G-List limit of 300 and the RHE limit of 100 apply only to this first RDM count
            // check. Repair is off here.
            t_cond[9].TestOption2 = 300;
            t_cond[9].TestOption3string = "Detail Log";
            t_cond[9].TestOption3 = 0;
            t_cond[9].TestOption4string = "RHE Limit";
            t_cond[9].TestOption4 = 100;
            t_cond[9].TestOption5string = "Repair ON";
            t_cond[9].TestOption5 = 0;

            // The repair section runs a full-range read verify twice, once before the merge and
            // once after it.
            t_cond[10].ItemName = "Option Sequential Read Verify";
            t_cond[10].ItemNameForDisplay = "Seq Vfy";
            t_cond[10].NumberForDisplay = 9;
            t_cond[10].TestOption1string = "Defect Limit";
            // Defect Limit is 0 in TestOption1 here. The pass after the merge uses 1.
            t_cond[10].TestOption1 = 0;
            t_cond[10].TestLBAPercent = 100;
            t_cond[10].SectorCount = 0;
            // With ErrorLimit 9999 this pass only collects defects for the merge that follows; it
            // does not fail on them.
            t_cond[10].ErrorLimit = 9999;

            t_cond[11].ItemName = "Option RDM to PDM Merge";
            t_cond[11].ItemNameForDisplay = "MERGE RDM";
            // The merge step has the same five option labels as the defect map checks. All values
            // are 0 except Repair ON.
            t_cond[11].NumberForDisplay = 10;
            t_cond[11].TestOption1string = "Defect Type";
            t_cond[11].TestOption1 = 0;
            t_cond[11].TestOption2string = "G-List Limit";
            t_cond[11].TestOption2 = 0;
            t_cond[11].TestOption3string = "Detail Log";
            t_cond[11].TestOption3 = 0;
            t_cond[11].TestOption4string = "RHE Limit";
            t_cond[11].TestOption4 = 0;
            t_cond[11].TestOption5string = "Repair ON";
            // This is the only step with "Repair ON" set to 1, so the merge happens here.
            t_cond[11].TestOption5 = 1;

            t_cond[12].ItemName = "Option Sequential Read Verify";
            t_cond[12].ItemNameForDisplay = "Seq Vfy";
            t_cond[12].NumberForDisplay = 11;
            t_cond[12].TestOption1string = "Defect Limit";
            // This pass, after the merge, is strict again: one defect fails it.
            t_cond[12].TestOption1 = 1;
            t_cond[12].TestLBAPercent = 100;
            t_cond[12].SectorCount = 0;
            t_cond[12].ErrorLimit = 1;

            t_cond[13].ItemName = "Option Defect Map Check";
            t_cond[13].ItemNameForDisplay = "Defect Map Check";
            t_cond[13].NumberForDisplay = 12;
            t_cond[13].TestOption1string = "Defect Type";
            t_cond[13].TestOption1 = 0;
            t_cond[13].TestOption2string = "G-List Limit";
            // The closing check sets G-List Limit to 1 and Detail Log to 3. The first RDM count
            // check used 300 and 0.
            t_cond[13].TestOption2 = 1;
            t_cond[13].TestOption3string = "Detail Log";
            t_cond[13].TestOption3 = 3;
            t_cond[13].TestOption4string = "RHE Limit";
            t_cond[13].TestOption4 = 0;
            t_cond[13].TestOption5string = "Repair ON";
            t_cond[13].TestOption5 = 0;

            t_cond[14].ItemName = "END";
            t_cond[14].ItemNameForDisplay = t_cond[14].ItemName;
            // END is at slot 14 and displays 13.
            t_cond[14].NumberForDisplay = 13;


            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        #endregion

        #region 標準Seq  +  Format Clear RDM

        /// <summary>
        /// After the JUDGE Result step (JudgeType 2), this clears the RDM and then runs a
        /// full-range read verify. "END" is at slot 11, so MaxTestItem must be at least 11.
        /// </summary>
        public object SetDefaultConditionClearRDM(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            t_cond[0].ItemName = "Standard Sequence + Format User Area";
            t_cond[0].ItemNameForDisplay = "Std. Seq.+Fmt. User Area";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            // JudgeType 2 appears only in this builder.
            t_cond[8].ItemName = "JUDGE Result";
            t_cond[8].ItemNameForDisplay = "Result Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "JudgeType";
            t_cond[8].TestOption1 = 2;

            // The Clear RDM step sets only its names and display number. It has no options, LBA
            // range or error limit.
            t_cond[9].ItemName = "Option Format Clear RDM";
            t_cond[9].ItemNameForDisplay = "Clear RDM";
            t_cond[9].NumberForDisplay = 8;

            // This full-range pass runs after the clear and fails on the first defect.
            t_cond[10].ItemName = "Option Sequential Read Verify";
            t_cond[10].ItemNameForDisplay = "Seq Vfy";
            t_cond[10].NumberForDisplay = 9;
            t_cond[10].TestOption1string = "Defect Limit";
            t_cond[10].TestOption1 = 1;
            t_cond[10].TestLBAPercent = 100;
            t_cond[10].SectorCount = 0;
            t_cond[10].ErrorLimit = 1;

            t_cond[11].ItemName = "END";
            t_cond[11].ItemNameForDisplay = t_cond[11].ItemName;
            // END is at slot 11 and displays 10.
            t_cond[11].NumberForDisplay = 10;


            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        #endregion

        #region 標準Seq  + Format User Area

        /// <summary>
        /// Runs a read verify and then a full-range sequential write after the JUDGE Result step.
        /// "END" is at slot 11, so MaxTestItem must be at least 11.
        /// </summary>
        public object SetDefaultConditionFormatUserArea(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            // With MaxTestItem 11 the array holds exactly the header, ten steps and END.
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            t_cond[0].ItemName = "Standard Sequence + Sequential Read Write";
            t_cond[0].ItemNameForDisplay = "Std. Seq.+Seq RD & WR";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            t_cond[8].ItemName = "JUDGE Result";
            t_cond[8].ItemNameForDisplay = "Result Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "JudgeType";
            t_cond[8].TestOption1 = 0;

            // The read verify comes first in this block, so the write that follows runs on a range
            // that has just been read.
            t_cond[9].ItemName = "Option Sequential Read Verify";
            t_cond[9].ItemNameForDisplay = "Seq Vfy";
            t_cond[9].NumberForDisplay = 8;
            t_cond[9].TestOption1string = "Defect Limit";
            t_cond[9].TestOption1 = 1;
            t_cond[9].TestLBAPercent = 100;
            t_cond[9].SectorCount = 0;
            t_cond[9].ErrorLimit = 1;

            // The write is the last step, so no read in this sequence checks the data it writes.
            // TransferMode is set to 1 in TestOption2.
            t_cond[10].ItemName = "Sequential Write";
            t_cond[10].ItemNameForDisplay = "Seq Write";
            t_cond[10].NumberForDisplay = 9;
            t_cond[10].TestOption1string = "Defect Limit";
            t_cond[10].TestOption1 = 1;
            t_cond[10].TestOption2string = "TransferMode";
            t_cond[10].TestOption2 = 1;
            t_cond[10].TestLBAPercent = 100;
            t_cond[10].SectorCount = 0;
            t_cond[10].ErrorLimit = 1;

            t_cond[11].ItemName = "END";
            t_cond[11].ItemNameForDisplay = t_cond[11].ItemName;
            // END is at slot 11 and displays 12.
            t_cond[11].NumberForDisplay = 12;

            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        #endregion

        #region 標準Seq  -  DSTログのクリア

        /// <summary>
        /// After the JUDGE Result step (JudgeType 3), this runs a long SMART self-test, clears the
        /// DST log, then runs a read verify. "END" is at slot 12, so MaxTestItem must be at least
        /// 12.
        /// </summary>
        public object SetDefaultConditionDSTLogClear(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            // The header names only the log clear, but the block also includes a long self-test
            // and a read verify.
            t_cond[0].ItemName = "Standard Sequence + DST Log Clear";
            t_cond[0].ItemNameForDisplay = "Std. Seq.+ DST Log Clear";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            t_cond[8].ItemName = "JUDGE Result";
            t_cond[8].ItemNameForDisplay = "Result Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "JudgeType";
            t_cond[8].TestOption1 = 3;

            // The long self-test runs before the DST log clear, so that clear removes this run's
            // own self-test entry as well.
            t_cond[9].ItemName = "SMART LONG";
            t_cond[9].ItemNameForDisplay = "SelfTest Long";
            t_cond[9].NumberForDisplay = 8;
            

            // DST Log Clear, like SMART LONG above it, sets only its names and display number.
            t_cond[10].ItemName = "DST Log Clear";
            t_cond[10].ItemNameForDisplay = "DST Log Clear";
            t_cond[10].NumberForDisplay = 9;


            // This last pass runs after both log steps and fails on one defect.
            t_cond[11].ItemName = "Option Sequential Read Verify";
            t_cond[11].ItemNameForDisplay = "Seq Vfy";
            t_cond[11].NumberForDisplay = 10;
            t_cond[11].TestOption1string = "Defect Limit";
            t_cond[11].TestOption1 = 1;
            t_cond[11].TestLBAPercent = 100;
            t_cond[11].SectorCount = 0;
            t_cond[11].ErrorLimit = 1;

            t_cond[12].ItemName = "END";
            t_cond[12].ItemNameForDisplay = t_cond[12].ItemName;
            // END is at slot 12 and displays 11.
            t_cond[12].NumberForDisplay = 11;


            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        #endregion

        #region 標準Seq  -  DSTログのクリア  &  Format User Area

        /// <summary>
        /// Combines the RDM clear, the long self-test and the DST log clear after the JUDGE Result
        /// step (JudgeType 4). No read verify follows. MaxTestItem must be at least 12.
        /// </summary>
        public object SetDefaultConditionDSTLogClearAndFormat(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            // With MaxTestItem 12 the array holds exactly the header, eleven steps and END.
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            t_cond[0].ItemName = "Standard Sequence + DST Log Clear & Format";
            t_cond[0].ItemNameForDisplay = "Std. Seq.+ DST Log Clear & Format";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            t_cond[8].ItemName = "JUDGE Result";
            t_cond[8].ItemNameForDisplay = "Result Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "JudgeType";
            t_cond[8].TestOption1 = 4;

            // The RDM clear runs first, then the long self-test, then the DST log clear. None of
            // the three steps sets options.
            t_cond[9].ItemName = "Option Format Clear RDM";
            t_cond[9].ItemNameForDisplay = "Clear RDM";
            t_cond[9].NumberForDisplay = 8;


            // As in SetDefaultConditionDSTLogClear, the long self-test comes right before the DST
            // log clear.
            t_cond[10].ItemName = "SMART LONG";
            t_cond[10].ItemNameForDisplay = "SelfTest Long";
            t_cond[10].NumberForDisplay = 9;
            

            t_cond[11].ItemName = "DST Log Clear";
            t_cond[11].ItemNameForDisplay = "DST Log Clear";
            t_cond[11].NumberForDisplay = 10;


            t_cond[12].ItemName = "END";
            t_cond[12].ItemNameForDisplay = t_cond[12].ItemName;
            // END is at slot 12 and displays 11.
            t_cond[12].NumberForDisplay = 11;


            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        #endregion

        #region 標準Seq  -  Seq Write  &  Read

        /// <summary>
        /// Writes the whole range and then read-verifies it, so the verify reads back the data just
        /// written. MaxTestItem must be at least 11.
        /// </summary>
        public object SetDefaultConditionWithSeqWrAndRd(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            t_cond[0].ItemName = "Standard Sequence + Sequential Write Read";
            t_cond[0].ItemNameForDisplay = "Std. Seq.+Seq WR & RD";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            t_cond[8].ItemName = "JUDGE Result";
            t_cond[8].ItemNameForDisplay = "Result Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "JudgeType";
            t_cond[8].TestOption1 = 0;

            // This write fails on one defect (ErrorLimit 1). The write in
            // SetDefaultConditionWithSeqRdAndWrAndRd uses a limit of 99999.
            t_cond[9].ItemName = "Sequential Write";
            t_cond[9].ItemNameForDisplay = "Seq Write";
            t_cond[9].NumberForDisplay = 8;
            t_cond[9].TestOption1string = "Defect Limit";
            t_cond[9].TestOption1 = 1;
            t_cond[9].TestOption2string = "TransferMode";
            // TransferMode 1, the same value as the write in the Format User Area builder.
            t_cond[9].TestOption2 = 1;
            t_cond[9].TestLBAPercent = 100;
            t_cond[9].SectorCount = 0;
            t_cond[9].ErrorLimit = 1;

            // The verify uses the same strict limits as the write before it: Defect Limit 1 and
            // ErrorLimit 1.
            t_cond[10].ItemName = "Sequential Read Verify";
            t_cond[10].ItemNameForDisplay = "Seq Vfy";
            t_cond[10].NumberForDisplay = 9;
            t_cond[10].TestOption1string = "Defect Limit";
            t_cond[10].TestOption1 = 1;
            t_cond[10].TestLBAPercent = 100;
            t_cond[10].SectorCount = 0;
            t_cond[10].ErrorLimit = 1;


            t_cond[11].ItemName = "END";
            t_cond[11].ItemNameForDisplay = t_cond[11].ItemName;
            // END is at slot 11 and displays 10.
            t_cond[11].NumberForDisplay = 10;


            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }
        #endregion

        #region 標準Seq  -  Seq Write  -  Read  - Write  - Read

        /// <summary>
        /// Runs read verify, then write, then read verify, all over the full range. MaxTestItem
        /// must be at least 12.
        /// </summary>
        public object SetDefaultConditionWithSeqRdAndWrAndRd(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            // The display name lists the three passes in the order they run: read, write, read.
            t_cond[0].ItemName = "Standard Sequence + Sequential Read Write Read";
            t_cond[0].ItemNameForDisplay = "Std. Seq.+Seq RD & WR & RD";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            t_cond[8].ItemName = "JUDGE Result";
            t_cond[8].ItemNameForDisplay = "Result Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "JudgeType";
            t_cond[8].TestOption1 = 0;

            // The first full-range read verify checks the drive before anything is written.
            t_cond[9].ItemName = "Sequential Read Verify";
            t_cond[9].ItemNameForDisplay = "Seq Vfy";
            t_cond[9].NumberForDisplay = 8;
            t_cond[9].TestOption1string = "Defect Limit";
            t_cond[9].TestOption1 = 1;
            t_cond[9].TestLBAPercent = 100;
            t_cond[9].SectorCount = 0;
            t_cond[9].ErrorLimit = 1;

            // This write sets no TransferMode option, unlike the write steps in the two other
            // write builders.
            t_cond[10].ItemName = "Sequential Write";
            t_cond[10].ItemNameForDisplay = "Seq Write";
            t_cond[10].NumberForDisplay = 9;
            t_cond[10].TestOption1string = "Defect Limit";
            t_cond[10].TestOption1 = 1;
            t_cond[10].TestLBAPercent = 100;
            t_cond[10].SectorCount = 0;
            // With ErrorLimit 99999 the write pass does not fail on defects. The read verify that
            // follows, with limit 1, decides the result.
            t_cond[10].ErrorLimit = 99999;

            // This closing verify reads back the range that the write has just covered.
            t_cond[11].ItemName = "Sequential Read Verify";
            t_cond[11].ItemNameForDisplay = "Seq Vfy";
            t_cond[11].NumberForDisplay = 10;
            t_cond[11].TestOption1string = "Defect Limit";
            t_cond[11].TestOption1 = 1;
            t_cond[11].TestLBAPercent = 100;
            t_cond[11].SectorCount = 0;
            t_cond[11].ErrorLimit = 1;


            t_cond[12].ItemName = "END";
            t_cond[12].ItemNameForDisplay = t_cond[12].ItemName;
            // END is at slot 12 and displays 11.
            t_cond[12].NumberForDisplay = 11;


            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }
        #endregion

        #region 標準Seq  +  MBR-Erase

        /// <summary>
        /// After the JUDGE Result step, this erases a fixed LBA range instead of a percentage.
        /// MaxTestItem must be at least 10.
        /// </summary>
        public object SetDefaultConditionMBRErase(byte MaxTestItem)
        {
            if (MaxTestItem >= 254)
            {
                MaxTestItem = 254;
            }
            TestConditionStruct[] t_cond = new TestConditionStruct[MaxTestItem + 1];

            for (int i = 0; i < MaxTestItem + 1; i++)
            {
                t_cond[i] = new TestConditionStruct();
                t_cond[i].ItemName = "Seq Read Verify";
                t_cond[i].ItemNameForDisplay = t_cond[i].ItemName;
                t_cond[i].Number = (byte)i;
                t_cond[i].NumberForDisplay = (byte)i;
                t_cond[i].NumberForSubItem = -1;
                t_cond[i].SectorCount = 0;
                t_cond[i].ExecuFlag = true;
            }

            // This header ItemName is the same text that GetTestModeName returns for mode 15.
            t_cond[0].ItemName = "Standard Sequence + MBR Erase";
            t_cond[0].ItemNameForDisplay = "Std. Seq.+MBR Erase";
            t_cond[0].NumberForDisplay = 30;
            t_cond[0].NumberForSubItem = -1;

            t_cond[1].ItemName = "Head AMP";
            t_cond[1].ItemNameForDisplay = "Head Amp";
            t_cond[1].SpecString1 = "Head Gain(%)";
            t_cond[1].Spec1 = 60;
            t_cond[1].SpecDef1 = 1;
            t_cond[1].NumberForDisplay = 1;

            t_cond[2].ItemName = "SMART Read Status";
            t_cond[2].ItemNameForDisplay = "SMART Return Status@Log Page Dump";
            t_cond[2].NumberForDisplay = 2;

            t_cond[3].ItemName = "SMART Read ATTRI";
            t_cond[3].ItemNameForDisplay = "SMART Attribute@SMART Log";
            t_cond[3].NumberForDisplay = 3;

            t_cond[4].ItemName = "SMART Read Errlog";
            t_cond[4].ItemNameForDisplay = "SMART ErrLog / EventLog@Event Log / SSB Log";
            t_cond[4].NumberForDisplay = 4;

            t_cond[5].ItemName = "SMART Read Log Sect";
            t_cond[5].ItemNameForDisplay = "SMART SelfTest Log@Self Test Log";
            t_cond[5].NumberForDisplay = 5;

            t_cond[6].ItemName = "Servo Check";
            t_cond[6].ItemNameForDisplay = "Servo Check";
            t_cond[6].NumberForDisplay = 6;
            t_cond[6].TestOption1string = "Filter";
            t_cond[6].TestOption1 = 1;
            t_cond[6].TestOption2string = "Read/Write";
            t_cond[6].TestOption2 = 1;

            t_cond[7].ItemName = "Defect Map Check";
            t_cond[7].ItemNameForDisplay = "Defect Map Check";
            t_cond[7].NumberForDisplay = 7;
            t_cond[7].TestOption1string = "Defect Type";
            t_cond[7].TestOption1 = 0;
            t_cond[7].TestOption2string = "G-List Limit";
            t_cond[7].TestOption2 = 0;
            t_cond[7].TestOption3string = "Detail Log";
            t_cond[7].TestOption3 = 3;

            t_cond[8].ItemName = "JUDGE Result";
            t_cond[8].ItemNameForDisplay = "Result Check";
            t_cond[8].NumberForDisplay = 8;
            t_cond[8].TestOption1string = "JudgeType";
            t_cond[8].TestOption1 = 0;

            t_cond[9].ItemName = "Option MBR Erase";
            t_cond[9].ItemNameForDisplay = "MBR Erase";
            t_cond[9].NumberForDisplay = 8;
            t_cond[9].TestOption1string = "Defect Limit";
            // Defect Limit 1 and ErrorLimit 1 make this step as strict as the full-range verify
            // steps, but over a fixed range.
            t_cond[9].TestOption1 = 1;
            // Covers LBA 0 through 100000. TestLBAPercent is not set on this step.
            t_cond[9].Start_LBA = 0;
            t_cond[9].End_LBA = 100000;
            t_cond[9].SectorCount = 0;
            t_cond[9].ErrorLimit = 1;

            t_cond[10].ItemName = "END";
            t_cond[10].ItemNameForDisplay = t_cond[10].ItemName;
            // END is at slot 10 and displays 9.
            t_cond[10].NumberForDisplay = 9;


            t_cond[MaxTestItem].ItemName = "END";
            return (object)t_cond;
        }

        #endregion


        /// <summary>
        /// Copies the first MaxItemNo items into every port row, using a fresh object for each cell
        /// through MemberOverride. t_cond must hold at least MaxItemNo entries.
        /// </summary>
        public object SetDefaultConditionForAllPort(byte MaxportNo, byte MaxItemNo , TestConditionStruct[] t_cond)
        {
            // The grid has MaxportNo rows and MaxItemNo columns. A zero in either makes an empty
            // grid, and the loops do nothing.
            TestConditionStruct[,] t_cond2 = new TestConditionStruct[MaxportNo, MaxItemNo];
            for( int portloop=0; portloop<MaxportNo;portloop++)
            {
                // To copy a whole builder array, pass its length. Example: MaxTestItem 20 gives 21
                // items, and MaxItemNo 21 copies slots 0 to 20 with the final END. MaxItemNo 20
                // leaves that END out, and a value above t_cond.Length throws
                // IndexOutOfRangeException.
                for (int i = 0; i < MaxItemNo; i++)
                {
                     t_cond2[portloop, i]= new TestConditionStruct();
                    // MemberOverride is called on the new cell with the source item. Each cell is
                    // a separate object, so no port shares a reference with t_cond or with another
                    // port.
                    t_cond2[portloop, i].MemberOverride(t_cond[i]);
                }
            }
            // The 2-D array is returned as object. A caller casts it to TestConditionStruct[,] and
            // indexes it as [port, item].
            return (object)t_cond2;
        }
        /// <summary>
        /// Maps a mode code to its display name. Codes 1 to 12, 14 and 15 have names. Any other
        /// code, 13 included, returns an empty string.
        /// </summary>
        public string GetTestModeName(byte bMode ,int CustomerFlag)
        {
            // strMode starts empty, so codes without a case return "" and never null.
            string strMode = "";

            // The cases are not in numeric order (15 comes before 12). A switch matches by value,
            // so the order has no effect.
            switch (bMode)
            {
                // Code 1 returns the same text as the header ItemName of SetDefaultCondition.
                case 1:
                    strMode = "Standard Sequence";
                    break;
                case 2:
                    strMode = "Quick Test Mode";
                    break;
                case 3:
                    strMode = "Test Script Mode";
                    break;
                case 4:
                    strMode = "Data Erase Mode";
                    break;
                    // Codes 5, 6 and 7 return the same text as the header ItemNames of
                    // SetDefaultConditionWithSeqRdVerify, SetDefaultConditionthanSeqRdVerify and
                    // SetDefaultConditionAddRepair.
                    case 5:
                    strMode = "Standard Sequence + Sequential Read Verify";
                    break;
                    case 6:
                    strMode = "Sequential Read Verify + Standard Sequence";
                    break;
                    case 7:
                    strMode = "Standard Sequence + RDM to PDM merge";
                    break;
                    case 8:
                    strMode = "Standard Sequence + Clear RDM";
                    break;
                    case 9:
                    strMode = "Standard Sequence + Clear DST Log";
                    break;
                    case 10:
                    strMode = "Standard Sequence + Clear RDM & DST Log";
                    break;
                    case 11:
                    strMode = "Standard Sequence + POH Check";
                    break;
                case 15:
                    strMode = "Standard Sequence + MBR Erase";
                    break;
                case 12:
                    strMode = "Standard Sequence + Write + Read";
                    break;
                case 14:
                    strMode = "Standard Sequence + Read + Write";
                    break;
                default:
                    break;
            }

            return strMode;
        }


        /// <summary>
        /// Returns the index of the first item whose name is not found in command.ini, and puts
        /// that name in strout. Returns -1 with an empty strout when every item before END matches.
        /// </summary>
        public int TestSeqSyntaxCheck(TestConditionStruct[] t_cond, out string strout)
        {
            // For an empty array the upper bound is -1, and for a one-item array it is 0. In both
            // cases the loop never runs and the result is -1.
            int ret = -1;
            strout = "";
            int iResult;
            // The scan stops before the last array slot, which the builders always set to "END".
            for (int i = 0; i < t_cond.GetUpperBound(0); i++)
            {
                // The match is case-insensitive, so "end" and "End" also stop the scan.
                if (t_cond[i].ItemName.ToUpper() == "END") break;
                // Every item the scan reaches needs a non-null ItemName, because the END test
                // calls ToUpper on it. CheckSyntax opens and reads command.ini again for each
                // item, so a sequence of n steps reads the file up to n times.
                iResult = CheckSyntax(t_cond[i].ItemName);
                // A result of 0 means no line matched or the file is absent. The scan starts at
                // slot 0, so the header name must also appear in command.ini. If the file is
                // missing, the result is 0, the header's index.
                if (iResult == 0)
                {
                    // The scan stops at the first unknown name, so later unknown names are not
                    // reported. Example: if names at slots 0 to 2 are found and slot 3 is not, the
                    // result is 3.
                    ret = i;
                    strout = t_cond[i].ItemName;
                    break;
                }
            }
            return ret;
        }
       
         /// <summary>
         /// Returns the 1-based line number of the command.ini line whose text after the first
         /// colon equals the name, after both are normalised by Seikika. Returns 0 when nothing
         /// matches or the file is absent. A caller treats 0 as a syntax error.
         /// </summary>
         private int CheckSyntax(string itemName)
        {
            // ret stays 0 unless a line matches, and this also covers a missing file.
            int ret=0;  
            int iCnt=0;
            string iniMtxTemp;
            

            // The file is looked for in the executable's folder and joined with a backslash, which
            // follows Windows path rules.
            string path = System.Windows.Forms.Application.StartupPath + @"\command.ini";
            StringSeikika m_StrSeikika = new StringSeikika();
            // The name goes through Seikika once here. Each line's command field goes through
            // Seikika before it is compared, so both sides are compared in the same normalised
            // form.
            itemName = m_StrSeikika.Seikika(itemName);

            if (System.IO.File.Exists(path) == true)
            {
                // File.OpenText reads the file as UTF-8.
                System.IO.StreamReader sr = System.IO.File.OpenText(path);
                // Peek returns -1 at the end of the stream, which ends the loop after the last
                // line.
                while (sr.Peek() != -1)
                {
                    // Counts every line, comment and blank lines included, so the return value is
                    // the physical line number in the file.
                    iCnt++;
                    string sBuf = sr.ReadLine();
                    // The line is split at every colon, but only the first two parts are used, so
                    // text after a second colon is never compared. Example: "A:Head AMP:x"
                    // compares "Head AMP" and ignores "x".
                    string[] strAry = sBuf.Split(new char[] { ':' });
                    // RemoveSpace is applied to the text before the first colon only to test it
                    // for a comment mark or emptiness. That text is never compared with the name.
                    iniMtxTemp = m_StrSeikika.RemoveSpace(strAry[0]);
                    
                    // A line whose text before the first colon is empty, such as a blank line or
                    // ":Head AMP", is skipped even when a command follows the colon.
                    if (iniMtxTemp.Length > 0)
                    {
                        // Skips lines that begin with an apostrophe, which are comment lines, and
                        // lines without a colon, which have no command field.
                        if (iniMtxTemp.Substring(0, 1) != "'" && strAry.GetUpperBound(0) >= 1)
                        {
                            iniMtxTemp = m_StrSeikika.Seikika(strAry[1]);
                            // After Seikika the match is an exact string comparison with ==.
                            if (itemName == iniMtxTemp)
                            {
                                // The first matching line wins, so a later duplicate line in the
                                // file is never reached.
                                ret = iCnt;
                                break;
                            }
                        }
                    }
                }
                // The reader is closed after the loop, also when the loop ends early on a match.
                sr.Close();
            }
           
            return ret;
        }
        /// <summary>
        /// Converts a comparison operator to a code from 0 to 5, as used by CheckData. Returns 255
        /// for null, empty or unknown text. Alternative spellings such as "==" and "=&gt;" map to
        /// the same code.
        /// </summary>
        public byte KugiriMoji2Byte(string kugiri)
        {
            // 255 is the no-match code. CheckData has no case for it, so it leads to a fail there.
            byte ret = 255;
            if (kugiri == null) return ret;
            if (kugiri.Length == 0) return ret;
            StringSeikika m_StrSeikika = new StringSeikika();
            // Normalising first lets the switch match whatever form Seikika produces. The cases
            // themselves are exact strings.
            kugiri = m_StrSeikika.Seikika(kugiri);
            switch (kugiri)
            {
                // Example round trip: "==" gives 0, and KugiriByte2Moji(0) gives "=", so the
                // original spelling is not kept.
                case "=":
                case "==":
                    ret = 0;
                    break;
                case ">":
                    ret = (byte)1;
                    break;
                case ">=":
                case "=>":
                    ret = (byte)2;
                    break;
                case "<":
                    ret = (byte)3;
                    break;
                case "<=":
                case "=<":
                    ret = (byte)4;
                    break;
                case "!=":
                case "<>":
                    ret = (byte)5;
                    break;
                default:
                    break;
            }

            return ret;
        }
        /// <summary>
        /// Inverse of KugiriMoji2Byte. It always returns the canonical spelling, for example
        /// "&lt;&gt;" for code 5, and an empty string for codes above 5.
        /// </summary>
        public string KugiriByte2Moji(byte kugiri)
        {
            string ret = "";
            // Codes 6 to 255, including the 255 no-match code, return an empty string here.
            if (kugiri > 5) return ret;
            switch (kugiri)
            {
                case 0:
                    ret = "=";
                    break;
                case 1:
                    ret = ">";
                    break;
                case 2:
                    ret = ">=";
                    break;
                case 3:
                    ret = "<";
                    break;
                case 4:
                    ret = "<=";
                    break;
                case 5:
                    ret = "<>";
                    break;
                default:
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Tests dData against dSpec with the operator code. It returns 0 when the reading passes
        /// and 1 when it fails. An unknown code, 255 included, always fails. Codes 0 and 5 compare
        /// the doubles exactly.
        /// </summary>
        public byte CheckData(double dData, double dSpec, byte kugiri)
        {
            byte ret = 1;  // 1:NG  , 0:OK
            // If either value is NaN, codes 0 to 4 all compare false and return 1, while code 5
            // returns 0, because NaN != x is true.
            switch (kugiri)
            {                        
                case 0:
                    if (dData == dSpec)
                        ret = 0;
                    else
                        ret = 1;
                    break;
                // The reading is on the left side of every comparison. Example with code 1 and
                // spec 60: a reading of 55 fails (1) and a reading of 65 passes (0).
                case 1:
                    if (dData > dSpec)
                        ret = 0;
                    else
                        ret = 1;
                    break;
                case 2:
                    if (dData >= dSpec)
                        ret = 0;
                    else
                        ret = 1;
                    break;
                case 3:
                    if (dData < dSpec)
                        ret = 0;
                    else
                        ret = 1;
                    break;
                // Example: code 4 with dData 60 and dSpec 60 passes, because the limit value
                // itself is allowed.
                case 4:
                    if (dData <= dSpec)
                        ret = 0;
                    else
                        ret = 1;
                    break;
                case 5:
                    if (dData != dSpec)
                        ret = 0;
                    else
                        ret = 1;
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Sets the LBA window for a percentage of MaxLBA. With percent 0 or below, or above 100,
        /// StartLBA becomes 0 and EndLBA is left unchanged.
        /// </summary>
        public void GetLBAfromPercent(ref ulong StartLBA, ref ulong EndLBA, ulong MaxLBA, int percent, int inmidout)
        {
            StartLBA = 0;
            if (percent > 100 || percent <= 0) return;
            // EndLBA starts at MaxLBA. The in case replaces it, the middle case builds on it, and
            // the end case keeps it.
            EndLBA = MaxLBA;
            // Example: MaxLBA 1000 and percent 50 give lbatemp 500.
            ulong lbatemp = (ulong)((long)EndLBA * percent) / 100;
            switch (inmidout)
            {
		        // For any other inmidout value the window is the whole drive, 0 to MaxLBA.
		        default:
			        break;
		        // Takes the window from the start of the drive. Example: 0 to 500.
		        case 0: // in
                    // Example: MaxLBA 999 at 30 percent gives lbatemp 299 (29970 / 100), so the
                    // window is 0 to 299.
                    StartLBA = 0;
                    EndLBA = lbatemp;
			        break;
		        // Centres the window on the middle of the drive. Example: middle 500 plus or minus
		        // 250 gives 250 to 750. Odd values lose a little to integer division.
		        case 1:
                    // At 100 percent lbatemp equals MaxLBA. With MaxLBA 1000 the middle case gives
                    // 500 plus or minus 500, which is the whole range 0 to 1000.
                    StartLBA = EndLBA / 2;
                    // EndLBA is computed first because StartLBA still holds the midpoint. Example:
                    // MaxLBA 999 at 30 percent gives midpoint 499 and half-width 149 (299 / 2), so
                    // EndLBA is 648 and then StartLBA is 350.
                    EndLBA = StartLBA + (lbatemp / 2);
                    StartLBA = StartLBA - (lbatemp / 2);
			        break;
		        // Takes the window from the end of the drive, with EndLBA kept at MaxLBA. Example:
		        // 500 to 1000.
		        case 2:
                    // Example: MaxLBA 999 at 30 percent gives 999 - 299 = 700, so the window is
                    // 700 to 999.
                    StartLBA = EndLBA - lbatemp;
			        break;
	        }

        }
    }
}
