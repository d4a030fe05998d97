/*
 * Builds a fixed table of 21 port entries from an XML file and answers lookups for port numbers 0
 * to 9. ExecuteSerch reads the file twice. The first pass, up to the first Detail element, fills
 * addresses, type, slot and address space per PortNo and derives a device control address from the
 * listed ranges. The second pass adds vendor and device IDs, again selected by PortNo. Both
 * constructors run ExecuteSerch at once, and a later call overwrites the entries named in the file
 * without clearing the others.
 */
using System.Xml;
using System;
using System.IO;
using System.Windows.Forms;
using NorteVex.Common;

namespace NorteVex.GUI.PCICard
{
    public class PortInfoClass : Object
    {
        // Item count number of info struct
        private const int DUMY_PORTINFO_NUMBER = 20;
        private string filename;
        /// <summary>
        /// Entries 0-20 are addressed directly by PortNo; entry DUMY_PORTINFO_NUMBER (20) takes
        /// records whose PortNo is NA and is zeroed again after loading.
        /// </summary>
        private PortInfo[] pi = new PortInfo[DUMY_PORTINFO_NUMBER + 1];

        /// <summary>
        ///  Constructor of PortInfoClass
        /// </summary>
        public PortInfoClass() : base()
        {
            filename = Application.StartupPath + "\\portinfo.xml";
            ExecuteSerch();
        }

        /// <summary>
        ///  Constructor of PortInfoClass
        /// </summary>
        /// <param name="sfilename">xml file name in startup folder</param>
        public PortInfoClass(string sfilename) : base()
        {
            filename = Application.StartupPath + "\\" + sfilename;
            ExecuteSerch();
        }

        /// <summary>
        /// Set filename of PortInfo.XML
        /// </summary>
        /// <param name="temp">setup xml path</param>
        public void SetFileName(string temp)
        {
            filename = temp;
        }

        /// <summary>
        /// Get PortInformation from xml File
        /// </summary>
        /// <param name="ptno">parameter of Port No.</param>
        /// <param name="BaseAddress">BaseAddress</param>
        /// <param name="DevCtrlAddress">DevCtrlAddress</param>
        /// <param name="PortType">PortType</param>
        /// <param name="usVendorID">usVendorID</param>
        /// <param name="usDeviceID">usDeviceID</param>
        /// <param name="BaseAddrMemIO">BaseAddrMemIO</param>
        /// <param name="slotID">slotID</param>
        /// <param name="bAddSpace">bAddSpace</param>
        /// <returns></returns>
        public uint GetPortInfo(ref uint ptno ,  ref uint BaseAddress , ref uint DevCtrlAddress , ref byte PortType, ref UInt16 usVendorID, ref UInt16 usDeviceID, ref uint BaseAddrMemIO , ref byte slotID, ref byte bAddSpace)
        {
            // These two are zeroed before the range check, so they read 0 when the call returns 1;
            // the other ref values are left as the caller passed them.
            BaseAddress = 0;
            DevCtrlAddress = 0;

            if (ptno > 9)
                return 1;
            
            BaseAddress = pi[ptno].uiBaseAddr;
            BaseAddrMemIO = pi[ptno].uiBaseAddr_ForMemIO;
            DevCtrlAddress = pi[ptno].uiDevCtrlAddr;
            slotID = pi[ptno].bSlotID;
            bAddSpace = pi[ptno].bAddSpace;
            // ptno is replaced by the entry's stored index and goes back to the caller, and the
            // port type and IDs below are read through it. For an enabled port loaded from its own
            // PortNo, this index equals the original number.
            ptno = pi[ptno].bPortIndex;
            PortType = pi[ptno].bPortType;

            // ID情報取得
            usVendorID = pi[ptno].usVendorID;
            usDeviceID = pi[ptno].usDeviceID;
            
            // Returns 1 for a number above 9, 2 when the entry has no base address (never filled,
            // or disabled by Enable false), and 0 otherwise.
            if (BaseAddress == 0)
                return 2;
            else
                return 0;
        }

        // Portinfo XMLfile Search

