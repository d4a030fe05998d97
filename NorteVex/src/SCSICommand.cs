/*
 * Builds SCSI command descriptor blocks (CDBs) for a disk drive, sends them through an AspiIO
 * object and decodes the replies. SCSICommand holds the shared state: the data buffer m_byBuff, a
 * request block m_SC_Exec that each command replaces with a new one, saved status, sense and CDB
 * bytes, and byte-packing helpers. Each derived class takes the AspiIO and PortInfo in its
 * constructor. A command method fills the CDB, takes adapter and target from the port info, pins
 * m_byBuff and runs a 6- or 10-byte CDB call. The read and verify classes then copy status and
 * sense through CopySenseData, while the inquiry and capacity calls do not. Buffer and sense
 * readers therefore show the last command that stored them.
 */
using System;
namespace NorteVex
{
    namespace SCSICommands
    {
        using SelviNor;
        using NorteVex.Common;
        /// <summary>
        /// Base class for every command class here. The helpers, the sense readers and the buffer
        /// accessor all work on the fields a derived command filled during its last call on the
        /// same object.
        /// </summary>
        public class SCSICommand
        {
            #region SUBROUTINE
            /// <summary>
            /// Packs two 16-bit words with the low word first, masking each to 16 bits, so
            /// MAKELONG(0x5678, 0x1234) gives 0x12345678; together with MAKEWORD it rebuilds
            /// big-endian fields from buffer bytes.
            /// </summary>
            public ulong MAKELONG(uint uiLOWORD, uint uiHIWORD) { return ((uiLOWORD & 0xffff) + ((uiHIWORD & 0xffff) << 16)); }
            /// <summary>
            /// Low byte first: MAKEWORD(0x78, 0x56) gives 0x5678.
            /// </summary>
            public uint MAKEWORD(byte uiLOBYTE, byte uiHIBYTE) { return (uint)((uiLOBYTE & 0xff) + ((uiHIBYTE & 0xff) << 8)); }
            /// <summary>
            /// LOWORD and HIWORD pick bits 0–15 and 16–31, so any bits of a ulong above bit 31 are
            /// lost; this limits every LBA the read commands send to 32 bits.
            /// </summary>
            public uint LOWORD(ulong l) { return ((uint)((l) & 0xffff)); }
            public uint HIWORD(ulong l) { return ((uint)((l >> 16) & 0xffff)); }
            /// <summary>
            /// LOBYTE and HIBYTE take bits 0–7 and 8–15, and the CDB builders chain them with the
            /// word helpers. For example, HIBYTE(LOWORD(0x00082800)) gives 0x28 and
            /// LOBYTE(HIWORD(0x00082800)) gives 0x08.
            /// </summary>
            public byte LOBYTE(uint w) { return ((byte)((w) & 0xff)); }
            public byte HIBYTE(uint w) { return ((byte)(((w) >> 8) & 0xff)); }

            /// <summary>
            /// 数値列を文字列変換する
            /// </summary>
            /// <param name="buffer">変換元数値列</param>
            /// <param name="st">変換開始インデックス</param>
            /// <param name="ed">変換終了インデックス</param>
            /// <returns>変換後文字列</returns>
            protected string GetASCIIStr(byte[] buffer, int st, int ed)
            {
                // The range st..ed includes both ends, so both indexes must lie inside buffer or
                // the loop throws.
                int i;
                string str = "";

                for (i = st; i <= ed; i++)
                {
                    // Only printable ASCII from 32 to 126 is kept, and every other byte becomes
                    // '.', so the bytes 0x41, 0x00, 0x42 give "A.B".
                    if ((buffer[i] >= 32) && (buffer[i] <= 126))
                    {
                        str = str + Convert.ToChar(buffer[i]);
                    }
                    else
                    {
                        str = str + ".";
                    }
                }

                return str;

            }

            /// <summary>
            /// Same scan, but when bASC is true, non-printable bytes are dropped instead of
            /// becoming '.', so 0x41, 0x00, 0x42 gives "AB". With bASC false the result matches the
            /// three-argument overload.
            /// </summary>
            protected string GetASCIIStr(byte[] buffer, int st, int ed, bool bASC)
            {
                int i;
                string str = "";

                for (i = st; i <= ed; i++)
                {
                    if ((buffer[i] >= 32) && (buffer[i] <= 126))
                    {
                        str = str + Convert.ToChar(buffer[i]);
                    }
                    else
                    {
                        if (!bASC)
                            str = str + ".";
                    }

                }

                return str;

            }


