/*
 * Turns a 16-bit status code into a short text label by matching the whole value against a fixed
 * table held in one switch statement. Most codes map to one constant string. Seven codes also read
 * the Category and ModelType fields of the drive-info argument, so the same code can give
 * different text for different drives. Every value the table does not list falls to the default
 * branch, so the method has no failing path. It keeps no state, so calls need no particular order.
 */
using System.Windows.Forms;

using NorteVex.Common;

namespace NorteVex.ATABrilanixTestSequence
{
    /// <summary>
    /// The class holds no fields, so the lookup gives the same answer for the same inputs on every
    /// call and from any thread.
    /// </summary>
    public static class SCodeDecode
    {
        /// <summary>
        /// The result depends only on usSCode, except for the seven codes 0x004A, 0x004B, 0x004E,
        /// 0x0211, 0x0309, 0x0311 and 0x0453, where hddinfo chooses between texts. Several
        /// different codes share a text, so callers that must tell codes apart should keep the
        /// numeric code and not compare descriptions. "UNKNOWN ERR" comes back for 0x0000, for
        /// 0x0005 and for every value with no case, so it does not show whether the code was
        /// recognised.
        /// </summary>
        public static string GetDescription(HDDInfoStruct hddinfo, ushort usSCode)
        {
            // This starting value never reaches the caller, because the default branch assigns a
            // text to every value that no case matches.
            string strDescription = "";

#pragma warning disable 1522

            // The comparison uses the full 16-bit value with no masking, so codes that share low
            // digits do not fall into each other's branches: 0x005D, 0x015D and 0xFF5D each reach
            // their own case with their own text. The cases run in ascending numeric order. The
            // language does not allow a case label to appear twice, so a new code needs a new
            // case, and a code already present must be edited in place.
            switch (usSCode)
            {

                // Code zero is listed on its own but gives the same text as the default branch, so
                // the caller sees the same result as for an unlisted code.
                case 0x0000:
                    strDescription = "UNKNOWN ERR";
                    break;

                case 0x0001:		// W001                      
                    strDescription = "SECT PULSE MISS";
                    break;

                case 0x0002:		// W002                         
                    strDescription = "NO SEEK COMP";
                    break;

                case 0x0003:		// W003                         
                    strDescription = "AE WRITE FAULT";
                    break;

                case 0x0004:		// W004                         
                    strDescription = "WRITE TEST FAIL";
                    break;

                case 0x0005:		// W005                         
                    strDescription = "UNKNOWN ERR";
                    break;

                case 0x0006:		// W006                          
                    strDescription = "INVADE SRV AREA";
                    break;

                case 0x0008:		// W008                         
                    strDescription = "COMU FAIL";
                    break;

                case 0x0009:		// W009                         
                    strDescription = "SRV UNLOCK";
                    break;

                case 0x000A:		// W00A                         
                    strDescription = "AE Error";
                    break;

                case 0x0010:		// W010                        
                    strDescription = "LBA ERROR";
                    break;

                case 0x0011:		// W011                         
                    strDescription = "ECC ERROR";
                    break;

                case 0x0015:		// W015                         
                    strDescription = "OFFTRACK WRITE";
                    break;

                case 0x0016:		// W016                         
                    strDescription = "DAM NOT FOUND";
                    break;

                case 0x0017:		// W017                         
                    strDescription = "RCV RD NO ECC";
                    break;

                case 0x0018:		// W018                         
                    strDescription = "RCV RD ECC";
                    break;

                case 0x0019:		// W019                         
                    strDescription = "WRITE RDM FAIL";
                    break;

                case 0x001A:		// W01A                         
                    strDescription = "PLST LEN ERR";
                    break;

                case 0x001B:		// W01B                        
                    strDescription = "UDMA OVERRUN";
                    break;

                case 0x001C:		// W01C                         
                    strDescription = "PMAP NFD";
                    break;

                case 0x001D:		// W01D                         
                    strDescription = "MIS COMPARE";
                    break;

                case 0x0020:		// W020                         
                    strDescription = "INVALID COMMAND";
                    break;

                case 0x0021:		// W021                         
                    strDescription = "LBA RANGE OUT";
                    break;

                case 0x0024:		// W024                         
                    strDescription = "INVALID CDB";
                    break;

                case 0x0025:		// W025        
                    strDescription = "UNSUPPORTED LUN";
                    break;

                // 0x0226 further down gives this same "PARAMETER ERR" text, so the two codes
                // cannot be told apart from the description alone.
                case 0x0026:		// W026                        
                    strDescription = "PARAMETER ERR";
                    break;

                case 0x0028:		// W028                        
                    strDescription = "MEDIUM CHANG";
                    break;

                case 0x0029:		// W029                        
                    strDescription = "RST OCCR";
                    break;

                case 0x002A:		// W02A                         
                    strDescription = "MODE SEL CHG";
                    break;

                case 0x002F:		// W02F                         
                    strDescription = "COM CLEAR";
                    break;

                case 0x0031:		// W031                         
                    strDescription = "BAD BLOCK";
                    break;

                case 0x0032:		// W032                         
                    strDescription = "NO MORE SPARE";
                    break;

                case 0x003D:		// W03D                         
                    strDescription = "INVALID ID";
                    break;

                case 0x0042:		// W042                         
                    strDescription = "POR ERROR";
                    break;

                case 0x0043:		// W043                         
                    strDescription = ">= 2 Bytes TA";
                    break;

                case 0x0044:		// W044                         
                    strDescription = "SECC IN DATA";
                    break;

                case 0x0045:		// W045                         
                    strDescription = "RSEL ERR";
                    break;

                case 0x0046:		// W046                         
                    strDescription = "RST ERR";
                    break;

                case 0x0047:		// W047                         
                    strDescription = "UDMA CRC ERR";
                    break;

                case 0x0048:		// W048                         
                    strDescription = "IDENT RCV";
                    break;

                case 0x0049:		// W049                         
                    strDescription = "ILL MSG";
                    break;

                // The tests run top to bottom and the first match wins, so their order decides the
                // result. ModelType 45 would fail the "< 24" test and land on "WR EARLY(TFC)", but
                // the first test catches it and gives "COM PHASE ERR". Category 0x20 with
                // ModelType 10 also gives "COM PHASE ERR", not "EV ABORT BY SERVO". With any other
                // Category, ModelType 23 gives "EV ABORT BY SERVO" and ModelType 24 gives "WR
                // EARLY(TFC)".
                case 0x004A:		// W04A                         
                    if (hddinfo.Category == 0x20 || hddinfo.ModelType == 45)
                        strDescription = "COM PHASE ERR";
                    else if (hddinfo.ModelType < 24)
                        strDescription = "EV ABORT BY SERVO";
                    else
                        strDescription = "WR EARLY(TFC)";
                    break;

                // This uses the same first test as 0x004A, but it has only two outcomes. Any drive
                // that is not Category 0x20 or ModelType 45 gets "RW CLOCK IS STOPPED", whatever
                // its ModelType.
                case 0x004B:		// W04B                        
                    if (hddinfo.Category == 0x20 || hddinfo.ModelType == 45)
                        strDescription = "DATA PHASE ERR";
                    else
                        strDescription = "RW CLOCK IS STOPPED";
                    break;

                case 0x004C:		// W04C                         
                    strDescription = "LUN FAIL";
                    break;

                // The same two-way choice as 0x004B: Category 0x20 or ModelType 45 selects "OVER
                // LAP CMD", and every other drive gets "INVALID TAG NUMBER".
                case 0x004E:		// W04E                      
                    if (hddinfo.Category == 0x20 || hddinfo.ModelType == 45)
                        strDescription = "OVER LAP CMD";
                    else
                        strDescription = "INVALID TAG NUMBER";
                    break;

                // This has its own text, separate from 0x015D and 0xFF5D, because the switch
                // matches the whole value.
                case 0x005D:
                    strDescription = "PA DRP";
                    break;

                case 0x0081:		// W081                         
                    strDescription = "ID TABLE PTY ER";
                    break;

                case 0x0082:		// W082                         
                    strDescription = "DRIVE IS LOCKED";
                    break;

                case 0x0083:		// W083                         
                    strDescription = "ERP TIMEOUT";
                    break;

                case 0x0103:		// W103                        
                    strDescription = "G SENSE ERROR";
                    break;

                case 0x0104:		// W104                        
                    strDescription = "ON POR";
                    break;

                case 0x0108:		// W108                         
                    strDescription = "COMU TIME OUT";
                    break;

                // 0x8114 later in the table returns this same text, so a caller that reads only
                // the description gets identical output for both codes.
                case 0x0114:		// W114                         
                    strDescription = "PHSN NOT FOUND";
                    break;

                case 0x0119:		// W119                         
                    strDescription = "RDM DAMAGED";
                    break;

                case 0x011C:		// W11C                         
                    strDescription = "PMAP DGR";
                    break;

                case 0x0126:		// W126                         
                    strDescription = "PAR NOT SUPPORT";
                    break;

                case 0x0131:		// W131                         
                    strDescription = "MERGE RDM FAIL";
                    break;

                case 0x013F:		// W13F                        
                    strDescription = "MICRO CHG";
                    break;

                case 0x0144:		// W144                         
                    strDescription = "SECC IN LBA";
                    break;

                case 0x015D:		// W15D                         
                    strDescription = "PA PWR";
                    break;

                case 0x0180:		// W180                         
                    strDescription = "RW MGR TIME OUT";
                    break;

                case 0x0182:		// W182        
                    strDescription = "DRIVE IS FROZEN";
                    break;

                case 0x0190:		// W190                         
                    strDescription = "DATA OVERRUN";
                    break;

                case 0x0203:		// W203                        
                    strDescription = "WRITE ABORT";
                    break;

                case 0x0204:		// W204                         
                    strDescription = "DNR ICREQ";
                    break;

                case 0x0208:		// W208                         
                    strDescription = "PARITY ERR";
                    break;

                // Only Category is tested here. Unlike 0x004A, 0x004B and 0x004E, ModelType 45
                // does not select the other text: a ModelType 45 drive whose Category is not 0x20
                // gets "TA02". That is also the text 0x0311 gives such drives.
                case 0x0211:		// W211                         
                    if (hddinfo.Category == 0x20)
                        strDescription = "MSG REJECT ERR";
                    else
                        strDescription = "TA02";
                    break;

                case 0x0213:		// W213                         
                    strDescription = "WRTABT POSITION";
                    break;

                case 0x0215:		// W215                         
                    strDescription = "GRAY MIS READ";
                    break;

                case 0x0218:		// W218                         
                    strDescription = "RCV ECC AUTO";
                    break;

                case 0x0219:		// W219                         
                    strDescription = "RDM FULL";
                    break;

                case 0x021C:		// W21C                         
                    strDescription = "GMAP DGR";
                    break;

                case 0x0223:		// W223                         
                    strDescription = "WRTABT VELOCITY";
                    break;

                // This repeats the text of 0x0026, so the two codes give the same description.
                case 0x0226:		// W226                         
                    strDescription = "PARAMETER ERR";
                    break;

                case 0x0233:		// W233                         
                    strDescription = "WRTABT P&V";
                    break;

                case 0x0243:		// W243                         
                    strDescription = "WRTABT PRED.POS";
                    break;

                case 0x0244:		// W244                         
                    strDescription = "DRIVE ECC ERROR";
                    break;

                case 0x0253:		// W253                        
                    strDescription = "WRTABT POS&P-P";
                    break;

                case 0x0263:		// W263                         
                    strDescription = "WRTABT V&P-P";
                    break;

                case 0x0273:		// W273                         
                    strDescription = "WRTABT P&V&P-P";
                    break;

                case 0x0282:		// W282                         
                    strDescription = "PASWD TBL ERR";
                    break;

                case 0x0303:		// W303                         
                    strDescription = "POST WRT ABORT";
                    break;

                case 0x0304:		// W304                         
                    strDescription = "DNR MANU IREQ";
                    break;

                // The general text is assigned first and then replaced only in one case, so every
                // drive still gets a result when the test below fails.
                case 0x0309:		// W309
                    strDescription = "POST PES ERR";

                    // Only an exact ModelType of 45 switches the text, and Category is not read.
                    // ModelType 44 or 46 keeps "POST PES ERR".
                    if (hddinfo.ModelType == 45)
                        strDescription = "DMG SPINDOLE";

                    break;

                // This mirrors 0x0211. Category 0x20 gives "CNTRLR ERR", and every other Category,
                // including ModelType 45 drives, gets the shared "TA02" text.
                case 0x0311:		// W311                        
                    if (hddinfo.Category == 0x20)
                        strDescription = "CNTRLR ERR";
                    else
                        strDescription = "TA02";
                    break;

                case 0x0319:		// W319                      
                    strDescription = "DEG MODE SDM ER";
                    break;

                case 0x0382:		// W382                      
                    strDescription = "INCORRECT PASWD";
                    break;

                case 0x0403:		// W403                      
                    strDescription = "CHNL WRT FAULT";
                    break;

                case 0x0404:		// W404                         
                    strDescription = "FMT PRG";
                    break;

                case 0x0411:		// W411                      
                    strDescription = "OVER SYMBOL";
                    break;

                case 0x0413:		// W413                         
                    strDescription = "PRECOMP OS ERROR";
                    break;

                // At 31 characters this label is longer than any other text the method returns.
                // Any fixed-width display of the result has to allow for it.
                case 0x0423:		// W423                      
                    strDescription = "MULTIPLE FREQUENCY CHANGE ERROR";
                    break;

                case 0x0433:		// W433                      
                    strDescription = "WRITE VCO UNLOCK";
                    break;

                case 0x0443:		// W443                      
                    strDescription = "WRITE Aux Error";
                    break;

                // As with 0x0309, the general text is set first and kept unless the ModelType test
                // below replaces it.
                case 0x0453:		// W453                      
                    strDescription = "WRITE CLOCK DEAD OS";

                    // The threshold is inclusive and Category is not read. ModelType 38 keeps
                    // "WRITE CLOCK DEAD OS", while ModelType 39 or any higher value gives "CHNL
                    // FAULT(PLL)".
                    if (hddinfo.ModelType >= 39)
                        strDescription = "CHNL FAULT(PLL)";

                    break;

                case 0x0463:		// W463
                    strDescription = "CHNL FAULT(CPG)";
                    break;

                case 0x0473:		// W473                         
                    strDescription = "CHNL FAULT(LLI)";
                    break;

                case 0x0482:		// W482                         
                    strDescription = "PASWD EXPIRED";
                    break;

                case 0x0503:		// W503                      
                    strDescription = "PWR FAULT";
                    break;

                case 0x0513:		// W513
                    strDescription = "PWR FAULT(OVER)";
                    break;

                case 0x0518:		// W518                      
                    strDescription = "RCV ECC RE COM";
                    break;

                case 0x0523:		// W523                      
                    strDescription = "PWR FAULT(PIOV)";
                    break;

                case 0x0533:		// W533                      
                    strDescription = "PWR FAULT(5.0V)";
                    break;

                case 0x0543:		// W543                        
                    strDescription = "PWR FAULT(1.0V)";
                    break;

                case 0x0553:		// W553                        
                    strDescription = "PWR FAULT(2.5V)";
                    break;

                case 0x0582:		// W582                      
                    strDescription = "MAX SECURITY";
                    break;

                case 0x0617:		// W617                      
                    strDescription = "RCV AUTO REA";
                    break;

                case 0x0682:		// W682                      
                    strDescription = "SECURITY MOD ER";
                    break;

                case 0x0717:		// W717                      
                    strDescription = "RCV RE COM REA";
                    break;

                case 0x0718:		// W718
                    strDescription = "RCV ECC REWRITE";
                    break;

                case 0x0917:		// W917
                    strDescription = "RCV REWRITE";
                    break;

                // From here the values need more than three hex digits. They are still matched as
                // whole 16-bit values, so 0x2203 is unrelated to 0x0203 and 0x0203 does not reach
                // this case.
                case 0x2203:		// W2203
                    strDescription = "LONG TERM ABORT";
                    break;

                case 0x3202:		// W3202
                    strDescription = "DELTA DACOUT ABORT";
                    break;

                case 0x3203:		// W3203                      
                    strDescription = "WRTABT D-DAC";
                    break;

                case 0x4114:		// W4114
                    strDescription = "EVTIMEOUT";
                    break;

                case 0x4203:		// W4203                       
                    strDescription = "SYNTH UNLOCK";
                    break;

                // Values of 0x8000 and above are valid case constants only because the parameter
                // is ushort. If it were changed to a signed 16-bit type, these labels would fall
                // outside its range and could no longer be used as case constants.
                case 0x8018:		// W8018                         
                    strDescription = "CAN RELEASED";
                    break;
                        

                case 0x8040:		// W8040                     
                    strDescription = "DIAG FAIL";
                    break;

                // This duplicates the text of 0x0114, so the description alone does not show which
                // of the two codes came in.
                case 0x8114:		// W8114                
                    strDescription = "PHSN NOT FOUND";
                    break;

                case 0x8118:		// W8118                       
                    strDescription = "CAN REGISTERED";
                    break;


                case 0x8142:		// W8142                      
                    strDescription = "DEG MODE HDC ER";
                    break;

                case 0x8203:		// W8203                        
                    strDescription = "WRTABT SSM";
                    break;

                case 0x8218:		// W8218                         
                    strDescription = "REAS CMD";
                    break;

                case 0x8242:		// W8242                         
                    strDescription = "HIC DGR";
                    break;

                case 0x8342:		// W8342                       
                    strDescription = "LSI DGR";
                    break;

                case 0x8442:		// W8442                        
                    strDescription = "RAM DGR";
                    break;

                case 0x8542:		// W8542                        
                    strDescription = "SBUF DGR";
                    break;

                case 0x8642:		// W8642                         
                    strDescription = "12V DGR";
                    break;

                case 0x8742:		// W8742                        
                    strDescription = "MCR DGR";
                    break;

                case 0x8942:		// W8942                      
                    strDescription = "MPR DGR";
                    break;

                case 0x8A42:		// W8A42                         
                    strDescription = "MPR ERR";
                    break;

                case 0x8B42:		// W8B42                        
                    strDescription = "INQ DGR";
                    break;

                case 0x8C42:		// W8C42                       
                    strDescription = "INQ ERR";
                    break;

                // 0xC000 and 0xD000 have no lower digits set. They still need their own cases,
                // because the switch does no masking or range matching.
                case 0xC000:		// WC000                        
                    strDescription = "BRN PRG";
                    break;

                case 0xD000:		// WD000                        
                    strDescription = "BRN TRM";
                    break;

                case 0xFF42:		// WFF42                       
                    strDescription = "OVRLY LD FAIL";
                    break;

                case 0xFF5D:		// WFF5D                         
                    strDescription = "PA DMGD";
                    break;

                // This catches every value without a case, including gaps inside the listed
                // ranges. For example, 0x0007, 0x000B and 0xFFFF all return "UNKNOWN ERR", the
                // same as 0x0000 and 0x0005.
                default:
                    strDescription = "UNKNOWN ERR";
                    break;
            }

#pragma warning restore 1522

            // Every branch assigns a non-empty literal, so the returned string is never null or
            // empty and callers need no null check.
            return (strDescription);
        }
    }
}