        /// <summary>
        /// Search & Set up Method of PortInfo Struct
        /// </summary>
        public void ExecuteSerch()
        {
            string tagstr;
            XmlTextReader reader = new XmlTextReader(filename);
            reader.XmlResolver = null;
            uint ptno = 0;
            uint tmpUI = 0;
            uint tmpUI1 = 0;
            uint ctrladdrto = 0;
            tagstr = "";

            while (reader.Read())
            {
                
                // The first pass stops at Detail so that the ID blocks after it are left for the
                // second pass.
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Detail")
                {
                    break;
                }
                if (reader.NodeType == XmlNodeType.Element)
                {
                    tagstr = reader.Name;
                }
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    tagstr = "";
                }
                if (reader.NodeType == XmlNodeType.Text)
                {
                    switch (tagstr)
                    {
                        case "PortNo":
                            if (reader.Value == "NA")
                            {
                                // bPortNum is the index plus one and bPortIndex is the index
                                // itself; a number above 20 makes the array access throw.
                                ptno = DUMY_PORTINFO_NUMBER;
                                pi[ptno].bPortNum = (byte)(ptno + 1);
                                pi[ptno].bPortIndex = (byte)(ptno);
                            }
                            else
                            {
                                ptno = Convert.ToUInt16(reader.Value);
                                pi[ptno].bPortNum = (byte)(ptno + 1);
                                pi[ptno].bPortIndex = (byte)(ptno);
                            }
                            break;
                            
                        case "Base_From":
                            // Addresses are parsed as hex. tmpUI1 keeps the base start, ctrladdrto
                            // the base end and tmpUI the control start for the DevC_To rule below,
                            // so those three tags must come before DevC_To in a record, or the
                            // values from the previous record are used.
                            pi[ptno].uiBaseAddr  = (uint)Convert.ToUInt64(reader.Value , 16);
                            tmpUI1 = pi[ptno].uiBaseAddr;
                            break;
                        case "To":
                            ctrladdrto = (uint)Convert.ToUInt64(reader.Value , 16);
                            break;
                        case "DevC_From":
                            tmpUI = (uint)Convert.ToUInt64(reader.Value , 16);
                            break;
                        case "DevC_To":
                            pi[ptno].uiDevCtrlAddr = (uint)Convert.ToUInt64(reader.Value , 16); ;
                            // When DevC_From and DevC_To are both 0 and the base range spans 16
                            // ports (Base_From 0x1000, To 0x100F), the control address is
                            // Base_From + 0xE = 0x100E. A control range whose end is its start
                            // plus 3, such as 0x3F4-0x3F7, gives start + 2 = 0x3F6. Every other
                            // case keeps DevC_To.
                            if (pi[ptno].uiDevCtrlAddr == tmpUI)
                            {
                                if ((tmpUI == 0) && ((tmpUI1 + 15) == ctrladdrto))
                                {
                                    pi[ptno].uiDevCtrlAddr = (uint)(tmpUI1 + 0xe);
                                }
                            }
                            else
                            {
                                if ((tmpUI + 3) == pi[ptno].uiDevCtrlAddr)
                                {
                                    pi[ptno].uiDevCtrlAddr = tmpUI + 2;
                                }
                            }
                            break;
                        case "PortType":
                            pi[ptno].bPortType = (byte)Convert.ToUInt16(reader.Value , 16);
                            break;
                        case "Enable":
                            if (reader.Value == "false")
                            {
                                // Enable false zeroes the number, index and both addresses, which
                                // GetPortInfo reports as 2; tags later in the same record are
                                // still stored, so a base address after Enable would refill the
                                // entry.
                                pi[ptno].bPortNum = 0;
                                pi[ptno].bPortIndex = 0;
                                pi[ptno].uiBaseAddr = 0;
                                pi[ptno].uiDevCtrlAddr = 0;
                            }
                            break;
                        case "MemIO_BaseAddr":
                            pi[ptno].uiBaseAddr_ForMemIO = (uint)Convert.ToUInt64(reader.Value , 16);
                            break;
                        case "MemFrom":
                            // MemFrom replaces the base address only when PortType has bit 0x10
                            // set, so PortType must appear earlier in the record.
                            if ((pi[ptno].bPortType & 0x10) != 0)
                            { 
                                pi[ptno].uiBaseAddr  = (uint)Convert.ToUInt64(reader.Value , 16);
                                tmpUI1 = pi[ptno].uiBaseAddr;
                            }
                            break;
                            
                        case "CardNumber":
                            break;
                        case "Slot":
                            // Slot and AddressSpace are parsed as hex and kept as single bytes.
                            pi[ptno].bSlotID = (byte)Convert.ToUInt16(reader.Value , 16);
                            break;
                        case "AddressSpace":
                            pi[ptno].bAddSpace = (byte)Convert.ToUInt16(reader.Value , 16);
                            break;
                        default:
                            break;
                    }
                }
            }

            reader.Close();

            // ReSearch

            reader = new XmlTextReader(filename);
            reader.XmlResolver = null;
            // The second pass reopens the file and skips to the first Detail element before
            // reading IDs.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Detail")
                {
                    break;
                }
            }

            while (reader.Read())
            {
                
                if (reader.NodeType == XmlNodeType.Element)
                {
                    tagstr = reader.Name;
                }
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    tagstr = "";
                }
                if (reader.NodeType == XmlNodeType.Text)
                {
                    switch (tagstr)
                    {
                        // Unlike PCIChkXMLDecode, Detail records are matched by their own PortNo
                        // rather than by position; NA again maps to entry 20.
                        case "PortNo":
                            if (reader.Value == "NA")
                            {                              
                                ptno = DUMY_PORTINFO_NUMBER;
                            }
                            else
                            {
                                ptno = Convert.ToUInt16(reader.Value);
                            }
                            break;
                        case "Vender_ID":
                            // The values preserve, a dot or empty text keep the ID already stored;
                            // any other value is parsed as a 16-bit hex number.
                            if ((reader.Value != "preserve") && (reader.Value != ".") && (reader.Value != ""))
                            {
                                UInt16 tmpvendorid = System.Convert.ToUInt16(reader.Value , 16);
                                pi[ptno].usVendorID = tmpvendorid;
                            }
                            break;
                        case "Device_ID":
                            if ((reader.Value != "preserve") && (reader.Value != ".") && (reader.Value != ""))
                            {
                                UInt16 tmpdeviceid = System.Convert.ToUInt16(reader.Value, 16);
                                pi[ptno].usDeviceID = tmpdeviceid;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            
            reader.Close();
            
            // PortInfo(pi[DUMY_PORTINFO_NUMBER]) init Code
            pi[DUMY_PORTINFO_NUMBER].bPortNum = 0;
            pi[DUMY_PORTINFO_NUMBER].bPortIndex = 0;
            pi[DUMY_PORTINFO_NUMBER].uiBaseAddr = 0;
            pi[DUMY_PORTINFO_NUMBER].uiDevCtrlAddr = 0;
        }
    }
}