            /// <summary>
            /// Moves the status bytes, sense data and CDB out of m_SC_Exec into member fields, so
            /// they outlive the request block that the next command replaces. It must run after the
            /// adapter call returns. It copies m_SenseArea.Length (34) and m_CDBByte.Length (16)
            /// elements, so the SenseArea and CDBByte arrays of the request block need at least
            /// that many.
            /// </summary>
            protected unsafe void CopySenseData()
            {
                m_CmdStatus = m_SC_Exec.SRB_Status;
                m_HAStatus = m_SC_Exec.SRB_HaStat;
                m_TargetStatus = m_SC_Exec.SRB_TargStat;

                for (int i = 0; i < m_SenseArea.Length; i++)
                {
                    m_SenseArea[i] = m_SC_Exec.SenseArea[i];
                }
                for (int i = 0; i < m_CDBByte.Length; i++)
                {
                    m_CDBByte[i] = m_SC_Exec.CDBByte[i];
                }


            }



            public ulong GetErrorLBA()
            {
                ulong ulErrorLBA;
                // Joins sense bytes 3–6 as one big-endian 32-bit value: bytes 00 01 02 03 give low
                // word 0x0203 and high word 0x0001, so the result is 0x00010203.
                ulErrorLBA = MAKELONG(MAKEWORD(m_SenseArea[6], m_SenseArea[5]), MAKEWORD(m_SenseArea[4], m_SenseArea[3]));

                return ulErrorLBA;
            }

            public virtual byte GetSenseKey()
            {
                byte bSense;

                // The sense key is the low nibble of byte 2, so a byte of 0x23 gives 3.
                bSense = (byte)(m_SenseArea[2] & (byte)0xf);
                return bSense;
            }

            //SENCE KEY 0x3に対応するSENCE CODEの取得
            public virtual byte GetSenseCode()
            {
                byte bCode;

                // Byte 12 of fixed-format sense data holds the additional sense code in the SCSI
                // layout. The method is virtual so a subclass can read a different layout.
                bCode = m_SenseArea[12];
                return bCode;
            }

            //SENCE KEY 0x3に対応するSENCE QULIFIER の取得
            public virtual byte GetSenseQualifier()
            {
                byte bQualifier;

                // Byte 13 holds the additional sense code qualifier and pairs with the code from
                // GetSenseCode.
                bQualifier = m_SenseArea[13];
                return bQualifier;
            }


            /// <summary>
            /// Hands out the member arrays themselves, not copies. When a later CopySenseData runs
            /// on this object, the caller's arrays change in place.
            /// </summary>
            public void CopySenseData(ref byte[] bSenseArea, ref byte[] bCDBByte)
            {
                bSenseArea = m_SenseArea;
                bCDBByte = m_CDBByte;
            }

            /// <summary>
            /// Get SCSI data Buffer
            /// </summary>
            public byte[] GetByBuffer()
            {
                // Returns the current m_byBuff reference. Each command allocates a new array, and
                // ReadVerify sets it to null, so fetch it right after the command whose data is
                // needed.
                return this.m_byBuff;
            }

            #endregion
            #region Base Method
            /// <summary>
            /// Base defaults: every IssueCommand overload in this class returns 0 without building
            /// or sending a CDB. A derived class overrides the overloads it supports, and calling
            /// one it does not override still reports 0.
            /// </summary>
            public virtual int IssueCommand()
            {
                return 0;
            }

            public virtual int IssueCommand(int iBlock)
            {
                return 0;
            }

            public virtual int IssueCommand(uint exec_seq)
            {
                return 0;
            }

            public virtual int IssueCommand(string sMode)
            {
                return 0;
            }

            public virtual int IssueCommand(uint[] uiData)
            {
                return 0;
            }

            public virtual int IssueCommand(ulong ulLBA)
            {
                return 0;
            }

            public virtual int IssueCommand(ulong ulLBA, byte btBlock)
            {
                return 0;

            }

            public virtual int IssueCommand(ulong ulLBA, int iBlock)
            {
                return 0;
            }

            public virtual int IssueCommand(ulong ulLBA, int iBlock, uint uiBps)
            {
                return 0;
            }

            public virtual int IssueCommand(ulong ulLBA, uint uiBps)
            {
                return 0;
            }

            public virtual int IssueCommand(CHSRecord chsData, int iBlock)
            {
                return 0;
            }

            public virtual int IssueCommand(CHSRecord daCHS, byte btBlock, bool isPhy)
            {
                return 0;
            }

            public virtual int IssueCommand(CHSRecord chsData)
            {
                return 0;

            }

            public virtual int IssueCommand(uint[] uiData, int iBlock)
            {
                return 0;
            }

