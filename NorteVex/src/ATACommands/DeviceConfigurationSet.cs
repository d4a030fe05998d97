using System.Collections;
using System.Diagnostics; //for debug
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	/// <summary>
	/// American National Standards Institute.
	/// T13/1153D X3.xxx-xxxx Information Technology - ATA/ATAPI Command Set - 8(ATA8-ACS)Revision 4
	///			A.	Extended Command Set
	///			A.17 DEVICE CONFIGURATION SET (7.6)
	/// NO ERROR
	///		Features 7:0 Count 15:8	Count 7:0	SNH		SNL		CLH		CLL		DEVICE/HEAD	Status	Error 7:0
	///		 0xC3		0xC3		0x01		P3		P2		P1		P0		0xA0		0x51	0x00
	///		 0xC3		0xC3		0x01		P3		P2		P1		P0		0xA0		0x50	0x00
	/// INPUT
	///		FT	SC	SC	SN	SN	CL	CL	CH	CH	DH	CMD	8	9	C	D	E	F	10	11	12	13	14	15	16	17	18	19	20	21	22	23	24	25	26	27	28	29	2A	2B	2C	2D	2E	2F	30	31	32	33	34	35	36	37	38	39	3A	3B	3C	3D	3E	3F	40	41	42	43	44	45	46	47	48	49	4A	4B	4C	4D	4E	4F	50	51	52	53	54	55	56	57	58	59	5A	5B	5C	5D	5E	5F	60	61	62	63	64	65	66	67	68	69	6A	6B	6C	6D	6E	6F	70	71	72
	///					Identify Device Data (After DEVICE CONFIGURATION RESTORE, FREEZE LOCK, and IDENTIFY)
	///	00c3	0001	0000	0000	0000	0000	00a0	00b1							0801	ff7f															0003	0002	0001	0401	ff7f	ff7f		ff32	3931	3034	0200	0000	0000	0003	0008	5531	3030	4159	4841	582d	4556	5738	2e4a	3120	2020	2020	2020	2020	2020	2020	2020	2020	0000	8010	0000	0101	4900	4b00	0200	7821	0020	0078	1800	6e68	6168			0171	0000	0008	0200	0006	007f	0000	0eab	abff	0000	0ead	efff	3b19	6538	0000	0e00	0e00	0004	0000	006b	7001	4001	7101	4001	0c21	000c	2000	0000	ed0d	3cff	0200	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	1002	5e31	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	11a5
	///	00c3	0001	0000	0000	0000	0000	00a0	00b1							0803	ff6f															0003	0002	0001	0401	ff7f	ff7f		ff32	3931	3034	0200	0000	0000	0003	0008	5531	3030	4159	4841	582d	4556	5738	2e4a	3120	2020	2020	2020	2020	2020	2020	2020	2020	0000	8010	0000	0101	4900	4b00	0200	7821	0020	0078	1800	6e68	6168			0171	0000	0008	0200	0006	006f	0000	0eab	ab7f	0060	0ead	ef7f	3b19	6538	0000	0e00	0e00	0004	0000	006b	7001	4001	7101	4001	0c21	000c	2000	0000	ed0d	3c70	0200	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	1002	5e31	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	11a5
	///					Identify Device Data (After DEVICE CONFIGURATION SET)
	///	00c3	0001	0000	0000	0000	0000	00a0	00b1							0801	ff7f															0003	0002	0001	0401	ff7f	ff7f		ff32	3931	3034	0200	0000	0000	0003	0008	5531	3030	4159	4841	582d	4556	5738	2e4a	3120	2020	2020	2020	2020	2020	2020	2020	2020	0000	8010	0000	0101	4900	4b00	0200	7821	0020	0078	1800	6e68	6168			0171	0000	0008	0200	0006	007f	0000	0eab	abff	0000	0ead	efff	3b19	6538	0000	0e00	0e00	0004	0000	006b	7001	4001	7101	4001	0c21	000c	2000	0000	ed0d	3cff	0200	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	1002	5e31	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	11a5
	///
	///	00c3	0001	0000	0000	0000	0000	00a0	00b1							0803	ff6f															0003	0002	0001	0401	ff7f	ff7f		ff32	3931	3034	0200	0000	0000	0003	0008	5531	3030	4159	4841	582d	4556	5738	2e4a	3120	2020	2020	2020	2020	2020	2020	2020	2020	0000	8010	0000	0101	4900	4b00	0200	7821	0020	0078	1800	6e68	6168			0171	0000	0008	0200	0006	006f	0000	0eab	ab7f	0060	0ead	ef7f	3b19	6538	0000	0e00	0e00	0004	0000	006b	7001	4001	7101	4001	0c21	000c	2000	0000	ed0d	3c70	0200	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	1002	5e31	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	0000	11a5
	///
	/// Current UDMA Support:3  The following Features bit:89 bit4,bit3
	/// Count 7:0 = 03
	/// Count 15:8 = 00
	/// Interface bit set: 0xa0 - 10100000
	/// SNL = 0x1 - SN bit 0 for PIO Mode-3 Support (bits 2:0 for PIO Mode 0 to 2)
	/// SNH = 0x1 - SN bit 0 for MDMA Mode-2 Support (bit 1:0 for MDMA Mode 0 to 1)
	/// CLL = P3:P2:P1:P0
	/// CHH = P3:P2:P1:P0
	/// ERROR Return Data:
	///	P0 = 0x0 - Device Configuration Set Valid Sets Successfully
	///	P0 = 0x1 - abort. no changed parameter.
	///	P0 = 0x2 - error bit 2 for Unsupported Mode/Value
	///	P0 = 0x3 - error bit 3 for Lowering an Unlowerable Value
	///	P1 = 0x01 - see shaded area input table
	///	P1 = 0x02 - Feature is not supported
	///	P2, P3 - ascii code of feature number
	///	P3:P2 : X'5531  --> U1
	///	P1 : For Bit 15=0 ,Feature not supported - Value=0x02
	///	P0 : For Feature Set Successful  - Value=0x00
	///
	/// Features
	///	7-6 Reserved
	///	5-3 UDMA #
	///	2 UDMA-6
	///	1 UDMA-5
	///	0 UDMA-4
	/// Count 7:0
	///	7-6 Reserved
	///	5-3 Multi-word DMA #
	///	2 MDMA-2
	///	1 MDMA-1
	///	0 MDMA-0
	/// SNH
	///	7-6 Reserved
	///	5 NCQ
	///	4 Reserved in ATA8-ACS
	///	3 HPA
	///	2 Long Physical Sector Alignment Error Reporting Control
	///	1-0	Reserved in ATA8-ACS
	/// SNL
	///	7-3 Reserved
	///	2-0 PIO#
	/// CLH
	///	7-0 Reserved
	/// CLL
	///	7-4 Reserved
	///	3 Not Supported,Use "Command Completion time limit(A0h)"
	///	2-0 Write-Read-Verify #
	/// CLL=0x00 normaly
	/// DHH
	///	7-0 Maximum number of sectors in HPA
	/// DHL
	///	7-0 Maximum number of sectors in HPA
	/// CMDH
	///	7-4 Reserved
	///	3-0 Future Standardization
	/// CMDL
	///	7-2 Reserved
	///	1 Read Verify Error recovery Control
	///	0 Clear Bit 128 of IDENTIFY DEVICE Data
	/// FT
	///	7-2 Reserved
	///	1-0 Clear Bit 88 of IDENTIFY DEVICE Data
	/// FTH
	///	7-0 Reserved
	/// FEATURES
	///	7-0 Feature Number
	/// CH
	///	7-4 binary encoding of LBA 47-44
	///	3-0 Reserved  
	/// CL,CLH,SN,SNH
	///	If bit 15 is set to one :Data pi command for invalid field of LBA bits 47-29.P0=0x02, P1 = 0x01
	/// </summary>
	public sealed class DeviceConfigurationSet: ATACommand
	{
		public DeviceConfigurationSet( DirectIO diOrg, HDDInfoStruct hddInfo, ref ArrayList alComRegisterList )
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = hddInfo;
			this.alRegisterList = alComRegisterList;
		}
		public DeviceConfigurationSet( DirectIO diOrg, HDDInfoStruct hddInfo )
		{
			this.diCmd = diOrg;
			this.m_Hddinfo = hddInfo;
		}
		/// <summary>
		/// The last word must hold 0xA5 in its high byte and a checksum in its low byte. This must
		/// be called before IssueCommand, which sends uiBuffer.
		/// </summary>
		public void SetWriteBuffer( ref uint[] WrBuf ) 
		{
			// The seed 0xA5 adds the signature byte to the sum. Both bytes of every word except
			// the last are added.
			int i = 0xa5;
			byte chr = 0;
			for( int j = 0; j < WrBuf.Length - 1 ; j ++ )
			{
				chr = (byte)( WrBuf[ j ] >> 8 );
				i += chr;
				chr = (byte)( WrBuf[ j ] & 0xff );
				i += chr;
			}
			// The decrement and XOR make the low byte equal to the two's complement of the sum.
			// For example, a sum of 0x134 gives (0x133 ^ 0xFF) & 0xFF = 0xCC, and 0x34 + 0xCC =
			// 0x100, so the whole block adds up to zero modulo 256.
			i--;
			i ^= 0xff;
			WrBuf[ WrBuf.Length - 1 ] = (ushort) ( 0xa500 | (byte)(i & 0xff)  );
			this.uiBuffer = WrBuf;
		}
		public override int IssueCommand( PortInfo ptAtaIO )
		{	//ATA8-ACS A.17	DEVICE CONFIGURATION SET (B1h/C3h)
			int	iCheckStatus = 0;
			TaskFileRegStruct TF = new TaskFileRegStruct();
			TF.Init();
			TF.FT_Reg = 0xC3;						//Device configuration SET=0xC3
			TF.DH_Reg = 0xe0;						//bUDev
			TF.CMD_Reg = 0xB1;						//DEVICE CONFIGURATION COMMAND=0xB1
			TF.VU_DataFlg = 0x20;
			// This sends one block from the buffer prepared by SetWriteBuffer.
			iCheckStatus = ExecuteCommandwithDataWrite( ptAtaIO, TF, uiBuffer ,1,true);        
			return iCheckStatus;
		}
	}
}
