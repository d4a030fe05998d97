/*
 * Reads a drive's primary defect list through a vendor command, page by page, and decodes each
 * page's records into CHSRecord entries appended to m_PhysList. GetPriDefectMap runs the loop: it
 * requests page indexes 0 to 254, stops at the first page reporting zero descriptors, and picks a
 * decoder from the version word in the page header. The version 3 decoder also reads a
 * reserved-area entry to get per-head values and expands each descriptor into a run of cylinder
 * and sector entries. Version 3 decoding depends on m_btNumHeads, which is set through
 * SetNumOfHeads.
 */
using System.Collections;

using NorteVexDirectIO;
using NorteVex.ATABrilanixCommands;
using NorteVex.ATACommands;
using NorteVex.Common;



namespace NorteVex.ATABrilanixTestSequence
{
	/// <summary>
	/// Summary description for CPriDefectMap.
	/// </summary>

	// A class which retrieve PDM in HDD

	public class CPriDefectMap : ATABrilanixTests
	{
        // CONSTANTS
        private const int MAX_NUM_HEADS = 4;
        /// <summary>
        /// Byte offset 22 has two uses: in a version 1 record it is the middle byte of the
        /// cylinder, and in the reserved-area data read by DecodePDM_Ver3 it holds the
        /// little-endian pointer to the per-head table.
        /// </summary>
        private const int CYLBANDPTR = 22; 
	
        // VARIABLE
		private uint m_btNumHeads;
		/// <summary>
		/// DecodePDM_Ver3 returns void, so its read failure reaches GetPriDefectMap through this
		/// field, which is reset to 0 before each version 3 decode.
		/// </summary>
		private int m_iReadStatus;
        public uint[] uiBuffer = new uint[256]; 
        /// <summary>
        /// Collects records from every decoded page; nothing in this class clears it, so repeated
        /// calls append to the same list.
        /// </summary>
        public ArrayList m_PhysList = new ArrayList();

        /// <summary>
        /// The command list is passed on by reference to each command object created later, so they
        /// all share the same list.
        /// </summary>
        public CPriDefectMap(DirectIO diTest, PortInfo ptAtaIO, HDDInfoStruct Hdd_info, ref ArrayList alCommandList)
		{
			m_diTest = diTest;
			m_ptAtaIO = ptAtaIO;
			m_Hddinfo = Hdd_info;
			SetVU48BitFlag(ref m_Hddinfo);
			m_alCommandLIst = alCommandList;
		}

		/// <summary>
		/// Returns 0 when a page reports zero descriptors or after 255 pages, the failing command's
		/// sense value, 5 for an unknown version, or the version 3 read status.
		/// </summary>
		public int GetPriDefectMap(){

			int		iSense = 0;
			int	 j, iDefectDesc, iVersion;
			VND_ProductDefectInformation VND_ProductDefectInformation = new VND_ProductDefectInformation(m_diTest, ref m_alCommandLIst);

            VND_ProductDefectInformation.SetWBufferSize(65536);
			for (j=0; j<255; j++) 
			{
                // Model type 5 sends 0x40 and 6 where other models send 0 and 8; the page index j
                // is passed the same way for both.
                if (m_Hddinfo.ModelType == 5)
                {
                    iSense = VND_ProductDefectInformation.IssueCommand(m_ptAtaIO, 0x40, (byte)j, 0x22, 6);
                }
                else
                {
                    iSense = VND_ProductDefectInformation.IssueCommand(m_ptAtaIO, 0, (byte)j, 0x22, 8);
                }

                // After a failed command the drive is soft-reset and its error code queried;
                // records from earlier pages stay in m_PhysList.
                if (iSense != 0)
                {
                    SoftReset SoftReset = new SoftReset(m_diTest);
                    SoftReset.IssueCommand(m_ptAtaIO);

                    VND_GetDriveErrorCode VND_GDriveEC = new VND_GetDriveErrorCode(m_diTest, ref m_alCommandLIst);
                    VND_GDriveEC.IssueCommand(m_ptAtaIO);

                    return iSense;
                }

				// The decoders read bytBuffer, so the 65536 bytes must be copied across before the
				// header is parsed.
				VND_ProductDefectInformation.CopybBufferR(VND_ProductDefectInformation.uiBuffer, 0, 65536);
				
				// Header words are little-endian: bytes 4-5 hold the version and bytes 6-7 the
				// descriptor count, so 0x2C, 0x01 gives 300 descriptors.
				iDefectDesc = VND_ProductDefectInformation.bytBuffer[6] + (VND_ProductDefectInformation.bytBuffer[7] << 8);       
				if (iDefectDesc == 0)
				{
					break;
				}

				iVersion = VND_ProductDefectInformation.bytBuffer[4] + (VND_ProductDefectInformation.bytBuffer[5] << 8);       
				switch (iVersion)
				{
					case 1:
						DecodePDM_Ver1(iDefectDesc, VND_ProductDefectInformation);
						break;

					case 2:
						DecodePDM_Ver2(iDefectDesc, VND_ProductDefectInformation);
						break;

					case 3:	
						m_iReadStatus = 0;
						DecodePDM_Ver3(iDefectDesc, VND_ProductDefectInformation);
						if (m_iReadStatus != 0)
						{
							return m_iReadStatus;
						}
						break;

					default:
						return 5;
				}
			}
			return (iSense);
		}

