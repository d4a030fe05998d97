/*
 * Holds one parsed SMART attribute sector. stSmartAttr carries the drive-level mode, autosave and
 * self-test fields plus 30 stAttrVal slots, each with an ID, name, flags, current and worst
 * values, six raw bytes and formatted raw text. Reset must run first, because it allocates those
 * arrays.
 */
namespace NorteVex.SMARTMODULE
{
    public struct stSmartAttr
    {
        public byte ModeStatus;
        public byte AutoSaveFlag;
        public ushort ShortSTTime;
        public ushort ExtSTTime;
        public byte STChkPoint;
        public byte STStatus;
        public byte btSelfTestSupport;
        public stAttrVal[] AV;

        public void Reset()
        {
            ModeStatus = 0;
            AutoSaveFlag = 0;
            ShortSTTime = 0;
            ExtSTTime = 0;
            STChkPoint = 0;
            STStatus = 0;
            btSelfTestSupport = 0;
            // The 30 slots match the 30 twelve-byte entries that SMARTReadAttrVal parses. Each
            // slot's Reset gives it a new six-byte RawAtb.
            AV = new stAttrVal[30];
            for (int i=0; i<AV.Length; i++)
            {
                AV[i] = new stAttrVal();
                AV[i].Reset();
            }
        }
    }

    public struct stAttrVal
    {
        public byte IDNumber;
        public string IDName;
        public byte StatusFlag;
        public byte AttrVal;
        public byte Worst;
        public byte[] RawAtb;
        public string RawCalcData;

        public void Reset()
        {
            IDNumber = 0;
            IDName = "";
            StatusFlag = 0;
            AttrVal = 0;
            Worst = 0;
            RawAtb = new byte[6];
            RawCalcData = "";
        }
    }
}
