/*
 * Reads a drive's primary defect list from reserved sectors over direct ATA I/O, decodes it into
 * per-track records, looks up each defect's physical sector, and can rebuild and write back a list
 * that merges grown defects into it. GetPlistData switches engineering and native modes on,
 * fetches the raw bytes through GetPListHeaderAndData, walks them with GetTrackData, resolves
 * sectors with GetLBAtoCHSList, and then builds the flat daDefect list. MergeGListToPlist works on
 * the pdmData that GetPlistData filled, so that call must come first. The shared state is pdmData,
 * the two buffers, and the inherited port, drive-info and command-list fields. Failures come back
 * as non-zero status codes, usually after a soft reset.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using NorteVexDirectIO;
using NorteVex.ATACommands;
using NorteVex.ATAQualenixCommands;
using NorteVex.Common;
using NorteVex.ATATestSequence;

namespace NorteVex.ATAQualenixTestSequence
{
    /// <summary>
    /// Holds one drive's decoded primary defect map in pdmData, reads it from the drive, exports it
    /// to a text file and writes a merged version back.
    /// </summary>
    public class CPlistData: ATAQualenixTests
    {
        /// <summary>
        ///  Create a CPlistData Object
        /// </summary>
        /// <param name="diTest">DirectIO instance </param>
        /// <param name="ptAtaIO">The Ata port containt device ID</param>
        /// <param name="Hddinfo">HDD's Information</param>
        public CPlistData( DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo )
        {
            // This overload leaves m_alCommandLIst as it is, and later command objects are given
            // that field as it stands.
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hddinfo;
        }

        /// <summary>
        ///  Create a CPlistData Object
        /// </summary>
        /// <param name="diTest">DirectIO instance </param>
        /// <param name="ptAtaIO">The Ata port containt device ID</param>
        /// <param name="Hddinfo">HDD's Information</param>
        /// <param name="alCommandList">Object Command list</param>
        public CPlistData( DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hddinfo, ref ArrayList alCommandList )
        {
            this.m_diTest = diTest;
            this.m_ptAtaIO = ptAtaIO;
            this.m_Hddinfo = Hddinfo;
            // The caller's list is stored here and then passed by reference to every command
            // object this instance builds.
            this.m_alCommandLIst = alCommandList;
        }           

        /// <summary>
        /// 20480 words. GetPListHeaderAndData replaces this with the read command's own buffer
        /// after a successful multi-sector read.
        /// </summary>
        public uint[] m_uiBuffer = new uint[10240 * 2];
        /// <summary>
        /// 40960 bytes at construction. GetPListHeaderAndData replaces it with an array sized
        /// exactly to the sectors read, and the track parser walks that array.
        /// </summary>
        public byte[] m_bytBuffer = new byte[10240 * 4];

        /// <summary>
        /// Shared result: GetPlistData fills the track array, track count, map length, zone offsets
        /// and the defect list, and MergeGListToPlist rewrites the tracks and zone offsets.
        /// </summary>
        public PrimaryDefctMap pdmData;

        private string m_strModelName;

        /// <summary>
        /// Get Plist Data
        /// </summary>
        /// <param name="strModel">Drive model name</param>
        /// <returns>If success, return 0</returns>
        public int GetPlistData( string strModel )
        {
            int iStatus;
            // The same two mode objects are kept so that both modes can be switched off at the
            // end, native first and then engineering, the reverse of the order used to switch them
            // on.
            EngineeringMode emQualenixON = new EngineeringMode( m_diTest, ref m_alCommandLIst );
            NativeMode nmQualenixON = new NativeMode( m_diTest, ref m_alCommandLIst );
             
            // On the failure paths before parsing, a soft reset is issued and the failing status
            // is returned without switching the modes off.
            iStatus = emQualenixON.IssueCommand( m_ptAtaIO, "ON" );
            if ( iStatus != 0 )
            {
                IssueSoftReset();
                return iStatus;
            }

            iStatus = nmQualenixON.IssueCommand( m_ptAtaIO, "ON" );
            if ( iStatus != 0 )
            {
                IssueSoftReset();
                return iStatus;
            }

            long lngDefMapLen = 0;
            // On success m_bytBuffer points to a new array holding every sector of the list, and
            // lngDefMapLen is the byte length taken from the list header.
            iStatus = GetPListHeaderAndData( ref m_bytBuffer, ref lngDefMapLen ); 
            if ( iStatus != 0 )
            {
                IssueSoftReset ();
                return iStatus;
            }
             
            if ( iStatus == 0 )
            {
                // Get Track Data
                pdmData.pdtData = new PDTrackData[5182];
                // Track records start at byte 30, after the two header words and the 13 zone words
                // (15 words). Parsing stops once the returned offset reaches the map length minus
                // 7; for a length of 100 it stops at 93. The array has room for 5182 tracks.
                uint j = 30;
                long lngEdge = lngDefMapLen - 7;
                uint ui = 0;
                while ( j < lngEdge )
                {
                    j = GetTrackData( m_bytBuffer, j, ref pdmData.pdtData[ui] );
                    ui++;
                }
                // Track Numbers  
                pdmData.uiTrackCount = ui;


                /// Find Primary Defects
                iStatus = GetLBAtoCHSList( );
                // Defects are listed only when every lookup succeeded. After a failed lookup,
                // daDefect keeps whatever it held before.
                if ( iStatus == 0 )
                {   
                    pdmData.daDefect = new ArrayList ();
                    for ( ui = 0; ui < pdmData.uiTrackCount; ui++ )
                    {
                        for ( uint j2 = 0; j2 < pdmData.pdtData[ui].btCount; j2++ )
                        {                             
                            // Each defect sector becomes one record. Cylinder and head come from
                            // its track, uiPSN is the sector stored in the list, uiSct is the
                            // value the lookup wrote into uiLSN, and the flag is 0x20.
                            CHSRecord chsPri = new CHSRecord ();  
                                
                            chsPri.btHd = (byte)pdmData.pdtData[ui].btHead;
                            
                            chsPri.ulCyl = pdmData.pdtData[ui].ulCylinder;
                            chsPri.uiPSN = pdmData.pdtData[ui].psTrackSct[j2].uiSector;
                            chsPri.uiSct = pdmData.pdtData[ui].psTrackSct[j2].uiLSN;
                            chsPri.btFlg = 0x20;
                            pdmData.daDefect.Add ( chsPri );
                        }
                    }
                }

                // A failed defect lookup keeps its status; otherwise the status returned is the one
                // from switching engineering mode off.
                int iDefectStatus = iStatus;
                // The native-off status is overwritten by the engineering-off status, so only the
                // last one counts.
                iStatus = nmQualenixON.IssueCommand( m_ptAtaIO, "OFF" );

                iStatus = emQualenixON.IssueCommand( m_ptAtaIO, "OFF" );
                if ( iDefectStatus != 0 )
                    iStatus = iDefectStatus;
            }
            else
            {
                IssueSoftReset ();
                return iStatus;
            }
            return iStatus;
        }

       

        /// <summary>
        ///  Set the drive model name
        /// </summary>
        /// <param name="sModel">drive model name</param>
        public void SetModelName( String sModel )
        {
            m_strModelName = sModel;
        }

        /// <summary>
        ///  Get the Drive Model Name
        /// </summary>
        /// <returns></returns>
        public String GetModelName()
        {
            return m_strModelName;
        }

        /// <summary>
        /// To get LBA of each physical defect sector
        /// </summary>
        /// <returns>If Success, return 0</returns>
        private int GetLBAtoCHSList()
        {
            int iStatus = 0;
            // One record is reused for every lookup, with head, cylinder and sector overwritten
            // before each command.
            CHSRecord chsAddr = new CHSRecord();
            ReadSkewedAddress rsaCmd = new ReadSkewedAddress( m_diTest, ref m_alCommandLIst );
            SetUpperNativeAddress sunaCmd = new SetUpperNativeAddress( m_diTest, ref m_alCommandLIst );

            for ( int i = 0; i < pdmData.uiTrackCount; i++ )
            {
                chsAddr.btHd = (byte)pdmData.pdtData[i].btHead;
                chsAddr.ulCyl = pdmData.pdtData[i].ulCylinder;

                for ( int j = 0; j < pdmData.pdtData[i].btCount; j++ )
                {
                    chsAddr.uiSct = pdmData.pdtData[i].psTrackSct[j].uiSector;
                    // For model types of 10 or above, an upper native address command goes first.
                    // Its status is replaced by the read status, and the result is then taken with
                    // GetPhySectorSNA instead of GetPhySector.
                    if ( m_Hddinfo.ModelType >= 10 )
                    {
                        iStatus = sunaCmd.IssueCommand( m_ptAtaIO, chsAddr );
                    }
                    iStatus = rsaCmd.IssueCommand( m_ptAtaIO, chsAddr, 1 );
                    if ( iStatus == 0 )
                    {
                        if ( m_Hddinfo.ModelType >= 10 )
                            pdmData.pdtData[i].psTrackSct[j].uiLSN = rsaCmd.GetPhySectorSNA( m_ptAtaIO );
                        else
                            pdmData.pdtData[i].psTrackSct[j].uiLSN = rsaCmd.GetPhySector( m_ptAtaIO );
                    }
                    else
                    {
                        // The first failed read stops the walk with a soft reset, so later sectors
                        // keep their previous uiLSN values.
                        IssueSoftReset();
                        return iStatus;
                    }
                }
            }
            // Returns 0 when there are no tracks or every read succeeded.
            return iStatus;
        }

        private int GetPListHeaderAndData( ref byte[] bBuffer, ref long lngDefMapLen )
        {
            int iStatus = 0;
            CHSRecord chsAddr = new CHSRecord();
            uint[] uiTmpBuff = new uint[256];
            byte[] bytTmp = new byte[256];

            // ESFF drives keep the list at cylinder 0, head 0, sector 1, and other drives at
            // sector 67. MergeGListToPlist writes to these same addresses.
            if ( m_Hddinfo.Category == (int)DriveCategory.ESFF )
            {
                chsAddr.ulCyl = 0;
                chsAddr.uiSct = 1;
                chsAddr.btHd = 0;
            }
            else
            {
                chsAddr.ulCyl = 0;
                chsAddr.uiSct = 67;
                chsAddr.btHd = 0;
            }



            ReadSectors rsCmd = new ReadSectors( m_diTest, m_Hddinfo, ref m_alCommandLIst );
            iStatus = rsCmd.IssueCommand( m_ptAtaIO, chsAddr, 1 );
            if ( iStatus == 0 )
            {
                // The first 256 words are one 512-byte sector, converted to bytes high byte first.
                Array.Copy( rsCmd.uiBuffer, 0, uiTmpBuff, 0, 256 );
                bytTmp = Copy512bData( uiTmpBuff, 0, 256 );

                // The length is the big-endian word at bytes 2 and 3, which is the word
                // MergeGListToPlist stores as the total byte length.
                lngDefMapLen = GetDefectLen ( bytTmp );
                // Question of length (highest word include length and others )

                pdmData.uiMapLength = (uint)lngDefMapLen;

                uint uiReserved;
                byte btEndSec;
                // Rounds the length up to whole sectors. A length of 1000 gives 24 reserved bytes
                // and 2 sectors. A length that is already a multiple of 512 still adds a full
                // sector, so 1024 gives 3. The sector count is cast to a byte.
                uiReserved = (uint)(512 - (lngDefMapLen % 512));
                btEndSec = (byte)((lngDefMapLen + uiReserved) / 512);


                // The 13 zone offsets are words 2 to 14 of the first sector.
                pdmData.ulZoneBuff = new ulong[13];
                for ( int iCount = 0; iCount < pdmData.ulZoneBuff.Length; iCount++ )
                {
                    pdmData.ulZoneBuff[iCount] = rsCmd.uiBuffer[2 + iCount];
                }

                // Reads the whole list again from the same start address, this time btEndSec
                // sectors long.
                iStatus = rsCmd.IssueCommand( m_ptAtaIO, chsAddr, btEndSec, true );
                if ( iStatus == 0 )
                {
                    uiTmpBuff = new uint[256 * ( btEndSec )];
                    Array.Copy( rsCmd.uiBuffer, 0, uiTmpBuff, 0, 256 * btEndSec );

                    // The new array replaces the caller's reference, so its length is exactly 512
                    // times the sector count.
                    bBuffer = Copy512bData( uiTmpBuff, 0, 256 * btEndSec );
                    m_uiBuffer = rsCmd.uiBuffer;
                }
                else
                {
                    IssueSoftReset ();
                    return iStatus;
                }
            }
            else
            {
                IssueSoftReset();
                return iStatus;
            }
            return iStatus;
        }

        /// <summary>
        /// Save Primary Defect data to .txt file
        /// </summary>
        public void SavePriamryDefectData()
        {
            int i;
            string strSment;
            // Overwrites plist.txt in the application's startup folder.
            string strParentPath = Application.StartupPath;
            strParentPath += @"\plist.txt";
            StreamWriter fnFile = new StreamWriter( strParentPath, false );
            fnFile.WriteLine( "Primary Defect Map" );

            strSment = "Cyl,HD,Sec,LSN,";
            strSment += "LCT,SlipTrack";
            fnFile.WriteLine( strSment );

            // When daDefect is null, only the two header lines are written.
            if ( pdmData.daDefect != null )
            {
                for ( i = 0; i < pdmData.daDefect.Count; i++ )
                {
                    // Each row holds head, cylinder and uiSct of one defect record, in that order.
                    strSment = ( (CHSRecord)( pdmData.daDefect[i] ) ).btHd.ToString();
                    strSment += ( "," + ( (CHSRecord)( pdmData.daDefect[i] ) ).ulCyl ); ;
                    strSment += ( "," + ( (CHSRecord)( pdmData.daDefect[i] ) ).uiSct );
                    fnFile.WriteLine( strSment );
                }
            }
            fnFile.Close();

        }

        /// <summary>
        /// Get Plist header which includes device heads, number of track
        /// </summary>
        /// <param name="bytData">Input data,by byte array format, (length is 512 bytes)</param>
        /// <returns>Plist length</returns>
        public uint GetDefectLen(byte[] bytData)
        {
            uint uiMapLen;
            string strTmp = "";

            // Joins bytes 2 and 3 as hex, big-endian. For example, 0x01 and 0x2C give "012C",
            // which is 300.
            strTmp = bytData[2].ToString("X2");
            strTmp += bytData[3].ToString("X2");

            uiMapLen = Convert.ToUInt32(strTmp, 16); 

            return uiMapLen;
        }

        /// <summary>
        /// Get Track Data
        /// </summary>
        /// <param name="bytData">Input data,by byte array format, (length is 512 bytes)</param>
        /// <param name="st">Start byte</param>
        /// <param name="pdtData">Track data to fill</param>
        /// <returns></returns>
        public uint GetTrackData(byte[] bytData, uint st, ref PDTrackData	pdtData)
        {
            uint uiSecond, NextIndex, FinalIndex;


            // Track Header
            uint uiStep = 4;
            string strTmp = "";
            string strTmpBinary = "";
            string sSum;

            // The 4-byte track header is turned into a 32-bit binary string. Bits 0 to 7 are the
            // sector count, bits 8 to 11 the head and bits 12 to 31 the cylinder. For example,
            // bytes 03 12 34 56 give count 3, head 1 and cylinder 0x23456.
            FinalIndex = st + uiStep;
            for (uint ui = st; ui < FinalIndex; ui++)
            {
                strTmp += bytData[ui].ToString("X2");
                sSum = Convert.ToString(bytData[ui], 2);
                strTmpBinary += sSum.PadLeft(8, '0');
            }

            sSum = strTmpBinary.Substring(0, 8);
            pdtData.btCount = Convert.ToByte(sSum, 2);

            sSum = strTmpBinary.Substring(8, 4);
            pdtData.btHead = Convert.ToByte(sSum, 2);

            sSum = strTmpBinary.Substring(12, 20);
            pdtData.ulCylinder = Convert.ToUInt64(sSum, 2);

            NextIndex = FinalIndex;

            // Track Sector
            if (pdtData.btCount > 0)
            {
                pdtData.psTrackSct = new PDSectData[pdtData.btCount];

                // Each sector entry is 2 bytes at offset NextIndex plus 2 times its index. Bit 15
                // is the LCT flag, bit 14 the slip flag and bits 0 to 11 the sector, and bits 12
                // and 13 are skipped. For example, 80 2A gives LCT 1, slip 0 and sector 42.
                for (uint ui = 0; ui < pdtData.btCount; ui++)
                {
                    uint j = ui * 2;
                    uint u = j + NextIndex;
                    FinalIndex = u + 2;

                    strTmp = "";
                    strTmpBinary = "";

                    // Near the end of the buffer the read range is clipped to the last index,
                    // which can leave fewer than 16 bits.
                    if (FinalIndex > bytData.GetUpperBound(0))
                    {
                        FinalIndex = (uint)bytData.GetUpperBound(0);
                    }

                    for (uint ui2 = u; ui2 < FinalIndex; ui2++)
                    {
                        strTmp += bytData[ui2].ToString("X2");
                        sSum = Convert.ToString(bytData[ui2], 2);
                        strTmpBinary += sSum.PadLeft(8, '0');
                    }

                    // A short bit string is lengthened with zeros so that the substrings below
                    // stay in range.
                    if (strTmpBinary.Length < 16)
                    {
                        sSum = strTmpBinary.Substring(0, strTmpBinary.Length);
                        sSum += sSum.PadRight(20, '0');

                        strTmpBinary = sSum;
                    }

                    sSum = strTmpBinary.Substring(0, 1);
                    pdtData.psTrackSct[ui].btLCTF = Convert.ToByte(sSum, 2);

                    sSum = strTmpBinary.Substring(1, 1);
                    pdtData.psTrackSct[ui].btbtSlipF = Convert.ToByte(sSum, 2);

                    sSum = strTmpBinary.Substring(4, 12);
                    pdtData.psTrackSct[ui].uiSector = Convert.ToUInt32(sSum, 2);
                }
            }


            //Next Track Info
            uiSecond = FinalIndex;
            return uiSecond;
        }

        /// <summary>
        /// Splits each 16-bit word into two bytes, high byte first, so n words give 2n bytes; word
        /// 0x1234 becomes 0x12 then 0x34. Output positions are j * 2, and the callers here pass st
        /// = 0.
        /// </summary>
        public byte[] Copy512bData(uint[] uiData, int st, int n)
        {
            int i, j;
            byte[] btTmp = new byte[n * 2];


            for (i = st + n, j = st; j < i; j++)
            {
                btTmp[j * 2] = (byte)(((uiData[j] >> 8) & (0xFF)));
                btTmp[j * 2 + 1] = (byte)(((uiData[j]) & (0xFF)));
            }

            return btTmp;
        }

        /// <summary>
        /// Merge Sorted GList's Data into Plist
        /// </summary>
        /// <param name="alGrown"></param>
        /// <returns></returns>
        public int MergeGListToPlist( ref ArrayList alGrown )
        {
            int iStatus = 0;
            // Used to map a cylinder to its zone index.
            DiskPlot pd = new DiskPlot ( m_Hddinfo.ziData );

            // Nothing to merge if alGrown is empty 
            if ( alGrown.Count < 1 )
            {
                // An empty grown list returns 0 without changing pdmData or writing anything.
                return iStatus;
            }

            // Sort alGrown
            // Cylinder and Head
            CHSRecComparer	chsRecCompare = new CHSRecComparer ();
            chsRecCompare.Key = CHSRecComparer.SortKey.CHS;

            // Sorting a shallow clone leaves the order of the caller's list unchanged. Only the
            // clone is cleared later.
            ArrayList arylist = (ArrayList)alGrown.Clone ();


            // Sort PDMap
            PDComparer pdComparer = new PDComparer ();
            pdComparer.Key = PDComparer.SortKey.CHS;

            ArrayList PDlist = new ArrayList ();
            PDSctComparer pdComparer1 = new PDSctComparer ();
            pdComparer1.Key = PDSctComparer.SortKey.Sector;
            
            ArrayList PDTracklist = new ArrayList ();

            arylist.Sort ( chsRecCompare );
            
            int j = 0;

            // Assigns zones to tracks up to the first track with a sector count of 0. That index
            // becomes j, where the grown-defect tracks are appended.
            for ( int k = 0; k < this.pdmData.pdtData.Length; k++ )
            {
                
                //Get Track's Zone information
                this.pdmData.pdtData[k].btZone = (byte)pd.GetZoneNow( this.pdmData.pdtData[k].ulCylinder );


                if ( this.pdmData.pdtData[k].btCount == 0 )
                {
                    j = k;
                    break;
                }
            }



            // Copy Grwon Defect into Data of physical dertor and its magement
            int i = 0;
            int chn = 0;
            
            CHSRecord chsrPri = (CHSRecord)arylist[ 0 ];
            CHSRecord chsrPri2 = (CHSRecord)arylist[0];
            // Groups consecutive sorted records that share a cylinder and head, and chn is the
            // length of each run. For example, three records at cylinder 5 head 0 followed by one
            // at head 1 give chn = 3 for the first run. chsrPri2 holds the key of the current run.
            while(true)
            {
                 if ( arylist.Count <= i )
                {
                    break;
                }

                chsrPri = (CHSRecord)arylist[ i ];
                
                for ( int k = i ; k < arylist.Count; k++ )
                {
                    chsrPri = (CHSRecord)arylist[ k ];
                    if ( chsrPri.ulCyl == chsrPri2.ulCyl && chsrPri.btHd == chsrPri2.btHd )
                    {
                        chn++;
                    }
                    else
                    {
                        chsrPri2 = chsrPri;
                        break;
                    }
                }


                chsrPri = (CHSRecord)arylist[ i ];

                // A run under 256 becomes one track with a sector entry per record, using uiPSN. A
                // longer run cannot fit the byte count, so it becomes a single entry with both
                // flags set and sector 0.
                if ( chn < 256 )
                {
                    this.pdmData.pdtData[ j ].btCount = (byte)chn;
                    this.pdmData.pdtData[ j ].btHead = chsrPri.btHd;
                    this.pdmData.pdtData[ j ].ulCylinder = chsrPri.ulCyl;

                    this.pdmData.pdtData[ j ].psTrackSct = new PDSectData[chn];

                    for ( int k = 0; k < chn; k++ )
                    {
                        chsrPri = (CHSRecord)arylist[ i + k ];
                        this.pdmData.pdtData[ j ].psTrackSct[ k ].uiSector = chsrPri.uiPSN;
                    }

                }
                else
                {
                    this.pdmData.pdtData[ j ].btCount = 1;
                    this.pdmData.pdtData[ j ].btHead = chsrPri.btHd;
                    this.pdmData.pdtData[ j ].ulCylinder = chsrPri.ulCyl;

                    this.pdmData.pdtData[ j ].psTrackSct = new PDSectData[1];

                    this.pdmData.pdtData[ j ].psTrackSct[ 0 ].btLCTF = 1;
                    this.pdmData.pdtData[ j ].psTrackSct[ 0 ].btbtSlipF = 1;
                    this.pdmData.pdtData[ j ].psTrackSct[ 0 ].uiSector = 0;



                }
                this.pdmData.pdtData[ j ].btZone = (byte)pd.GetZoneNow ( chsrPri.ulCyl );

                j++;
                i = i + chn;
                chn = 0;
            }

            chsrPri = null;
            chsrPri2 = null;
            arylist.Clear ();
            GC.Collect ();
            Application.DoEvents ();

            // PDlist takes every slot and then drops everything from j onward, which leaves the
            // parsed tracks plus the appended ones before sorting by CHS.
            PDlist.AddRange ( this.pdmData.pdtData );
            PDlist.RemoveRange ( j, PDlist.Count - j );
            PDlist.Sort ( pdComparer );

            // Prelu the New Plist
            this.pdmData.pdtData = new PDTrackData[ PDlist.Count ];
            this.pdmData.ulZoneBuff = new ulong[13];

            // uiIndex is the running byte offset of the next track in the image, starting after
            // the 15-word header.
            uint uiIndex = 30;
            int mergedCount = 0;
            PDTrackData pdTrackData1 = (PDTrackData)PDlist[ 0 ];
            PDTrackData pdTrackData2 = (PDTrackData)PDlist[ 0 ];
            i = 0;


            // Each pass gathers the sector entries of consecutive records matching pdTrackData2
            // into PDTracklist. It then writes one combined track at index i and skips i past the
            // records that were combined.
            for ( int k = 0; k < PDlist.Count; k++ )
            {
                if ( PDlist.Count <= i )
                {
                    break;
                }

                pdTrackData1 = (PDTrackData)PDlist[ i ];

                for ( int l = i; l < PDlist.Count; l++ )
                {
                    pdTrackData1 = (PDTrackData)PDlist[ l ];

                    // This run combines the sector entries of every record that matches
                    // pdTrackData2. mergedCount counts how many records were combined.
                    if ( pdTrackData1.ulCylinder != pdTrackData2.ulCylinder || pdTrackData1.btHead != pdTrackData2.btHead )
                    {
                        break;
                    }
                    else
                    {
                        mergedCount++;
                        PDTracklist.AddRange ( pdTrackData1.psTrackSct );
                    }
                }

                this.pdmData.pdtData[ i ] = (PDTrackData)PDlist[ i ];
                
                // Re-Caculate Zone Information's buffer length ( It should be 32,38,...,512 bytes )
                if ( pdmData.ulZoneBuff[ pd.GetZoneNow ( pdTrackData2.ulCylinder ) ] == 0 )
                {
                    // be careful, the uiIndex should be double !!! Example: 30 -> 60 bytes
                    pdmData.ulZoneBuff[ pd.GetZoneNow ( pdTrackData2.ulCylinder ) ] = uiIndex;
                }

                // If Track's size is smaller than the merged one, recreate this track's data
                if ( this.pdmData.pdtData[ i ].psTrackSct.Length < PDTracklist.Count )
                {
                    this.pdmData.pdtData[ i ].psTrackSct = new PDSectData[ PDTracklist.Count ];
                }

                this.pdmData.pdtData[ i ].psTrackSct[ 0 ] = (PDSectData)PDTracklist[ 0 ];

                // A combined list under 256 entries whose first entry has no slip flag is sorted
                // by sector. Only its last entry gets LCT 1, and every slip flag is cleared. Its
                // size is 4 header bytes plus 2 per sector, so 3 sectors take 10 bytes.
                if ( PDTracklist.Count < 256 && ( this.pdmData.pdtData[ i ].psTrackSct[ 0 ].btbtSlipF != 1 ) )
                {
                    PDTracklist.Sort ( pdComparer1 );

                    this.pdmData.pdtData[ i ].btCount = (byte)PDTracklist.Count;

                    for ( int l = 0; l < PDTracklist.Count; l++ )
                    {
                        this.pdmData.pdtData[ i ].psTrackSct[ l ] = (PDSectData)PDTracklist[ l ];

                        if ( l == PDTracklist.Count - 1 )
                        {
                            this.pdmData.pdtData[ i ].psTrackSct[ l ].btLCTF = 1;
                        }
                        else
                        {
                            this.pdmData.pdtData[ i ].psTrackSct[ l ].btLCTF = 0;
                        }

                        this.pdmData.pdtData[ i ].psTrackSct[ l ].btbtSlipF = 0;
                    }

                    // 1 + 1 + Length*2
                    uiIndex += (uint)( 4 + 2 * PDTracklist.Count );
                }
                else
                {
                    // Otherwise the track collapses to one slip entry at sector 0, taking 6 bytes.
                    this.pdmData.pdtData[ i ].btCount = 1;
                    this.pdmData.pdtData[ i ].psTrackSct = new PDSectData[ 1 ];
                    this.pdmData.pdtData[ i ].psTrackSct[ 0 ] = new PDSectData ();
                    this.pdmData.pdtData[ i ].psTrackSct[ 0 ].btLCTF = 1;
                    this.pdmData.pdtData[ i ].psTrackSct[ 0 ].btbtSlipF = 1;
                    this.pdmData.pdtData[ i ].psTrackSct[ 0 ].uiSector = 0;

                    uiIndex += 6;
                }

                PDTracklist.Clear ();

                i = i + mergedCount;
                pdTrackData2 = pdTrackData1;
                mergedCount = 0;
            }


            // The extra 6 bytes hold the two 0xFFFF words and the checksum word at us-3, us-2 and
            // us-1. For example, one 3-sector track gives 30 + 10 + 6 = 46 bytes, so us = 23, and
            // 256 words are allocated after padding to 512 bytes.
            uiIndex = uiIndex + 6; //Attention Write two backup

            uint us = uiIndex / 2;
            uint usSize = 0;
            usSize += uiIndex;
            usSize += ( 512 - uiIndex % 512 );
            usSize /= 2;


            uint[] uiListImage = new uint[usSize];

            // Word 1 is the total byte length, which GetDefectLen reads back from bytes 2 and 3.
            uiListImage[ 0 ] = 0x5054;

            uiListImage[ 1 ] = uiIndex;

            uiListImage[ us - 3 ] = 0xFFFF;
            uiListImage[ us - 2 ] = 0xFFFF;


            // Walking zones from last to first, a zone with no track takes the offset of the next
            // later zone that has one. Trailing empty zones take the terminator offset, (us - 3) *
            // 2.
            ulong ultmp = ( us - 3 ) * 2;

            for ( i = pdmData.ulZoneBuff.Length - 1; i >= 0; i-- )
            {
                if ( pdmData.ulZoneBuff[ i ] == 0 )
                {
                    pdmData.ulZoneBuff[ i ] = ultmp;
                }
                else
                {
                    ultmp = pdmData.ulZoneBuff[ i ];
                }

                uiListImage[ 2 + i ] = (uint)pdmData.ulZoneBuff[ i ];
            }
            

            // Tracks are written from word 15 in the same bit layout GetTrackData decodes, and
            // tracks with a count of 0 are skipped.
            int s = 15;
            for ( i = 0; i < pdmData.pdtData.Length; i++ )
            {
                if ( pdmData.pdtData[ i ].btCount != 0 )
                {
                    uiListImage[ s ] = (uint)pdmData.pdtData[ i ].btCount << 8;
                    uiListImage[ s ] += (uint)pdmData.pdtData[ i ].btHead << 4;
                    uiListImage[ s ] += (uint)( ( pdmData.pdtData[ i ].ulCylinder >> 16 ) & 0xF );
                    s++;

                    uiListImage[ s ] = (uint)( pdmData.pdtData[ i ].ulCylinder & 0xFFFF );
                    s++;

                    for ( int l = 0; l < pdmData.pdtData[ i ].btCount; l++ )
                    {
                        uiListImage[ s ] = (uint)( pdmData.pdtData[ i ].psTrackSct[ l ].btLCTF & 1 ) << 15;
                        uiListImage[ s ] += (uint)( pdmData.pdtData[ i ].psTrackSct[ l ].btbtSlipF & 1 ) << 14;
                        uiListImage[ s ] += pdmData.pdtData[ i ].psTrackSct[ l ].uiSector & 0xFFF;
                        s++;
                    }

                }
            }

            // The checksum adds both bytes of every word except the last and keeps the low 16
            // bits.
            uint chk = 0;
            for ( int l = 0; l < ( uiListImage.Length - 1 ); l++ )
            {
                chk += ( uiListImage[ l ] >> 8 ) & 0xFF;
                chk += ( uiListImage[ l ] ) & 0xFF;
            }

            uiListImage[ us - 1 ] = chk & 0xFFFF;

            
            // The image is written to cylinders 0 and 2 on head 0, and also on head 1 when the
            // drive reports two or more physical heads.
            CHSRecord[] chsHeadInfo = new  CHSRecord[0]; 

            //To Slove the problem why write Plist failed at 2 PIT/CCR drive.
            if (m_Hddinfo.ziData.uiNumPhyHd >= 2)
                chsHeadInfo = new CHSRecord[4]; 
            else
                chsHeadInfo = new CHSRecord[2]; 


            for ( i = 0; i < chsHeadInfo.Length; i++ )
            {
                chsHeadInfo[ i ] = new CHSRecord ();
            }

            if ( m_Hddinfo.Category == (int)DriveCategory.ESFF )
            {
                chsHeadInfo[ 0 ].ulCyl = 0;
                chsHeadInfo[ 0 ].uiSct = 1;
                chsHeadInfo[ 0 ].btHd = 0;

                chsHeadInfo[ 1 ].ulCyl = 2;
                chsHeadInfo[ 1 ].uiSct = 1;
                chsHeadInfo[ 1 ].btHd = 0;

                if (m_Hddinfo.ziData.uiNumPhyHd >= 2)
                {
                    chsHeadInfo[ 2 ].ulCyl = 0;
                    chsHeadInfo[ 2 ].uiSct = 1;
                    chsHeadInfo[ 2 ].btHd = 1;

                    chsHeadInfo[ 3 ].ulCyl = 2;
                    chsHeadInfo[ 3 ].uiSct = 1;
                    chsHeadInfo[ 3 ].btHd = 1;
                }

            }
            else
            {
                chsHeadInfo[ 0 ].ulCyl = 0;
                chsHeadInfo[ 0 ].uiSct = 67;
                chsHeadInfo[ 0 ].btHd = 0;

                chsHeadInfo[ 1 ].ulCyl = 2;
                chsHeadInfo[ 1 ].uiSct = 67;
                chsHeadInfo[ 1 ].btHd = 0;

                if (m_Hddinfo.ziData.uiNumPhyHd >= 2)
                {

                    chsHeadInfo[ 2 ].ulCyl = 0;
                    chsHeadInfo[ 2 ].uiSct = 67;
                    chsHeadInfo[ 2 ].btHd = 1;

                    chsHeadInfo[ 3 ].ulCyl = 2;
                    chsHeadInfo[ 3 ].uiSct = 67;
                    chsHeadInfo[ 3 ].btHd = 1;
                }
            }
            // The image is written as 256-word sectors. An image longer than 32 sectors returns
            // status 1 without writing.
            int iLength = uiListImage.Length / 256;

            if ( iLength <= 32 )
            {
                SoftReset              srReset = new SoftReset( m_diTest );
                EngineeringMode        emQualenixON = new EngineeringMode( m_diTest, ref m_alCommandLIst );
                NativeMode             nmQualenixON = new NativeMode( m_diTest, ref m_alCommandLIst );
                QualenixWriteSectors        wsCmd   = new QualenixWriteSectors( m_diTest, m_Hddinfo, ref m_alCommandLIst );

                wsCmd.uiBuffer               = uiListImage;

                iStatus = emQualenixON.IssueCommand( m_ptAtaIO, "ON" );
                if ( iStatus == 0 )
                {
                    iStatus = nmQualenixON.IssueCommand( m_ptAtaIO, "ON" );
                    if ( iStatus == 0 )
                    {
                        // Every copy is attempted. A failed write triggers a soft reset but the
                        // loop goes on, so the status returned is that of the last write.
                        foreach ( CHSRecord chsTmp in chsHeadInfo )
                        {
                            iStatus = wsCmd.IssueCommand( m_ptAtaIO, chsTmp, iLength, true );
                            if (iStatus != 0)
                                srReset.IssueCommand( m_ptAtaIO );
                        }

                        // The statuses from switching the modes off are not checked.
                        nmQualenixON.IssueCommand( m_ptAtaIO, "OFF" );
                        
                    }
                    emQualenixON.IssueCommand( m_ptAtaIO, "OFF" );
                }

            }
            else
            {
                iStatus = 1;
            }
            return iStatus;
        }
     }
}