		/// <summary>
		/// Version 1 records are 16 bytes from offset 16; the cylinder takes byte 20 as high, 21 as
		/// low and 22 as middle, so 0x01, 0x34, 0x12 gives 0x011234.
		/// </summary>
		private void DecodePDM_Ver1(int iDefectDesc, VND_ProductDefectInformation dftPrDef){
			for (int k=0;k<iDefectDesc;k++){
				CHSRecord defectRecord = new CHSRecord();
				defectRecord.ulLBA  = dftPrDef.bytBuffer[16 + (k * 16)];
				defectRecord.ulLBA += (ulong) dftPrDef.bytBuffer[17 + (k * 16)] << 8;
				defectRecord.ulLBA += (ulong) dftPrDef.bytBuffer[18 + (k * 16)] << 16;
				defectRecord.ulLBA += (ulong) dftPrDef.bytBuffer[19 + (k * 16)] << 24;
				defectRecord.ulCyl  = (ulong) dftPrDef.bytBuffer[20 + (k * 16)] << 16;
				defectRecord.ulCyl += dftPrDef.bytBuffer[21 + (k * 16)];
				defectRecord.ulCyl += (ulong) dftPrDef.bytBuffer[CYLBANDPTR + (k * 16)] << 8;
				defectRecord.btHd   = dftPrDef.bytBuffer[23 + (k * 16)];
				defectRecord.uiSct  = dftPrDef.bytBuffer[24 + (k * 16)];
				defectRecord.uiSct += (uint) dftPrDef.bytBuffer[25 + (k * 16)] << 8;
				defectRecord.btFlg  = 32;
				// Add the data to the list
				m_PhysList.Add(defectRecord);
			}
		}
		/// <summary>
		/// Version 2 records are 32 bytes from offset 32, with a 6-byte LBA and the cylinder at
		/// bytes 38-40 in the same high, low, middle order as version 1.
		/// </summary>
		private void DecodePDM_Ver2(int iDefectDesc, VND_ProductDefectInformation dftPrDef){
			for (int k=0;k<iDefectDesc;k++){
				CHSRecord defectRecord = new CHSRecord();
				defectRecord.ulLBA  = dftPrDef.bytBuffer[32 + (k * 32)];
				defectRecord.ulLBA += (ulong) dftPrDef.bytBuffer[33 + (k * 32)] << 8;
				defectRecord.ulLBA += (ulong) dftPrDef.bytBuffer[34 + (k * 32)] << 16;
				defectRecord.ulLBA += (ulong) dftPrDef.bytBuffer[35 + (k * 32)] << 24;
				defectRecord.ulLBA += (ulong) dftPrDef.bytBuffer[36 + (k * 32)] << 32;
				defectRecord.ulLBA += (ulong) dftPrDef.bytBuffer[37 + (k * 32)] << 40;
				defectRecord.ulCyl  = (ulong) dftPrDef.bytBuffer[38 + (k * 32)] << 16;
				defectRecord.ulCyl += dftPrDef.bytBuffer[39 + (k * 32)];
				defectRecord.ulCyl += (ulong) dftPrDef.bytBuffer[40 + (k * 32)] << 8;
				defectRecord.btHd   = dftPrDef.bytBuffer[41 + (k * 32)];
				defectRecord.uiSct  = dftPrDef.bytBuffer[42 + (k * 32)];
				defectRecord.uiSct += (uint) dftPrDef.bytBuffer[43 + (k * 32)] << 8;
				defectRecord.btFlg  = 32;
				// Add the data to the list
				m_PhysList.Add(defectRecord);
			}
		}