            public virtual int IssueCommand(ulong ulLBA, ushort usNum, int idx, ref uint[] uiRBuffer)
            {
                return 0;
            }

            public virtual int IssueCommand(ulong ulLBA, ushort usNum)
            {
                return 0;
            }

            public virtual int IssueCommand(ulong ulLBA, int iBlock, ref byte[] b_Buff)
            {
                return 0;
            }

            public virtual int IssueCommand(uint ulParam, int iBlock)
            {
                return 0;
            }

            public virtual int IssueCommand(uint uiAddr, byte byDevsel, int iLength)
            {
                return 0;
            }

            public virtual int IssueCommand(byte[] buf, uint length)
            {
                return 0;
            }

            public virtual int IssueCommand(uint uiParam, int iBlock, byte flag)
            {
                return 0;
            }
            public virtual int IssueCommand(byte bOptionFlag, uint uiOffset, ushort usLength)
            {
                return 0;
            }
            /// <summary>
            /// Empty in the base class, so nothing fills the buffer unless a subclass overrides
            /// this.
            /// </summary>
            public virtual void SetDataBuffer(byte pattern, int m_iBlock)
            {
            }


            #endregion
            #region Member variable

            public uint[] uiBuffer = new uint[256];
            public byte[] bytBuffer = new byte[512];

            /// <summary>
            /// Starting buffer only: each command method below allocates a new array sized to its
            /// own transfer.
            /// </summary>
            public byte[] m_byBuff = new byte[0x00000200]; //512byte
            /// <summary>
            /// Sense data as filled by CopySenseData. GetErrorLBA and the sense getters index into
            /// it up to byte 13.
            /// </summary>
            public byte[] m_SenseArea = new byte[34];
            /// <summary>
            /// CDB bytes exactly as sent, copied back after the call for diagnostics.
            /// </summary>
            public byte[] m_CDBByte = new byte[16];

            public int WaitLongTime = 90;
            public int WaitStandTime = 30;
            public int m_WaitTime = 30;



            /// <summary>
            /// VelviBexLibrary
            /// </summary>
            protected AspiIO m_aiTest = null; //AspiIO

            /// <summary>
            /// PortManagerClass.GetModeSettingSCSIPortInfo()
            /// </summary>
            protected NorteVex.Common.PortInfo m_piSCSI;

            /// <summary>
            /// コマンドステータス
            /// </summary>
            public byte m_CmdStatus;

            /// <summary>
            /// HAステータス
            /// </summary>
            public byte m_HAStatus;

            /// <summary>
            /// ターゲットステータス
            /// </summary>
            public byte m_TargetStatus;

            /// <summary>
            /// CDBバッファ
            /// </summary>
            protected SelviNor.SRB32_MC_ExecSCSICmd m_SC_Exec;

            /// <summary>
            /// HDD information
            /// </summary>
            protected NorteVex.Common.HDDInfoStruct m_Hddinfo;
            #endregion
        }

        /// <summary>
        /// Sends INQUIRY commands and stores the parsed identity strings in public fields.
        /// GetProductType and GetInquiryPage80H then turn the raw bytes and those strings into a
        /// drive classification and serial fields.
        /// </summary>
        public class DriveInquiry : SCSICommand
        {
            public string bufModelName;
            public string bufFWNo;
            public string bufMaker;
            public string bufSerialNo;
            public string bufPCBNo;
            public string bufVUModelName;
            public string bufVUSerialNo;
            public string bufVUCardSerialNo;
            public string bufANSIApproval;

            /// <summary>
            /// Every command uses uiBaseAddr as the host adapter id and uiDevCtrlAddr as the target
            /// id, each cast to a byte.
            /// </summary>
            public DriveInquiry(AspiIO aiTest, PortInfo piSCSI)
            {
                m_aiTest = aiTest;
                m_piSCSI = piSCSI;
            }

            public unsafe int GetInquiryStandard()
            {
                // 256-byte reply buffer; the CDB asks for 0xFF bytes in byte 4, one less than the
                // buffer the call receives.
                m_byBuff = new byte[0x00000100];
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();

                int iRet;
                byte bTransferDirection = 0;
                // 0x00081200 packs the direction byte 0x08 in bits 16–23 and the opcode 0x12
                // (INQUIRY) in bits 8–15. Every command here splits its constant the same way.
                bTransferDirection = LOBYTE(HIWORD(0x00081200));                    //転送の向き

                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00081200));
                // EVPD 0 and page code 0 request the standard inquiry data, and control byte 5 is
                // 0.
                m_SC_Exec.CDBByte[1] = (byte)0x00;
                m_SC_Exec.CDBByte[2] = (byte)0x00;
                m_SC_Exec.CDBByte[3] = (byte)0x00;
                m_SC_Exec.CDBByte[4] = (byte)0xff;
                m_SC_Exec.CDBByte[5] = (byte)0x00;


