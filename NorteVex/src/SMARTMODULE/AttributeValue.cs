namespace NorteVex.SMARTMODULE
{
    /// <summary>
    /// SMART attribute IDs read from the attribute table (ATA/ATAPI SMART attribute numbers).
    /// </summary>
    public static class AttributeValue
    {
        public const int Start_Stop_CountINT = 0x04;
        public const int Reallocated_Sector_CountsLID = 0x05;
        public const int Power_On_HoursINT = 0x09;
        public const int Power_Cycle_CountINT = 0x0C;
        public const int Power_Off_Retract_Cycle_CountINT = 0xC0;
        public const int Load_CycleINT = 0xC1;
        public const int TemperatureINT = 0xC2;
        public const int Reallocated_Sector_Count_remapdINT = 0xC4;     // reallocation event count
        public const int Current_Pending_Sector_CountLID = 0xC5;
        public const int UltraDMA_CRC_ErrorCountINT = 0xC7;
        public const int Load_RetryCountINT = 0xDF;
    }
}
