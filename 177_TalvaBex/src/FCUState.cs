/*
 * Holds the state reported by a get-info response. parse reads the fields one after another, each
 * from a fixed-width text field pulled by GenericFunctions.getStrfromBr. Most numbers are parsed
 * as decimal text, TransactionType as hexadecimal and Flag as a single raw byte. The required
 * fields take 130 bytes; the two trailing one-character fields are read only when the data is
 * longer. ToString lists every field for logging.
 */
using System;
using System.IO;
using TalvaBex.Log;
using TalvaBex.Util;

namespace TalvaBex
{

    /// <summary>
    /// Represents FCU state which will be parsed from response.
    /// </summary>
    public struct FCUState
    {
        /// <summary>
        /// You should decode this field according to older version of java and c# drivers.
        /// </summary>
        public int TransactionState;

        /// <summary>
        /// It represents the most recently transaction type in hexadecimal format. Look at TransactionTypes for possible values
        /// </summary>
        public int TransactionType;
        /// <summary>
        /// Response type -> É0: No response
        /// É1: Sales Receipt
        /// É2: Return Receipt
        /// É3: Delivery Note Sales
        /// É4: Copy Of Z Report
        /// É5: Mf And Journal Content Receipt Copy
        /// </summary>
        public int TransactionAttribute;
        /// <summary>
        /// FCU flag parameter can have the following values;
        /// Bffff idle transaction is executable with the parameters sent
        /// Bfffd transaction is currently being executed
        /// Bffdf sudden power outage during transaction
        /// Bf111 opened receipt canceled
        /// B1fff general error occurred during transaction
        /// Bf11f mf communication error occurred during transaction
        /// </summary>
        public int Flag;
        /// <summary>
        /// Last printed document number
        /// </summary>
        public int DocumentNumber;
        /// <summary>
        /// Last printed document’s total
        /// </summary>
        public int TransactionTotal;
        /// <summary>
        /// Last printed document’s vat total
        /// </summary>
        public int VatTotal;
        /// <summary>
        /// Last printed document’s balance due
        /// </summary>
        public int BalanceDue;
        /// <summary>
        /// Last printed Z number
        /// </summary>
        public int ZNumber;
        /// <summary>
        /// Last created EJ file number
        /// </summary>
        public int EJNumber;
        /// <summary>
        /// Fisal Module's serial number in ANSI format
        /// </summary>
        public String SerialNumber;
        /// <summary>
        /// Read from a 15-character field.
        /// </summary>
        public String IPV4;
        /// <summary>
        /// Read from a 39-character field.
        /// </summary>
        public String IPV6;
        /// <summary>
        /// This and the next count are read from 10-digit fields. A value above 2147483647 makes
        /// int.Parse throw, which parse reports as a parse error.
        /// </summary>
        public int FirstSectionRecordCount;
        public int SecondSectionRecordCount;
        /// <summary>
        /// <para>00 Initialization mf mode, as fiscal</para>
        /// <para>   mode cannot be entered, mf card does not</para>
        /// <para>   contain user authorization information</para>
        /// <para>01 Non fiscal mode, mf card is not valid, mf</para>
        /// <para>   module is ready to read a valid mf card</para>
        /// <para>   maximum within 10 seconds.</para>
        /// <para>10 Fiscal mode, mf is defined on fp,</para>
        /// <para>   mismatch with mf card in pos.</para>
        /// <para>11 Fiscal mode, mf is defined on fp, mf card</para>
        /// <para>   inserted in pos and there is a match</para>
        /// <para>   between pos and fiscal unit.</para>
        /// </summary>
        public int FiscalMode;

        /// <summary>
        /// <para>0 Same who : the same as who card.</para>
        /// <para>1 Other : user card different from who card.
        /// </para>
        /// </summary>
        public int FPInitType;

        /// <summary>
        /// <para>0 Not entered : user did not enter the sales</para>
        /// <para> amount. 1 Entered : user entered the sales</para>
        /// <para> amount, this flag remains on until next</para>
        /// <para> cancel. 2 Entered till subtotal (F3) : user</para>
        /// <para> pressed the F3 key. This flag remains on until</para>
        /// <para> cancel then it turns to 0.</para>
        /// </summary>
        public int CustDispFlag;


        /// <summary>
        /// <para>01 Fiscal mode, mf is defined on fp, mf card</para>
        /// <para>   inserted in pos and there is a match</para>
        /// <para>   between pos and fiscal unit.</para>
        /// <para>10 Fiscal mode, mf is defined on fp,</para>
        /// <para>   mismatch with mf card in pos.</para>
        /// </summary>
        public int CurrentUser;