                // fixed pins m_byBuff so the pointer handed to the native call stays valid. The
                // pointer must not be used after the block ends.
                fixed (byte* b_Ptr = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    iRet = (int)m_aiTest.Excute_ScsiCDB6(m_SC_Exec, bTransferDirection, b_Ptr, (uint)m_byBuff.Length);
                }
                if (iRet == 0)
                {
                    // Standard inquiry data holds the vendor in bytes 8–15, the product in 16–31
                    // and the revision in 32–35. Non-printables are dropped. If the call fails,
                    // these fields keep their earlier values.
                    bufMaker = GetASCIIStr(m_byBuff, 8, 15, true);
                    bufModelName = GetASCIIStr(m_byBuff, 16, 31, true);
                    bufFWNo = GetASCIIStr(m_byBuff, 32, 35, true);
                }
                return iRet;
            }

            /// <summary>
            /// Requests the serial-number page (EVPD 1, page 0x80) and chooses which bytes are the
            /// serial and PCB fields by drive type. bufModelName must already hold a string from a
            /// successful GetInquiryStandard, because it is searched first. Hddinfo is only read.
            /// </summary>
            public unsafe int GetInquiryPage80H(ref HDDInfoStruct Hddinfo)
            {
                m_byBuff = new byte[0x00000100];
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();

                int iRet;
                byte bTransferDirection = 0;
                bTransferDirection = LOBYTE(HIWORD(0x00081200));                    //転送の向き

                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00081200));
                m_SC_Exec.CDBByte[1] = (byte)0x01;
                m_SC_Exec.CDBByte[2] = (byte)0x80;
                m_SC_Exec.CDBByte[3] = (byte)0x00;
                m_SC_Exec.CDBByte[4] = (byte)0xff;
                m_SC_Exec.CDBByte[5] = (byte)0x00;

                fixed (byte* b_Ptr = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    iRet = (int)m_aiTest.Excute_ScsiCDB6(m_SC_Exec, bTransferDirection, b_Ptr, (uint)m_byBuff.Length);
                }
                if (iRet == 0)
                {
                    // IndexOf > 0 matches only when "SUN" occurs after the first character of the
                    // model name. Those drives take their serial from bytes 24–31 and leave
                    // bufPCBNo untouched.
                    if (bufModelName.IndexOf("SUN", 0) > 0)
                    {
                        bufSerialNo = GetASCIIStr(m_byBuff, 24, 31, true);
                    }
                    else
                    {
                        // ProductType 3 takes an 8-byte serial at bytes 4–11 and a 12-byte PCB
                        // number at bytes 12–23.
                        if (Hddinfo.ProductType == 3)
                        {
                            bufSerialNo = GetASCIIStr(m_byBuff, 4, 11, true);
                            bufPCBNo = GetASCIIStr(m_byBuff, 12, 23, true);
                        }
                        else
                        {
                            if (Hddinfo.ProductType == 5)
                            {
                                // ProductType 5 with a ModelType from 301 to 307, the values
                                // GetProductType assigns, takes a 16-byte serial from bytes 4–19
                                // and trims spaces. Any other ModelType leaves both serial fields
                                // as they were.
                                if (Hddinfo.ModelType == 301 || Hddinfo.ModelType == 302 || Hddinfo.ModelType == 306 ||
                                    Hddinfo.ModelType == 303 || Hddinfo.ModelType == 304 || Hddinfo.ModelType == 305 ||
                                    Hddinfo.ModelType == 307)
                                {
                                    bufSerialNo = GetASCIIStr(m_byBuff, 4, 19, true).Trim();
                                }
                            }
                            else
                            {
                                // Any other product type clears both fields.
                                bufSerialNo = "";
                                bufPCBNo = "";
                            }
                        }
                    }
                }
                else
                {
                    // A failed command clears both fields, so stale values from an earlier drive
                    // are not reported.
                    bufSerialNo = "";
                    bufPCBNo = "";
                }

                return iRet;
            }

            /// <summary>
            /// Sends the same standard INQUIRY as GetInquiryStandard, except control byte 5 is
            /// 0x80. It keeps only the product field, and non-printables appear as '.'.
            /// </summary>
            public unsafe int GetVUInquiryStandard()
            {
                m_byBuff = new byte[0x00000100];
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();

                int iRet;
                byte bTransferDirection = 0;
                bTransferDirection = LOBYTE(HIWORD(0x00081200));                    //転送の向き

                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00081200));
                m_SC_Exec.CDBByte[1] = (byte)0x00;
                m_SC_Exec.CDBByte[2] = (byte)0x00;
                m_SC_Exec.CDBByte[3] = (byte)0x00;
                m_SC_Exec.CDBByte[4] = (byte)0xff;
                m_SC_Exec.CDBByte[5] = (byte)0x80;



                fixed (byte* b_Ptr = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    iRet = (int)m_aiTest.Excute_ScsiCDB6(m_SC_Exec, bTransferDirection, b_Ptr, (uint)m_byBuff.Length);
                }
                if (iRet == 0)
                {
                    bufVUModelName = GetASCIIStr(m_byBuff, 16, 31);
                }
                else
                {
                    bufVUModelName = "";
                }
                return iRet;
            }

            /// <summary>
            /// Page 0x80 request with control byte 0x80. The serial comes from bytes 4–11 and the
            /// card serial from bytes 9–21, both with '.' for non-printables. A failure clears
            /// both.
            /// </summary>
            public unsafe int GetVUInquiryPage80H()
            {
                m_byBuff = new byte[0x00000100];
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();

                int iRet;
                byte bTransferDirection = 0;
                bTransferDirection = LOBYTE(HIWORD(0x00081200));                    //転送の向き

                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00081200));
                m_SC_Exec.CDBByte[1] = (byte)0x01;
                m_SC_Exec.CDBByte[2] = (byte)0x80;
                m_SC_Exec.CDBByte[3] = (byte)0x00;
                m_SC_Exec.CDBByte[4] = (byte)0xff;
                m_SC_Exec.CDBByte[5] = (byte)0x80;



                fixed (byte* b_Ptr = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    iRet = (int)m_aiTest.Excute_ScsiCDB6(m_SC_Exec, bTransferDirection, b_Ptr, (uint)m_byBuff.Length);
                }
                if (iRet == 0)
                {
                    bufVUSerialNo = GetASCIIStr(m_byBuff, 4, 11);
                    bufVUCardSerialNo = GetASCIIStr(m_byBuff, 9, 21);
                }
                else
                {
                    bufVUSerialNo = "";
                    bufVUCardSerialNo = "";
                }
                return iRet;
            }


            /// <summary>
            /// General INQUIRY where the caller supplies the EVPD byte, page code and control byte.
            /// Nothing is parsed: the raw 256-byte reply stays in m_byBuff for GetByBuffer or
            /// GetProductType.
            /// </summary>
            public unsafe int GetInquiry(byte PageCode, byte EVPD, byte CtrlByte)
            {
                m_byBuff = new byte[0x00000100];
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();

                int iRet;
                byte bTransferDirection = 0;
                bTransferDirection = LOBYTE(HIWORD(0x00081200));                    //転送の向き

                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00081200));
                m_SC_Exec.CDBByte[1] = EVPD;
                m_SC_Exec.CDBByte[2] = PageCode;
                m_SC_Exec.CDBByte[3] = (byte)0x00;
                m_SC_Exec.CDBByte[4] = (byte)0xff;
                m_SC_Exec.CDBByte[5] = CtrlByte;



                fixed (byte* b_Ptr = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    iRet = (int)m_aiTest.Excute_ScsiCDB6(m_SC_Exec, bTransferDirection, b_Ptr, (uint)m_byBuff.Length);
                }

                return iRet;
            }
            /// <summary>
            /// Classifies the drive from bytes 8–12 of m_byBuff, so an INQUIRY whose reply holds
            /// those bytes must run on this object first. A ProductType of 3 on entry returns at
            /// once. An mtype missing from the table leaves both ref values unchanged.
            /// </summary>
            public void GetProductType(ref int ProductType, ref int ModelType)
            {
                ushort mtype = 0;
                ulong l_type = 0;

                if (ProductType == 3) return;

                // l_type joins byte 8, byte 9, byte 10 and the high nibble of byte 11 into 28
                // bits. Bytes 50 00 8C A7 give 0x5000000 + 0 + 0x8C0 + 0xA = 0x50008CA, which is
                // the value tested next.
                l_type = (ulong)m_byBuff[11] >> 4;
                l_type += (ulong)m_byBuff[10] << 4;
                l_type += (ulong)m_byBuff[9] << 12;
                l_type += (ulong)m_byBuff[8] << 20;
                if (l_type == 0x50008CA)
                {
                    // On a match, mtype is the low nibble of byte 11 followed by byte 12, a 12-bit
                    // value. Bytes A0 05 give 0x005.
                    mtype = (ushort)((ushort)(m_byBuff[11] & 0x0F) << 8);
                    mtype += m_byBuff[12];
                }
                else
                {
                    // Otherwise the same 12-bit value comes from the low nibble of byte 8 and byte
                    // 9.
                    mtype = (ushort)((ushort)(m_byBuff[8] & 0x0F) << 8);
                    mtype += m_byBuff[9];
                }

                // Each listed mtype sets ProductType 5 and one ModelType from 301 to 307. For
                // example, mtype 0x005 gives 302, the range GetInquiryPage80H checks.
                switch (mtype)
                {
                    case 0x1:
                    case 0x2:
                    case 0x3:
                    case 0x6:
                    case 0x7:
                    case 0x101:
                        ProductType = 5;
                        ModelType = 301;
                        break;
                    case 0x4:
                    case 0x5:
                    case 0x8:
                    case 0x9:
                    case 0xc:
                    case 0xd:
                    case 0x10:
                    case 0x11:
                        ProductType = 5;
                        ModelType = 302;
                        break;
                    case 0x0:
                        ProductType = 5;
                        ModelType = 303;
                        break;
                    case 0xa:
                    case 0x15:
                        ProductType = 5;
                        ModelType = 304;
                        break;
                    case 0xb:
                        ProductType = 5;
                        ModelType = 305;
                        break;
                    case 0xe:
                    case 0xf:
                    case 0x17:
                    case 0x18:
                        ProductType = 5;
                        ModelType = 306;
                        break;
                    case 0x12:
                        ProductType = 5;
                        ModelType = 307;
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Sends READ CAPACITY(10), opcode 0x25, and keeps the last LBA and block length in public
        /// fields.
        /// </summary>
        public class DriveCapacity : SCSICommand
        {

            public ulong ulBlockLen;
            public ulong ulMaxLBA;

            public DriveCapacity(AspiIO aiTest, PortInfo piSCSI)
            {
                m_aiTest = aiTest;
                m_piSCSI = piSCSI;
            }

            public unsafe int GetDriveCapacity()
            {
                // 16-byte buffer, although the call transfers only 8 bytes. Only CDB byte 0 is set
                // here.
                m_byBuff = new byte[0x00000010];

                int iRet;
                byte bTransferDirection = 0;

                m_SC_Exec = new SRB32_MC_ExecSCSICmd();

                bTransferDirection = LOBYTE(HIWORD(0x00082500));
                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00082500));

                fixed (byte* b_Buff = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    iRet = (int)m_aiTest.Excute_ScsiCDB10(m_SC_Exec, bTransferDirection, b_Buff, 8);
                }
                if (iRet == 0)
                {
                    // Bytes 0–3 hold the last LBA and bytes 4–7 the block length, both big-endian.
                    // Bytes 00 00 02 00 at 4–7 give a block length of 512. A failure sets both
                    // fields to 0.
                    ulMaxLBA = MAKELONG(MAKEWORD(m_byBuff[3], m_byBuff[2]), MAKEWORD(m_byBuff[1], m_byBuff[0]));
                    ulBlockLen = MAKELONG(MAKEWORD(m_byBuff[7], m_byBuff[6]), MAKEWORD(m_byBuff[5], m_byBuff[4]));
                }
                else
                {
                    ulMaxLBA = 0;
                    ulBlockLen = 0;
                }


                return iRet;
            }
        }

        /// <summary>
        /// READ(10) commands (opcode 0x28) that land the sector data in m_byBuff.
        /// </summary>
        public class ReadSectors : SCSICommand
        {
            public ReadSectors(AspiIO aiTest, PortInfo piSCSI)
            {
                m_aiTest = aiTest;
                m_piSCSI = piSCSI;
            }
            /// <summary>
            /// Reads iBlock blocks starting at ulLBA and sizes the buffer for 512-byte blocks.
            /// iBlock must be at least 1, because an empty array has no element 0 to pin. Only its
            /// low 16 bits reach CDB bytes 7–8.
            /// </summary>
            public override unsafe int IssueCommand(ulong ulLBA, int iBlock)
            {
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();
                m_byBuff = new byte[512 * iBlock];

                uint uiRet;
                byte bTransferDirection = 0;

                bTransferDirection = LOBYTE(HIWORD(0x00082800));                  			    //転送の向き


                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00082800));
                m_SC_Exec.CDBByte[1] = (byte)0x00;
                // LBA 0x12345678 becomes CDB bytes 2–5 = 12 34 56 78, most significant first.
                m_SC_Exec.CDBByte[2] = HIBYTE(HIWORD(ulLBA));
                m_SC_Exec.CDBByte[3] = LOBYTE(HIWORD(ulLBA));
                m_SC_Exec.CDBByte[4] = HIBYTE(LOWORD(ulLBA));
                m_SC_Exec.CDBByte[5] = LOBYTE(LOWORD(ulLBA));

                m_SC_Exec.CDBByte[6] = 0;
                m_SC_Exec.CDBByte[7] = HIBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[8] = LOBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[9] = (byte)0x00;

                fixed (byte* b_Buff = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, bTransferDirection, b_Buff, (uint)(512 * iBlock));

                    // Status and sense are saved before returning, so a caller can inspect
                    // GetSenseKey or GetErrorLBA after a failed read.
                    CopySenseData();
                }
                return (int)uiRet;
            }
            /// <summary>
            /// A new overload, not an override. It puts the 16-bit cylinder in bytes 2–3, the head
            /// in 4, the 16-bit sector in 5–6 and the count in 7–8, and sets control byte 9 to
            /// 0x80. Cylinder 0x0102, head 3 and sector 4 give bytes 01 02 03 00 04.
            /// </summary>
            public unsafe int IssueCommand(ulong ulCyl, byte bHead, ulong ulSect, int iBlock)
            {
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();
                m_byBuff = new byte[512 * iBlock];

                uint uiRet;
                byte bTransferDirection = 0;

                bTransferDirection = LOBYTE(HIWORD(0x00082800));						//転送の向き

                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00082800));
                m_SC_Exec.CDBByte[1] = (byte)0x00;
                m_SC_Exec.CDBByte[2] = HIBYTE(LOWORD(ulCyl));
                m_SC_Exec.CDBByte[3] = LOBYTE(LOWORD(ulCyl));
                m_SC_Exec.CDBByte[4] = bHead;
                m_SC_Exec.CDBByte[5] = HIBYTE(LOWORD(ulSect));

                m_SC_Exec.CDBByte[6] = LOBYTE(LOWORD(ulSect));
                m_SC_Exec.CDBByte[7] = HIBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[8] = LOBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[9] = (byte)0x80;

                fixed (byte* b_Buff = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, bTransferDirection, b_Buff, (uint)(512 * iBlock));

                    CopySenseData();
                }

                return (int)uiRet;

            }

            /// <summary>
            /// Same CDB as the 512-byte overload, but the buffer and transfer length use uiBps
            /// bytes per block. For example, 4 blocks of 4096 bytes need 16384 bytes.
            /// </summary>
            public override unsafe int IssueCommand(ulong ulLBA, int iBlock, uint uiBps)
            {
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();
                m_byBuff = new byte[uiBps * iBlock];

                uint uiRet;
                byte bTransferDirection = 0;

                bTransferDirection = LOBYTE(HIWORD(0x00082800));						//転送の向き

                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00082800));
                m_SC_Exec.CDBByte[1] = (byte)0x00;
                m_SC_Exec.CDBByte[2] = HIBYTE(HIWORD(ulLBA));
                m_SC_Exec.CDBByte[3] = LOBYTE(HIWORD(ulLBA));
                m_SC_Exec.CDBByte[4] = HIBYTE(LOWORD(ulLBA));
                m_SC_Exec.CDBByte[5] = LOBYTE(LOWORD(ulLBA));

                m_SC_Exec.CDBByte[6] = 0;
                m_SC_Exec.CDBByte[7] = HIBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[8] = LOBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[9] = (byte)0x00;

                fixed (byte* b_Buff = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, bTransferDirection, b_Buff, (uint)(uiBps * iBlock));

                    CopySenseData();
                }
                return (int)uiRet;

            }

        }

        /// <summary>
        /// Sends VERIFY(10), opcode 0x2F, with no data phase: the direction byte is 0, the buffer
        /// pointer is null, the length is 0, and m_byBuff is set to null.
        /// </summary>
        public class ReadVerify : SCSICommand
        {
            public ReadVerify(AspiIO aiTest, PortInfo piSCSI)
            {
                m_aiTest = aiTest;
                m_piSCSI = piSCSI;
            }
            public override unsafe int IssueCommand(ulong ulLBA, int iBlock)
            {
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();
                m_byBuff = null;

                uint uiRet;
                byte bTransferDirection = 0;

                bTransferDirection = LOBYTE(HIWORD(0x00002F00));                                 //転送の向き


                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00002F00));
                m_SC_Exec.CDBByte[1] = (byte)0x00;
                // LBA and block count use the same big-endian layout as ReadSectors.
                m_SC_Exec.CDBByte[2] = HIBYTE(HIWORD(ulLBA));
                m_SC_Exec.CDBByte[3] = LOBYTE(HIWORD(ulLBA));
                m_SC_Exec.CDBByte[4] = HIBYTE(LOWORD(ulLBA));
                m_SC_Exec.CDBByte[5] = LOBYTE(LOWORD(ulLBA));

                m_SC_Exec.CDBByte[6] = 0;
                m_SC_Exec.CDBByte[7] = HIBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[8] = LOBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[9] = (byte)0x00;

                m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, bTransferDirection, null, 0);

                // Status and sense are the only result of a verify, so they are saved for the
                // sense getters.
                CopySenseData();
                return (int)uiRet;


            }
            /// <summary>
            /// Builds and sends the same CDB as the two-argument overload.
            /// </summary>
            public override unsafe int IssueCommand(ulong ulLBA, int iBlock, uint uiBps)
            {
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();
                m_byBuff = null;

                uint uiRet;
                byte bTransferDirection = 0;

                bTransferDirection = LOBYTE(HIWORD(0x00002F00));                                 //転送の向き


                m_SC_Exec.CDBByte[0] = HIBYTE(LOWORD(0x00002F00));
                m_SC_Exec.CDBByte[1] = (byte)0x00;
                m_SC_Exec.CDBByte[2] = HIBYTE(HIWORD(ulLBA));
                m_SC_Exec.CDBByte[3] = LOBYTE(HIWORD(ulLBA));
                m_SC_Exec.CDBByte[4] = HIBYTE(LOWORD(ulLBA));
                m_SC_Exec.CDBByte[5] = LOBYTE(LOWORD(ulLBA));

                m_SC_Exec.CDBByte[6] = 0;
                m_SC_Exec.CDBByte[7] = HIBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[8] = LOBYTE((uint)iBlock);
                m_SC_Exec.CDBByte[9] = (byte)0x00;

                m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, bTransferDirection, null, 0);

                CopySenseData();
                return (int)uiRet;

            }


        }

        /// <summary>
        /// Sends READ BUFFER (opcode 0x3C) with a caller-chosen mode, buffer id, offset and length.
        /// </summary>
        public class ReadBuffer : SCSICommand
        {
            public ReadBuffer(AspiIO aiTest, PortInfo piSCSI)
            {
                m_aiTest = aiTest;
                m_piSCSI = piSCSI;
            }

            public unsafe int IssueCommand(byte bMode, byte bBuffID, ulong ulOffset, ulong ulAlloc)
            {
                m_SC_Exec = new SRB32_MC_ExecSCSICmd();
                // ulAlloc must be at least 1 so that element 0 exists to pin. The transfer length
                // passed is ulAlloc cast to uint.
                m_byBuff = new byte[ulAlloc];

                uint uiRet;
                byte bTransferDirection = 0;

                // Uses the READ(10) constant only for its direction byte, 0x08; the opcode is set
                // directly below.
                bTransferDirection = LOBYTE(HIWORD(0x00082800));                  			    //転送の向き


                m_SC_Exec.CDBByte[0] = 0x3C;//Read Buffer Cmd
                m_SC_Exec.CDBByte[1] = bMode;
                m_SC_Exec.CDBByte[2] = bBuffID;
                // The offset and allocation length are each sent as 24 bits, big-endian. ulAlloc
                // 0x012345 gives bytes 6–8 = 01 23 45, and bits above 23 are dropped.
                m_SC_Exec.CDBByte[3] = LOBYTE(HIWORD(ulOffset));
                m_SC_Exec.CDBByte[4] = HIBYTE(LOWORD(ulOffset));
                m_SC_Exec.CDBByte[5] = LOBYTE(LOWORD(ulOffset));
                m_SC_Exec.CDBByte[6] = LOBYTE(HIWORD(ulAlloc));
                m_SC_Exec.CDBByte[7] = HIBYTE(LOWORD(ulAlloc));
                m_SC_Exec.CDBByte[8] = LOBYTE(LOWORD(ulAlloc));
                m_SC_Exec.CDBByte[9] = (byte)0x00;

                fixed (byte* b_Buff = &m_byBuff[0])
                {
                    m_SC_Exec.SRB_HaId = (byte)m_piSCSI.uiBaseAddr;
                    m_SC_Exec.SRB_Target = (byte)m_piSCSI.uiDevCtrlAddr;

                    uiRet = m_aiTest.Excute_ScsiCDB10(m_SC_Exec, bTransferDirection, b_Buff, (uint)ulAlloc);

                    CopySenseData();
                }
                return (int)uiRet;
            }

        }



    }
}
