/*
 * Picks and runs one receipt promotion described by a promo file. PromoFileReader loads the file
 * once into lists keyed by each line's first character. PromoFactory.create then tests keys in a
 * fixed order: a 'Y' key means CodePromo or nothing; otherwise a date-valid 'X' line gives
 * TotalPromo, and a positive unit count for the 'P' item codes gives ItemPromo. Each promotion
 * builds a numeric code from the first 'B' RALMETEC record, encodes it into encryptedPromoCode and
 * prints the 'T' footer lines with it. ItemPromo and TotalPromo then store the plain and encoded
 * codes as PromoCode RALMETEC records, so calculatePromoCode must run before those writers, which
 * only read the two fields.
 */
using dorlaVia.exc;
using dorlaVia.Kzr;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace dorlaVia.Promo
{
    /// <summary>
    /// Its calculatePromoCode hides the non-virtual base method of the same name, so the calls in
    /// doPromo reach this version and not the base layout.
    /// </summary>
    internal class CodePromo : LotteryPromotionBase
    {
        /// <summary>
        /// Digit symbols for radix conversion; calculateVigenerePromoCode rejects a radix larger
        /// than this length.
        /// </summary>
        private const string digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        public CodePromo(PromoFileReader pfr, List<RALMETEC> listRALMETEC, LorrevexAdapter adapter) : base(pfr, listRALMETEC, adapter) { }

        /// <summary>
        /// Fixed at one. doPromo here does not reach it, because CodePromo stores no count record.
        /// </summary>
        protected override int calculatePromotionCount()
        {
            return 1;
        }

        /// <summary>
        /// The code promo writes nothing to the RALMETEC records, unlike ItemPromo and TotalPromo.
        /// </summary>
        public override void doPromo()
        {
            // The 'C' prefix is added after printing, so the receipt shows only the encoded code,
            // while promoCode keeps the prefixed decimal code.
            calculatePromoCode();
            writeEncryptedPromoCodeToReceipt();
            promoCode =  "C" + promoCode;
        }

        /// <summary>
        /// Only the first 'B' record is used; without one, both codes keep their previous values.
        /// StoreNo, day, month, hour, minute and RegNo pass through EditAndGet with widths 4, 2, 2,
        /// 2, 2 and 2. The last two digits of TrxNo follow, and a TrxNo of two digits or fewer goes
        /// through EditAndGet with width 2.
        /// </summary>
        public void calculatePromoCode()
        {
            foreach (RALMETEC ralmetec in ralmetecList)
            {
                if (ralmetec.RecordType == 'B')
                {
                    string trxNo = ralmetec.TrxNo.ToString();
                    string code =
                                 RALMETEC.EditAndGet(ralmetec.StoreNo, 4) +
                                 RALMETEC.EditAndGet(ralmetec.Time.Day, 2) +
                                 RALMETEC.EditAndGet(ralmetec.Time.Month, 2) +
                                 RALMETEC.EditAndGet(ralmetec.Time.Hour, 2) +
                                 RALMETEC.EditAndGet(ralmetec.Time.Minute, 2) +
                                 RALMETEC.EditAndGet(ralmetec.RegNo, 2) +
                                 (trxNo.Length > 2 ? trxNo.Substring(trxNo.Length - 2) : RALMETEC.EditAndGet(ralmetec.TrxNo, 2));

                    // The code mod 11 is appended as a number, so remainders 0 to 9 add one
                    // character and 10 adds two.
                    long lastNoMod11 = Convert.ToInt64(code) % 11;
                    promoCode = code + Convert.ToInt32(lastNoMod11);

                    const int radix = 36;
                    // The digit string is parsed back into a long. The base-36 Vigenere result
                    // goes to encryptedPromoCode, and promoCode keeps the decimal digits.
                    calculateVigenerePromoCode(Convert.ToInt64(promoCode), radix);

                    break;

                }
            }
        }

        /// <summary>
        /// The whole 'Y' value is split on '-', so it must begin with yyyyMMdd-yyyyMMdd. Parts
        /// after the second are ignored.
        /// </summary>
        internal static bool isDateValid(string line)
        {
            return isDateValid(line.Split(PromoFileReader.DATE_SEPERATOR));
        }

        /// <summary>
        /// Sums TotalPrice over payment records ('P', LineType 0) only. Unlike TotalPromo, it does
        /// not subtract LineType 1 lines.
        /// </summary>
        internal static int getReceiptAmount(List<RALMETEC> listRALMETEC)
        {
            List<RALMETEC> payments = getPaymentsFromRALMETEC(listRALMETEC);
            return getPaymentTotalFromPaymentLines(payments);
        }

        private static List<RALMETEC> getPaymentsFromRALMETEC(List<RALMETEC> listRALMETEC)
        {
            return listRALMETEC.Where(o => o.RecordType == 'P' && o.LineType == 0).ToList();
        }

        private static int getPaymentTotalFromPaymentLines(List<RALMETEC> payments)
        {
            return (int) payments.Select(o => o.TotalPrice).Sum();
        }


        /// <summary>
        /// Converts the number into the radix by taking remainders and filling the buffer from the
        /// right: 71 in radix 36 gives remainders 35 and 1, which yields 1Z. A zero input leaves an
        /// empty string before padding. Math.Abs throws OverflowException for long.MinValue, and a
        /// negative input gets a leading '-'.
        /// </summary>
        public void calculateVigenerePromoCode(long decimalNumber, int radix)
        {
                adapter.AddToLog("[+generatePromoCode]");
                if (radix < 2 || radix > digits.Length)
                {
                    throw new ArgumentException("The radix must be >= 2 and <= " + digits.Length);
                }

                int charPos = 64 - 1;
                long i = Math.Abs(decimalNumber);
                // Sixty-four characters hold the magnitude of any long, even in radix 2.
                char[] buffer = new char[64];

                for (; i != 0; i /= radix)
                {
                    int digit = (int)(i % radix);
                    buffer[charPos--] = digits[digit];
                }

                string result = new string(buffer, charPos + 1, 64 - charPos - 1);

                //negative symbol
                if (decimalNumber < 0)
                {
                    result = "-" + result;
                }

                encryptedPromoCode = VigenereEncrypt(result);
                adapter.AddToLog("[-generatePromoCode] return parameters -> Generated Promo Code:" + encryptedPromoCode);

        }


        /// <summary>
        /// Left-pads with '0' to at least 12 characters so the three Substring calls stay in range.
        /// It then groups the first 12 output characters as XXXX-XXXX-XXXX and drops anything
        /// beyond them.
        /// </summary>
        private static string VigenereEncrypt(string promoCode)
        {
            while (promoCode.Length < 12)
            {
                promoCode = "0" + promoCode;
            }

            const string key = "VIGENEREKEYPLACEHOLDER";
            const string alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            string vigenerePromoCode = CreateVigenereMatrixJS(alphabet, promoCode, key);
            return vigenerePromoCode.Substring(0, 4) + "-" + vigenerePromoCode.Substring(4, 4) + "-" + vigenerePromoCode.Substring(8, 4);
        }

        /// <summary>
        /// Row i of the matrix is the alphabet rotated left by i, so matrix[row][column] is the
        /// character at (row + column) modulo the alphabet length. Each code character is shifted
        /// by the alphabet index of the key character at the same position, and the key repeats.
        /// For example, '5' (index 5) with key character 'B' (index 11) gives index 16, which is
        /// 'G'. A code or key character outside the alphabet is copied unchanged, and the key
        /// position still advances.
        /// </summary>
        private static string CreateVigenereMatrixJS(string alphabet, string promoCode, string key)
        {
            string letters = alphabet.ToString();
            int size = alphabet.Length;
            char[][] matrix = new char[size][];
            for (int i = 0; i < size; i++)
            {
                int shift = i;
                matrix[i] = new char[size];
                for (int j = 0; j < size; j++)
                {
                    if (shift == size)
                    {
                        shift = 0;
                    }
                    matrix[i][j] = letters.ElementAt(shift);
                    shift++;
                }
            }

            string result = "";
            int keyIndex = 0;
            for (int k = 0; k < promoCode.Length; k++)
            {
                if (keyIndex == key.Length)
                {
                    keyIndex = 0;
                }
                int row = letters.IndexOf(promoCode[k]);
                int column = letters.IndexOf(key.ElementAt(keyIndex));
                keyIndex++;
                if ((row >= 0) && (column >= 0))
                {
                    result = result + matrix[row][column];
                }
                else
                {
                    result = result + promoCode[k];
                }
            }
            return result;
        }
    }

    /// <summary>
    /// No letter is prefixed to promoCode here, so the stored plain code is the digits followed by
    /// '-' and the item count.
    /// </summary>
    internal class ItemPromo : LotteryPromotionBase
    {
        public ItemPromo(PromoFileReader pfr, List<RALMETEC> listRALMETEC, LorrevexAdapter adapter) : base(pfr, listRALMETEC, adapter) { }

        public override void doPromo()
        {
            calculatePromoCode();
            writeEncryptedPromoCodeToReceipt();
            writePromoCodeToRALMETEC();
            writeEncryptedPromoCodeToRALMETEC();
        }

        protected override int calculatePromotionCount()
        {
            return calculateItemPromoCount(promoFileReader, ralmetecList);
        }

        /// <summary>
        /// Each listed code is handled once, at the first record whose trimmed ItemCode matches it.
        /// All records whose code equals it after removing '$' and trimming are netted, and units
        /// with Sign '-' count as negative. Only a positive net is added: 3 sold and 1 returned
        /// adds 2, while 1 sold and 1 returned adds nothing. Promo values are compared untrimmed,
        /// so spaces after the 'P:' prefix prevent a match.
        /// </summary>
        public static int calculateItemPromoCount(PromoFileReader promoFileReader, List<RALMETEC> ralmetecList)
        {
            List<String> appliedPromos = new List<string>();
            List<String> promos = promoFileReader['P'];
            int total = 0;

            foreach (RALMETEC item in ralmetecList)
            {
                if (!appliedPromos.Contains(item.ItemCode.Trim()) && promos.Contains(item.ItemCode.Trim()))
                {
                    appliedPromos.Add(item.ItemCode.Trim());

                    int totalQuantity = 0;
                    ralmetecList.FindAll(p => p.ItemCode.Replace("$", "").Trim().Equals(item.ItemCode.Trim())).ForEach(_item =>
                    {
                        totalQuantity += _item.NumberOfUnits * ('-'.Equals(_item.Sign) ? -1 : 1);
                    });

                    if (totalQuantity > 0)
                    {
                        total += totalQuantity;
                    }
                }
            }
            return total;
        }
    }

    /// <summary>
    /// Holds the code pair shared by the promotions: promoCode is the decimal code, and
    /// encryptedPromoCode is its encoded form that gets printed.
    /// </summary>
    internal abstract class LotteryPromotionBase : PromoBase
    {
        protected string promoCode;
        protected string encryptedPromoCode;

        protected abstract int calculatePromotionCount();

        public LotteryPromotionBase(PromoFileReader pfr, List<RALMETEC> ralmetecList, LorrevexAdapter adapter) : base(pfr, ralmetecList, adapter) { }

        /// <summary>
        /// Uses the first 'B' record. It joins RegNo mod 10 and minute mod 10 as single digits,
        /// then seconds, adapter.ECFGetInfo(11), StoreNo and NumberOfUnits through EditAndGet with
        /// widths 2, 4, 3 and 4. For example, RegNo 12 and minute 37 start the code with 27. The
        /// code is encoded in radix 34. With no 'B' record, both codes keep their previous values
        /// and only the log lines are written.
        /// </summary>
        public void calculatePromoCode()
        {
            adapter.AddToLog("[+getPromoCode]");
            int seconds = 0;
            int minutes = 0;
            int receiptMin = 0;
            int storeNo = 0;
            int regNo = 0;
            int receiptNo = 0;
            int zno = 0;
            foreach (RALMETEC ralmetec in ralmetecList)
            {
                if (ralmetec.RecordType == 'B')
                {
                    seconds = ralmetec.Time.Second;
                    minutes = ralmetec.Time.Minute % 10;
                    storeNo = ralmetec.StoreNo;
                    regNo = ralmetec.RegNo % 10;
                    receiptNo = ralmetec.NumberOfUnits;
                    zno = (int)(adapter.ECFGetInfo(11));
                    adapter.AddToLog(" regno % 10:" + regNo + " minutes % 10:" + minutes +
                                           "seconds 2 chars:" + seconds + " zno 4 chars:" + zno +
                                           " storeno 3 chars:" + storeNo + " receiptno 4 chars:" + receiptNo);

                    promoCode = regNo + "" +
                                minutes + "" +
                                RALMETEC.EditAndGet(seconds, 2) +
                                RALMETEC.EditAndGet(zno, 4) +
                                RALMETEC.EditAndGet(storeNo, 3) +
                                RALMETEC.EditAndGet(receiptNo, 4);

                    int radix = 34;
                    calculateEncryptedPromoCode(Convert.ToInt64(promoCode), radix);


                    break;
                }
            }
            adapter.AddToLog("[-getPromoCode] return parameters -> Promo Code:" + promoCode + " Seconds:" + seconds + " Minutes:" + minutes
                                 + " Storeno:" + storeNo + " Regno:" + regNo + " Receipt no:" + receiptNo + " Zno:" + zno);
        }

        /// <summary>
        /// Prints each 'T' line in file order with [PROMOCODE] replaced. A line starting with
        /// '&gt;' prints bold with every '&gt;' removed; other lines print normally. A null
        /// encryptedPromoCode makes Replace remove the placeholder. If there is no 'T' key, the
        /// indexer throws before anything prints.
        /// </summary>
        protected void writeEncryptedPromoCodeToReceipt()
        {
            promoFileReader['T'].ForEach(delegate(string line)
            {
                if (line.Contains("[PROMOCODE]"))
                {
                    line = line.Replace("[PROMOCODE]", encryptedPromoCode);
                }
                
                if (line.StartsWith(">"))
                {
                    adapter.freeText(Definitions.BoldPrintLine + line.Replace(">", ""));
                } else
                {
                    adapter.freeText(Definitions.NormalPrintLine + line);
                }
            });
        }

        /// <summary>
        /// The encoded code is stored with LineType 2 and the plain one with LineType 1. Both copy
        /// SzDOB from the adapter's current record and pass the value through EditAndGet with width
        /// 20, right to left.
        /// </summary>
        protected void writeEncryptedPromoCodeToRALMETEC()
        {
            RALMETEC ralmetecPromo = new RALMETEC();
            ralmetecPromo.LineType = 2; 
            ralmetecPromo.SzDOB = adapter.ralmetec.SzDOB;
            ralmetecPromo.ItemCode = RALMETEC.EditAndGet(encryptedPromoCode, 20, RALMETEC.StartDirection.FromRightToLeft);
            ralmetecPromo.WriteTempDC(ralmetecPromo, RALMETEC.RALMETECRecordType.PromoCode);
        }

        /// <summary>
        /// Appends '-' and the promotion count to the plain code. A repeatable TotalPromo met twice
        /// therefore stores X followed by the digits and -2.
        /// </summary>
        protected void writePromoCodeToRALMETEC()
        {
            RALMETEC ralmetecPromo = new RALMETEC();
            ralmetecPromo.LineType = 1;
            ralmetecPromo.SzDOB = adapter.ralmetec.SzDOB;
            int promoCount = calculatePromotionCount();
            ralmetecPromo.ItemCode = RALMETEC.EditAndGet(promoCode + "-" + promoCount, 20, RALMETEC.StartDirection.FromRightToLeft);
            ralmetecPromo.WriteTempDC(ralmetecPromo, RALMETEC.RALMETECRecordType.PromoCode);
        }

        /// <summary>
        /// Converts the number over a 34-symbol alphabet that has no '0' or 'O', so digit value 0
        /// is written as '1': 35 in radix 34 gives remainders 1 and 1, which yields 22. The buffer
        /// is pre-filled with '0', and because no symbol is '0', removing every '0' strips exactly
        /// the padding. A radix outside 2 to 34, or an input of 0, returns early and leaves
        /// encryptedPromoCode unchanged.
        /// </summary>
        public void calculateEncryptedPromoCode(long n64decimalNumber, Int32 radix)
        {
            adapter.AddToLog("[+generatePromoCode]");
            const Int32 n64size = 64;
            char[] charArray = "123456789ABCDEFGHIJKLMNPQRSTUVWXYZ".ToCharArray();

            if (radix < 2 || radix > 34)
            {
                return;
            }

            if (n64decimalNumber == 0)
            {
                return;
            }

            Int32 charpos = n64size - 1;
            long temporaryValue = n64decimalNumber;
            char[] resultaschars = new char[64];

            for (int i = 0; i < resultaschars.Length; i++)
            {
                resultaschars[i] = '0';
            }

            for (; temporaryValue != 0; temporaryValue /= radix)
            {
                int digit = (int)(temporaryValue % radix);
                resultaschars[charpos--] = charArray[digit];
            }

            encryptedPromoCode = new string(resultaschars).Replace("0", "");
            adapter.AddToLog("[-generatePromoCode] return parameters -> Generated Promo Code:" + encryptedPromoCode);
        }

        /// <summary>
        /// Both dates must be exact yyyyMMdd strings. A malformed date throws FormatException, and
        /// fewer than two parts throw IndexOutOfRangeException.
        /// </summary>
        internal static bool isDateValid(string[] dates)
        {
            DateTime validDateStart = DateTime.ParseExact(dates[0], "yyyyMMdd", CultureInfo.InvariantCulture);
            DateTime validDateEnd = DateTime.ParseExact(dates[1], "yyyyMMdd", CultureInfo.InvariantCulture);
            // Only the calendar date is compared, so the whole of the last listed day is valid.
            return DateTime.Today.CompareTo(validDateStart) >= 0 && DateTime.Today.CompareTo(validDateEnd) <= 0;
        }
    }

    /// <summary>
    /// Shared inputs of each promotion: the promo file that has already been read, the receipt's
    /// RALMETEC records, and the adapter used for logging, printing and device info.
    /// </summary>
    internal abstract class PromoBase
    {
        protected PromoFileReader promoFileReader;
        protected List<RALMETEC> ralmetecList;
        protected LorrevexAdapter adapter;

        public abstract void doPromo();

        public PromoBase(PromoFileReader pfr, List<RALMETEC> ralmetecList, LorrevexAdapter adapter)
        {
            this.promoFileReader = pfr;
            this.ralmetecList = ralmetecList;
            this.adapter = adapter;
        }
    }

    class PromoFactory
    {
        PromoFileReader pfr;
        List<RALMETEC> listRALMETEC;
        /// <summary>
        /// Rejects null inputs, then reads the file, which does nothing if it was read before. A
        /// 'Y' key limits the choice to CodePromo: if isCodePromo fails, create throws without
        /// trying the 'X' or 'P' lines. Otherwise TotalPromo wins over ItemPromo when both qualify.
        /// </summary>
        internal PromoBase create(PromoFileReader pfr, List<RALMETEC> listRALMETEC, LorrevexAdapter adapter)
        {
            if (pfr == null || listRALMETEC == null || adapter == null)
            {
                throw new ConverterException("PromoFactory does not accept null param.");
            }

            this.pfr = pfr;
            this.listRALMETEC = listRALMETEC;
            pfr.read();

            if (pfr.hasKey(PromoFileReader.KEY_CODE_PROMO))
            {
                if (isCodePromo())
                {
                    return new CodePromo(pfr, listRALMETEC, adapter);
                }
            }
            else
            {
                if (isTotalPromo())
                {
                    return new TotalPromo(pfr, listRALMETEC, adapter);
                }
                else if (isItemPromo())
                {
                    return new ItemPromo(pfr, listRALMETEC, adapter);
                }
            }

            throw new ConverterException("No suitable promo found.");
        }

        /// <summary>
        /// Checks only the first 'X' line, and only its date range. Whether the payments reach the
        /// amount is checked later in TotalPromo.doPromo, which throws when they fall short.
        /// </summary>
        private bool isTotalPromo()
        {
            if (!pfr.hasKey('X'))
            {
                return false;
            }

            List<String> promos = pfr['X'];
            if (promos.Count == 0)
            {
                return false;
            }

            return TotalPromo.isDateValid(promos[0]);
        }

        /// <summary>
        /// Requires at least one unit of a listed item left after returns.
        /// </summary>
        private bool isItemPromo()
        {
            if (pfr.hasKey('P') && ItemPromo.calculateItemPromoCount(pfr, listRALMETEC) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requires a positive payment total and a current date range on the first 'Y' line.
        /// </summary>
        private bool isCodePromo()
        {
            List<string> promos = pfr[PromoFileReader.KEY_CODE_PROMO];

            if (CodePromo.getReceiptAmount(listRALMETEC) > 0 && CodePromo.isDateValid(promos[0]))
            {
                return true;
            }
            return false;
        }

        public PromoFactory() : base()
        {
        }
    }

    /// <summary>
    /// Valid lines look like K:value, where K is one word character (letter, digit or underscore)
    /// and the value is everything after the colon. Lines starting with ';' are skipped, and any
    /// other non-empty line makes read throw.
    /// </summary>
    class PromoFileReader
    {
        public const string VALID_LINE_EXPRESSION = "^\\w:.*";
        public const string VALID_COMMEND_LINE_EXPRESSION = "^;.*";
        public const char KEY_TOTAL_PROMO = 'X';
        public const char KEY_ITEM_PROMO = 'P';
        public const char KEY_CODE_PROMO = 'Y';
        public const char DATE_SEPERATOR = '-';
        public const char SEPERATOR = ':';
        public const char KEY_FOOTERS = 'T';

        private String fileName;
        Dictionary<char, List<string>> lines = new Dictionary<char, List<String>>();
        bool isFileReadBefore = false;

        /// <summary>
        /// Throws ConverterException for a missing key instead of returning an empty list, so
        /// callers test hasKey first when a key is optional.
        /// </summary>
        public List<string> this[char key]
        {
            get
            {
                if (!lines.ContainsKey(key))
                {
                    throw new ConverterException("PromoFileReader does not contain key:" + key);
                }
                return lines[key];
            }
        }

        public PromoFileReader(String fullFileName)
        {
            this.fileName = fullFileName;
        }

        /// <summary>
        /// The flag makes later calls return without rereading, so PromoFactory can call read on a
        /// reader that was already used. Values for a repeated key are appended in file order, and
        /// callers take index 0 as the first.
        /// </summary>
        internal void read()
        {
            if (!isFileReadBefore)
            {
                String[] _lines = readAllLinesFromFile();
                foreach (String line in _lines)
                {
                    if (isValidPromoLine(line))
                    {
                        char key = line[0];
                        string val = line.Substring(2);
                        addLines(key, val);
                    }
                    else if (!isValidPromoCommendLine(line))
                    {
                        throw new ConverterException(String.Format("Promo file content is invalid:{0}", line));
                    }
                }
            }
            isFileReadBefore = true;
        }

        private static bool isValidPromoCommendLine(string item)
        {
            return Regex.IsMatch(item, VALID_COMMEND_LINE_EXPRESSION);
        }

        private void addLines(char key, string value)
        {
            if (!lines.ContainsKey(key))
            {
                lines[key] = new List<string>();
            }
            lines[key].Add(value);
        }

        private static bool isValidPromoLine(string item)
        {
            return Regex.IsMatch(item, VALID_LINE_EXPRESSION);
        }

        /// <summary>
        /// A missing file, or one with zero lines, throws. A file of only blank lines passes the
        /// check and yields no lines, because empty lines are filtered out afterwards.
        /// Encoding.Default is the platform's default encoding.
        /// </summary>
        private String[] readAllLinesFromFile()
        {
            if (!File.Exists(this.fileName))
            {
                throw new ConverterException(String.Format("'{0}' not exists", this.fileName));
            }

            String[] lines = File.ReadAllLines(this.fileName, Encoding.Default);

            if (lines.Length == 0)
            {
                throw new ConverterException(String.Format("'{0}' is empty.", this.fileName));
            }

            return lines.Where(o => !String.IsNullOrEmpty(o)).ToList().ToArray();
        }

        internal bool hasKey(char key)
        {
            return lines.ContainsKey(key);
        }
    }

    /// <summary>
    /// The first 'X' line reads amount:repeat:paymentType:start-end. A repeat field starting with
    /// 'k' makes the promotion repeatable, and payment type 9 means all payments.
    /// </summary>
    class TotalPromo : LotteryPromotionBase
    {
        public const int INDEX_AMOUNT = 0;
        public const int INDEX_REPEAT_CHAR = 1;
        public const int INDEX_PAYMENT_TYPE = 2;
        private const int INDEX_DATES = 3;
        private const int PAYMENT_TYPE_ALL = 9;

        public int Amount
        {
            get { return amount; }
        }

        public bool IsRepeatable
        {
            get { return isRepeatable; }
        }

        public int PaymentType
        {
            get { return paymentType; }
        }

        private int amount = int.MaxValue;
        private bool isRepeatable;
        private int paymentType;

        /// <summary>
        /// Parses the first 'X' line during construction, so a non-numeric amount or payment type
        /// throws FormatException here.
        /// </summary>
        public TotalPromo(PromoFileReader pfr, List<RALMETEC> listRALMETEC, LorrevexAdapter adapter) : base(pfr, listRALMETEC, adapter)
        {
            parseFromTotalPromotionLine(pfr['X'][0]);
        }

        private void parseFromTotalPromotionLine(string line)
        {
            String[] values = line.Split(PromoFileReader.SEPERATOR);
            this.amount = Int32.Parse(values[INDEX_AMOUNT]);
            this.isRepeatable = values[INDEX_REPEAT_CHAR][0] == 'k';
            this.paymentType = Int32.Parse(values[INDEX_PAYMENT_TYPE]);
        }

        /// <summary>
        /// The count check runs first, so nothing is printed or stored when payments fall short.
        /// The 'X' prefix is added after printing, so only the stored plain code carries it.
        /// </summary>
        public override void doPromo()
        {
            int paymentForPromo = calculatePromotionCount();

            if (paymentForPromo <= 0)
            {
                throw new ConverterException("Tender amount is not valid for total promotion.");
            }

            calculatePromoCode();
            writeEncryptedPromoCodeToReceipt();
            promoCode = "X" + promoCode;
            writePromoCodeToRALMETEC();
            writeEncryptedPromoCodeToRALMETEC();

        }

        /// <summary>
        /// Reads the fourth ':' field and splits it on '-'. A line with fewer fields throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static bool isDateValid(string line)
        {
            String dateString = line.Split(PromoFileReader.SEPERATOR)[INDEX_DATES];
            return LotteryPromotionBase.isDateValid(dateString.Split(PromoFileReader.DATE_SEPERATOR));
        }

        /// <summary>
        /// Integer division counts whole multiples of amount. With amount 100, a payment of 250
        /// gives 2 when repeatable and 1 otherwise, and 90 gives 0. An amount of 0 makes the
        /// division throw DivideByZeroException.
        /// </summary>
        protected override int calculatePromotionCount()
        {
            int paymentForPromo = getPaymentForPromo();
            int amountCount = paymentForPromo / amount;

            if (amountCount <= 0)
            {
                return 0;
            }
            else
            {
                if (!isRepeatable)
                {
                    return 1;
                }
            }
            return amountCount;
        }

        /// <summary>
        /// Type 9 takes all payments; any other type keeps only payment records whose VatIndex
        /// equals it.
        /// </summary>
        private int getPaymentForPromo()
        {
            if (paymentType == PAYMENT_TYPE_ALL)
            {
                return getTotalPayment();
            }
            else
            {
                return getTotalPaymentForType(paymentType);
            }
        }

        private int getTotalPayment()
        {
            List<RALMETEC> payments = getPaymentsFromRALMETEC();
            return getPaymentTotalFromPaymentLines(payments);
        }

        /// <summary>
        /// LineType 1 lines count as negative, so a payment of 300 with a 50 return line gives 250.
        /// </summary>
        private int getPaymentTotalFromPaymentLines(List<RALMETEC> payments)
        {
            return (int) payments.Select(o => o.LineType == 1 ? -o.TotalPrice : o.TotalPrice).Sum();
        }

        /// <summary>
        /// Collects 'P' records of LineType 0 followed by those of LineType 1; all other line types
        /// are ignored.
        /// </summary>
        private List<RALMETEC> getPaymentsFromRALMETEC()
        {
            List<RALMETEC> payments = ralmetecList.Where(o => o.RecordType == 'P' && o.LineType == 0).ToList();
            List<RALMETEC> returnPayments = ralmetecList.Where(o => o.RecordType == 'P' && o.LineType == 1).ToList();
            if (returnPayments != null)
            {
                foreach (RALMETEC ralmetec in returnPayments)
                {
                    payments.Add(ralmetec);
                }
            }
            return payments;
        }


        private int getTotalPaymentForType(int paymentType)
        {
            List<RALMETEC> payments = getPaymentsFromRALMETEC();
            return getPaymentTotalFromPaymentLines(payments.Where(o => o.VatIndex == paymentType).ToList());
        }
    }
}