        /// <summary>
        /// Programmer defired reboot flag value represents the FPBOOT costant
        /// </summary>
        public int RebootFlag;

        /// <summary>
        /// Returns 0 on success. Any failure, such as null or too-short data, non-numeric text or
        /// overflow, is logged and returns EC_ERR_DATA_PARSE. Fields parsed before the failure keep
        /// their new values.
        /// </summary>
        internal int parse(byte[] rawData)
        {
            try
            {
                const int expectedLen = 131;
                BinaryReader br = new BinaryReader(new MemoryStream(rawData));

                int dataLen = Convert.ToInt32(br.BaseStream.Length);
                TransactionState = int.Parse(GenericFunctions.getStrfromBr(br, 2));
                // Parsed with base 16, so the text "1A" gives 26. The neighbouring fields are
                // parsed as decimal.
                TransactionType = Convert.ToInt32(GenericFunctions.getStrfromBr(br, 2), 16);
                TransactionAttribute = int.Parse(GenericFunctions.getStrfromBr(br, 2));

                // A raw byte rather than digit text, so the character '0' is stored as 48.
                Flag = br.ReadByte();//char

                DocumentNumber = int.Parse(GenericFunctions.getStrfromBr(br, 4)); //En son fiscal dokuman makbuz + tahsilat + satish değeri 4 byte
                TransactionTotal = int.Parse(GenericFunctions.getStrfromBr(br, 8));
                VatTotal = int.Parse(GenericFunctions.getStrfromBr(br, 8));
                BalanceDue = int.Parse(GenericFunctions.getStrfromBr(br, 8));

                ZNumber = int.Parse(GenericFunctions.getStrfromBr(br, 4));
                EJNumber = int.Parse(GenericFunctions.getStrfromBr(br, 2));

                SerialNumber = GenericFunctions.getStrfromBr(br, 12);
                IPV4 = GenericFunctions.getStrfromBr(br, 15);
                IPV6 = GenericFunctions.getStrfromBr(br, 39);
                FirstSectionRecordCount = int.Parse(GenericFunctions.getStrfromBr(br, 10));
                SecondSectionRecordCount = int.Parse(GenericFunctions.getStrfromBr(br, 10));
                FiscalMode = int.Parse(GenericFunctions.getStrfromBr(br, 1));
                FPInitType = int.Parse(GenericFunctions.getStrfromBr(br, 1));
                CustDispFlag = int.Parse(GenericFunctions.getStrfromBr(br, 1));

                // The required fields add up to 130 bytes. With 131 bytes only CurrentUser is
                // read, with 132 or more RebootFlag is read as well, and with exactly 130 both
                // keep their previous values.
                if (dataLen > (expectedLen - 1))
                    CurrentUser = int.Parse(GenericFunctions.getStrfromBr(br, 1));
                if (dataLen > expectedLen)
                    RebootFlag = int.Parse(GenericFunctions.getStrfromBr(br, 1));

                return 0;

            }
            catch (Exception e)
            {
                LogWrapper.logExeption("Error while trying to parse getinfo response", e);
                return ERROR_CODE.EC_ERR_DATA_PARSE.toInt();
            }
        }

        /// <summary>
        /// Produces one "Name: value" line per field, each ending in \n.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            str += String.Format("TransactionState: {0}\n", TransactionState);
            str += String.Format("TransactionType: {0}\n", TransactionType);
            str += String.Format("TransactionAttribute: {0}\n", TransactionAttribute);
            str += String.Format("Flag: {0}\n", Flag);
            str += String.Format("DocumentNumber: {0}\n", DocumentNumber);
            str += String.Format("TransactionTotal: {0}\n", TransactionTotal);
            str += String.Format("VatTotal: {0}\n", VatTotal);
            str += String.Format("BalanceDue: {0}\n", BalanceDue);
            str += String.Format("ZNumber: {0}\n", ZNumber);
            str += String.Format("EJNumber: {0}\n", EJNumber);
            str += String.Format("SerialNumber: {0}\n", SerialNumber);
            str += String.Format("IPV4: {0}\n", IPV4);
            str += String.Format("IPV6: {0}\n", IPV6);
            str += String.Format("FirstSectionRecordCount: {0}\n", FirstSectionRecordCount);
            str += String.Format("SecondSectionRecordCount: {0}\n", SecondSectionRecordCount);
            str += String.Format("FiscalMode: {0}\n", FiscalMode);
            str += String.Format("FPInitType: {0}\n", FPInitType);
            str += String.Format("CustDispFlag: {0}\n", CustDispFlag);
            str += String.Format("CurrentUser: {0}\n", CurrentUser);
            str += String.Format("RebootFlag: {0}\n", RebootFlag);
            return str;

        }


    }
}
