/*
 * Keeps an ordered list of 35 column titles for product, customer and failure data, plus a
 * separate count of those titles.
 */
namespace NorteVex.Common
{
    public class CSVHeaderClass
    {
        /// <summary>
        /// The order of entries sets the column order, and the last entry is a placeholder titled
        /// reserved.
        /// </summary>
        public static string[] m_strBarCode = new string[]
        {
            "Model ID", "Serial Number", "Customer S/N", "Model Name", "CAxx", "CBxx", "CCxx", "CDxx", "CExx", "CFxx",
            "Fail date", "Fail week", "VIxx", "VI Fail Area", "Customer Name", "Customer Location", "Customer Country",
            "Customer City", "Failed at", "DNRcode", "FA L1 err code", "OAT err code", "NR FAL1 error code", "Logon date time",
            "Customer error symptom", "Customer Parts Number", "Programm Rev.", "Label S/N", "ProductName", "Drive Part Number",
            "MFG date", "Identify Serial Number", "UserName", "Serial No for log file", "reserved"
        };

        /// <summary>
        /// Set by hand to 35 rather than taken from the array length, so it must change whenever
        /// titles are added or removed.
        /// </summary>
        public static int NumOfBarCodeConts = 35;
    }
}
