/*
 * Holds zone geometry: head count, zone count, skew, and four two-dimensional cylinder and sector
 * tables that stay null until allocated.
 */
namespace NorteVex.ATABrilanixCommands
{
    public struct Struct_ZoneInfoNew
    {
        public uint uiNumPhyHd;
        public uint uiNumZone;
        public uint uiSkewDeg;
        public uint[,] uiBegPhyCyl;
        public uint[,] uiNumPhyCyl;
        public uint[,] uiNumPhySct;
        public uint[,] uiEndPhyCyl;
    }
}
