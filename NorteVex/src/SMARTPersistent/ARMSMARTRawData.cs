/*
 * Holds one snapshot of a drive's SMART raw data as a single mutable struct of public fields.
 * Those fields are scalar counters and worst values, short cumulative arrays, temperature
 * histories, multidimensional sample tables, and two nested ARMThresholdValues and
 * ARMAttributeFlagEntries members. Nothing here parses or computes anything; filling and reading
 * happen by writing and reading the fields directly. Reset is the only method. It sets the scalars
 * it names to zero and Header to an empty string, allocates each array at a fixed size, and
 * recreates and resets the nested members. A default-constructed instance has null arrays and a
 * null Header, so Reset should run before anything indexes an array field or reads Header.
 */
namespace NorteVex.SMARTPersistent
{
	/// <summary>
	/// Because this is a struct, assigning an instance copies every field. The array fields copy
	/// only their references, so two copies read and write the same arrays until one of them calls
	/// Reset, which gives that copy new arrays.
	/// </summary>
	public struct ARMSMARTRawData
	{
		/// <summary>
		/// Reset sets this to an empty string rather than null, so string operations on a reset
		/// instance do not meet a null Header.
		/// </summary>
		public string       Header;
		public ushort       SmartOption1;
		public ushort       SmartOption2;
		public ushort       SmartOption3;
		public ushort       SmartOption4;
		public ushort       SmartOption5;
		public ushort       SmartOption6;
		public ushort       SmartOption7;
		public ushort       SmartOption8;
		public ushort       SMARTRevs;
		/// <summary>
		/// Nested value that Reset replaces with a new ARMThresholdValues and then resets through
		/// that type's own Reset. Its contents are defined there, not in this struct.
		/// </summary>
		public ARMThresholdValues Thresholds;
		/// <summary>
		/// Handled the same way as Thresholds: Reset builds a new ARMAttributeFlagEntries and calls
		/// its Reset straight away.
		/// </summary>
		public ARMAttributeFlagEntries AttrFlagEnt;
		/// <summary>
		/// Reset gives this array 3 elements, the same length as the other cumulative ushort arrays
		/// such as CumulSpinuprawCnt, CumulSeekErrCnt and CumulCRCErrCnt. Valid indexes are 0, 1
		/// and 2.
		/// </summary>
		public ushort[]      CumulRdErrCnt;
		public byte          WstValofRdErrRate;
		public uint          NumofblksRdinPart0;
		public ushort        ODCRuntime;
		public byte          WstValforThroughputODC;
		public ushort[]      CumulSpinuprawCnt;
		public ushort        SpinUpCntinPart0;
		public ushort        LastSpinUptime;
		public byte          WstValforSpinUp;
		public ushort        SpinUpRefVal;
		public byte          WstValofReasSecCnt;
		public ushort[]      CumulSeekErrCnt;
		public byte          WstValforSeekErrate;
		public uint          SeekcntinCumulated;
		public ushort        ODCSeekTime;
		public byte          WstValofSeekTimeODC;
		public ushort[]      CumulSpinUpRetrycnt;
		public ushort        SpinupCntCumuPart0;
		public ushort        SpinupLastRetry;
		public byte          WstValofSpinupRetry;
		public ushort        EndtoEndRdErrCnt;
		public ushort        EndtoEndWrErrCnt;
		public ushort        EndtoEndHostUnrecoveredErrCnt;
		public ushort        EndtoEndDriveRecoveredErrCnt;
		public ushort        EndtoEndDriveUnrecoveredErrCnt;
		public ushort        EndtoEndDriveForceWriteCnt;
		public ushort        EndtoEndOneAfterAnotherRec;
		public ushort        ReportedUNC_RdErrOverCri;
		public ushort        ReportedUNC_WrErrOverCri;
		public ushort        ReportedUNC_UnrecoveredErrCnt;
		public byte          ReportedUNC_ErrorWst;
		public ushort[]      ReportedUNC_CumulateErrCnt;
		public uint          ReportedUNC_CommandCnt;
		public uint          ReportedUNC_SlipCnt;
		public ushort[]      CmdTimeOutCumu;
		public ushort        TotalCmdCnt;
		public ushort        TotalCmdTimeoutCnt;
		public ushort        FiveTimeoutCnt;
		public ushort        SevenTimeoutCnt;
		public byte          WstValofTimeOut;
		public ushort[]      GsansorCumu;
		public byte          WstValofGsensor;
		public uint          WriteBlockCntCumu;
		public ushort        EmgncyUnloadCnt;
		public ushort        PushOuterLoadCnt;
		public byte          AveshortTemp;
		public byte          AveLongTemp;
		/// <summary>
		/// Reset allocates this with 144 byte slots, each limited to 0 through 255. Writing at
		/// index 144 or beyond throws IndexOutOfRangeException.
		/// </summary>
		public byte[]        past1440mintemp;
		/// <summary>
		/// Reset allocates this with 42 byte slots. The length is set only by that allocation, so
		/// code that walks the history should take it from Length rather than from the 1008 in the
		/// name.
		/// </summary>
		public byte[]        past1008hourtemp;
		public byte          WstValofReallcatedEvtCnt;
		public byte          WstforPendSecorCnt;
		public uint          RdScanUncorErrCnt;
		public byte          WstforRdScanUncor;
		public ushort[]      CumulCRCErrCnt;
		public byte          WstValforCRCErr;
		public byte          CRCErrFlag;
		public uint          NumofBlksUltraDMAinPart0;
		public uint          TotalofCRCErr;
		public byte          SpindleCurrentWst;
		public ushort        FromCorrectionCount;
		public ushort        LatestCorrectiondata;
		public uint          LatestCorrectionLocation;
		public ushort[]      CumuLoadRetryCnt;
		public ushort        CumuLoadCntPart0;
		public ushort        LastLoadRetryCnt;
		public byte          WstLoadRetryVal;
		public ushort[]      CumuLoadTime;
		public ushort        LastLoadTime;
		public byte          WstValofLoadTime;
		public ushort        CumuLoadTimepart0;
		public byte          WstforHeadAMP;
		public byte          ECCHostCrctCnt;
		public byte          ECCHostUncorErrCnt;
		public byte          ECCHostLBAErrCnt;
		public byte          SelfresetCnt;
		public ushort        VcoResetCnt;
		public ushort        PatrolSeekCnt;
		/// <summary>
		/// One of the few counters declared as ulong. Most of its neighbours are ushort (maximum
		/// 65535) or uint (maximum 4294967295), so values copied between them can narrow.
		/// </summary>
		public ulong         SeekCnt;
		public ushort        LoadCylVmax;
		public ushort        LoadERPcnt;
		public ushort        UnloadErrCnt;
		public byte          ODCCapability;
		public ushort        ODCDelayDefault;
		public uint          ODCCycle;
		public uint          ODCScan;
		public uint          ODCDelayPORdefault;
		public ushort        ODCDelayCmdDefault;
		public ushort        OfflineSelfTestDelayDefault;
		public ushort        RefValforDSTCheckFlagCnt;
		public ushort        RefValforDSTPkfOverFllow;
		public ushort        RefValforDSTUnlockCnt;
		public ushort        RefValforDSTMisreadCnt;
		public ushort        ReftimeforShortSelftest;
		public ushort        ReftimeforExtendSelftest;
		public ushort        ReftimeforODCRndmScan;
		public ushort        Reftimeforthoughput;
		public ushort        ReadScanSaveParid;
		public uint          ShortTestODRdsize;
		public uint          ShortTestIDRdsize;
		public uint          AllselfTestReadsize;
		public ushort        CheckRdmEntryHours;
		public ushort        CheckRdmEntryLBArage;
		public byte          FFSSelfTestWst;
		public uint          ECC_OTF_CheckSctCnt;
		public ushort[]      ECC_OTF_Cumulate;
		public byte          ECC_OTF_Wst;
		public byte          DiskShitWst;
		public ushort[]      OfftrackErrorRate_Cumulate;
		public byte          OfftrackErrorRate_Wst;
		public ushort[]      DAMErrorRate_Cumulate;
		public byte          DAMErrorRateWst;
		public uint          DAMErrorRate_RdBlckCnt_cumulate;
		public ushort        ODCStatus;
		public uint          ODCTestComphour;
		public ulong         ReadScanCurLBA;
		public byte          ODCReadScanStatus;
		public uint          ReadScanUncorrectableCnt;
		public uint          ODCCycle_timer;
		public uint          ODCScan_timer;
		public byte          SaveDSTNum;
		public byte          ShortDSTStatus;
		public ushort        DELLDSTCurSeg;
		public uint          rtcsaveRndRdST;
		public ushort        GaldalorShortDSTTime;
		public ushort        SaveDSTSegment;
		public byte          SaveDSTStasus;
		public byte          DSTSectorCount;
		public ushort        DSTRamdRd_RemainTime;
		public byte          EvveniaDSTCri;
		public ulong         RDMPrevLBA;
		public ulong         RDMCurrLBA;
		public ulong         PDMScanABA;
		public ulong         PDMScanLBA;
		public ushort        TorritixDSTUncCnt;
		public ulong         TorritixDSTUncLBA1;
		public ulong         TorritixDSTUncLBA2;
		public byte          tempShortTermIdx;
		public byte          tempShortTermSample;
		public byte          tempLongDSTTermIdx;
		public byte          tempLongDSTTermSample;
		public uint          SmartStatus;
		public uint          STStopCnt;
		public ulong         PowerOnHours;
		public ushort        PowerOnHourssec;
		public uint          PwCycleCnt;
		public ulong         EndtoEndErr;
		public uint          UncCntReport;
		public ushort        AirFlowTemp;
		public uint          GSenseErrLife;
		public uint          PwOffRetractCnt;
		public ushort        UnloadImdCnt;
		public ushort        UnloadEmagencyCnt;
		public uint          LoadCycleCnt;
		public ushort        LowestTemp;
		public ushort        HighestTemp;
		public ushort        miustemp;
		/// <summary>
		/// Reset gives this 9 ushort elements, indexes 0 through 8.
		/// </summary>
		public ushort[]      TempDistribution;
		public ushort        LastRecPoHour;
		public ushort        LastRecPosec;
		public ushort        Avetemp;
		public uint          NumofSample;
		public uint          AccumulatedTemp;
		public byte          WstofTemp;
		public byte          HighestTemp1440min;
		public byte          LowestTemp1440min;
		public byte          HighestTemp1008hour;
		public byte          LowestTemp1008hour;
		public ushort        GrossSeekErrCnt;
		public uint          GrossSeekCnt;
		public ushort        GrossLoadErrCnt;
		public ulong         GrossLoadCnt;
		public ushort        GrossSpinUpErroCnt;
		public uint          GrossSpinUpCnt;
		public ushort        TrackErrCnt;
		public ushort        SAOverrunCnt;
		public ushort        DummySAMcnt;
		public ushort        ServoUnexpecteventCnt;
		public ushort        CumulUnlockCnt1;
		public ushort        CumulUnlockCnt0;
		public ushort        CumulMisRdCnt1;
		public ushort        CumulMisRdCnt0;
		public ushort        RevCntPart1;
		public ushort        RevCntPart0;
		public uint          LoadHr;
		public ushort        LoadSecnt;
		public uint          LoadHoursCnt;
		public uint          SystemEventhour;
		public ushort        SystemEventsec;
		public uint          ForceSeekCompCnt;
		public uint          SweepCompCnt;
		public ushort        AutoODCCompCnt;
		public uint          OverLimitCnt;
		public uint          UnderLimitCnt;
		public ulong         RdBlockCnt;
		public ulong         WrBlockCnt;
		public ulong         RdCmdCnt;
		public ulong         WrCmdCnt;
		public uint          D2HSignatureFIScnt;
		public uint          AsyncSignalRecoveryCnt;
		public uint          RetryRevoCnt;
		public ushort        CRCErr;
		public ushort        nonCRCErr;
		public uint          ComResetCnt;
		public uint          ASREventsCnt;
		public ulong         TotalLBAWrittenCnt;
		public ulong         TotalLBAReadCnt;
		public uint          FFSWorkCnt;
		public ushort        FFSDiagFailCnt;
		public uint          ECC_OTF_Collection_CheckCnt;
		public uint          ECC_OTF_Collection_ErrorCnt;
		public ushort        SSM_HardErrorCnt;
		public ushort        SSM_SoftErrorCnt;
		public ushort        SSM_CuurentExceedCnt;
		public ushort        SSM_LightErrorCnt;
		public byte          SSM_Wst;
		public ushort        DownShiftCnt;
		public ushort        HeadStabilityCnt;
		public ushort        HighFlyWriteCnt;
		public ushort        PreAmpErrCnt;
		public uint          RdRecoveryAttemptCnt;
		public uint          CmdTimepoutResetCnt;
		public uint          CRCErrRateTotalCnt;
		public uint          OverTempLimitTime;
		public uint          UnderTempLimitTime;
		/// <summary>
		/// Reset shapes this as 2 by 10 by 2, which is 40 ints in all. The first dimension is a
		/// literal 2, and the other two come from the sample count and index count set in Reset.
		/// </summary>
		public int[,,]       iASharmonicTable;
		/// <summary>
		/// One of five one-dimensional sample arrays that Reset sizes from the same count. Any
		/// index valid in one of them is valid in the other four.
		/// </summary>
		public uint[]        uiAsTimeStamp;
		public short[]       sASdrv_temp;
		public ushort[]      usAsRingSpeed;
		/// <summary>
		/// Shaped 10 by 10 by 2 by Reset, which is 200 ushort entries, matching iASdeltaClrTalbe
		/// element for element.
		/// </summary>
		public ushort[,,]    usAsStatusTable;
		public short[]       sAsdeltaClrAve;
		public ushort[]      usAsSenceFlag;
		/// <summary>
		/// Shaped 10 by 10 by 2 by Reset, 200 ints, with the same bounds as usAsStatusTable. One
		/// set of three indexes therefore addresses matching entries in both tables.
		/// </summary>
		public int[,,]       iASdeltaClrTalbe;
		/// <summary>
		/// Reset shapes this as a 10 by 10 grid, 100 short values. It has the first two dimensions
		/// of the three-dimensional tables but no third.
		/// </summary>
		public short[,]      sAsLubePickUpValTable;
		/// <summary>
		/// Sized by the second sample count rather than the first, so its length follows
		/// ARM_E71_sampNum in Reset.
		/// </summary>
		public short[]       sAsAltitudeAve;
		/// <summary>
		/// Reset shapes this as 10 by 2, 20 short values, pairing the first sample count with the
		/// two-entry index dimension.
		/// </summary>
		public short[,]      sAsCompensateClrAve;
		/// <summary>
		/// Ten ints, sized by the same count as sAsAltitudeAve.
		/// </summary>
		public int[]         LatestDeltaFHTable;

