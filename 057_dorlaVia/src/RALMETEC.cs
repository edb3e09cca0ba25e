/*
 * Builds fixed-width, pipe-separated transaction lines, stages them in a temporary data file, then
 * copies them into a per-register data file and rotates numbered history copies. WriteTempDC is
 * called once per record on the same instance: a Begin record empties the temp file and names the
 * register file, and each later record that gets written bumps LineSeqNo before its line is
 * appended. WriteTempDCToRALMETEC waits for the service lock file to vanish and creates its own
 * lock file. It then stamps the final transaction type into every staged line and appends them to
 * the register file. readFromFile parses such lines back into instances, and EditAndGet supplies
 * the zero or space padding that keeps every column at a fixed offset.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms; 
using System.Threading;
using System.Runtime.InteropServices;

namespace dorlaVia
{
    /// <summary>
    /// The fixed Guid keeps the COM class identity the same across builds, so COM registrations
    /// keep resolving to this class.
    /// </summary>
    [ComVisible(true)]
    [Guid("D899CB21-46E0-4642-8444-D2D645806552")]

    [ClassInterface(ClassInterfaceType.None)]
    public class RALMETEC
    {
        #region CONSTANTS
        /// <summary>
        /// Used both to write the timestamp column and to parse it back in readFromFile, so both
        /// sides agree on 14 digits.
        /// </summary>
        public const string DATE_TIME_FORMAT = "yyyyMMddHHmmss";
        /// <summary>
        /// Staging file inside RALMETEC_FOLDER; a Begin record empties it and each WriteTempDC call
        /// with no path appends one line to it.
        /// </summary>
        public const string TEMP_RALMETEC_FILE_NAME = "TEMPIDC.dat";
        public const string RALMETEC_FOLDER = @"/FisManTR/DATA";
        #endregion


        #region PROPERTIES
        /// <summary>
        /// Separator placed between columns by WriteTempDC; readFromFile splits on a literal '|',
        /// so the two sides only agree while this stays '|'.
        /// </summary>
        public string Bracket
        {
            get;
            set;
        }
        /// <summary>
        /// Name of the register data file inside RALMETEC_FOLDER; Begin sets it from RegNo, and
        /// getRALMETECHistoryName uses the part before its first dot as the history base name.
        /// </summary>
        public string RALMETECFileName
        {
            get;
            set;
        }
        /// <summary>
        /// Folder whose numbered copies getRALMETECHistoryName renames and deletes.
        /// </summary>
        public string RALMETECHistoryFolderName
        {
            get;
            set;
        }
        public int MaxNumberOfHistoryFile
        {
            get;
            set;
        }
        #endregion


        #region DECLERATINS
        private LogManager logMngr = LogManager.Instance;
        /// <summary>
        /// The presence of this empty file marks the register file as being written; lockFile
        /// creates it and unlockFile removes it.
        /// </summary>
        public static string DEFAULT_RALMETEC_LOCK_FILENAME =  @"/FisManTR/Data/RALMETEC.LCK";
        /// <summary>
        /// Lock file of another process; wait polls until it is gone and waitDELETE removes it.
        /// </summary>
        public static string DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME = @"/FisManTR/Data/IDCSRV.LCK";
        /// <summary>
        /// Starts at 500 and is replaced in setParameters by the value read from RALMETEC.ini.
        /// </summary>
        public int SLEEPFORSERVICE = 500;
        #endregion


        #region FUNCTIONS
        /// <summary>
        /// Every instance, including each one built by readFromFile, gets its defaults from
        /// setParameters, so each construction reads the ini file.
        /// </summary>
        public RALMETEC()
        {
            setParameters();
        }

        /// <summary>
        /// Copies only store, register, file name, date, serial and transaction number;
        /// setParameters then resets Bracket, TrxType, Sign and the other defaults, and fields such
        /// as LineSeqNo and Time start at zero.
        /// </summary>
        public RALMETEC(RALMETEC ralmetec)
        {
            this.StoreNo = ralmetec.StoreNo;
            this.RegNo = ralmetec.RegNo;
            this.RALMETECFileName = ralmetec.RALMETECFileName;
            this.SzDOB = ralmetec.SzDOB;
            this.FcuSerNo = ralmetec.FcuSerNo;
            this.TrxNo = ralmetec.TrxNo;
            this.setParameters();
        }

        /// <summary>
        /// Defaults shared by both constructors; TrxType 1 and Sign '+' are what a line carries
        /// unless a record case or the caller changes them.
        /// </summary>
        private void setParameters()
        {
            SLEEPFORSERVICE = getSLEEPFORSERVICE();
            // getRALMETECHistoryName keeps numbered copies up to this count and deletes any copy whose
            // number is higher than this value minus one.
            MaxNumberOfHistoryFile = 180;
            Bracket = "|";
            TrxType = 1;
            Sign = '+';

            RALMETECHistoryFolderName = @"/FisManTR/HISTORY";

            string driver_version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            // Fixed text that every Begin record writes, padded to 20, as its ItemCode.
            BeginText = "2, 9, 0, 0";

        }

        public string FcuSerNo
        {
            get;
            set;
        }

        public string BeginText
        {
            get;
            set;
        }

        public int StoreNo
        {
            get;
            set;
        }

        public int RegNo
        {
            get;
            set;
        }

        public string SzDOB
        {
            get;
            set;
        }

        public DateTime Time
        {
            get;
            set;
        }

        public long TrxNo
        {
            get;
            set;
        }

        public int LineSeqNo
        {
            get;
            set;
        }

        public int TrxType
        {
            get;
            set;
        }

        public int VatIndex
        {
            get;
            set;
        }

        public int LineType
        {
            get;
            set;
        }

        public char RecordType
        {
            get;
            set;
        }

        public int VatRate
        {
            get;
            set;
        }

        public int CheckerNo
        {
            get;
            set;
        }

        public string ItemCode
        {
            get;
            set;
        }

        public char Sign
        {
            get;
            set;
        }

        public int NumberOfUnits
        {
            get;
            set;
        }

        public long UnitPrice
        {
            get;
            set;
        }

        public long TotalPrice
        {
            get;
            set;
        }

        /// <summary>
        /// Each value is the character written in the record-type column; WriteTempDC sets
        /// RecordType to the matching literal in each case.
        /// </summary>
        public enum RALMETECRecordType
        {
            Begin = 'B',
            Item = 'I',
            PromoteItem = 'C',
            Payment = 'P',
            BottomDiscount = 'D',
            Vat = 'V',
            End = 'E',
            InvoiceInfo = 'N',
            PromoCode = 'X',
            EOD = 'Z'
        }
        /// <summary>
        /// Values match the single line-type digit written at offset 52 of a line.
        /// </summary>
        public enum RALMETECLineType
        {
            NoItemLine = 0,
            SaleItem = 1,
            VoidItem = 2,
            PromoteItem = 3, //Kupon
            BottomDiscount = 4
        }

        /// <summary>
        /// Written as one digit at offset 50; Trx_UnSuccess and Trx_Cancel both appear there as 2,
        /// so the column always holds a single digit.
        /// </summary>
        [ComVisible(true)]
        public enum RALMETECTrxType
        {
            Trx_UnSuccess = -1,
            Trx_Success = 1,
            Trx_Cancel = 2,
            Trx_TeamDinner = 3,
            Trx_Refund = 4,
            Trx_RefundCancel = 5,
            Trx_EArchive = 6,
            Trx_EArchiveCancel = 7
        }
        #endregion

        /// <summary>
        /// FromLeftToRight appends the padding after the value, FromRightToLeft puts it before.
        /// </summary>
        public enum StartDirection
        {
            FromLeftToRight = 1,
            FromRightToLeft = 2
        }

        /// <summary>
        /// pads with space(s), or zeros for numbers, at the end or beginning depending on direction enum
        /// </summary>
        /// <param name="receivedObject">object to edit</param>
        /// <param name="length">returned string length</param>
        /// <returns>edited string</returns>
        public static string EditAndGet(object receivedObject, int length)
        {
            // Pads on the left, which right-aligns numbers: 7 with length 3 gives "007".
            return EditAndGet(receivedObject, length, StartDirection.FromRightToLeft);
        }

        /// <summary>
        /// Adds one pad character per missing position, counted from the original string length; a
        /// value already longer than length is returned unchanged, not cut. Only int and long get
        /// '0', every other type, strings included, gets spaces. Example: ("AB", 5,
        /// FromLeftToRight) gives "AB   ".
        /// </summary>
        public static string EditAndGet(object receivedObject, int length, StartDirection direction)
        {
            string str = receivedObject.ToString();
            char editChar = ' ';
            if (receivedObject.GetType() == typeof(int) || receivedObject.GetType() == typeof(Int64))
            {
                editChar = '0';
            }

            for (int i = 0; i < length - receivedObject.ToString().Length; i++)
            {
                if (direction == StartDirection.FromLeftToRight)
                    str += editChar;
                else
                    str = editChar + str;
            }
            return str;
        }


        /// <summary>
        /// Creates or overwrites the empty lock file; WriteTempDCToRALMETEC calls it only after
        /// wait has seen the service lock disappear.
        /// </summary>
        public void lockFile()
        {
            File.WriteAllText(DEFAULT_RALMETEC_LOCK_FILENAME, "");
            logMngr.AddToLog("RALMETEC File locked");
        }


        /// <summary>
        /// Deleting only when present lets a Begin record call this even when no lock was taken.
        /// </summary>
        public void unlockFile()
        {
            if (File.Exists(DEFAULT_RALMETEC_LOCK_FILENAME))
                File.Delete(DEFAULT_RALMETEC_LOCK_FILENAME);
            
            logMngr.AddToLog("RALMETEC File unlocked");
        }

        /// <summary>
        /// Blocks the calling thread, polling every 500 ms, for as long as the service lock file
        /// exists, with no time limit.
        /// </summary>
        public void wait()
        {
            logMngr.AddToLog("[+wait]");
            while (File.Exists(DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME))
            {
                Thread.Sleep(500);
            }
            logMngr.AddToLog("[-wait]");
        }

        /// <summary>
        /// Removes the service lock file outright, so a following wait returns at once.
        /// </summary>
        public void waitDELETE()
        {
            if (File.Exists(DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME))
            {
                File.Delete(DEFAULT_RALMETEC_SERVICE_LOCK_FILENAME);
            }

            logMngr.AddToLog("[+waitDELETE]");
        }

        /// <summary>
        /// Reads SLEEPFORSERVICE=n from RALMETEC.ini. A missing file, a missing key (Find returns null)
        /// or a non-numeric value all fall back to 500.
        /// </summary>
        public int getSLEEPFORSERVICE()
        {
            try
            {
                if (File.Exists(@"/FisManTR/config/RALMETEC.ini"))
                {
                    return Convert.ToInt32(File.ReadAllLines(@"/FisManTR/config/RALMETEC.ini").ToList().Find(p => p.Contains("SLEEPFORSERVICE=")).ToString().Replace("SLEEPFORSERVICE=",""));
                }
                else
                    return 500;
            }
            catch (Exception ex)
            {
                return 500;
            }
        }

        /// <summary>
        /// Shifts the existing history copies up by one index and returns the base name with ".001"
        /// for the newest copy; it does not copy or move the register file itself. Example: with
        /// RALMETEC007.dat and copies .001 and .002, these become .002 and .003 and the result is
        /// "RALMETEC007.001". On any error it logs and still returns the ".001" name.
        /// </summary>
        public string getRALMETECHistoryName(RALMETEC ralmetec)
        {
            string ralmetecNoExtension = ralmetec.RALMETECFileName.Split('.')[0];
            try
            {
                // Only names exactly 15 characters long count, such as RALMETEC001.005: RALMETEC, three
                // digits of register, a dot and three digits of index.
                List<string> hists = Directory.GetFiles(ralmetec.RALMETECHistoryFolderName, ralmetecNoExtension + ".*")
                    .Where(o => Path.GetFileName(o).Length == 15).ToList();


                // Descending order renames the highest index first, so .002 moves to .003 before
                // .001 moves onto .002 and no rename lands on an existing name; string order
                // equals numeric order because the index has three digits.
                hists = hists.OrderByDescending(p => p).ToList();

                for (int i = 0; i < hists.Count(); i++)
                {
                    // With 180 this deletes indexes above 179, while .179 itself is renamed to
                    // .180.
                    if (Convert.ToInt32(hists[i].Split('.')[1]) > ralmetec.MaxNumberOfHistoryFile - 1)
                        File.Delete(hists[i]);
                    else
                    {
                        string beforeIndex = hists[i].Split('.')[0];
                        string afterIndex = hists[i].Split('.')[1];
                        // Passing an int makes EditAndGet zero-pad the new index, so 9 + 1 gives
                        // "010".
                        File.Move(hists[i], beforeIndex + "." + EditAndGet(Convert.ToInt32(afterIndex) + 1, 3));
                    }
                }
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("Error in getRALMETECHistoryName method. Err:" + ex.Message);
            }
            return ralmetecNoExtension + ".001";

        }

        /// <summary>
        /// create line string to print and write it on "TEMPIDC.DAT"
        /// </summary>
        public void WriteTempDC(RALMETEC ralmetec, RALMETEC.RALMETECRecordType recType)
        {
            // Appends to the default temp file and stamps the current time.
            WriteTempDC(ralmetec, recType, "", "");
        }
        /// <summary>
        /// Sets the record's fixed fields on the passed instance, which carries state such as
        /// LineSeqNo between calls, then formats one line and appends it to FilePath or, when that
        /// is empty, to the default temp file. A non-empty dateTime replaces the timestamp column.
        /// Exceptions are logged and rethrown.
        /// </summary>
        public void WriteTempDC(RALMETEC ralmetec, RALMETEC.RALMETECRecordType recType, string FilePath, string dateTime = "")
        {
            try
            {
                LorrevexAdapter lorrevex = LorrevexAdapter.Instance;

                string TEMPIDC_FilePath;
                if ("".Equals(FilePath))
                    TEMPIDC_FilePath = Path.Combine(RALMETEC_FOLDER, TEMP_RALMETEC_FILE_NAME);
                else
                    TEMPIDC_FilePath = FilePath;
                // Time is set on every call, even when dateTime overrides the value that is
                // written.
                ralmetec.Time = DateTime.Now;

                // The type column holds one digit, so cancel (2) and unsuccessful (-1) are both
                // written as 2. Because this is computed before the switch, a TrxType change made
                // by BottomDiscount only shows in later lines.
                int trxType_ = 0;
                if (ralmetec.TrxType == 2 || ralmetec.TrxType == -1)
                    trxType_ = 2;
                else
                    trxType_ = ralmetec.TrxType;

                #region check record type
                switch (recType)
                {
                    case RALMETECRecordType.Begin:
                        {
                            // Starting a transaction clears any leftover register lock.
                            this.unlockFile();
                            ralmetec.Sign = '+';
                            ralmetec.VatRate = 0;
                            ralmetec.UnitPrice = 0;
                            ralmetec.LineSeqNo = 1;
                            // BeginText is a string, so it gets leading spaces up to 20
                            // characters.
                            ralmetec.ItemCode = EditAndGet(BeginText, 20);
                            ralmetec.LineType = 0;
                            ralmetec.RecordType = 'B';
                            ralmetec.VatIndex = 0;

                            if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                                ralmetec.NumberOfUnits = 0;

                            // Example: register 7 gives RALMETEC007.dat.
                            ralmetec.RALMETECFileName = "RALMETEC" + RALMETEC.EditAndGet(ralmetec.RegNo, 3) + ".dat";

                            // Emptying the temp file makes this Begin line its first line, which
                            // GetLastTrxNo reads.
                            File.WriteAllText(Path.Combine(RALMETEC.RALMETEC_FOLDER, RALMETEC.TEMP_RALMETEC_FILE_NAME), "");
                        }
                        break;
                    case RALMETECRecordType.Item:
                        {
                            // The counter lives on the instance, so a transaction runs 1 for
                            // Begin, then 2, 3 and so on for each record written.
                            ralmetec.LineSeqNo = ralmetec.LineSeqNo + 1;
                            ralmetec.LineType = 1;
                            ralmetec.RecordType = 'I';
                            ralmetec.ItemCode = EditAndGet(ralmetec.ItemCode, 20);

                            // A minus sign marks a void item, LineType 2.
                            if (ralmetec.Sign == '-')
                                ralmetec.LineType = 2;

                            // Integer division of the table percent by 10: a percent of 180 gives
                            // 18, which fits the two-digit VAT column.
                            ralmetec.VatRate = (Definitions.ExistFiscalPrinter ? Definitions.CurrentDeptVatTable.deptVats[ralmetec.VatIndex].percent / 10 : Definitions.VatTableFromNewPOS.vats[ralmetec.VatIndex].percent / 10);

                            if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                            {
                                // The refund flip happens after LineType was chosen, so a voided
                                // refund item keeps LineType 2 but is written with '+'.
                                ralmetec.Sign = ralmetec.Sign == '-' ? '+' : '-';
                            }
                        }
                        break;
                    case RALMETECRecordType.PromoteItem:
                        ralmetec.LineSeqNo = ralmetec.LineSeqNo + 1;
                        // The '$' prefix plus 19 padded characters keeps the column at 20.
                        ralmetec.ItemCode = "$" + EditAndGet(ralmetec.ItemCode, 19);
                        ralmetec.LineType = 3;
                        ralmetec.RecordType = 'C';
                        ralmetec.VatRate = (Definitions.ExistFiscalPrinter ? Definitions.CurrentDeptVatTable.deptVats[ralmetec.VatIndex].percent / 10 : Definitions.VatTableFromNewPOS.vats[ralmetec.VatIndex].percent / 10);
                        break;
                    case RALMETECRecordType.BottomDiscount:
                        // The discount code also sets TrxType: "E" gives 3 and "$" gives 1; any
                        // other code leaves it as it was.
                        if (ralmetec.ItemCode == "E")
                            ralmetec.TrxType = 3;
                        else if (ralmetec.ItemCode == "$")
                            ralmetec.TrxType = 1;
                        ralmetec.LineSeqNo = ralmetec.LineSeqNo + 1;
                        ralmetec.RecordType = 'D';
                        ralmetec.UnitPrice = 0;
                        ralmetec.NumberOfUnits = 0;
                        ralmetec.Sign = '-';
                        ralmetec.LineType = 4;
                        ralmetec.VatIndex = 0;
                        ralmetec.VatRate = 0;
                        // Left-aligned, so "E" becomes "E" followed by 19 spaces.
                        ralmetec.ItemCode = EditAndGet(ralmetec.ItemCode, 20, StartDirection.FromLeftToRight);
                        break;
                    case RALMETECRecordType.Payment:
                        {
                            // A zero payment writes nothing and leaves LineSeqNo unchanged.
                            if (ralmetec.TotalPrice == 0)
                                return;

                            ralmetec.LineSeqNo = ralmetec.LineSeqNo + 1;
                            ralmetec.NumberOfUnits = 0;
                            ralmetec.UnitPrice = 0;
                            ralmetec.LineType = 0;
                            ralmetec.RecordType = 'P';
                            ralmetec.ItemCode = EditAndGet("", 20);
                            // A negative payment outside a refund is flagged with LineType 1.
                            if (ralmetec.Sign == '-' && Definitions.TransactionId != Definitions.TRANSACTION_ID_REFUND)
                                ralmetec.LineType = 1;
                        }
                        break;
                    case RALMETECRecordType.Vat:
                        {
                            // As with payments, a zero total writes no line.
                            if (ralmetec.TotalPrice == 0)
                                return;

                            ralmetec.VatRate = 0;
                            ralmetec.VatIndex = 0;
                            // Refund VAT lines carry '-', all others '+'.
                            if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                            {
                                ralmetec.Sign = '-';
                            }
                            else
                            {
                                ralmetec.Sign = '+';
                            }

                            ralmetec.LineSeqNo = ralmetec.LineSeqNo + 1;
                            ralmetec.NumberOfUnits = 0;
                            ralmetec.UnitPrice = 0;
                            ralmetec.LineType = 0;
                            ralmetec.RecordType = 'V';
                            ralmetec.ItemCode = EditAndGet("", 20);
                        }
                        break;
                    case RALMETECRecordType.End:
                        if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                        {
                            ralmetec.Sign = '-';
                        }
                        else
                        {
                            ralmetec.Sign = '+';
                        }
                        ralmetec.LineSeqNo = ralmetec.LineSeqNo + 1;
                        // Trimming before padding left-aligns the serial in 20 characters; a null
                        // FcuSerNo throws here and ends in the catch.
                        ralmetec.ItemCode = RALMETEC.EditAndGet(ralmetec.FcuSerNo.Trim(), 20, StartDirection.FromLeftToRight);
                        ralmetec.LineType = 0;
                        ralmetec.RecordType = 'E';
                        ralmetec.VatIndex = 0;
                        ralmetec.VatRate = 0;
                        // Convert.ToInt32 throws if szPodType is not a number, which also ends in
                        // the catch.
                        ralmetec.UnitPrice = Convert.ToInt32(Definitions.szPodType);
                        ralmetec.NumberOfUnits = (int)lorrevex.ECFGetInfo(11);
                        break;
                    // ItemCode and LineType are left as the caller set them, so ItemCode has to be
                    // 20 characters already for the later columns to stay in place.
                    case RALMETECRecordType.InvoiceInfo:
                        ralmetec.Sign = '+';
                        ralmetec.LineSeqNo = ralmetec.LineSeqNo + 1;
                        ralmetec.VatIndex = 0;
                        ralmetec.VatRate = 0;
                        ralmetec.NumberOfUnits = 0;
                        ralmetec.UnitPrice = 0;
                        ralmetec.TotalPrice = 0;
                        ralmetec.RecordType = 'N';
                        break;
                    case RALMETECRecordType.PromoCode:
                        ralmetec.Sign = '+';
                        ralmetec.ItemCode = EditAndGet(ralmetec.ItemCode, 20, StartDirection.FromLeftToRight);
                        // The chained assignment sets all four values to 0.
                        ralmetec.TotalPrice = ralmetec.UnitPrice = ralmetec.NumberOfUnits = ralmetec.VatRate = 0;
                        ralmetec.LineSeqNo = ralmetec.LineSeqNo + 1;
                        ralmetec.RecordType = 'X';
                        break;
                    // Only the counter advances; every other field keeps its value from earlier
                    // records.
                    case RALMETECRecordType.EOD:
                        ralmetec.LineSeqNo = ralmetec.LineSeqNo + 1;
                        break;
                    default:
                        break;
                }
                #endregion
                // Column layout relies on SzDOB being 8 characters. The transaction number then
                // starts at offset 33, which GetLastTrxNo reads, and the type digit sits at offset
                // 50, which WriteTempDCToRALMETEC rewrites.
                string str = EditAndGet(ralmetec.StoreNo, 4) +
                    ralmetec.Bracket + EditAndGet(ralmetec.RegNo, 3) +
                    ralmetec.Bracket + ralmetec.SzDOB +
                    ralmetec.Bracket + (dateTime == "" ? ralmetec.Time.ToString(DATE_TIME_FORMAT) : dateTime) +
                    ralmetec.Bracket + EditAndGet(ralmetec.TrxNo, 10) +
                    ralmetec.Bracket + EditAndGet(ralmetec.LineSeqNo, 3) +
                    ralmetec.Bracket + ralmetec.RecordType.ToString() +
                    ralmetec.Bracket + trxType_.ToString() + ralmetec.VatIndex.ToString() + ralmetec.LineType.ToString() +
                    ralmetec.Bracket + EditAndGet(ralmetec.VatRate, 2) +
                    ralmetec.Bracket + EditAndGet(ralmetec.CheckerNo, 4) +
                    ralmetec.Bracket + ralmetec.ItemCode +
                    ralmetec.Bracket + ralmetec.Sign.ToString() + EditAndGet(ralmetec.NumberOfUnits, 6) +
                    ralmetec.Bracket + EditAndGet(ralmetec.UnitPrice, 9) +
                    ralmetec.Bracket + EditAndGet(ralmetec.TotalPrice, 9) +
                    Environment.NewLine;

                // The full line is logged before it is written.
                logMngr.AddToLog(str);
                // AppendAllText creates the file if it does not exist yet.
                File.AppendAllText(TEMPIDC_FilePath, str);
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("WriteTempDC method throw an exception error msg:" + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// find last TrxNo from temp ralmetec dat file
        /// </summary>
        /// <returns></returns>
        public int GetLastTrxNo(RALMETEC ralmetec)
        {

            // Reads the ten-digit transaction number at offset 33 of the first line, the Begin
            // line; an empty or missing temp file throws.
            int lastTrxNo = Convert.ToInt32(File.ReadAllLines(Path.Combine(RALMETEC.RALMETEC_FOLDER, RALMETEC.TEMP_RALMETEC_FILE_NAME))[0].Substring(33, 10));
            logMngr.AddToLog("Method GetLastTrxNo -> LastTrxNo:" + lastTrxNo);
            return lastTrxNo;
        }

        /// <summary>
        /// move temp ralmetec data to ralmetec file  and change the type of the temp ralmetec  last row
        /// </summary>
        public void WriteTempDCToRALMETEC(RALMETEC ralmetec, RALMETEC.RALMETECTrxType trxType)
        {
            try
            {

                // The service lock must be gone before this lock is created.
                this.wait();
                this.lockFile();
                logMngr.AddToLog("[+WriteTempDCToRALMETEC]");
                string tempRalmetecFileName = Path.Combine(RALMETEC_FOLDER, TEMP_RALMETEC_FILE_NAME);
                string ralmetecFileName = Path.Combine(RALMETEC_FOLDER, ralmetec.RALMETECFileName);
                string[] tempDCLines = File.ReadAllLines(tempRalmetecFileName);


                // Lines are rejoined with NewLine so each keeps its own terminator in both files.
                string dataToCopy = "";
                for (int i = 0; i < tempDCLines.Length; i++)
                {

                    if (trxType == RALMETECTrxType.Trx_Cancel || trxType == RALMETECTrxType.Trx_UnSuccess)
                    {
                        // Everything before offset 50 and from 51 on is kept, so only the type
                        // digit changes; a line shorter than 51 characters throws and ends in the
                        // catch.
                        tempDCLines[i] = tempDCLines[i].Substring(0, 50) + (2).ToString() + tempDCLines[i].Substring(51);
                    }
                    else
                    {
                        // Other types write their enum value, for example Trx_Refund as 4.
                        tempDCLines[i] = tempDCLines[i].Substring(0, 50) + ((int)trxType).ToString() + tempDCLines[i].Substring(51);
                    }
                    dataToCopy += tempDCLines[i] + Environment.NewLine;
                }

                // The temp file is rewritten with the new digits too, so it matches what is
                // appended.
                File.WriteAllText(tempRalmetecFileName, dataToCopy);
                // Appending places this transaction after earlier ones in the register file.
                File.AppendAllText(ralmetecFileName, dataToCopy);
                logMngr.AddToLog("[-WriteTempDCToRALMETEC]");
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("WriteTempDCToRALMETEC method throw exception error msg:" + ex.Message);
                throw ex;

            }
            // Reached only when no exception occurred, since the catch rethrows.
            this.unlockFile();
        }

        /// <summary>
        /// Splits the text into 20-character pieces with a shorter last piece; 45 characters give
        /// pieces of 20, 20 and 5. Text of 20 characters or fewer, an empty string included, comes
        /// back as one piece.
        /// </summary>
        public List<string> getPiecesOfRALMETECLine(string info, int maxLength)
        {
            List<string> pList = new List<string>();
            if (info.Length <= 20)
            {
                pList.Add(info);
                return pList;
            }
            int numberOfSpace = info.Length % 20;
            for (int i = 0; i < info.Length / 20; i++)
            {
                pList.Add(info.Substring(i * 20, 20));
            }
            if (numberOfSpace > 0)
                pList.Add(info.Substring((info.Length / 20) * 20, info.Length - (info.Length / 20 * 20)));
            return pList;

        }

        /// <summary>
        /// read and converts values from ralmetec format file to List.
        /// </summary>
        /// <param name="file">file name obtain of file</param>
        /// <returns></returns>
        public static List<RALMETEC> readFromFile(string file)
        {
            // Each line of the file becomes one RALMETEC in the returned list, in file order.
            string[] dataArray = File.ReadAllLines(file);
            List<RALMETEC> GotIDCs = new List<RALMETEC>();

            foreach (string iLine in dataArray)
            {
                // Column indexes follow WriteTempDC's layout: column 7 holds the type, VAT index
                // and line type digits, column 11 the sign plus a six-digit count.
                string[] words = iLine.Split(new char[] { '|' });
                // The constructor runs setParameters, so parsed instances also get defaults such
                // as Bracket.
                RALMETEC ralmetec = new RALMETEC();
                for (int j = 0; j < words.Length; j++)
                {
                    ralmetec.StoreNo = Convert.ToInt32(words[0]);
                    ralmetec.RegNo = Convert.ToInt32(words[1]);
                    ralmetec.SzDOB = words[2];
                    DateTime date = DateTime.ParseExact(words[3], DATE_TIME_FORMAT, null);
                    ralmetec.Time = date;
                    ralmetec.TrxNo = Convert.ToInt32(words[4]);
                    ralmetec.LineSeqNo = Convert.ToInt32(words[5]);
                    ralmetec.RecordType = Convert.ToChar(words[6]);

                    ralmetec.TrxType = Convert.ToInt32(words[7].Substring(0, 1));
                    ralmetec.VatIndex = Convert.ToInt32(words[7].Substring(1, 1));
                    ralmetec.LineType = Convert.ToInt32(words[7].Substring(2, 1));

                    ralmetec.VatRate = Convert.ToInt32(words[8]);
                    ralmetec.CheckerNo = Convert.ToInt32(words[9]);
                    ralmetec.ItemCode = words[10];
                    ralmetec.Sign = Convert.ToChar(words[11].Substring(0, 1));
                    ralmetec.NumberOfUnits = Convert.ToInt32(words[11].Substring(1, 6));
                    ralmetec.UnitPrice = Convert.ToInt32(words[12]);
                    ralmetec.TotalPrice = Convert.ToInt32(words[13]);
                }
                GotIDCs.Add(ralmetec);
            }
            return GotIDCs;
        }

        /// <summary>
        /// Parses the staged lines of the current transaction from the default temp file.
        /// </summary>
        public static List<RALMETEC> ReadTempDC()
        {

            return readFromFile(Path.Combine(RALMETEC_FOLDER, TEMP_RALMETEC_FILE_NAME));
        }

    }
}