		/// <summary>
		/// Uses the version 2 layout plus two counts at bytes 50-51 and 52-53, so each descriptor
		/// yields (iStrk+1)*(iSerg+1) records.
		/// </summary>
		private void DecodePDM_Ver3(int iDefectDesc, VND_ProductDefectInformation dftPrDef){

			ulong ulLBA, ulCyl;
			uint uiSct;
			int iSerg, iStrk, iSectInStr;
			byte btHd;
			bool bOddCyl = true;
			ushort usStartLBA, usStrkSiz;
			ulong ulCHNMLBA;
			int	iCylBandPtr;
			int j, k;
			int iStatus;
			const int NUM_BLKS = 256; //rows in array
			byte[] pbtNumSctPerStrk = new byte[m_btNumHeads+1];
			byte btFlag;
			CHSRecord defectRecord;

			int	  iStartSector;
			DFT_InquiryReservedAreaMapping DFT_InquiryReservedAreaMapping = new DFT_InquiryReservedAreaMapping(m_diTest, ref m_alCommandLIst);
			DFT_InquiryReservedAreaMapping.IssueCommand(m_ptAtaIO);

			DFT_ReadReservedArea DFT_ReadReservedArea = new DFT_ReadReservedArea(m_diTest, ref m_alCommandLIst);

			// The CHNM entry's length is read as a block count; each block fills 256 uints of
			// uiBuffer.
			ulCHNMLBA = DFT_InquiryReservedAreaMapping.GetLBA("CHNM");
			usStrkSiz = DFT_InquiryReservedAreaMapping.GetLength("CHNM");
            uiBuffer = new uint[(usStrkSiz)*NUM_BLKS];

			// Block j is read from ulCHNMLBA+j into uiBuffer starting at element 256*j.
			for(j=0; j<usStrkSiz; j++){     
				iStartSector = NUM_BLKS * j;
				// A status of 1 resets the drive, stops reading and ends decoding of this list; the
				// status is passed back to the caller.
				iStatus = DFT_ReadReservedArea.IssueCommand(m_ptAtaIO,(ulCHNMLBA+(ulong)j),usStrkSiz ,iStartSector, ref uiBuffer);
				if (iStatus == 1)
				{
                    SoftReset SoftReset = new SoftReset(m_diTest);
                    SoftReset.IssueCommand(m_ptAtaIO);

					m_iReadStatus = iStatus;
					return;
				}
			}
			DFT_ReadReservedArea.CopybBufferR(uiBuffer,0,(ulong)(usStrkSiz*NUM_BLKS));
			// The 16-bit pointer at bytes 22-23 locates a table holding one byte per head.
			iCylBandPtr=DFT_ReadReservedArea.bytBuffer[CYLBANDPTR] + DFT_ReadReservedArea.bytBuffer[CYLBANDPTR+1]*0x100;
			for(j=0;j<m_btNumHeads;j++){       
				pbtNumSctPerStrk[j]=DFT_ReadReservedArea.bytBuffer[iCylBandPtr+j];
			}
					
			for (k=0; k<iDefectDesc; k++){
				ulLBA = dftPrDef.bytBuffer[32 + (k * 32)];
				ulLBA += (ulong) dftPrDef.bytBuffer[33 + (k * 32)] << 8;
				ulLBA += (ulong) dftPrDef.bytBuffer[34 + (k * 32)] << 16;
				ulLBA += (ulong) dftPrDef.bytBuffer[35 + (k * 32)] << 24;
				ulLBA += (ulong) dftPrDef.bytBuffer[36 + (k * 32)] << 32;
				ulLBA += (ulong) dftPrDef.bytBuffer[37 + (k * 32)] << 40;
				ulCyl  = (ulong) dftPrDef.bytBuffer[38 + (k * 32)] << 16;
				ulCyl += dftPrDef.bytBuffer[39 + (k * 32)];
				ulCyl += (ulong) dftPrDef.bytBuffer[40 + (k * 32)] << 8;
				btHd   = dftPrDef.bytBuffer[41 + (k * 32)];
				uiSct  = (uint) dftPrDef.bytBuffer[42 + (k * 32)];
				uiSct += (uint) dftPrDef.bytBuffer[43 + (k * 32)] << 8;
				iSerg  = dftPrDef.bytBuffer[50 + (k * 32)];
				iSerg += dftPrDef.bytBuffer[51 + (k * 32)] << 8;
				iStrk  = dftPrDef.bytBuffer[52 + (k * 32)];
				iStrk += dftPrDef.bytBuffer[53 + (k * 32)] << 8;
				btFlag = 32;

				//set cyl offset if-any
				if (iStrk != 0) {
		
					// With an even head count, odd heads step upward and even heads downward.
					// Otherwise the parity of ulCyl divided by the last head's table byte decides:
					// with 3 heads and a byte of 10, ulCyl 25 gives 2, so head 1 steps up, while
					// ulCyl 35 gives 3, so head 1 steps down.
					if (((m_btNumHeads-1) % 2) != 0)
					{//odd heads
						if ((btHd % 2) != 0) 
						{
							bOddCyl = false;
						}
						else 
						{
							bOddCyl = true;
						}
					}else if (((int) (ulCyl / pbtNumSctPerStrk[m_btNumHeads-1])) % 2 == 0) { //even heads + even sectors
						if ((btHd % 2) != 0)
						{
							bOddCyl = false;
						}
						else
						{
							bOddCyl = true;
						}
					}else if ((btHd % 2) != 0){ //even heads + odd sectors
						bOddCyl = true;
					}else{
						bOddCyl = false;
					}
				}

				//iterate through striaght
				for(j=0; j<=iStrk;j++)
				{
					//add the flaws to the list
					for(iSectInStr=0; iSectInStr<=iSerg;iSectInStr++)
					{								
          					
						// Example: ulCyl 100, iStrk 2, iSerg 1, uiSct 7 and bOddCyl true give
						// cylinders 100, 99 and 98, each with sectors 7 and 8, which is six
						// records.
						if(bOddCyl) //alternate between cylinders
						{	
							defectRecord = new CHSRecord(ulCyl-(ulong)j,btHd,(uiSct+(uint)iSectInStr));
						}
						else
						{
							defectRecord = new CHSRecord(ulCyl+(ulong)j,btHd,uiSct+(uint)iSectInStr);
						}
						// Every expanded record keeps the LBA of its descriptor.
						defectRecord.ulLBA = ulLBA;
						defectRecord.btFlg = btFlag;
						m_PhysList.Add(defectRecord);
					}//eo for(iSectInStr
				}//eo for(j
			}// eo for... iDefectDesc

		}// eo DecodePDM_VER3
        

        /// <summary>
        /// DecodePDM_Ver3 sizes and indexes its per-head table from this value, so it must be set
        /// before a version 3 page is decoded.
        /// </summary>
        public void SetNumOfHeads(byte btNmHd)
        {
            m_btNumHeads = btNmHd; 
        }


	}//eo cls
}//eo namespace