		/// <summary>
		/// Brings the struct to its starting state by assigning new objects rather than clearing
		/// the old ones in place. A copy of the struct made earlier, or an array reference taken
		/// earlier, keeps the old contents and does not see the reset. Because Reset mutates the
		/// struct, calling it on a copy, such as a value read out of a collection, resets only that
		/// copy.
		/// </summary>
		public void Reset()
		{
			// An empty string instead of null, so a reset instance can be compared or concatenated
			// without a null check.
			Header               = "";
			SmartOption1		 =   0;
			SmartOption2		 =   0;
			SmartOption3		 =   0;
			SmartOption4		 =   0;
			SmartOption5		 =   0;
			SmartOption6		 =   0;
			SmartOption7		 =   0;
			SmartOption8		 =   0;
			SMARTRevs			 =   0;
			// The fresh instance is reset right after construction, so Thresholds ends up in
			// whatever state ARMThresholdValues.Reset defines rather than only what its
			// parameterless constructor leaves. The same two steps follow for AttrFlagEnt.
			Thresholds			 = new ARMThresholdValues();
			Thresholds.Reset();

			AttrFlagEnt			 = new ARMAttributeFlagEntries();
			AttrFlagEnt.Reset();

			// A new array rather than Array.Clear, so the three zeroed elements belong to this
			// instance alone even if a copy of the struct shared the old array.
			CumulRdErrCnt					 = new ushort[3];
			WstValofRdErrRate				 =   0;
			NumofblksRdinPart0				 =   0;
			ODCRuntime						 =   0;
			WstValforThroughputODC			 =   0;
			CumulSpinuprawCnt				 = new ushort[3];
			SpinUpCntinPart0				 =   0;
			LastSpinUptime					 =   0;
			WstValforSpinUp					 =   0;
			SpinUpRefVal					 =   0;
			WstValofReasSecCnt				 =   0;
			CumulSeekErrCnt					 = new ushort[3];
			WstValforSeekErrate				 =   0;
			SeekcntinCumulated				 =   0;
			ODCSeekTime						 =   0;
			WstValofSeekTimeODC				 =   0;
			CumulSpinUpRetrycnt				 = new ushort[3];
			SpinupCntCumuPart0				 =   0;
			SpinupLastRetry					 =   0;
			WstValofSpinupRetry				 =   0;
			EndtoEndRdErrCnt				 =   0;
			EndtoEndWrErrCnt				 =   0;
			EndtoEndHostUnrecoveredErrCnt	 =   0;
			EndtoEndDriveRecoveredErrCnt	 =   0;
			EndtoEndDriveUnrecoveredErrCnt	 =   0;
			EndtoEndDriveForceWriteCnt		 =   0;
			EndtoEndOneAfterAnotherRec		 =   0;
			ReportedUNC_RdErrOverCri		 =   0;
			ReportedUNC_WrErrOverCri		 =   0;
			ReportedUNC_UnrecoveredErrCnt	 =   0;
			ReportedUNC_ErrorWst			 =   0;
			ReportedUNC_CumulateErrCnt		 = new ushort[3];
			ReportedUNC_CommandCnt			 =   0;
			ReportedUNC_SlipCnt				 =   0;
			CmdTimeOutCumu					 = new ushort[3];
			TotalCmdCnt						 =   0;
			TotalCmdTimeoutCnt				 =   0;
			FiveTimeoutCnt					 =   0;
			SevenTimeoutCnt					 =   0;
			WstValofTimeOut					 =   0;
			GsansorCumu						 = new ushort[3];
			WstValofGsensor					 =   0;
			WriteBlockCntCumu				 =   0;
			EmgncyUnloadCnt					 =   0;
			PushOuterLoadCnt				 =   0;
			AveshortTemp					 =   0;
			AveLongTemp						 =   0;
			// 144 zero bytes. The length lives only in this allocation, so changing it changes
			// every later bound on the array.
			past1440mintemp					 = new byte[144];
			// 42 zero bytes for the longer temperature history.
			past1008hourtemp				 = new byte[42];
			WstValofReallcatedEvtCnt		 =   0;
			WstforPendSecorCnt				 =   0;
			RdScanUncorErrCnt				 =   0;
			WstforRdScanUncor				 =   0;
			CumulCRCErrCnt					 = new ushort[3];
			WstValforCRCErr					 =   0;
			CRCErrFlag						 =   0;
			NumofBlksUltraDMAinPart0		 =   0;
			TotalofCRCErr					 =   0;
			SpindleCurrentWst				 =   0;
			FromCorrectionCount				 =   0;
			LatestCorrectiondata			 =   0;
			LatestCorrectionLocation		 =   0;
			CumuLoadRetryCnt				 = new ushort[3];
			CumuLoadCntPart0				 =   0;
			LastLoadRetryCnt				 =   0;
			WstLoadRetryVal					 =   0;
			CumuLoadTime					 = new ushort[3];
			LastLoadTime					 =   0;
			WstValofLoadTime				 =   0;
			CumuLoadTimepart0				 =   0;
			WstforHeadAMP					 =   0;
			ECCHostCrctCnt					 =   0;
			ECCHostUncorErrCnt				 =   0;
			ECCHostLBAErrCnt				 =   0;
			SelfresetCnt					 =   0;
			VcoResetCnt						 =   0;
			PatrolSeekCnt					 =   0;
			SeekCnt							 =   0;
			LoadCylVmax						 =   0;
			LoadERPcnt						 =   0;
			UnloadErrCnt					 =   0;
			ODCCapability					 =   0;
			ODCDelayDefault					 =   0;
			ODCCycle						 =   0;
			ODCScan							 =   0;
			ODCDelayPORdefault				 =   0;
			ODCDelayCmdDefault				 =   0;
			OfflineSelfTestDelayDefault		 =   0;
			RefValforDSTCheckFlagCnt		 =   0;
			RefValforDSTPkfOverFllow		 =   0;
			ReftimeforShortSelftest			 =   0;
			ReftimeforExtendSelftest		 =   0;
			ReftimeforODCRndmScan			 =   0;
			Reftimeforthoughput				 =   0;
			ReadScanSaveParid				 =   0;
			ShortTestODRdsize				 =   0;
			ShortTestIDRdsize				 =   0;
			AllselfTestReadsize				 =   0;
			CheckRdmEntryHours				 =   0;
			CheckRdmEntryLBArage			 =   0;
			FFSSelfTestWst					 =   0;
			ECC_OTF_CheckSctCnt				 =   0;
			ECC_OTF_Cumulate				 = new ushort[3];
			ECC_OTF_Wst						 =   0;
			DiskShitWst						 =   0;
			OfftrackErrorRate_Cumulate		 = new ushort[3];
			OfftrackErrorRate_Wst			 =   0;
			DAMErrorRate_Cumulate			 = new ushort[3];
			DAMErrorRateWst					 =   0;
			DAMErrorRate_RdBlckCnt_cumulate	 =   0;
			ODCStatus						 =   0;
			ODCTestComphour					 =   0;
			ReadScanCurLBA					 =   0;
			ODCReadScanStatus				 =   0;
			ReadScanUncorrectableCnt		 =   0;
			ODCCycle_timer					 =   0;
			ODCScan_timer					 =   0;
			SaveDSTNum						 =   0;
			ShortDSTStatus					 =   0;
			DELLDSTCurSeg					 =   0;
			rtcsaveRndRdST					 =   0;
			GaldalorShortDSTTime				 =   0;
			SaveDSTSegment					 =   0;
			SaveDSTStasus					 =   0;
			DSTSectorCount					 =   0;
			DSTRamdRd_RemainTime			 =   0;
			EvveniaDSTCri					 =   0;
			RDMPrevLBA						 =   0;
			RDMCurrLBA						 =   0;
			PDMScanABA						 =   0;
			PDMScanLBA						 =   0;
			TorritixDSTUncCnt					 =   0;
			TorritixDSTUncLBA1					 =   0;
			TorritixDSTUncLBA2					 =   0;
			tempShortTermIdx				 =   0;
			tempShortTermSample				 =   0;
			tempLongDSTTermIdx				 =   0;
			tempLongDSTTermSample			 =   0;
			SmartStatus						 =   0;
			STStopCnt						 =   0;
			PowerOnHours					 =   0;
			PowerOnHourssec					 =   0;
			PwCycleCnt						 =   0;
			EndtoEndErr						 =   0;
			UncCntReport					 =   0;
			AirFlowTemp						 =   0;
			GSenseErrLife					 =   0;
			PwOffRetractCnt					 =   0;
			UnloadImdCnt					 =   0;
			UnloadEmagencyCnt				 =   0;
			LoadCycleCnt					 =   0;
			LowestTemp						 =   0;
			HighestTemp						 =   0;
			miustemp						 =   0;
			// Nine zeroed counters. Callers indexing by a computed bucket must keep it between 0
			// and 8.
			TempDistribution				 = new ushort[9];
			LastRecPoHour					 =   0;
			LastRecPosec					 =   0;
			Avetemp							 =   0;
			NumofSample						 =   0;
			AccumulatedTemp					 =   0;
			WstofTemp						 =   0;
			HighestTemp1440min				 =   0;
			LowestTemp1440min				 =   0;
			HighestTemp1008hour				 =   0;
			LowestTemp1008hour				 =   0;
			GrossSeekErrCnt					 =   0;
			GrossSeekCnt					 =   0;
			GrossLoadErrCnt					 =   0;
			GrossLoadCnt					 =   0;
			GrossSpinUpErroCnt				 =   0;
			GrossSpinUpCnt					 =   0;
			TrackErrCnt						 =   0;
			SAOverrunCnt					 =   0;
			DummySAMcnt						 =   0;
			ServoUnexpecteventCnt			 =   0;
			CumulUnlockCnt1					 =   0;
			CumulUnlockCnt0					 =   0;
			CumulMisRdCnt1					 =   0;
			CumulMisRdCnt0					 =   0;
			RevCntPart1						 =   0;
			RevCntPart0						 =   0;
			LoadHr							 =   0;
			LoadSecnt						 =   0;
			LoadHoursCnt					 =   0;
			SystemEventhour					 =   0;
			SystemEventsec					 =   0;
			ForceSeekCompCnt				 =   0;
			SweepCompCnt					 =   0;
			AutoODCCompCnt					 =   0;
			OverLimitCnt					 =   0;
			UnderLimitCnt					 =   0;
			RdBlockCnt						 =   0;
			WrBlockCnt						 =   0;
			RdCmdCnt						 =   0;
			WrCmdCnt						 =   0;
			D2HSignatureFIScnt				 =   0;
			AsyncSignalRecoveryCnt			 =   0;
			RetryRevoCnt					 =   0;
			CRCErr							 =   0;
			nonCRCErr						 =   0;
			ComResetCnt						 =   0;
			ASREventsCnt					 =   0;
			TotalLBAWrittenCnt				 =   0;
			TotalLBAReadCnt					 =   0;
			FFSWorkCnt						 =   0;
			FFSDiagFailCnt					 =   0;
			ECC_OTF_Collection_CheckCnt		 =   0;
			ECC_OTF_Collection_ErrorCnt		 =   0;
			SSM_HardErrorCnt				 =   0;
			SSM_SoftErrorCnt				 =   0;
			SSM_CuurentExceedCnt			 =   0;
			SSM_LightErrorCnt				 =   0;
			SSM_Wst							 =   0;
			DownShiftCnt					 =   0;
			HeadStabilityCnt				 =   0;
			HighFlyWriteCnt					 =   0;
			PreAmpErrCnt					 =   0;
			RdRecoveryAttemptCnt			 =   0;
			CmdTimepoutResetCnt				 =   0;
			CRCErrRateTotalCnt				 =   0;
			OverTempLimitTime				 =   0;
			UnderTempLimitTime				 =   0;

			// These locals are the only place the table dimensions are written down. The field
			// types carry no bounds, so later code has to read sizes through Length or GetLength.
			// Changing one of these values reshapes every array built from it on the next Reset.
			int ARM_E70_sampNum        = 10;
			int ARM_E71_sampNum        = 10;
			int ARM_E71_idx            =  2;

			// 2 × 10 × 2 = 40 elements, all zero because new arrays of numeric type start zeroed.
			iASharmonicTable           = new int[2, ARM_E71_sampNum, ARM_E71_idx];
			// This array and the next four all take ARM_E70_sampNum, which is 10, so each has
			// indexes 0 through 9.
			uiAsTimeStamp              = new uint[ARM_E70_sampNum];
			sASdrv_temp                = new short[ARM_E70_sampNum];
			usAsRingSpeed              = new ushort[ARM_E70_sampNum];
			sAsdeltaClrAve             = new short[ARM_E70_sampNum];
			usAsSenceFlag              = new ushort[ARM_E70_sampNum];
			// Uses ARM_E71_sampNum. Both counts are 10 today, but changing only ARM_E70_sampNum
			// would leave this array at its old length.
			sAsAltitudeAve             = new short[ARM_E71_sampNum];
			// 10 × 10 × 2 = 200 ints, with the first dimension from the E70 count, the second from
			// the E71 count and the third from the two-entry index count.
			iASdeltaClrTalbe           = new int[ARM_E70_sampNum, ARM_E71_sampNum, ARM_E71_idx];
			// Built with the same three bounds as iASdeltaClrTalbe, 200 ushorts, so the two tables
			// stay the same shape whenever these locals change.
			usAsStatusTable            = new ushort[ARM_E70_sampNum, ARM_E71_sampNum, ARM_E71_idx];
			// 10 × 10 = 100 shorts, using the same two sample counts as the first two dimensions
			// of the three-dimensional tables.
			sAsLubePickUpValTable      = new short[ARM_E70_sampNum, ARM_E71_sampNum];
			// 10 × 2 = 20 shorts: one row per E70 sample and one column per index entry.
			sAsCompensateClrAve        = new short[ARM_E70_sampNum, ARM_E71_idx];
			// Ten zeroed ints, sized by ARM_E71_sampNum like sAsAltitudeAve.
			LatestDeltaFHTable         = new int[ARM_E71_sampNum];

		}
	}
}
