/*
 * Drives a fiscal printer unit through a pluggable communicator. Each device operation is a method
 * that validates its arguments, packs them into fixed-width text or a ParamList, sends an
 * FPCommand, and decodes the reply into out parameters and an integer result code. Most commands
 * go through the private sendFPCommand overloads. These pick service-mode or secure-mode transport
 * from FCUConfiguration, retry once in the other mode on a parameter-integrity error, and flip the
 * stored mode when that retry gets past it. Timeout variants swap the communicator's port timeout
 * around one send and restore it afterwards. fcuOpen opens the port and must come before other
 * commands; fcuClose closes it. EFT payments are multi-step, and a few calls go straight to the
 * communicator or to three native functions in eftpos.dll.
 */
using System;
using System.Linq;
using System.Text;
using TalvaBex.LANNELIXException;
using TalvaBex.Communication;
using TalvaBex.Param;
using TalvaBex.FCUConfig;
using TalvaBex.Command;
using TalvaBex.Log;
using System.IO;
using TalvaBex.Error;
using TalvaBex.Util;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using TalvaBex.SmartSoftware;
using Encore.Log;


namespace TalvaBex
{
    /// <summary>
    /// Contains IFiscalPrinter methods implemented , also contains
    /// methods which are not defined in IFiscalPrinter but used whitin 
    /// class scope
    /// </summary>
    /// <remarks>
    /// Implements IFiscalPrinter ( and ARGE standard command implementations ) and
    /// call communication methods whcıh are defined in TalvaBex.Communication methods
    /// to realise calls to fiscal printer
    /// </remarks>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("61BD3F94-B1AC-4016-964E-258C87FC61D4")]
    public class FiscalPrinter : IFiscalPrinter
    {
        /// <summary>
        /// Upper length that fcuFreeText accepts for its text. ParamValidator.checkStr checks it
        /// before any command is built.
        /// </summary>
        public const int MAX_FREE_TEXT_SIZE = 500;
        /// <summary>
        /// Length limit that fcuFreeTextBlock hands to ParamList.addStringNoPadded for the block
        /// text.
        /// </summary>
        public const int MAX_FREE_TEXT_BLOCK_SIZE = 840;
    

        /// <summary>
        /// Public count of VAT slots. fcuGetVATTable passes the same number as a literal when it
        /// parses each day's table.
        /// </summary>
        public const int MAX_VAT_COUNT = 8;

        /// <summary>
        /// Transport shared by every method here: an EmulationProxy or the SeriportWorker
        /// singleton, chosen in the constructor. It also holds the port timeout that the timeout
        /// overloads change and then restore around a single send.
        /// </summary>
        internal TalvaBex.Communication.IOKCCommunucator communucator;

        /// <summary>
        /// Backing field for Instance. It is set on first access and never reset.
        /// </summary>
        private static FiscalPrinter _instance = null;
        /// <summary>
        /// Width of 20 used for item codes, customer display lines and several invoice and merchant
        /// fields. _fcuItem rejects longer item codes, and the order methods pad codes to this
        /// width.
        /// </summary>
        private const int MAX_CUS_DISP_TEXT_SIZE = 20;

        /// <summary>
        /// Tender from the most recent first-step eftPayment call; only that overload assigns it.
        /// The continuation eftPayment overload reads its amount, type and cash-back to rebuild the
        /// request header, so it needs the first overload to have run before it.
        /// </summary>
        private Tender _eftFirstTender = null;

        /// <summary>
        /// Holds the EftPosStatus singleton, taken when the printer object is built.
        /// </summary>
        public EftPosStatus eftposStatus = EftPosStatus.Instance;

        /// <summary>
        /// Field widths for user names and passwords. They serve both as validation maxima in the
        /// user commands and as the space-padding widths of the packed data.
        /// </summary>
        private int MAX_USER_NAME_SIZE = 11;
        private int MAX_PASS_WORD_SIZE = 6;


        /// <summary>
        /// Gets the unique instance of FiscalPrinter. FiscalPrinter is 
        /// singleton so there is only one instance of Printer
        /// </summary>
        public static FiscalPrinter Instance
        {
            get
            {
                // Lazy creation on first access. getErrorCode and the LANNELIXException handler
                // also go through Instance, so either can be what first builds the printer. That
                // runs the constructor's logging, communicator choice and native EFT path call.
                if (_instance == null)
                    _instance = new FiscalPrinter();
                return _instance;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FiscalPrinter"/> class.
        /// </summary>
        public FiscalPrinter()
        {
            LogWrapper.logMessage("Starting Fiscal Printer[UseEmulation:"+FCUConfiguration.Instance.Emulation.UseEmulation+"]", LOG_LEVEL.INFO);
            // The build date logged here is the executing assembly file's last write time on disk.
            // Whatever last touched the file sets that value.
            Assembly assembly =
System.Reflection.Assembly.GetExecutingAssembly();
            LogWrapper.logMessage(string.Format(
          "Build Date of {0}: {1}",
          assembly.GetName().Name,
          System.IO.File.GetLastWriteTime(assembly.Location)),LOG_LEVEL.INFO);
            // Orjinal communucator
            if (FCUConfiguration.Instance.Emulation.UseEmulation)
            {
                var tmpEmulConfig = FCUConfiguration.Instance.Emulation;
                
                 communucator = new EmulationProxy(tmpEmulConfig.Assembly,tmpEmulConfig.TypeName);
            }
            else
                communucator = SeriportWorker.Instance;

            // SetEftPath is a native eftpos.dll call. A missing DLL or entry point throws here,
            // and the catch only logs it, so construction still finishes with a usable
            // communicator. The native return value is only logged.
            try
            {
                int eftPathResult = SetEftPath(EftPosConfiguration.Instance._dllPath);
                LogWrapper.logMessage("FiscalPrinter: SetEftPath result = " + eftPathResult, LOG_LEVEL.INFO);
            }
            catch (Exception e)
            {
                LogWrapper.logMessage("FiscalPrinter: " + e.ToString(), LOG_LEVEL.ERROR);
            }
        }
    

        #region fcu command implementations

        #region COMMAND INTERFACE

        /// <summary>
        /// Opens communication port and initializes driver for operating.(MUST BE CALLED BEFORE ANY COMMAND CALL)
        /// </summary>
        /// <returns>
        /// result
        /// </returns>
        public int fcuOpen()
        {
            LogWrapper.logMethodStart("fcuOpen");
            int result = 0;
            // All port settings come from FCUConfiguration's static values. On success the
            // configuration backup is saved right after the port opens, before anything else is
            // sent.
            if (communucator.open(FCUConfiguration.BaudRate, FCUConfiguration.DataBits, FCUConfiguration.PortName, FCUConfiguration.StopBits, FCUConfiguration.Parity))
            {
                result = (int)ERROR_CODE.EC_ERR_NO_ERROR;
                LogWrapper.logMessage("Commport opened", LOG_LEVEL.INFO);
                FCUConfiguration.saveBackup();
            }
            else
                result = (int)ERROR_CODE.ERR_OPEN_COMM;
            // The method-end entry is logged before the native initialisation below. It therefore
            // reports only the port result.
            LogWrapper.logMethodEnd("fcuOpen", getErrorCode(result));
            try
            {
                // InitFiscalPrinter runs whatever the port result was. Its return value is only
                // logged and never changes the returned code, and exceptions from the native call
                // are caught and logged.
                int initResult = InitFiscalPrinter();
                LogWrapper.logMessage("FiscalPrinter: InitFiscalPrinter result = " + initResult, LOG_LEVEL.INFO);
            }
            catch (Exception e)
            {
                LogWrapper.logMessage("FiscalPrinter: " + e.ToString(), LOG_LEVEL.ERROR);
            }
            // MAC address logging in GenericFunctions is turned off only after a successful open;
            // a failed open leaves the flag as it was.
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
                GenericFunctions.logMacAdress = false;
            return result;
        }


        /// <summary>
        /// Try to read current state of FCU
        /// <see cref="getState"/>
        /// It is a safer version of :getState
        /// Any exception is caught and logged
        /// </summary>
        private void readStateSafe()
        {
            try
            {
                FCUState state;
                int result;
                // The result code from getState is only logged and the state object is dropped.
                // What remains visible is getState's side effect of settling IsServiceMode when
                // the read succeeds.
                if ((result = getState(out state)) == (int)ERROR_CODE.EC_ERR_NO_ERROR)
                {
                    LogWrapper.logMessage("State read from  FCU", LOG_LEVEL.INFO);
                }
                else
                    LogWrapper.logError("Error on reading state from FCU=" + getErrorCode(result));
            }
            catch (Exception exc)
            {
                LogWrapper.logExeption("Error on reading state from FCU", exc);
            }
        }
        /// <summary>
        /// Closes communication port.(MUST BE CALLED AFTER COMMANDS)
        /// </summary>
        /// <returns></returns>
        public int fcuClose()
        {
            // The close result is the only input to the returned code; there is no retry.
            int result = (int)ERROR_CODE.ERR_COMMUCATION;
            LogWrapper.logMethodStart("fcuClose");
            if (communucator.close())
                result = (int)ERROR_CODE.EC_ERR_NO_ERROR;
            else
                result = (int)ERROR_CODE.ERR_COMMUCATION;
            LogWrapper.logMethodEnd("fcuClose",getErrorCode(result));
            // The log file is released whether or not the close succeeded, after the method-end
            // entry is written.
            LogWrapper.releaseLogFile();
            return result;
        }

       /// <summary>
       /// Prints the Barcode
       /// </summary>
       /// <param name="strData"></param>
       /// <returns></returns>
        public int fcuBarcode(string strData)
        {
            LogWrapper.logMethodStart("fcuBarcode");
            // A null payload is refused before any command is built. An empty string is still sent
            // and prints only the prefix.
            if (strData == null)
            {
                int result = (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
                LogWrapper.logMethodEnd("fcuBarcode", getErrorCode(result));
                return result;
            }
            // Barcodes ride on the plain TEXT command: the payload is the prefix followed by the
            // data. For example, data 12345 is sent as 00[BARCODE]12345, encoded with the
            // configured encoding.
            string cmdData = "00[BARCODE]" + strData;
            FPCommand cmd = new FPCommand();
            cmd.CmdId = (byte)FPCOMMAND_ID.TEXT;
            cmd.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(cmdData);
            int res = sendFPCommand(cmd);
            LogWrapper.logMethodEnd("fcuBarcode", getErrorCode(res));
            return res;
        }

       /// <summary>
       /// Opens a document whit standart document HEADER
       /// </summary>
       /// <param name="doc"></param>
       /// <param name="docNo"></param>
       /// <returns></returns>
        public int fcuOpenDocument(Document doc, out int docNo)
        {
            LogWrapper.logMethodStart("fcuOpenDocument");
            // Fixed layout, in order: the document type as one raw char, where the cast uses its
            // numeric value as the character code. Then mode, total line count, feed line count
            // and options as two-digit fields. Then serial number padded to 9 and tax number
            // padded to 11. The slip header goes last, unpadded, up to 400 characters.
            ParamList pl = new ParamList();
            pl.addChar((char)doc.type);
            pl.addInt(doc.mode, 2);
            pl.addInt(doc.totalLineCount, 2);
            pl.addInt(doc.feedLineCount, 2);
            pl.addInt(doc.options, 2);
            pl.addStringRigthPadded(doc.serialNumber, 9, true);
            pl.addStringRigthPadded(doc.taxNumber, 11, true);
            pl.addStringNoPadded(doc.slipHeader, 400, true);

            FPCommand cmdOut;
            // The document number is the reply's first six characters. A non-numeric reply becomes
            // EC_ERR_DATA_PARSE, and a failed send returns its own code with docNo 0.
            int res = sendFPCommand(FPCOMMAND_ID.OPEN_DOCUMENT, pl, out cmdOut);
            return getFirstIntFromFPCommand(res, cmdOut, 6, out docNo);
        }


       /// <summary>
       /// Wraps the native PrintCopy so a failure in eftpos.dll is logged instead of thrown. Its
       /// return value only reaches the log, never the callers.
       /// </summary>
       private void _PrintCopy(int type) {
             try
                {
                    int result = PrintCopy(type);
                    LogWrapper.logMessage("PrintCopy(" + type + ") = " + result, LOG_LEVEL.INFO);

                }
                catch (Exception e)
                {
                    LogWrapper.logMessage("PrintCopy(" + type + "): " + e.ToString(), LOG_LEVEL.ERROR);
                }
        }

        /// <summary>
        /// Closes the doucment
        /// </summary>
        /// <param name="nType"></param>
        /// <returns></returns>
        public int fcuCloseDoc(int nType)
        {
            LogWrapper.logMethodStart("fcuCloseDoc");

           // PrintCopy with type 2 runs before the close, even when nType later turns out to be
           // invalid.
           _PrintCopy(2);
            FPCommand cmdMsg = new FPCommand();
            // nType picks the close command. 0 and 2 select the two document-close commands and 1
            // selects the EFT transaction end. Any other value returns EC_ERR_INVALID_PARAMETER
            // without sending.
            switch (nType)
            {
                case 0:
                    cmdMsg.CmdId = (byte)FPCOMMAND_ID.CLOSE_DOCUMENT_1;
                    break;
                case 1:
                    cmdMsg.CmdId = (byte)FPCOMMAND_ID.EFT_TRX_END;
                    break;
                case 2:
                    cmdMsg.CmdId = (byte)FPCOMMAND_ID.CLOSE_DOCUMENT_2;
                    break;
                default:
                    int res = (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
                    LogWrapper.logMethodEnd("fcuCloseDocument", getErrorCode(res));
                    return res;
            }

            // Only a successful close triggers the second native PrintCopy, with type 1. A failed
            // close leaves just the first call done.
            int result = sendFPCommand(cmdMsg);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
                _PrintCopy(1);

            LogWrapper.logMethodEnd("fcuCloseDocument", getErrorCode(result));

            return result;
        }

        /// <summary>
        /// Cancels document
        /// </summary>
        /// <returns></returns>
        public int fcuCancelDoc()
        {
            LogWrapper.logMethodStart("fcuCancelDoc");
            // The cancel command carries no data; the device result is returned as it is.
            FPCommand cmdMsg = new FPCommand();

            cmdMsg.CmdId = (byte)FPCOMMAND_ID.CANCEL_DOCUMENT;

            int result = sendFPCommand(cmdMsg);
            LogWrapper.logMethodEnd("fcuCancelDoc", getErrorCode(result));
            return result;
        }

        /// <summary>
        /// Sell/refund BEGIN
        /// </summary>
        /// <param name="nOperation"></param>
        /// <param name="strItemCode"></param>
        /// <param name="strItemText"></param>
        /// <param name="nQuantity"></param>
        /// <param name="nUnitPrice"></param>
        /// <param name="nVATSectionIndex"></param>
        /// <param name="nIsWeight"></param>
        /// <param name="strUnitType"></param>
        /// <param name="nDiscount"></param>
        /// <param name="strDiscountText"></param>
        /// <param name="nDiscountType"></param>
        /// <param name="nDeptNO"></param>
        /// <param name="nTotal"></param>
        /// <returns></returns>
        public int fcuItem(int nOperation, string strItemCode, string strItemText, int nQuantity, int nUnitPrice, int nVATSectionIndex, int nIsWeight, string strUnitType, int nDiscount, string strDiscountText, int nDiscountType, int nDeptNO, out int nTotal)
        {
            LogWrapper.logMethodStart("fcuItem");
            // Routes to _fcuItem with entry id 0, which is packed as twelve zeros at the end of
            // the record.
            return _fcuItem(nOperation, strItemCode, strItemText, nQuantity, nUnitPrice, nVATSectionIndex, nIsWeight, strUnitType, nDiscount, strDiscountText, nDiscountType, nDeptNO, 0, out nTotal);
        }

        /// <summary>
        /// Shared by fcuItem and fcuRegisteredItem. It builds one fixed-width text record, sends it
        /// as ITEM or REG_ITEM, and returns the running total from the device's reply in nTotal.
        /// </summary>
        private int _fcuItem(int nOperation, string strItemCode, string strItemText, int lQuantity, int nUnitPrice, int nVATSectionIndex, int nIsWeight, string strUnitType, int nDiscount, string strDiscountText, int nDiscountType, int nDeptNO, int nEntryId, out int nTotal)
        {
            // nTotal stays 0 on invalid input, on a failed send, and when the reply text does not
            // parse.
            nTotal = 0;
            // Accepts an item code up to 20 characters, operation 0 to 2, department 0 to 9999,
            // discount type 0 to 2, and an entry id that fits 12 digits. Item text, quantity,
            // price and unit type are not checked here.
            if (!ParamValidator.checkStr(strItemCode, MAX_CUS_DISP_TEXT_SIZE, true, "strItemCode") 
                || !ParamValidator.checkIntRanged(nOperation, 0, 2)
                || !ParamValidator.checkIntRanged(nDeptNO,0,9999)
                || !ParamValidator.checkIntRanged(nDiscountType,0,2)
                || !ParamValidator.checkInt(nEntryId, 12, true))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            // Quantity, unit price and VAT id come from GenericFunctions helpers; the quantity
            // text depends on nIsWeight.
            string Quantity = GenericFunctions.getQuantityString(lQuantity, nIsWeight);

            string UnitPrice = GenericFunctions.getUnitPriceString(nUnitPrice);

            String cVatId = GenericFunctions.getVatStr(nVATSectionIndex);

            // First block: item code 20 and item text 42, left-aligned; quantity and unit price
            // right-aligned in 8 each; VAT id in 1; unit type left-aligned in 4. Alignment only
            // sets a minimum, so a longer value widens the record instead of being cut.
            String info = "{0,-20}{1,-42}{2,8}{3,8}{4,1}{5,-4}";

            // Code and text are padded with NUL characters, not spaces, before formatting. Their
            // format widths therefore never add space fill.
            info = String.Format(info, strItemCode.PadRight(MAX_CUS_DISP_TEXT_SIZE, '\0'), strItemText.PadRight(42, '\0'), Quantity, UnitPrice, cVatId, strUnitType);

            String cDiscType = " ";
            

            //Item discount type
            if (nDiscountType == 1)
                cDiscType = "$";
            else
                cDiscType = "%";

            //Item discount
           
            info = info + String.Format("{0,8}{1,-42}{2,1}{3,4}", GenericFunctions.getUnitPriceString(nDiscount), (strDiscountText == null ? "" : strDiscountText).PadRight(42, '\0'), cDiscType.Substring(0, 1), nDeptNO.ToString().PadLeft(4, '0'));

            // Entry id zero-padded to 12, so 42 becomes 000000000042. With values that fit, the
            // record is 20+42+8+8+1+4+8+42+1+4+12 = 150 characters.
            info += String.Format("{0,12}", nEntryId.ToString().PadLeft(12, '0'));

            FPCommand cmdMsg = new FPCommand();
            // Operation 0 sends ITEM. Operations 1 and 2 send REG_ITEM with one extra trailing
            // flag character, 0 for operation 1 and 1 for operation 2, giving 151 characters.
            if (nOperation == 0)
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.ITEM;
            else
            {
                cmdMsg.CmdId = FPCOMMAND_ID.REG_ITEM.toByte();
                info += (nOperation == 1 ? "0" : "1");
            }

            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(info);

            FPCommand cmdMsgRes;
            int result = sendFPCommand(cmdMsg, out cmdMsgRes);

            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                // A missing reply payload is read as an empty string, and TryParse then leaves
                // nTotal at 0 without failing the call. The default number style accepts leading
                // and trailing white space around the digits.
                string totalVal = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgRes.CmdData == null ? new byte[0] : cmdMsgRes.CmdData);

                Int32.TryParse(totalVal, out nTotal);
            }
            return result;
        }

        
        /// <summary>
        /// Item discount BEGIN
        /// </summary>
        /// <param name="nOperation"></param>
        /// <param name="nDiscount"></param>
        /// <param name="strDiscountText"></param>
        /// <param name="nDiscountType"></param>
        /// <param name="nVATIndex"></param>
        /// <param name="nTotal"></param>
        /// <returns></returns>
        public int fcuItemDiscount(int nOperation, int nDiscount, string strDiscountText, int nDiscountType, int nVATIndex, out int nTotal)
        {
            LogWrapper.logMethodStart("fcuItemDiscount");
            // Routes to _fcuItemDiscount with entry id 0.
            return _fcuItemDiscount(nOperation, nDiscount, strDiscountText, nDiscountType, nVATIndex, 0, out nTotal);
        }

        /// <summary>
        /// Shared by fcuItemDiscount and fcuRegisteredItemDiscount. It packs one discount record
        /// and reads the new total from the reply.
        /// </summary>
        private int _fcuItemDiscount(int nOperation, int nDiscount, string strDiscountText, int nDiscountType, int nVATIndex, int nEntryId, out int nTotal)
        {
            nTotal = 0;
            // Accepts operation 0 or 1, discount text up to 42, discount type 0 to 2, VAT index 0
            // to 9, and an entry id that fits 12 digits.
            if (!ParamValidator.checkIntRanged(nOperation, 0, 1) 
                || !ParamValidator.checkStr(strDiscountText, 42, true, "")
                || !ParamValidator.checkIntRanged(nDiscountType, 0, 2)
                || !ParamValidator.checkIntRanged(nVATIndex, 0, 9)
                || !ParamValidator.checkInt(nEntryId,12,true))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            // Type 0 leaves a space, 1 gives $ and 2 gives %.
            string strDiscType = " ";
            if (nDiscountType == 1)
                strDiscType = "$";
            else if (nDiscountType == 2)
                strDiscType = "%";

            // Layout: amount right-aligned in 8, text left-aligned in 42 (a null text formats as
            // empty), type in 1, VAT index in 1, and entry id zero-padded to 12. That is 64
            // characters when every value fits. For example, type 2, VAT index 3 and entry id 5
            // end the record with %3000000000005.
            string strData = String.Format("{0,8}{1,-42}{2,1}{3,1}{4,12}", GenericFunctions.getUnitPriceString(nDiscount), strDiscountText, strDiscType, nVATIndex, nEntryId.ToString().PadLeft(12, '0'));

            FPCommand cmdMsg = new FPCommand();
            // Operation 0 sends ITEM_DISC and operation 1 sends REG_ITEM_DISC.
            if (nOperation == 0)
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.ITEM_DISC;
            else if (nOperation == 1)
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.REG_ITEM_DISC;
            else
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strData);

            FPCommand cmdMsgRes;
            int result = sendFPCommand(cmdMsg, out cmdMsgRes);
            // The total is read only after a successful send. readIntSafe turns a missing or
            // non-numeric reply into 0 rather than an error.
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
                nTotal = readIntSafe(cmdMsgRes.CmdData);
            return result;
        }

        /// <summary>
        /// Decodes the bytes with the configured encoding and parses them as an int. Null bytes and
        /// unparsable text both yield 0, so callers cannot tell an absent total from a zero total.
        /// </summary>
        private int readIntSafe(byte[] strIntBytes)
        {
            int nTotal = 0;
            if (strIntBytes == null)
                return nTotal;
            string total = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(strIntBytes);
            Int32.TryParse(total, out nTotal);
            return nTotal;
        }

        /// <summary>
        /// Total Discount BEGIN
        /// </summary>
        /// <param name="nOperation"></param>
        /// <param name="nDiscount"></param>
        /// <param name="strDiscountText"></param>
        /// <param name="nDiscountType"></param>
        /// <param name="nTotal"></param>
        /// <returns></returns>
        public int fcuTotalDiscount(int nOperation, int nDiscount, string strDiscountText, int nDiscountType, out int nTotal)
        {
            LogWrapper.logMethodStart("fcuTotalDiscount");
            nTotal = 0;
            // Accepts operation 0 or 1, discount text up to 42, and discount type 0 to 2.
            // Rejection logs the method end with the error name before returning.
            if (!ParamValidator.checkIntRanged(nOperation, 0, 1) 
                || !ParamValidator.checkStr(strDiscountText, 42, false, "")
                || !ParamValidator.checkIntRanged(nDiscountType, 0, 2)
                )
            {
                int invalid = (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
                LogWrapper.logMethodEnd("fcuTotalDiscount", getErrorCode(invalid));
                return invalid;
            }
            FPCommand cmdMsg = new FPCommand();
            // Operation 0 sends TOTAL_DISC; the only other value that passes validation, 1, sends
            // REG_TOTAL_DISC.
            if (nOperation == 0)
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.TOTAL_DISC;
            else
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.REG_TOTAL_DISC;
            // Type 0 stays a space, 1 gives $ and 2 gives %. Substring(0, 1) keeps exactly one
            // character.
            string tmpStr = " ";
            if (nDiscountType == 1)
                tmpStr = "$";
            else if (nDiscountType == 2)
                tmpStr = "%";

            // Layout: amount right-aligned in 8, text left-aligned in 42 with null as empty, then
            // the type character. That is 51 characters when the values fit.
            string info = String.Format("{0,8}{1,-42}{2,1}", GenericFunctions.getUnitPriceString(nDiscount), strDiscountText == null ? "" : strDiscountText, tmpStr.Substring(0, 1));
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(info);

            FPCommand cmdMsgRes;
            int result = sendFPCommand(cmdMsg, out cmdMsgRes);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                // The total comes from readIntSafe, so an empty or non-numeric reply leaves 0 with
                // a success result.
                nTotal = readIntSafe(cmdMsgRes.CmdData);
            }
            LogWrapper.logMethodEnd("fcuTotalDiscount", getErrorCode(result));
            return result;
        }

        /// <summary>
        /// Subtotal
        /// </summary>
        /// <param name="nTotal"></param>
        /// <returns></returns>
        public int fcuSubtotal(out int nTotal)
        {
            LogWrapper.logMethodStart("fcuSubTotal");
            nTotal = 0;
            FPCommand cmdMsg = new FPCommand();
            // The subtotal command carries no data. nTotal stays 0 on failure and comes from
            // readIntSafe on success.
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.SUBTOTAL;

            FPCommand cmdMsgRes;
            int result = sendFPCommand(cmdMsg, out cmdMsgRes);
            if (result != (int)ERROR_CODE.EC_ERR_NO_ERROR)
                return result;
            nTotal = readIntSafe(cmdMsgRes.CmdData);
            return result;
        }

        /// <summary>
        /// Make payment
        /// </summary>
        /// <param name="nTender"></param>
        /// <param name="strText"></param>
        /// <param name="nTenderType"></param>
        /// <param name="nBalance"></param>
        /// <returns></returns>
        public int fcuTender(int nTender, string strText, int nTenderType, out int nBalance)
        {
            EftPayment payment;
            // Plain tender with no cash-back; the EFT payment details produced further down are
            // dropped.
            return fcuTender2(nTender, strText, nTenderType, out nBalance, out payment);
        }

        public int fcuTender2(int tender, string text, int tenderType, out int balance, out EftPayment payment)
        {

            // Same as fcuTenderWithCashBack with cash-back 0.
            return fcuTenderWithCashBack(tender, text, tenderType, 0, out balance, out payment);
        }

        public int fcuTenderWithCashBack(int tender, string text, int tenderType, int nCashBack, out int balance, out EftPayment payment)
        {
            // Builds a Tender with no authorization code and forwards it to the Tender-based
            // overload. The authorization code that overload returns is discarded here.
            Tender t = new Tender();
            t.nTenderAmount = tender;
            t.strText = text;
            t.nTenderType = tenderType;
            t.nCashBack = nCashBack;

            string authorizationCode;
            return fcuTender(t, out balance, out  authorizationCode, out payment);
        }


        public int fcuTender(Tender tender, out int nBalance, out string strAuthorizationCode, out EftPayment payment)
        {
            LogWrapper.logMethodStart("fcuTender");
            // Outputs are set first, so every early return leaves balance 0, an empty
            // authorization code and a null payment.
            nBalance = 0;
            strAuthorizationCode = "";
            payment = null;



            // The tender type must be below BigHexParam.getMaxSize() because addIntBigHex packs
            // it. Larger types are logged and refused without sending.
            if (!(tender.nTenderType < BigHexParam.getMaxSize()))
            {
                int result = (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
                LogWrapper.logMessage("TenderType:" + tender.nTenderType + " It should be less than:" + BigHexParam.getMaxSize(), LOG_LEVEL.INFO);
                LogWrapper.logMessage(getErrorCode(result), LOG_LEVEL.INFO);
                return result;
            }
            //PARSING
            ParamList pl = new ParamList();
            // Layout: amount in 8, text right-padded to 42, tender type in the big-hex form,
            // cash-back in 1, and authorization code right-padded to 12.
            pl.addInt(tender.nTenderAmount, 8);
            pl.addStringRigthPadded(tender.strText, 42, true);
            pl.addIntBigHex(tender.nTenderType);
            pl.addInt(tender.nCashBack, 1);
            pl.addStringRigthPadded(tender.strAuthorizationCode, 12, true);

            //CMD Creation
            FPCommand cmdMsg = new FPCommand(FPCOMMAND_ID.PRINT_REC_TOTAL.toByte());
            // The packed list becomes the raw payload of PRINT_REC_TOTAL.
            cmdMsg.CmdData = pl.getMsgAsByteArray();

            //CMD Callback 
            bool isCreditCard = tender.nTenderType == 1
                             || tender.nTenderType == 5;

            FPCommand cmdMsgRes;

            // Tender types 1 and 5 take the card path: a StatusCallbackHandler runs during the
            // send, and the EFT reply parser reads the result. Every other type gets no handler
            // and is read as a cash-like reply.
            ICallBackHandler callBackHandler = isCreditCard ? new StatusCallbackHandler() : null;

            //Let's send our cmd
            int response = sendFPCommand(cmdMsg, out cmdMsgRes, callBackHandler);
            //No Error
            if (response.isSuccess())
            {
                // On success the reply is decoded by the path matching the tender kind. A failed
                // send returns its code with the outputs still at their defaults.
                if(isCreditCard)
                    return onCreaditCardPaymentCmdExecutedSuccessfully(out nBalance, out strAuthorizationCode, out payment, cmdMsgRes);
                else
                    return onCashLikePaymentCmdExecutedSuccesfully(out nBalance, cmdMsgRes);
                
                
            }
            else
                return response;
        }

        /// <summary>
        /// Balance is the first 12 characters of the reply as an int, so 000000000250 gives 250. A
        /// null payload, non-numeric text, or a value outside int range throws inside the try and
        /// becomes ERR_DATA_PARSE with balance 0.
        /// </summary>
        private int onCashLikePaymentCmdExecutedSuccesfully(out int balance, FPCommand cmdOut)
        {
	         try
                {
                    balance = int.Parse(Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdOut.CmdData.Take(12).ToArray()));
                    return (int)ERROR_CODE.EC_ERR_NO_ERROR;
                }
                catch (Exception e)
                {
                    LogWrapper.logExeption(e);
                    balance = 0;
                    return ERROR_CODE.ERR_DATA_PARSE.toInt();
                }
        }

        /// <summary>
        /// Runs the shared EFT reply parser and narrows its long balance to int. The result code
        /// passes through unchanged, including ERR_EFT_NEED_INFO when the reply asks for more
        /// information.
        /// </summary>
        private int onCreaditCardPaymentCmdExecutedSuccessfully(out int balance, out string strAuthorizationCode, out EftPayment payment, FPCommand cmdOut)
        {
            InfoMsg info;
            long balanceLong;
            int result = onEftPaymentCmdExecuted((int)ERROR_CODE.EC_ERR_NO_ERROR, cmdOut, out balanceLong, out strAuthorizationCode, out payment, out info);

            balance = (int)balanceLong;
            return result;
        }



        /// <summary>
        /// Free format text print
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        public int fcuFreeText(string strText)
        {
            LogWrapper.logMethodStart("fcuFreeText");
            // The text must fit MAX_FREE_TEXT_SIZE and contain only characters that
            // ParamValidator.checkAllowedStr accepts; otherwise nothing is sent.
            if (!ParamValidator.checkStr(strText, MAX_FREE_TEXT_SIZE, true, "") || !ParamValidator.checkAllowedStr(strText))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.TEXT;

            String data = strText;
            // Sent unchanged as the TEXT payload in the configured encoding, with no padding.
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(data);

            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Free format text print in blocks
        /// </summary>
        /// <param name="blockText"></param>
        /// <returns></returns>
        public int fcuFreeTextBlock(string blockText)
        {
            LogWrapper.logMethodStart("fcuFreeTextBlock");
            ParamList pl = new ParamList();
            // The block is added unpadded, limited to MAX_FREE_TEXT_BLOCK_SIZE, and sent through
            // the ParamList overload with the short timeout.
            pl.addStringNoPadded(blockText, MAX_FREE_TEXT_BLOCK_SIZE, true);
            return sendFPCommand(FPCOMMAND_ID.TEXT_BLOCK, pl);
        }

        /// <summary>
        /// Prints logo image stored in memory
        /// </summary>
        /// <param name="nLogoNumber"></param>
        /// <returns></returns>
        public int fcuLogoPrint(int nLogoNumber)
        {
            LogWrapper.logMethodStart("fcuLogoPrint");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.TEXT;

            // Logo printing reuses the TEXT command with a prefix, so logo 3 is sent as 00[LOGO]3.
            // The number is not range-checked here.
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes("00[LOGO]" + nLogoNumber);

            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Z Report
        /// </summary>
        /// <returns></returns>
        public int fcuZ()
        {
            LogWrapper.logMethodStart("fcuZ");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.Z_REPORT;
            // The Z report is sent with the long timeout. The two-argument timeout overload
            // applies it around this one send and then restores the previous port timeout.
            return sendFPCommand(cmdMsg, FCUConfiguration.longTimeout);
        }

      

        /// <summary>
        /// Sends a FP Command to usb/seriport or to a connected hg device
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        private int sendFPCommand(FPCommand cmd, ICallBackHandler handler = null)
        {
            FPCommand cmdOut;
            return sendFPCommand(cmd, out cmdOut, handler);
        }

        /// <summary>
        /// Sends a FP Command to usb/seriport or to a connected hg device
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="cmdOut"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        private int sendFPCommand(FPCommand cmd, out FPCommand cmdOut, ICallBackHandler handler = null)
        {
            // A null handler is replaced by the shared NullCallBackHandler, so the communicator
            // always receives one.
            handler = handler != null ? handler : NullCallBackHandler.Instance;
            // The first attempt uses the mode currently stored in FCUConfiguration.
            int res = _sendFPCommand(cmd, out cmdOut, FCUConfiguration.Instance.IsServiceMode, handler);
            // A parameter-integrity error triggers one retry in the opposite mode. If that retry
            // returns anything other than the same error, success or not, the stored mode is
            // flipped so later commands start in it.
            if (res == (int)ERROR_CODE.CE_ERR_PARAM_INTEGRITY)
            {
                // Example: the stored mode is secure and the first attempt gets the integrity
                // error. If the service-mode retry then succeeds, IsServiceMode becomes true and
                // cmdOut holds the retry's reply.
                res = _sendFPCommand(cmd, out cmdOut, !FCUConfiguration.Instance.IsServiceMode, handler);
                if (res != (int)ERROR_CODE.CE_ERR_PARAM_INTEGRITY)
                    FCUConfiguration.Instance.IsServiceMode = !FCUConfiguration.Instance.IsServiceMode;
            }

            return res;
        }
        

        /// <summary>
        /// Timeout form with a handler: it saves the communicator's port timeout, applies the given
        /// one for this send only, then restores it. Calls with just a command and a timeout
        /// resolve to the later overload without a handler, because C# prefers the candidate that
        /// needs no omitted optional argument.
        /// </summary>
        private int sendFPCommand(FPCommand cmd, long timeout, ICallBackHandler handler =null )
        {
            FPCommand cmdOut;

            long oldPortTimeout = communucator.getPortTimeout();
            communucator.setPortTimeout(timeout);
            int result = sendFPCommand(cmd, out cmdOut, handler);
            communucator.setPortTimeout(oldPortTimeout);

            return result;
        }


        /// <summary>
        /// Single attempt in one explicit mode. Service mode and secure mode use separate
        /// communicator send methods, and no retry or mode change happens here.
        /// </summary>
        private int _sendFPCommand(FPCommand cmd, out FPCommand cmdOut, bool isServiceMode, ICallBackHandler handler)
        {
           
            if (isServiceMode)
            {

                return communucator.sendServiceModeFPCommand(cmd, out cmdOut,handler);
            }
            else
            {
             return communucator.sendSecureModeFPCommand(cmd, out cmdOut,handler);
            }
        }

        /// <summary>
        /// Gets 
        /// </summary>
        /// <param name="fcuState"></param>
        /// <returns></returns>
        internal int getState(out FCUState fcuState)
        {
            // Same two-mode probe as sendFPCommand, except that the stored mode is updated only
            // when a state read actually succeeds.
            bool isServiceMode = FCUConfiguration.Instance.IsServiceMode;
            int result = getStateInternal(out fcuState, isServiceMode);
            // On an integrity error the local flag is flipped and the opposite of the stored mode
            // is tried. Both expressions name the same mode, because the stored value has not
            // changed yet.
            if (result == (int)ERROR_CODE.CE_ERR_PARAM_INTEGRITY)
            {
                isServiceMode = !isServiceMode;
                result = getStateInternal(out fcuState, !FCUConfiguration.Instance.IsServiceMode);
            }
            // Success writes the mode that produced it back to FCUConfiguration and logs it; any
            // failure leaves the stored mode alone.
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                FCUConfiguration.Instance.IsServiceMode = isServiceMode;
                LogWrapper.logMessage("Fiscal Units state setted , new state is=" + (FCUConfiguration.Instance.IsServiceMode ? "service" : "secure"), LOG_LEVEL.INFO);
            }
            return result;

        }

        /// <summary>
        /// Gets the FCU status
        /// </summary>
        /// <param name="fcuState"></param>
        /// <returns></returns>
        private int getStateInternal(out FCUState fcuState, bool isServiceMode)
        {
            FPCommand cmdMsgOut;
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_STATE;

            // GET_STATE goes directly through _sendFPCommand, so there is no inner retry; getState
            // handles mode switching.
            int result = _sendFPCommand(cmdMsg, out cmdMsgOut, isServiceMode, NullCallBackHandler.Instance);
            // fcuState is always a fresh object, even on failure, so callers never receive null.
            fcuState = new FCUState();
            // The integrity error is returned as it is, so getState can recognise it and try the
            // other mode.
            if (result == (int)ERROR_CODE.CE_ERR_PARAM_INTEGRITY)
                return (int)ERROR_CODE.CE_ERR_PARAM_INTEGRITY;
            // When a reply arrived, the state's own parse result becomes the return code;
            // otherwise the send result is returned.
            if (cmdMsgOut != null && result.isSuccess())
            {
                return fcuState.parse(cmdMsgOut.CmdData);
            }
            return result;
        }

        /// <summary>
        /// X Report
        /// </summary>
        /// <returns></returns>
        public int fcuX()
        {
            LogWrapper.logMethodStart("fcuX");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.X_REPORT;
            // The X report uses the default port timeout, unlike the Z report.
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Fiscal Memory
        /// </summary>
        /// <param name="nType"></param>
        /// <param name="strStart"></param>
        /// <param name="strEnd"></param>
        /// <returns></returns>
        public int fcuFM(int nType, string strStart, string strEnd)
        {
            LogWrapper.logMethodStart("fcuFM");
            // Periodic totals report: FMCommand validates the interval, packs it and sends it with
            // the long timeout.
            return FMCommand(nType, strStart, strEnd, FPCOMMAND_ID.PRINT_PERIODIC_TOTALS_REPORT);
        }

        /// <summary>
        /// Fiscal memory Receipt
        /// </summary>
        /// <param name="nType"></param>
        /// <param name="strStart"></param>
        /// <param name="strEnd"></param>
        /// <returns></returns>
        public int fcuFMReceipt(int nType, string strStart, string strEnd)
        {
            LogWrapper.logMethodStart("fcuFMREceipt");
            // Same as fcuFM but with the periodic receipt report command.
            return FMCommand(nType, strStart, strEnd, FPCOMMAND_ID.PRINT_PERIODIC_RECEIPT_REPORT);
        }


        /// <summary>
        /// Gets detailed detailed FM receipt report
        /// </summary>
        /// <param name="nType"></param>
        /// <param name="strStart"></param>
        /// <param name="strEnd"></param>
        /// <param name="nStartIndex"></param>
        /// <param name="report"></param>
        /// <returns></returns>
        public int fcuGetFMReceipt(int nType, string strStart, string strEnd, int nStartIndex, out FMReceiptReport report)
        {
            LogWrapper.logMethodStart("fcuGetFMReceipt");
            // report is created before validation, so callers get an empty report on every failure
            // path.
            report = new FMReceiptReport();

            String strCmdType;
            // Interval type and bounds are checked as for the printed FM reports; strCmdType
            // becomes Z or D.
            int result = checkFMReportParameters(nType, strStart, strEnd, out strCmdType);
            if (result.isFailed())
                return result;

            // The start index must fit in 8 digits.
            if (!ParamValidator.checkInt(nStartIndex, 8, true))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            // The start index is decimal for nType 0 and upper-case hex otherwise. For example,
            // 255 with nType 1 becomes FF and is sent as 000000FF.
            String startIndex = nType == 0 ? nStartIndex + "" : nStartIndex.ToString("X");

            // Layout: the type letter, then start, end and start index, each left-padded with
            // zeros to 8, for 25 characters. For example, Z with 1, 5 and 0 gives
            // Z000000010000000500000000.
            String tmpStr = String.Format("{0,1}{1,8}{2,8}{3,8}", strCmdType, strStart.PadLeft(8, '0'), strEnd.PadLeft(8, '0'), startIndex.PadLeft(8, '0'));
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_PERIODIC_RECEIPT_REPORT;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(tmpStr);

            FPCommand cmdMsgOut;
            // The long timeout applies through the cmdOut timeout overload. The report is parsed
            // only when a reply arrived and the send succeeded, and the parse does not change the
            // returned code.
            result = sendFPCommand(cmdMsg, out cmdMsgOut, FCUConfiguration.longTimeout);
            if (cmdMsgOut != null && result.isSuccess())
            {
                report.parseFMReportData(cmdMsgOut.CmdData);
            }

            return result;
        }

        /// <summary>
        /// Checks Z number interval and date intervals if type is FM_INTERVAL_TYPE.FM_INTERVAL_DATE
        /// </summary>
        /// <param name="nType"></param>
        /// <param name="strStart"></param>
        /// <param name="strEnd"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static int checkFMReportParameters(int nType, string strStart, string strEnd, out string type)
        {
            type = "";
            // Z-number intervals get type Z with no format check beyond length. Date intervals get
            // D, and both bounds must pass ParamValidator.checkDate. Any other nType is invalid
            // and type stays empty.
            if (nType == (int)FM_INTERVAL_TYPE.FM_INTERVAL_ZNO)
                type = "Z";
            else if (nType == (int)FM_INTERVAL_TYPE.FM_INTERVAL_DATE)
            {
                type = "D";
                if (!ParamValidator.checkDate(strStart) || !ParamValidator.checkDate(strEnd))
                    return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            }
            else
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            // Both bounds must also fit in 8 characters, the width they are zero-padded to when
            // packed.
            if (!ParamValidator.checkStr(strStart, 8, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            if (!ParamValidator.checkStr(strEnd, 8, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            return (int)ERROR_CODE.EC_ERR_NO_ERROR;
        }

        /// <summary>
        /// Shared by fcuFM and fcuFMReceipt. It validates, packs the type letter and both bounds
        /// zero-padded to 8, and sends the chosen report command with the long timeout.
        /// </summary>
        private int FMCommand(int nType, string strStart, string strEnd, FPCOMMAND_ID cmdIdType)
        {
            String strCmdType;
            int result = checkFMReportParameters(nType, strStart, strEnd, out strCmdType);
            if (result.isFailed())
                return result;

            // 17 characters in all. For example, Z with 10 and 20 gives Z0000001000000020.
            String tmpStr = String.Format("{0,1}{1,8}{2,8}", strCmdType, strStart.PadLeft(8, '0'), strEnd.PadLeft(8, '0'));
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)cmdIdType;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(tmpStr);
            return sendFPCommand(cmdMsg, FCUConfiguration.longTimeout);
        }

        /// <summary>
        /// Opens / Closes cash drawer
        /// </summary>
        /// <param name="nDrawer"></param>
        /// <param name="nStatus"></param>
        /// <returns></returns>
        public int fcuDrawer(int nDrawer, out int nStatus)
        {
            LogWrapper.logMethodStart("fcuDrawer");
            // nStatus defaults to DRAWER_ID_CLOSED and keeps that value unless the reply holds a
            // parsable number.
            nStatus = (int)DRAWER_ID.DRAWER_ID_CLOSED;
            if (!ParamValidator.checkIntRanged(nDrawer, 0, 3))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            FPCommand cmdMsg = new FPCommand();
            // nDrawer 0 only queries the status. Values 1 to 3 send OPEN_DRAWER with the drawer
            // number as one digit.
            if (nDrawer == 0)
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_DRAWER_STATUS;
            else
            {
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.OPEN_DRAWER;
                cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(nDrawer + "");
            }
            FPCommand cmdMsgOut = new FPCommand();
            int result = sendFPCommand(cmdMsg, out cmdMsgOut);
            int drawerStatus;
            // The status is read from any reply payload that parses as an int, even when the send
            // result is an error. The send result is returned unchanged.
            if (cmdMsgOut != null && cmdMsgOut.CmdData != null && Int32.TryParse(Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData), out drawerStatus))
                nStatus = drawerStatus;
            return result;

        }


        /// <summary>
        /// Electronic Journal report
        /// </summary>
        /// <param name="nReportType"></param>
        /// <param name="nDetailType"></param>
        /// <param name="strStart"></param>
        /// <param name="strEnd"></param>
        /// <returns></returns>
        public int fcuEJReport(int nReportType,int nDetailType,string strStart,string strEnd)
        {
            LogWrapper.logMethodStart("fcuEJReport");
            // Report type and detail type must each be 0 or 1, and both bounds must fit in 8
            // characters.
            if(!ParamValidator.checkIntRanged(nReportType,0,1))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkIntRanged(nDetailType, 0, 1))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strStart, 8, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strEnd, 8, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.PRINT_EJ_REPORT;
            // Layout: report type digit, then Z for detail type 0 or D for 1, then both bounds
            // zero-padded to 8, for 18 characters. For example, 1, 0, 5 and 9 give
            // 1Z0000000500000009.
            string tmpStr = String.Format("{0,1}{1,1}{2,8}{3,8}", nReportType, nDetailType == 0 ? 'Z' : 'D', strStart.PadLeft(8, '0'), strEnd.PadLeft(8, '0'));
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(tmpStr);
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// EJCopy
        /// </summary>
        /// <param name="nType"></param>
        /// <param name="strStart"></param>
        /// <param name="strStartDoc"></param>
        /// <param name="strEnd"></param>
        /// <param name="strEndDoc"></param>
        /// <returns></returns>
        public int fcuEJCopy(int nType, string strStart, string strStartDoc, string strEnd, string strEndDoc)
        {
            LogWrapper.logMethodStart("fcuEJCopy");
            FPCommand cmdMsg;
            // fillFPCommand validates and packs; the long-timeout send happens only when that
            // succeeded, otherwise its error is returned.
            int result = fillFPCommand(nType, strStart, strStartDoc, strEnd, strEndDoc, (byte)FPCOMMAND_ID.RETRIVE_EJ, out cmdMsg);

            return result.isSuccess() ? sendFPCommand(cmdMsg, FCUConfiguration.longTimeout) : result;
        }


        /// <summary>
        /// Shared packer for EJ copy and dump. cmd stays null on any validation failure, so callers
        /// must check the result before sending.
        /// </summary>
        private int fillFPCommand(int nType, string strStart, string strStartDoc, string strEnd, string strEndDoc, byte cmdID, out FPCommand cmd)
        {
            cmd = null;
            // Accepts nType 0 or 1 and all four bounds at most 8 characters.
            if (!ParamValidator.checkIntRanged(nType, 0, 1))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strStart, 8, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strEnd, 8, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strStartDoc, 8, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strEndDoc, 8, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            // Layout: Z for type 0 or D for 1, then start, start document, end and end document,
            // each zero-padded to 8, for 33 characters. For example, type 0 with 3, 1, 3 and 9
            // gives Z00000003000000010000000300000009.
            string tmpStr = String.Format("{0,1}{1,8}{2,8}{3,8}{4,8}", nType == 0 ? 'Z' : 'D', strStart.PadLeft(8, '0'), strStartDoc.PadLeft(8, '0'), strEnd.PadLeft(8, '0'), strEndDoc.PadLeft(8, '0'));
            cmd = new FPCommand();
            cmd.CmdId = cmdID;
            cmd.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(tmpStr);
            return (int)ERROR_CODE.EC_ERR_NO_ERROR;
        }

        /// <summary>
        /// EJ DUMP
        /// </summary>
        /// <param name="nType"></param>
        /// <param name="strStart"></param>
        /// <param name="strStartDoc"></param>
        /// <param name="strEnd"></param>
        /// <param name="strEndDoc"></param>
        /// <param name="strFilePath"></param>
        /// <returns></returns>
        public int fcuEJDump(int nType, string strStart, string strStartDoc, string strEnd, string strEndDoc, string strFilePath)
        {
            LogWrapper.logMethodStart("fcuEJDump");
            FPCommand cmdMsg;
            int result = fillFPCommand(nType, strStart, strStartDoc, strEnd, strEndDoc, (byte)FPCOMMAND_ID.DUMP_EJ, out cmdMsg);
            if (result.isSuccess())
            {

                // With no path given, the dump goes to an EJ folder under
                // GenericFunctions.RootPath, named with a minute-resolution timestamp.
                if (string.IsNullOrEmpty(strFilePath))
                {   
                    String reportDir = Path.Combine(GenericFunctions.RootPath, "EJ");
                    strFilePath = Path.Combine(reportDir, "EJ_Dump_" + DateTime.Now.ToString("yyyyMMddHHmm") + ".dat");
                }

                // An existing file at the path is deleted before sending. A second default-named
                // dump within the same minute therefore replaces the first.
                if (File.Exists(strFilePath))
                    File.Delete(strFilePath);
                // The reply is routed through a FileCallBackHandler built with the path, and the
                // long timeout applies around the send.
                FileCallBackHandler fileHandler = new FileCallBackHandler(strFilePath);
                return sendFPCommand(cmdMsg, FCUConfiguration.longTimeout, fileHandler);
            }
            return result;

        }

        /// <summary>
        /// Gets Date and Time information
        /// </summary>
        /// <param name="strDateTime"></param>
        /// <returns></returns>
        public int fcuGetTime(out string strDateTime)
        {
            LogWrapper.logMethodStart("fcuGetTime");
            strDateTime = "";
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_DATE_TIME;
            FPCommand cmdMsgOut;
            int result = sendFPCommand(cmdMsg, out cmdMsgOut);
            if (result != (int)ERROR_CODE.EC_ERR_NO_ERROR)
                return result;
            // On success the reply payload is decoded as the date-time text. The decode expects
            // the reply to carry data.
            strDateTime = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData);
            return result;

        }

        /// <summary>
        /// Login
        /// </summary>
        /// <param name="nUserType"></param>
        /// <param name="strUserId"></param>
        /// <param name="strUserName"></param>
        /// <param name="strPassword"></param>
        /// <returns></returns>
        public int fcuLogin(int nUserType, string strUserId, string strUserName, string strPassword)
        {
            LogWrapper.logMethodStart("fcuLogin");
            int nUserIdLEN = 8;
            int nUserNameLEN = 11;
            // Accepts user type 1 to 4, user id up to 8 characters, name up to 11, and password up
            // to 6.
            if (!ParamValidator.checkIntRanged(nUserType, 1, 4))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strUserId, nUserIdLEN, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strUserName, nUserNameLEN, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strPassword, 6, false, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.LOGIN;
            // The format string is assembled from the two lengths, giving
            // {0,1}{1,-8}{2,-11}{3,-6}. The fields are left-aligned and space-padded, for 1+8+11+6
            // = 26 characters when the inputs fit.
            string strInput = "{0,1}{1,-" + nUserIdLEN + "}{2,-" + nUserNameLEN + "}{3,-6}";
            string tmpStr = String.Format(strInput, nUserType, strUserId, strUserName, strPassword);
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(tmpStr);
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Gets VAT Table
        /// </summary>
        /// <param name="currentDay"></param>
        /// <param name="nextDay"></param>
        /// <returns></returns>
        public int fcuGetVATTable(out VatTable currentDay, out VatTable nextDay)
        {
            // Both tables are created before sending, so callers get non-null objects on every
            // path.
            currentDay = VatTable.create(); nextDay = VatTable.create();
            LogWrapper.logMethodStart("fcuGetVatTable");
            FPCommand cmdmsg = new FPCommand();
            cmdmsg.CmdId = (byte)FPCOMMAND_ID.GET_VAT_RATES;
            FPCommand cmdOut = null;
            int result = sendFPCommand(cmdmsg, out cmdOut);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                // Both days come from one reply. The current day's table is parsed from offset 0
                // and the next day's from offset 32, with otherwise identical arguments. If either
                // parse reports failure, a successful send becomes ERR_DATA_PARSE.
                bool boolCurrentDay = currentDay.fromLANNELIXBytesSafe(cmdOut.CmdData, 0, 8, 0);
                bool boolNextDay = nextDay.fromLANNELIXBytesSafe(cmdOut.CmdData, 32, 8, 0);
                if (!boolCurrentDay || !boolNextDay)
                    result = (int)ERROR_CODE.ERR_DATA_PARSE;
            }
            return result;
        }

        /// <summary>
        /// Gets Vats
        /// </summary>
        /// <param name="current"></param>
        /// <param name="nextDay"></param>
        /// <returns></returns>
        public int fcuGetVats(out DepartmentVatTable current, out DepartmentVatTable nextDay)
        {
            LogWrapper.logMethodStart("fcuGetVats");
            // VAT view of the department table: the DEP_SIZE8 layout, which selects GET_DEP_VAT.
            return _getVats(out current, out nextDay, DepartmentVatTable.DEP_SIZE8);

        }

        /// <summary>
        /// Gets Department Info
        /// </summary>
        /// <param name="current"></param>
        /// <param name="nextDay"></param>
        /// <returns></returns>
        public int fcuGetDepartmentInfo(out DepartmentVatTable current, out DepartmentVatTable nextDay)
        {
            LogWrapper.logMethodStart("fcuGetDepartmentInfo");
            // Department info view: the DEP_SIZE12 layout, which selects GET_DEP_INFO.
            return _getVats(out current, out nextDay, DepartmentVatTable.DEP_SIZE12);
        }

        /// <summary>
        /// The size argument picks the command and tells DepartmentVatTable.fromLANNELIXBytes how
        /// to split the reply into current and next-day tables. The parse result replaces a
        /// successful send result.
        /// </summary>
        private int _getVats(out DepartmentVatTable current, out DepartmentVatTable nextDay, int deptSize)
        {
            // Both tables start empty at the requested size, so failures still return usable
            // objects.
            current = new DepartmentVatTable(deptSize); nextDay = new DepartmentVatTable(deptSize);
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = deptSize == DepartmentVatTable.DEP_SIZE12 ? (byte)FPCOMMAND_ID.GET_DEP_INFO : (byte)FPCOMMAND_ID.GET_DEP_VAT;
            FPCommand cmdMsgOut;
            int result = sendFPCommand(cmdMsg, out cmdMsgOut);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                result = DepartmentVatTable.fromLANNELIXBytes(cmdMsgOut.CmdData, deptSize, ref current, ref nextDay);
                
            }
            return result;
        }

        /// <summary>
        /// Sets Vats
        /// </summary>
        /// <param name="vats"></param>
        /// <returns></returns>
        public int fcuSetVats(DepartmentVatTable vats)
        {
            LogWrapper.logMethodStart("fcuSetVats");
            return _setVats(vats, DepartmentVatTable.DEP_SIZE8);
        }

        /// <summary>
        /// Sets Department Info
        /// </summary>
        /// <param name="vats"></param>
        /// <returns></returns>
        public int fcuSetDepartmentInfo(DepartmentVatTable vats)
        {
            LogWrapper.logMethodStart("fcuSetDepartmentInfo");
            return _setVats(vats, DepartmentVatTable.DEP_SIZE12);
        }

        /// <summary>
        /// Mirrors _getVats: DEP_SIZE12 sends SET_DEP_INFO and any other size sends SET_DEP_VAT,
        /// with the table serialized at that size.
        /// </summary>
        private int _setVats(DepartmentVatTable vats, int deptSize)
        {
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = deptSize == DepartmentVatTable.DEP_SIZE12 ? (byte)FPCOMMAND_ID.SET_DEP_INFO : (byte)FPCOMMAND_ID.SET_DEP_VAT;
            cmdMsg.CmdData = vats.toLANNELIXBytes(deptSize);
            return sendFPCommand(cmdMsg);

        }

        /// <summary>
        /// Sets VAT Table
        /// </summary>
        /// <param name="vatData"></param>
        /// <returns></returns>
        public int fcuSetVATTable(VatTable vatData)
        {
            LogWrapper.logMethodStart("fcuSetVATTable");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.SET_VAT_RATES;
            // The table serializes itself; no validation happens here.
            cmdMsg.CmdData = vatData.toLANNELIXBytes();
            return sendFPCommand(cmdMsg);

        }

        /// <summary>
        /// Sets Receipt Header
        /// </summary>
        /// <param name="nLine"></param>
        /// <param name="strLine"></param>
        /// <returns></returns>
        public int fcuSetReceiptHeader(int nLine, string strLine)
        {
            LogWrapper.logMethodStart("fcuSetReceiptHeader");
            if (!ParamValidator.checkIntRanged(nLine, 0, 15))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr(strLine, 42, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.SET_HEADER;
            // The line number goes as one hex digit (10 as A, 15 as F), followed by the text
            // NUL-padded to 42, for 43 characters in all.
            string strData = String.Format("{0,1}{1,-42}", nLine.ToString("X"), strLine.PadRight(42, '\0'));
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strData);


            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Gets Receipt Header
        /// </summary>
        /// <param name="nLine"></param>
        /// <param name="strLine"></param>
        /// <returns></returns>
        public int fcuGetReceiptHeader(int nLine, out string strLine)
        {
            LogWrapper.logMethodStart("fcuGetReceiptHeader");
            strLine = "";
            // Same line range as the setter; the request is only the hex digit.
            if (!ParamValidator.checkIntRanged(nLine, 0, 15))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_HEADER;
            string strData = String.Format("{0,1}", nLine.ToString("X"));
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strData);


            FPCommand cmdMsgOut;
            int result = sendFPCommand(cmdMsg, out cmdMsgOut);

            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                // The header text is the whole decoded reply, including any padding the device
                // returns. A reply without data leaves it empty.
                if (cmdMsgOut.CmdData != null)
                {
                    strLine = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData);
                }
            }
            return result;

        }

        /// <summary>
        /// Service mode request
        /// </summary>
        /// <param name="strTechId"></param>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public int fcuServiceModeRequest(string strTechId, out string strKey)
        {
            LogWrapper.logMethodStart("fcuServiceModeRequest");
            strKey = "";
            // The technician id may be up to 12 characters and is space-padded to 12.
            if (!ParamValidator.checkStr(strTechId, 12, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            FPCommand cmdReqMsg = new FPCommand();
            cmdReqMsg.CmdId = (byte)FPCOMMAND_ID.SERVICE_REQUEST;

            cmdReqMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(string.Format("{0,-12}", strTechId));

            FPCommand cmdMsgOut;
            // Goes straight to the communicator's service request path, not through sendFPCommand,
            // so there is no mode probe or retry.
            int result = communucator.sendServiceRequestMsg(cmdReqMsg, out cmdMsgOut);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
                strKey = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData);
            // The technician id is stored in the static field whether or not the request
            // succeeded.
            lastTechId = strTechId;
            return result;
        }
        /// <summary>
        /// Static, so the last technician id is shared by every printer instance.
        /// </summary>
        static string lastTechId = "";

        /// <summary>
        /// Service mode verify
        /// </summary>
        /// <param name="strVerificationCode"></param>
        /// <returns></returns>
        public int fcuServiceModeVerify(string strVerificationCode)
        {
            LogWrapper.logMethodStart("fcuServiceModeVerify");
            // The verification code may be up to 8 characters. The {0,-6} format pads shorter
            // codes with spaces to 6 and leaves longer ones as they are.
            if (!ParamValidator.checkStr(strVerificationCode, 8, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            FPCommand cmdReqMsg = new FPCommand();
            cmdReqMsg.CmdId = (byte)FPCOMMAND_ID.SERVICE_VERIFY;

            cmdReqMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(string.Format("{0,-6}", strVerificationCode));
            FPCommand cmdMsgOut;
            // Sent on the service request path, like the request itself.
            int result = communucator.sendServiceRequestMsg(cmdReqMsg, out cmdMsgOut);
            // On success the reply bytes become the service-mode AES key and IsServiceMode is set.
            // The next sendFPCommand therefore starts on the service-mode transport.
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                FCUConfiguration.Instance.KeyServiceMode.KeyAes = cmdMsgOut.CmdData;
                FCUConfiguration.Instance.IsServiceMode = true;
            }
            LogWrapper.logMethodEnd("fcuServiceModeVerify", ":" + result);
            return result;
        }

        /// <summary>
        /// Service mode exit
        /// </summary>
        /// <returns></returns>
        public int fcuServiceModeExit()
        {
            LogWrapper.logMethodStart("fcuServiceModeExit");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.SERVICE_EXIT;

            // Sent in the current mode. Only a successful exit clears IsServiceMode; after a
            // failed one, later commands stay on the service transport.
            int result = sendFPCommand(cmdMsg);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
                FCUConfiguration.Instance.IsServiceMode = false;
            return result;
        }

        /// <summary>
        /// Initilize the fiscal printer. Configures FCU if it's virgin
        /// </summary>
        /// <param name="strPIN"></param>
        /// <param name="nFPType"></param>
        /// <returns>
        /// 0 success 
        /// </returns>
        public int fcuInitialize(string strPIN, int nFPType)
        {
            LogWrapper.logMethodStart("fcuInitilize");
            // Accepts a PIN up to 8 characters and printer type 1 to 3.
            if (!ParamValidator.checkStr(strPIN, 8, true, "") || !ParamValidator.checkIntRanged(nFPType, 1, 3))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.INITIALISE;
            // The PIN is left-aligned in 8, followed by the type digit. A four-character PIN
            // therefore gets four spaces before the digit, for 9 characters.
            string strIn = String.Format("{0,-8}{1}", strPIN, nFPType);
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strIn);

            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Lodas security parameters
        /// </summary>
        /// <returns></returns>
        public int fcuLoadSecureIC()
        {
            LogWrapper.logMethodStart("fcuLoadSecureIC");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.LOAD_SECURITY_PARAM;

            // Sent with no data through the mode-probing path.
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// For POS 
        /// Public key notification
        /// </summary>
        /// <returns></returns>
        public int fcuRegisterLannelix()
        {
            LogWrapper.logMethodStart("fcuRegisterLannelix");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.LANNELIX_REG;

            return sendFPCommand(cmdMsg);
        }


        /// <summary>
        /// Fiscalization
        /// </summary>
        /// <returns></returns>
        public int fcuFiscal()
        {
            LogWrapper.logMethodStart("fcuFiscal");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.FISCAL;

            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Sets Time
        /// </summary>
        /// <param name="strDateTime"></param>
        /// <returns></returns>
        public int fcuSetTime(string strDateTime)
        {
            LogWrapper.logMethodStart("fcuSetTime");
            // Shares sendTimeCommand with fcuTimeAdjust; only the command id differs.
            return sendTimeCommand(strDateTime, (byte)FPCOMMAND_ID.SET_DATE_TIME);
        }

        private int sendTimeCommand(string strDateTime, byte cmdID)
        {
            int strDateTimeLEN = 14;
            // ParamValidator.checkNonNullLen against 14 decides validity. The value is then
            // right-aligned in a field of at least 14 characters.
            if (!ParamValidator.checkNonNullLen(strDateTime, strDateTimeLEN))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            String strInput = "{0," + strDateTimeLEN + "}";
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = cmdID;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(String.Format(strInput, strDateTime));
            return sendFPCommand(cmdMsg);

        }

        /// <summary>
        /// Time adjust
        /// </summary>
        /// <param name="strDateTime"></param>
        /// <returns></returns>
        public int fcuTimeAdjust(string strDateTime)
        {
            LogWrapper.logMethodStart("fcuTimeAdjust");
            // Same packing as fcuSetTime, sent with DATE_TIME_ADJUST.
            return sendTimeCommand(strDateTime, (byte)FPCOMMAND_ID.DATE_TIME_ADJUST);
        }

        /// <summary>
        /// Integrity checks
        /// </summary>
        /// <param name="nOperation"></param>
        /// <param name="nMemory"></param>
        /// <returns></returns>
        public int fcuIntegrity(int nOperation, int nMemory)
        {
            LogWrapper.logMethodStart("fcuIntegrity");
            // Accepts operation 0 or 1 and memory 0 to 9. Operation 0 sends SELF_INTEG and 1 sends
            // REPAIR_FIRMWARE, each with the memory number as one digit.
            if (!ParamValidator.checkIntRanged(nOperation, 0, 1) || !ParamValidator.checkIntRanged(nMemory, 0, 9))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            FPCommand cmdMsg = new FPCommand();
            if (nOperation == 0)
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.SELF_INTEG;
            else
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.REPAIR_FIRMWARE;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes("" + nMemory);


            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Sabotage recover
        /// </summary>
        /// <returns></returns>
        public int fcuRecoverSabotage()
        {
            LogWrapper.logMethodStart("fcuRecoverSabotage");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.RECOVER_SABOTAGE;
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// New Fiscal memory
        /// </summary>
        /// <param name="nZNo"></param>
        /// <param name="nTotalSales"></param>
        /// <param name="nTotalVAT"></param>
        /// <returns></returns>
        public int fcuNewFiscalMemory(int nZNo, long nTotalSales, long nTotalVAT)
        {
            LogWrapper.logMethodStart("fcuNewFiscalMemory");
            int strTotalVatLEN = 16;
            int strZNoLength = 4;


            // Only the upper bound of the Z number is checked. The totals are checked by the
            // length of their decimal text, at most 16 characters.
            if (nZNo > 9999)
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkStr("" + nTotalSales, strTotalVatLEN, false, "")
                || !ParamValidator.checkStr("" + nTotalVAT, strTotalVatLEN, false, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            // The assembled format is {0,4:0000}{1,4:0000000000000000}{2,16:0000000000000000}. The
            // sales field's alignment of 4 is narrower than its 16-digit mask, so the mask sets
            // its width.
            string strInput = "{0,4:0000}{1," + strZNoLength + ":" + "".PadLeft(strTotalVatLEN, '0') + "}{2," + strTotalVatLEN + ":" + "".PadLeft(strTotalVatLEN, '0') + "}";

            // For example, Z 12, sales 150 and VAT 27 give 0012, 0000000000000150 and
            // 0000000000000027, 36 characters in all.
            string strData = String.Format(strInput, nZNo, nTotalSales, nTotalVAT);
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.INITIALISE_FM;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strData);
            return sendFPCommand(cmdMsg);
        }


        /// <summary>
        /// Initilaize fiscal board
        /// </summary>
        /// <param name="strPIN"></param>
        /// <param name="nFPType"></param>
        /// <returns></returns>
        public int fcuNewFiscalBoard(string strPIN, int nFPType)
        {
            LogWrapper.logMethodStart("fcuNewFiscalBoard");
            // Same checks and PIN-plus-type layout as fcuInitialize, sent with INITIALISE_FB.
            if (!ParamValidator.checkStr(strPIN, 8, true, "") || !ParamValidator.checkIntRanged(nFPType, 1, 3))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            String strInput = String.Format("{0,-8}{1}", strPIN, nFPType);
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.INITIALISE_FB;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strInput);

            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Sets owner info
        /// </summary>
        /// <param name="strStoreId"></param>
        /// <param name="strTerminalId"></param>
        /// <param name="strTaxId"></param>
        /// <param name="strAltitude"></param>
        /// <param name="strLongitude"></param>
        /// <returns></returns>
        public int fcuSetOwnerInfo(string strStoreId, string strTerminalId, string strTaxId, string strAltitude, string strLongitude)
        {
            LogWrapper.logMethodStart("fcuSetOwnerInfo");
            // Accepts store id up to 16, terminal id up to 8, tax id up to 10, and altitude and
            // longitude up to 12 each.
            if (!ParamValidator.checkStr(strStoreId, 16, true, "")
                || !ParamValidator.checkStr(strTerminalId, 8, true, "")
                || !ParamValidator.checkStr(strTaxId, 10, true, "")
                || !ParamValidator.checkStr(strAltitude, 12, true, "")
                || !ParamValidator.checkStr(strLongitude, 12, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            // Declared without new, which compiles only because LANNELIXInfo is a struct. Every field
            // getRawCmdInput reads must be assigned before the call.
            LANNELIXInfo ownerInfo;
            ownerInfo.storeId = strStoreId;
            ownerInfo.terminalId = strTerminalId;
            ownerInfo.taxID = strTaxId;
            ownerInfo.altitude = strAltitude;
            ownerInfo.longtitude = strLongitude;
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.INITIALISE_STORE_INFO;
            // The struct serializes its own fields into the command payload.
            cmdMsg.CmdData = ownerInfo.getRawCmdInput();


            return sendFPCommand(cmdMsg);

        }

        /// <summary>
        /// Gets owner info
        /// </summary>
        /// <param name="strStoreId"></param>
        /// <param name="strTerminalId"></param>
        /// <param name="strTaxId"></param>
        /// <param name="strAltitude"></param>
        /// <param name="strLongitude"></param>
        /// <returns></returns>
        public int fcuGetOwnerInfo(out string strStoreId, out string strTerminalId, out string strTaxId, out string strAltitude, out string strLongitude)
        {
            LogWrapper.logMethodStart("fcuGetOwnerInfo");
            // All five outputs start empty and stay so unless a successful reply carries data that
            // parses.
            strStoreId = strTerminalId = strTaxId = strAltitude = strLongitude = "";

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_STORE_INFO;

            FPCommand cmdMsgOut;
            int result = sendFPCommand(cmdMsg, out cmdMsgOut);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                if (cmdMsgOut.CmdData != null)
                {
                    String strRespCmd = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData);

                    LANNELIXInfo ownerInfo = new LANNELIXInfo();
                    // Data that LANNELIXInfo cannot parse returns EC_ERR_DATA_PARSE, and the
                    // outputs stay empty.
                    if (!ownerInfo.parseFromRawData(cmdMsgOut.CmdData))
                        return (int)ERROR_CODE.EC_ERR_DATA_PARSE;
                    strStoreId = ownerInfo.storeId;
                    strTerminalId = ownerInfo.terminalId;
                    strTaxId = ownerInfo.taxID;
                    strLongitude = ownerInfo.longtitude;
                    strAltitude = ownerInfo.altitude;
                }
            }
            return result;

        }

        /// <summary>
        /// Sets tsm info
        /// </summary>
        /// <param name="strPrimaryIP"></param>
        /// <param name="strPrimaryPort"></param>
        /// <param name="strSecondaryIP"></param>
        /// <param name="strSecondaryPort"></param>
        /// <returns></returns>
        public int fcuSetTSMInfo(string strPrimaryIP, string strPrimaryPort, string strSecondaryIP, string strSecondaryPort)
        {
            LogWrapper.logMethodStart("fcuSetTSMInfo");
            // Ports may be up to 6 characters. Both IP strings go through checkNonNullLen against
            // 12.
            if (!ParamValidator.checkStr(strPrimaryPort, 6, true, "") || !ParamValidator.checkStr(strSecondaryPort, 6, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            if (!ParamValidator.checkNonNullLen(strPrimaryIP, 12) || !ParamValidator.checkNonNullLen(strSecondaryIP, 12))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;


            // Layout: primary IP right-aligned in 12, its port zero-padded to 6, then the same for
            // the secondary, for 36 characters. For example, port 8080 becomes 008080.
            String strdata = String.Format("{0,12}{1,6}{2,12}{3,6}", strPrimaryIP, strPrimaryPort.PadLeft(6, '0'), strSecondaryIP, strSecondaryPort.PadLeft(6, '0'));

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.INITIALISE_TSM_INFO;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strdata);
            // The long timeout applies to this send only.
            return sendFPCommand(cmdMsg,FCUConfiguration.longTimeout);
        }

        /// <summary>
        /// Reads the TSM endpoints back by splitting the reply into fields of 12, 6, 12 and 6
        /// characters.
        /// </summary>
        public int fcuGetTSMInfo(out string strPrimaryIP, out string strPrimaryPort, out string strSecondaryIP, out string strSecondaryPort)
        {
            LogWrapper.logMethodStart("fcuGetTSMInfo");
            strSecondaryPort = strSecondaryIP = strPrimaryPort = strPrimaryIP = "";

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_TSM_INFO;
            FPCommand cmdMsgOut;

            int result = sendFPCommand(cmdMsg, out cmdMsgOut);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                String[] s = GenericFunctions.getStringsFromRawData(cmdMsgOut.CmdData, 12, 6, 12, 6);
                // A null split result maps to EC_ERR_DATA_PARSE, with all four outputs still
                // empty.
                if (s == null)
                    return (int)ERROR_CODE.EC_ERR_DATA_PARSE;

                strPrimaryIP = s[0];
                strPrimaryPort = s[1];
                strSecondaryIP = s[2];
                strSecondaryPort = s[3];
            }

            return result;
        }

        /// <summary>
        /// "Log Report Print"
        /// </summary>
        /// <param name="isInterval"></param>
        /// <param name="nFirstDay"></param>
        /// <param name="nLastDay"></param>
        /// <param name="isLongReport"></param>
        /// <returns></returns>
        public int fcuLogReportPrint(bool isInterval, int nFirstDay, int nLastDay, bool isLongReport)
        {
            LogWrapper.logMethodStart("fcuLogReportPrint");
            // Interval mode needs both days in 0 to 255, with the first not after the last. Single
            // mode only checks the last day against 0 to 999 and sends the first day unchecked.
            if ((isInterval && (!ParamValidator.checkIntRanged(nFirstDay, 0, 255) || !ParamValidator.checkIntRanged(nLastDay, 0, 255) || nFirstDay > nLastDay)
                || (!isInterval && !ParamValidator.checkIntRanged(nLastDay, 0, 999))))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            // Layout: 0 for an interval or 1 otherwise, then both days as three-character Int2Str
            // fields, then 1 for a long report or 0, for 8 characters.
            String strData = string.Format("{0}{1}{2}{3}", isInterval ? 0 : 1, GenericFunctions.Int2Str(nFirstDay, 3), GenericFunctions.Int2Str(nLastDay, 3), isLongReport ? 1 : 0);

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.PRINT_EVENTLOG_REPORT;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strData);

            // Printed with the long timeout.
            return sendFPCommand(cmdMsg, FCUConfiguration.longTimeout);
        }

        /// <summary>
        /// Gets Event Log report
        /// </summary>
        /// <param name="nDayIndex"></param>
        /// <param name="nStartIndex"></param>
        /// <param name="nLogCount"></param>
        /// <param name="eventLog"></param>
        /// <returns></returns>
        public int fcuGetLogs(int nDayIndex, int nStartIndex, int nLogCount, out EventLogReport eventLog)
        {
            LogWrapper.logMethodStart("fcuGetLogs");
            // eventLog is created with the requested count before validation, so it is non-null
            // even when the parameters are rejected.
            eventLog = new EventLogReport(nLogCount);
            // Accepts day index 0 to 255, start index 0 to 4096, and count 1 to 32.
            if (!ParamValidator.checkIntRanged(nDayIndex, 0, 255) || !ParamValidator.checkIntRanged(nStartIndex, 0, 4096) || !ParamValidator.checkIntRanged(nLogCount, 1, 32))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            // Layout: day index in 3, start index in 4 and count in 3 through Int2Str, for 10
            // characters.
            String strData = string.Format("{0}{1}{2}", GenericFunctions.Int2Str(nDayIndex, 3), GenericFunctions.Int2Str(nStartIndex, 4), GenericFunctions.Int2Str(nLogCount, 3));

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_EVENT_LOG;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strData);

            return _getLogs(cmdMsg, ref eventLog);
        }

        /// <summary>
        /// Sends with the null handler. When a reply arrived and the send succeeded,
        /// EventLogReport's parse result becomes the return code.
        /// </summary>
        private int _getLogs(FPCommand cmdSend, ref EventLogReport eventLog)
        {
            FPCommand cmdMsgOut;
            int result = sendFPCommand(cmdSend, out cmdMsgOut, NullCallBackHandler.Instance);
            if (cmdMsgOut != null && result.isSuccess())
                return eventLog.parseEventLogReport(cmdMsgOut.CmdData);
            return result;
        }


        /// <summary>
        /// Justification start
        /// </summary>
        /// <returns></returns>
        public int fcuEJBegin()
        {
            LogWrapper.logMethodStart("fcuEJBegin");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.EJ_BEGIN;

            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Justification end
        /// </summary>
        /// <returns></returns>
        public int fcuEJEnd()
        {
            LogWrapper.logMethodStart("fcuEJENd");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.EJ_END;

            return sendFPCommand(cmdMsg);
        }


        /// <summary>
        /// Gets fiscal unit state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public int fcuGetInfo(out FCUState state)
        {
            LogWrapper.logMethodStart("fcuGetInfo");
            // Public entry to getState, so a successful call also settles the stored service or
            // secure mode.
            return getState(out state);
        }

        /// <summary>Gets remaining balance for given tender type if there is an active FP document</summary>
        /// <param name="tenderType"></param>
        /// <param name="remainingBalance"></param>
        /// <remarks>
        /// This command is valid only if there is an active fiscal printer document. To trigger this command Cashier should be logged in.
        /// TenderType=0 is in use only to initialize system. <b>Doesn't used on a transaction.</b> Should be requested before any trx.
        /// This command should be used with TenderType=0 before making payment by any other method (e.g. Credit Card).
        /// As turkish law says, POS (Web Service) should learn details of previous service from Fiscal Unit 
        /// and print it when printing a payment receipt.
        /// </remarks>
        /// <returns>Returns a result code. 0 is success</returns>
        public int fcuGetPaymentRemaining(int tenderType, out int remainingBalance)
        {
            LogWrapper.logMethodStart("fcuGetPaymentRemaining");
			// -1 means no value; it stays so on any failed send.
			remainingBalance = -1;
            ParamList plb = new ParamList();
            // The tender type, as one digit, is the only data.
            plb.addInt(tenderType, 1);

            FPCommand cmdMsgOut;

            int result = sendFPCommand(FPCOMMAND_ID.GET_PAYMENT_REMAINING, plb, out cmdMsgOut);

            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                // Convert.ToInt32 on the decoded reply throws on non-numeric text rather than
                // returning a result code.
                remainingBalance = Convert.ToInt32(Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData));
            }
            return result;
        }


        /// <summary>Gets TSM Diagnostic Info</summary>
        /// <param name="printReport"></param>
        /// <param name="tsmInfo"></param>
        /// <remarks>
        /// With this command you can trigger TSM Diagnostic Test 
        /// </remarks>
        /// <returns>Returns a result code. 0 is success</returns>
        public int fcuTSMDiagnostic(int printReport, out TSMInfo tsmInfo)
        {
            LogWrapper.logMethodStart("fcuTSMDiagnostic");
            // tsmInfo stays null unless the send succeeds. The report flag goes as its decimal
            // text, and the long timeout applies.
            tsmInfo = null;
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.TSM_DIAGNOSTIC;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(printReport.ToString());

            FPCommand cmdMsgOut;
            int res = sendFPCommand(cmdMsg, out cmdMsgOut, FCUConfiguration.longTimeout);

            if (res == (int)ERROR_CODE.EC_ERR_NO_ERROR)
                tsmInfo = TSMInfo.parseFromCmdBytes(cmdMsgOut.CmdData);

            return res;
        }

        /// <summary>
        /// Printer is active or not
        /// </summary>
        /// <param name="strStatus"></param>
        /// <returns></returns>
        public int fcuPrinterStatus(out string strStatus)
        {
            LogWrapper.logMethodStart("fcuPrinterStatus");
            strStatus = "";

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_PRINTIER_STATE;

            FPCommand cmdMsgOut;
            int result = sendFPCommand(cmdMsg, out cmdMsgOut);

            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                // On success the whole decoded reply becomes the status text.
                strStatus = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData);
            }
            return result;
        }

        /// <summary>
        /// Open receipt(Normal)
        /// </summary>
        /// <param name="nReceiptNo"></param>
        /// <returns></returns>
        public int fcuOpenReceiptNonFiscal(out int nReceiptNo)
        {
            LogWrapper.logMethodStart("fcuOpenReceiptNonFiscal");
            FPCommand fpMsg = new FPCommand();
            fpMsg.CmdId = (byte)FPCOMMAND_ID.OPEN_RECEIPT;
            // OPEN_RECEIPT carries no data; openReceipt reads the receipt number from the reply.
            return openReceipt(fpMsg, out nReceiptNo);
        }

        /// <summary>
        /// Opens Receipt(Invoice type)
        /// </summary>
        /// <param name="receipt"></param>
        /// <param name="receiptNo"></param>
        /// <returns></returns>
        public int fcuOpenReceipt(Receipt receipt, out int receiptNo)
        {
            LogWrapper.logMethodStart("fcuOpenReceipt");
            receiptNo = 0;
            
            ParamList pl = new ParamList();
            // Layout: receipt type as a raw char from its numeric value, tax number padded to 16,
            // reference number to 30, date text to 10, invoice amount in 12, then the transport
            // flag, commission in 12 and commission department in 1. After those come the
            // second-copy flag, invoice information padded to 512 and order id in 4.
            pl.addChar(Convert.ToChar(Convert.ToInt32(receipt.type)));
            pl.addStringRigthPadded(receipt.taxNumber, 16, true);
            pl.addStringRigthPadded(receipt.referanceNumber, 30, true);
            pl.addStringRigthPadded(receipt.date.getAsString(),10, true);
            pl.addInt(receipt.invoiceAmount, 12);
            pl.addBoolean(receipt.isTransportDocument);
            pl.addInt(receipt.commission, 12);
            pl.addInt(receipt.commissinDepartmentIndex, 1);
            pl.addBoolean(receipt.isPrintSecondCopy);
            if (receipt.orderId != 0)
            {
                pl.addStringRigthPadded(receipt.invoiceInformation, 512, true);
            }
            else
            {
                pl.addStringRigthPadded(receipt.invoiceInformation, 512, true);
            }
            pl.addInt(receipt.orderId, 4);
            FPCommand cmdMsgOut;
            int result = sendFPCommand(FPCOMMAND_ID.OPEN_INVOICE, pl, out cmdMsgOut);

            // The receipt number is the first six reply characters.
            return getFirstIntFromFPCommand(result, cmdMsgOut, 6, out receiptNo);
        }

        /// <summary>
        /// Sends a prepared receipt-open command and parses the number the same way as the other
        /// open calls.
        /// </summary>
        private int openReceipt(FPCommand cmd, out int nReceiptNo)
        {
            nReceiptNo = 0;
            
            FPCommand cmdMsgOut;

            int result = sendFPCommand(cmd, out cmdMsgOut);

            return getFirstIntFromFPCommand(result, cmdMsgOut, 6, out nReceiptNo);

        }

        /// <summary>
        /// Common reply reader. On a failed send it returns the send code with nValue 0. On success
        /// it parses the first len characters, so len 6 on 000123XYZ gives 123.
        /// </summary>
        private int getFirstIntFromFPCommand(int result, FPCommand cmdResult, int len, out int nValue)
        {
            nValue = 0;
            if (result != (int)ERROR_CODE.EC_ERR_NO_ERROR)
                return result;
            // A reply without data becomes an empty string, which fails TryParse.
            String strReceiptNo = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdResult.CmdData == null ? new byte[0] : cmdResult.CmdData.Take(len).ToArray());

            // Parse failures are logged with the text that was read, and they turn a successful
            // send into EC_ERR_DATA_PARSE.
            if (!Int32.TryParse(strReceiptNo, out nValue))
            {
                LogWrapper.logError("Cannot parse command data , Printer responded message but cannot read int from response (" + strReceiptNo + ")");
                return (int)ERROR_CODE.EC_ERR_DATA_PARSE;
            }
            return result;
        }

        /// <summary>
        /// Get App Version list
        /// </summary>
        /// <param name="strVerFiscal"></param>
        /// <param name="strVerEvent"></param>
        /// <param name="strVerMemory"></param>
        /// <returns></returns>
        public int fcuAppVersions(out string strVerFiscal, out string strVerEvent, out string strVerMemory)
        {
            LogWrapper.logMethodStart("fcuAppVersions");
            AppVersion appVersions;
            // Delegates to fcuAppVersions2 and copies three of its fields. On a failed send they
            // come from a freshly constructed AppVersion.
            int result = fcuAppVersions2(out appVersions);
            strVerFiscal = appVersions.fiscalAppVersion;
            strVerEvent = appVersions.eventLog;
            strVerMemory = appVersions.fiscalMemory;
            return result;
        }

        /// <summary>
        /// Gets two App versions
        /// </summary>
        /// <param name="appVer"></param>
        /// <returns></returns>
        public int fcuAppVersions2(out AppVersion appVer)
        {
            LogWrapper.logMethodStart("fcuAppVersions2");
            // A fresh AppVersion is the output when the send fails.
            appVer = new AppVersion();
            FPCommand cmdMsg = new FPCommand(FPCOMMAND_ID.GET_APP_VERSIONS.toByte());


            FPCommand cmdMsgOut;
            int result = sendFPCommand(cmdMsg, out cmdMsgOut);
            if (result.isSuccess())
            {
                appVer = AppVersion.parseFromCmdBytes(cmdMsgOut.CmdData);
            }


            return result;
        }


        /// <summary>
        /// converts errorcode to code into a user friendly message.
        /// </summary>
        /// <param name="error"> Error code </param>
        /// <param name="outStr"> Error message </param>
        public void fcuErrorCodeAsString(int error, out String outStr)
        {
            // The result starts with the code in upper-case hex and a colon; 26, for example,
            // gives 1A: followed by a name.
            String rst = error.ToString("X") + ":";
            // Enum.IsDefined is given a uint, which it accepts only when ERROR_CODE's underlying
            // type is uint. Defined codes get their ERROR_CODE name.
            if (Enum.IsDefined(typeof(ERROR_CODE), (uint)error))
                rst += Enum.GetName(typeof(ERROR_CODE), error);
            else
            {
                // Other codes are looked up in ErrorInfo. An UnknownErrorException falls back to
                // GenericFunctions' text for the code in ERROR_CODE_FCU; other exceptions reach
                // the caller.
                try
                {
                    rst += ErrorInfo.getErrorDetail(error).Id;
                }
                catch (UnknownErrorException)
                {
                    rst += TalvaBex.Util.GenericFunctions.getEnumAsString(typeof(ERROR_CODE_FCU), (uint)error);
                }

            }
            outStr = rst;
        }

        /// <summary>
        /// Gets detailed error information
        /// </summary>
        /// <param name="error">Error code as int</param>
        /// <param name="errorDetail">Error information object contains details,Code,ID and fixing instructions</param>
        public void fcuGetErrorDetails(int error, out ErrorInformation errorDetail)
        {
            errorDetail = new ErrorInformation();
            String rst = error.ToString("X") + ":";
            // For an ERROR_CODE member only the message is filled, by appending the name. Other
            // codes fill code, detail, id and message from ErrorInfo; an unknown code appends the
            // ERROR_CODE_FCU text to the message.
            if (Enum.IsDefined(typeof(ERROR_CODE), (uint)error))
                errorDetail.message += Enum.GetName(typeof(ERROR_CODE), error);
            else
            {
                try
                {
                    ErrorDetail err = ErrorInfo.getErrorDetail(error);
                    errorDetail.code = err.Code;
                    errorDetail.detail = err.Detail;
                    errorDetail.ID = err.Id;
                    errorDetail.message = err.Message;
                }
                catch (UnknownErrorException)
                {
                    errorDetail.message += TalvaBex.Util.GenericFunctions.getEnumAsString(typeof(ERROR_CODE_FCU), (uint)error);
                }
            }
        }

        #region UNIT SPESIFIED COMMANDS

        /// <summary>
        /// Fiscal Unit DDevice Matching Procedure
        /// </summary>
        /// <param name="nDeviceType"></param>
        /// <param name="nConnectionType"></param>
        /// <param name="nBaudRate"></param>
        /// <param name="nPortNumber"></param>
        /// <returns></returns>
        public int fcuMatchDevice(int nDeviceType, int nConnectionType, int nBaudRate, int nPortNumber)
        {
            LogWrapper.logMethodStart("fcuMatchDevice");
            int result;
            // Accepts device and connection type 1 or 2, nBaudRate 0 to 9, and port 0 to 999999.
            // Valid values go straight to the communicator's matching routine, bypassing
            // sendFPCommand and its mode probe.
            if (!ParamValidator.checkIntRanged(nDeviceType, 1, 2)
                || !ParamValidator.checkIntRanged(nConnectionType, 1, 2)
                || !ParamValidator.checkIntRanged(nBaudRate, 0, 9)
                || !ParamValidator.checkIntRanged(nPortNumber, 0, 999999))
                result = (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            else
                result = communucator.sendDeviceMatchingCommand(nDeviceType, nConnectionType, nBaudRate, nPortNumber);
            LogWrapper.logMethodEnd("fcuMatchDevice", result + "");
            return result;
        }

        /// <summary>
        /// Eft Matching
        /// </summary>
        /// <param name="eftType"></param>
        /// <param name="posSerialNumber"></param>
        /// <returns></returns>
        public int fcuMatchEft(int eftType, string posSerialNumber)
        {
            LogWrapper.logMethodStart("fcuMatchEft");
            ParamList pl = new ParamList();
            // EFT type in 1 digit, with the POS serial number unpadded up to 12.
            pl.addInt(eftType, 1);
            pl.addStringNoPadded(posSerialNumber, 12, true);
            return sendFPCommand(FPCOMMAND_ID.EFT_MATCH, pl);
        }

       
        /// <summary>
        /// Encoding test
        /// </summary>
        /// <param name="inPut"></param>
        /// <param name="outPut"></param>
        public void testString(string inPut, out string outPut)
        {
            // Returns a fixed run of Turkish letters followed by the input twice, so ab gives the
            // run then abab. Nothing is sent to the device.
            outPut = "iİşŞçÇöÖğĞüÜ" + inPut + inPut;
        }

        /// <summary>
        /// Gets security info
        /// </summary>
        /// <param name="securityInfoStr"></param>
        /// <returns></returns>
        public int fcuGetSecurityInfo(out string securityInfoStr)
        {
            LogWrapper.logMethodStart("fcuGetSecurityInfo");
            securityInfoStr = "";
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_SEC_INFO;

            FPCommand cmdMsgOut;
            int result = sendFPCommand(cmdMsg, out cmdMsgOut);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                if (cmdMsgOut != null)
                {
                    // The text is taken only when the reply holds at least 8 bytes. A shorter
                    // reply leaves it empty while the result still reports success.
                    if (cmdMsgOut.CmdData.Length >= 8)
                    {
                        securityInfoStr = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData);

                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Logs out
        /// </summary>
        /// <returns></returns>
        public int fcuLogout()
        {
            LogWrapper.logMethodStart("fcuLogOut");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.LOGOUT;

            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Sends Logo image data via seriport. Before this seriport should be opened via:fcuOpen command
        /// </summary>
        /// <param name="id"></param>
        /// <param name="filePath"></param>
        ///<see cref="fcuOpen"/>
        public int fcuSaveLogo(int id, string filePath)
        {
            LogWrapper.logMethodStart("fcuSaveLogo");

            // Accepts logo slot 0 to 9 and a file that ParamValidator.checkLogoFile accepts.
            if (!ParamValidator.checkIntRanged(id, 0, 9))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (!ParamValidator.checkLogoFile(filePath))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            // The whole file is read at once; IO exceptions from File.ReadAllBytes reach the
            // caller.
            byte[] wholeFileData = File.ReadAllBytes(filePath);
            int packageSize = 512;
            int offset = 0;
            // The file goes in 512-byte chunks, with flag 0 on the first and 1 on the rest. A
            // 1300-byte file, for example, goes as 512, 512 and 276 bytes.
            while (true)
            {
                int packageDataLength = ((wholeFileData.Length - offset) > packageSize ? packageSize : wholeFileData.Length - offset);
                byte[] packageData = new byte[packageDataLength];
                Array.Copy(wholeFileData, offset, packageData, 0, packageDataLength);

                int result = saveLogo(id, offset == 0 ? 0 : 1, packageData);

                // The first failing chunk ends the upload with its code; chunks already sent stay
                // sent.
                if (result != (int)ERROR_CODE.EC_ERR_NO_ERROR)
                    return result;
                offset += packageDataLength;
                // An empty file sends one empty chunk with flag 0 and then stops.
                if (offset >= wholeFileData.Length)
                    break;
            }
            return (int)ERROR_CODE.EC_ERR_NO_ERROR;
        }

        /// <summary>
        /// Send logo data via seriport
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dataFlag"></param>
        /// <param name="packageData"></param>
        /// <returns></returns>
        private int saveLogo(int id, int dataFlag, byte[] packageData)
        {
            // The flag must be 0 or 1, and the data must be non-null and at most 512 bytes, the
            // chunk size fcuSaveLogo uses.
            if (!ParamValidator.checkIntRanged(dataFlag, 0, 1))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (packageData == null)
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            if (packageData.Length > 512)
                return (int)ERROR_CODE.CE_ERR_LOGO_SIZE_OVERFLOW;
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.UPLOAD_LOGO;
            // The payload is a two-byte header followed by the chunk, so a full chunk gives 514
            // bytes.
            Byte[] firstByte = new byte[2 + packageData.Length];

            // The id and flag are written as text and the first two encoded bytes copied in. Id 0
            // to 9 with flag 0 or 1 gives two digits, for example 31.
            byte[] header = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(id + "" + dataFlag);
            Array.Copy(header, firstByte, 2);

            firstByte[0] = (byte)id;
            Array.Copy(packageData, 0, firstByte, 2, packageData.Length);

            cmdMsg.CmdData = firstByte;

            return sendFPCommand(cmdMsg);
        }

        #endregion

        #endregion

        #region utility functions

        /// <summary>Converts error code to user readable format</summary>
        /// <returns>
        /// A user readable error code
        /// </returns>
        public static string getErrorCode(int error)
        {
            // Static helper used in log lines throughout. It goes through Instance, so it builds
            // the singleton if nothing else has.
            string outStr;
            Instance.fcuErrorCodeAsString(error, out outStr);
            return outStr;
        }

        /// <summary>
        /// SELF_TT with no data and the default port timeout.
        /// </summary>
        public int fcuPrintDiagnogistics(){
            LogWrapper.logMethodStart("fcuPrintDiagnogistics");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.SELF_TT;

            return sendFPCommand(cmdMsg);
        }
        
        /// <summary>
        /// The parameter update request uses the long timeout.
        /// </summary>
        public int fcuParamUpdate()
        {
            LogWrapper.logMethodStart("fcuParamUpdate");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.PARAM_REQUEST;

            return sendFPCommand(cmdMsg, FCUConfiguration.longTimeout);
        }

        /// <summary>
        /// The software update request uses the default port timeout.
        /// </summary>
        public int fcuSoftwareUpdate()
        {
            LogWrapper.logMethodStart("fcuSoftwareUpdate");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.SW_UPDATE_REQUEST;

            return sendFPCommand(cmdMsg);
        }

        public int fcuCheckRestoreHealth()
        {
            int result=(int)ERROR_CODE.EC_ERR_NO_ERROR;
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                LogWrapper.logMethodStart("fcuCheckRestoreHealth");
                FPCommand cmdMsg = new FPCommand();
                cmdMsg.CmdId = (byte)FPCOMMAND_ID.CRITICAL_HEALTH;

                // The health check uses the long timeout and logs its result as a raw number, not
                // through getErrorCode.
                result = sendFPCommand(cmdMsg, FCUConfiguration.longTimeout);
                LogWrapper.logMethodEnd("fcuCheckRestoreHealth", result + "");
            }
            return result;
        }

        /// <summary>
        /// Resets fiscal printer configuration to factory setting
        /// WARN! Info Which stores about EFT or Store info will be lost
        /// </summary>
        /// <returns></returns>
        public int fcuResetParameters()
        {
            LogWrapper.logMethodStart("fcuResetParameters");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.DEFAULTS;

            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// FACTORY_ADMIN_RESET goes with no data.
        /// </summary>
        public int fcuResetUsers()
        {
            LogWrapper.logMethodStart("fcuResetUsers");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.FACTORY_ADMIN_RESET;

            return sendFPCommand(cmdMsg);
        }

        public int fcuAddUser(int nType, string strUserName, string strPassWord)
        {
            LogWrapper.logMethodStart("fcuAddUser");
            // Accepts user type 1 or 2, a name up to MAX_USER_NAME_SIZE and a password up to
            // MAX_PASS_WORD_SIZE.
            if (!ParamValidator.checkIntRanged(nType, 1, 2)
                || !ParamValidator.checkStr(strUserName, MAX_USER_NAME_SIZE, true, "")
                || !ParamValidator.checkStr(strPassWord, MAX_PASS_WORD_SIZE, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.ADD_USER;

            // Type digit, then the name space-padded to 11 and the password to 6, for 18
            // characters. For example, 1, cashier and abcd give 1, cashier plus four spaces, then
            // abcd plus two spaces.
            string cmdData = string.Format("{0}{1}{2}", nType, strUserName.PadRight(MAX_USER_NAME_SIZE), strPassWord.PadRight(MAX_PASS_WORD_SIZE));
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(cmdData);

            return sendFPCommand(cmdMsg);
        }

        public int fcuGetUsers(out String strUsers)
        {
            LogWrapper.logMethodStart("fcuGetUsers");
            strUsers = "";

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.GET_USERS;

            FPCommand cmdMsgOut;
            int result = sendFPCommand(cmdMsg, out cmdMsgOut);

            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                // A success without a reply object is reported as EC_ERR_DATA_PARSE. A reply
                // without data gives an empty user string.
                if (cmdMsgOut == null)
                {
                    LogWrapper.logError("Response received but cmdout is null");
                    return (int)ERROR_CODE.EC_ERR_DATA_PARSE;
                }
                strUsers = cmdMsgOut.CmdData == null ? "" : Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData);
            }
            return result;
        }

        public int fcuDeleteUser(string strUserName)
        {
            LogWrapper.logMethodStart("fcuDeleteUser");
            // The name may be up to 11 characters and is space-padded to 11 as the only data.
            if (!ParamValidator.checkStr(strUserName, MAX_USER_NAME_SIZE, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;


            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.DELETE_USER;

            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strUserName.PadRight(MAX_USER_NAME_SIZE));
            return sendFPCommand(cmdMsg);
        }

        public int fcuChangePassword(String strUserName, String strPassWord)
        {
            LogWrapper.logMethodStart("fcuChangePassword");
            if (!ParamValidator.checkStr(strUserName, MAX_USER_NAME_SIZE, true, "")
                || !ParamValidator.checkStr(strPassWord, MAX_PASS_WORD_SIZE, true, ""))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.CHANGE_USER_PASS;

            // Name padded to 11 and password to 6, for 17 characters with no type prefix.
            string cmdData = strUserName.PadRight(MAX_USER_NAME_SIZE) + strPassWord.PadRight(MAX_PASS_WORD_SIZE);
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(cmdData);
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// StorageTest result 
        /// </summary>
        /// <param name="strStatus"></param>
        /// <returns></returns>
        public int fcuStorageTest(out string strStatus)
        {
            LogWrapper.logMethodStart("fcuStorageTest");
            strStatus = "";

            FPCommand cmdMsg = new FPCommand();
            // Uses the communicator's storage test path with a fixed ID and the payload Test,
            // outside sendFPCommand and its mode probe.
            cmdMsg.ID = 0xDFD000;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes("Test");
            FPCommand cmdMsgOut;
            int result = communucator.sendStorageTestMsg(cmdMsg, out cmdMsgOut);

            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                strStatus = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData);
            }
            return result;
        }

        /// <summary>
        /// Open P/L process
        /// </summary>
        /// <param name="nType">
        /// pick-up/loan 
        /// 0 = Pick-Up---1 = Loan---
        /// </param>
        /// <returns></returns>
        public int fcuOpenPickUpLoan(int nType)
        {
            LogWrapper.logMethodStart("fcuOpenPickUpLoan");
            FPCommand cmdMsg = new FPCommand();
            // The command id is set before validation, but nothing is sent unless nType is 0 (sent
            // as P) or 1 (sent as L).
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.OPEN_LOAN_TOTAL;
            if (!ParamValidator.checkIntRanged(nType, 0, 1))
            {
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            }
            string strCmdData = nType == 0 ? "P" : "L";
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strCmdData);
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Add P/U or L amount
        /// </summary>
        /// <param name="nCurrency">
        /// 0=TL---Maximum payment line number that a doc can be opened.
        /// </param>
        /// <param name="nCount"></param>
        /// <param name="nAmount"> Amount in kurus </param>
        /// <param name="description"></param>
        /// <returns></returns>
        public int fcuAddPickUpLoanAmount(int nCurrency, int nCount, int nAmount, string description)
        {
            LogWrapper.logMethodStart("fcuAddPickUpLoanAmount");
            ParamList pl = new ParamList();
            // Layout: currency in 1, count in 3, amount in 8, and description padded to 10, for 22
            // characters.
            pl.addInt(nCurrency, 1);
            pl.addInt(nCount, 3);
            pl.addInt(nAmount, 8);
            pl.addStringRigthPadded(description, 10, true);

            return sendFPCommand(FPCOMMAND_ID.ADD_COIN, pl);
        }

        /// <summary>
        /// Cancels current P/L operation.
        /// </summary>
        /// <returns></returns>
        public int fcuVoidPickUpLoan()
        {
            LogWrapper.logMethodStart("fcuVoidPickUpLoan");
            FPCommand cmdMsg = new FPCommand();
            // Cancels the open pick-up or loan with no data.
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.CANCEL_LOAN_TOTAL;
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Closes current P/L operation
        /// </summary>
        /// <returns></returns>
        public int fcuClosePickUpLoan()
        {
            LogWrapper.logMethodStart("fcuClosePickUpLoan");
            FPCommand cmdMsg = new FPCommand();
            // Closes the open pick-up or loan with no data.
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.CLOSE_LOAN_CMD;
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Text on CD
        /// </summary>
        /// <param name="nLine"></param>
        /// <param name="strMessage"></param>
        /// <returns></returns>
        public int fcuDisplayCustomerMessage(int nLine, string strMessage)
        {
            LogWrapper.logMethodStart("fcuDisplayCustomerMessage");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.PRINT_CD_TEXT;

            if (!ParamValidator.checkIntRanged(nLine, 1, 2)
                 || !ParamValidator.checkStr(strMessage, MAX_CUS_DISP_TEXT_SIZE, true, ""))
            {
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            }
            String strData = string.Format("{0}{1}", nLine, strMessage.PadRight(MAX_CUS_DISP_TEXT_SIZE));
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(strData);

            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Prints last z value to a file
        /// </summary>
        /// <param name="zNo"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public int fcuZFile(int zNo, string fileName)
        {
            LogWrapper.logMethodStart("fcuZFile");
            // Accepts Z number 0 to 9999, sent zero-padded to 4, so 57 goes as 0057.
            if (!ParamValidator.checkIntRanged(zNo, 0, 9999))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.FILE_Z_REPORT;
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(zNo.ToString().PadLeft(4, '0'));
            string strFileName = fileName;
            // A null file name falls back to Reports under RootPath with the unpadded number, for
            // example 57_z.rpt. An empty string is passed on as given.
            if (fileName == null)
            {
                String reportDir = Path.Combine(GenericFunctions.RootPath, "Reports");
                strFileName = Path.Combine(reportDir, zNo + "_z.rpt");
            }

            // Default port timeout, with the reply routed to a FileCallBackHandler for the path.
            return sendFPCommand(cmdMsg, new FileCallBackHandler(strFileName));
        }

        /// <summary>
        /// Prints fiscal report into a file
        /// </summary>
        /// <param name="dateInfo"></param>
        /// <param name="type">Report types:
        /// 0 : detailed by department
        /// 1 : summary
        /// 2 : detailed by type
        /// 3 : informative
        /// </param>
        /// <param name="fileName">File name to save information(if the file already exists it will be overwritten)</param>
        /// <returns></returns>
        public int fcuGetFiscalReport(DateInfo dateInfo, int type, string fileName)
        {
            LogWrapper.logMethodStart("fcuGetFiscalReport");
            if (!ParamValidator.checkIntRanged(0, 9999))
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.FILE_FISCAL_REPORT;
            // The payload is year in 4, month in 2 and day in 2, zero-padded, followed by the
            // report type as decimal text.
            string cmdData = dateInfo.year.ToString().PadLeft(4, '0') +
                                dateInfo.month.ToString().PadLeft(2, '0') +
                                dateInfo.day.ToString().PadLeft(2, '0') +
                                type.ToString();

            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(cmdData);
            string strFileName = fileName;
            // The default file name reuses the whole payload, date and type together, before
            // _fiscal_report.rpt.
            if (fileName == null)
            {
                String reportDir = Path.Combine(GenericFunctions.RootPath, "Reports");
                strFileName = Path.Combine(reportDir, cmdData + "_fiscal_report.rpt");
            }
            // The handler-taking timeout overload applies the long timeout around this send.
            return sendFPCommand(cmdMsg, FCUConfiguration.longTimeout, new FileCallBackHandler(strFileName));
        }

        /// <summary>
        /// Get Receipt Document Report
        /// In the same day the interval has a limitation of ten days.
        /// if the start and end date is set to the same value the zreport belonging that specified record will be retrieved
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="documentType">
        /// 0:ZReportReceiptSenseRecord, 1:SettlementReceiptSenseRecord, 2:NonFiscalReceiptSenseRecord, 3:EndOfDay, 4:CreditCollectionTicket
        /// 5:DebitCollectionTicket, 6:TransportDocumentRecord, 7:CustomerInvoice, 8:PurchasedInvoice, 9:ServiceInvoice, 
        /// 10:SaleDocument, 11:PurchaseTicket, 12:RefundCollectionTicket, D:MasterInvoice, E:InvoiceSenseRecord, F:ReceiptInvoice
        /// </param>
        /// <param name="reportType"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public int fcuGetReceiptDocumentReport(DateInfo startDate, DateInfo endDate, int documentType, int reportType, string fileName)
        {
            LogWrapper.logMethodStart("fcuGetReceiptDocumentReport");

            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.FILE_RECEIPT_DOCUMENT_REPORT;
            ParamList pl = new ParamList();
            // Both dates become eight-digit year, month and day strings and are added together as
            // one unpadded 16-character field.
            string startDataLine = startDate.year.ToString().PadLeft(4, '0') +
                                startDate.month.ToString().PadLeft(2, '0') +
                                startDate.day.ToString().PadLeft(2, '0');
            string endDataLine = endDate.year.ToString().PadLeft(4, '0') +
                                endDate.month.ToString().PadLeft(2, '0') +
                                endDate.day.ToString().PadLeft(2, '0');
            pl.addStringNoPadded(startDataLine + endDataLine, true);
            // The document type is cast straight to a char, so 7 becomes the character with code
            // 7, not the digit 7.
            pl.addChar((char)documentType);
            pl.addInt(reportType, 1);
            cmdMsg.CmdData = pl.getMsgAsByteArray();
            string strFileName = fileName;
            if (fileName == null)
            {
                String reportDir = Path.Combine(GenericFunctions.RootPath, "Reports");
                // The default file name joins both date strings before
                // _receiptdocument_report.rpt.
                strFileName = Path.Combine(reportDir, startDataLine + "_" + endDataLine + "_receiptdocument_report.rpt");
            }
            // Default port timeout, with the reply routed to a FileCallBackHandler.
            return sendFPCommand(cmdMsg, new FileCallBackHandler(strFileName));
        }

        /// <summary>
        /// Open Receipt Invoice
        /// </summary>
        /// <param name="receiptInvoice"></param>
        /// <param name="docSerialNo"></param>
        /// <returns></returns>
        public int fcuOpenReceiptInvoice(ReceiptInvoice receiptInvoice, out string docSerialNo)
        {

            LogWrapper.logMethodStart("fcuOpenReceiptInvoice");
            ParamList pl = new ParamList();
            docSerialNo = "";
            // Layout: type as a raw char, then tax number 16, name 40, business name 40, address
            // 160, tax office 20, related document number 20 and date 16, all NUL-padded.
            // Withholding rate in 2 and additional copy count in 1 come last.
            pl.addChar(Convert.ToChar(Convert.ToInt32(receiptInvoice.type)));
            pl.addStringNullPadded(receiptInvoice.taxNumber, 16);
            pl.addStringNullPadded(receiptInvoice.nameSurname, 40);
            pl.addStringNullPadded(receiptInvoice.businessName, 40);
            pl.addStringNullPadded(receiptInvoice.address, 160);
            pl.addStringNullPadded(receiptInvoice.taxOffice, MAX_CUS_DISP_TEXT_SIZE);
            pl.addStringNullPadded(receiptInvoice.relatedDocumentNo, MAX_CUS_DISP_TEXT_SIZE);
            pl.addStringNullPadded(receiptInvoice.relatedDocumentDate, 16);
            pl.addInt(receiptInvoice.withHoldingRate, 2);
            pl.addInt(receiptInvoice.additionalCopyCount, 1);

            FPCommand cmdMsgOut;
            int result = sendFPCommand(FPCOMMAND_ID.OPEN_RECEIPT_INV, pl, out cmdMsgOut);
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR)
            {
                if (cmdMsgOut.CmdData != null)
                {
                    docSerialNo = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData);
                    // Trailing white space is trimmed from the serial number. NUL characters are
                    // not white space for TrimEnd, so any NULs stay.
                    docSerialNo = docSerialNo.TrimEnd();
                }
            }
            return result;
        }

        /// <summary>
        /// Set Merchant Information
        /// </summary>
        /// <param name="merchantInfo"></param>
        /// <returns></returns>
        public int fcuSetMerchantInfo(MerchantInfo merchantInfo)
        {
            LogWrapper.logMethodStart("fcuSetMerchantInfo");
            ParamList pl = new ParamList();
            // Tax number 16, name 40, business name 40 and address 160, then tax office,
            // mersisNumber and phone number at 20 each, all NUL-padded. Sign type in 1 comes last.
            pl.addStringNullPadded(merchantInfo.taxNumber, 16);
            pl.addStringNullPadded(merchantInfo.nameSurname, 40);
            pl.addStringNullPadded(merchantInfo.businessName, 40);
            pl.addStringNullPadded(merchantInfo.address, 160);
            pl.addStringNullPadded(merchantInfo.taxOffice, MAX_CUS_DISP_TEXT_SIZE);
            pl.addStringNullPadded(merchantInfo.mersisNumber, MAX_CUS_DISP_TEXT_SIZE);
            pl.addStringNullPadded(merchantInfo.phoneNumber, MAX_CUS_DISP_TEXT_SIZE);
            pl.addInt(merchantInfo.signType, 1);
            return sendFPCommand(FPCOMMAND_ID.SEND_SIGN_INFO, pl);
        }

        /// <summary>
        /// Save device certificates to a file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public int fcuGetDeviceCert(String fileName)
        {
            LogWrapper.logMethodStart("fcuGetDeviceCert");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.FILE_NEW_CERTIFICATE;


            // The file name goes to FileCallBackHandler unchanged, with no default path as the
            // report methods have.
            return sendFPCommand(cmdMsg, new FileCallBackHandler(fileName));
        }

        /// <summary>
        /// Make eft payment
        /// </summary>
        /// <param name="tender"></param>
        /// <param name="type"></param>
        /// <param name="acquirerID"></param>
        /// <param name="installment"></param>
        /// <param name="payment"></param>
        /// <param name="info"></param>
        /// <param name="balance"></param>
        /// <param name="authorizationCode"></param>
        /// <returns>Result</returns>
        public int eftPayment(Tender tender, int type, int acquirerID, int installment, out EftPayment payment, out InfoMsg info, out long balance, out string authorizationCode)
        {
            LogWrapper.logMethodStart("eftPayment");
            FPCommand cmdMsg = new FPCommand(FPCOMMAND_ID.EFT_TENDER.toByte());
            // Layout: amount 8, text padded to 42, tender type 1, cash-back 1, payment type 1,
            // acquirer id 4, installment 2, and a trailing 0 in 1, for 60 characters.
            ParamList pl = new ParamList();
            pl.addInt(tender.nTenderAmount, 8);
            pl.addStringRigthPadded(tender.strText, 42, true);
            pl.addInt(tender.nTenderType, 1);
            pl.addInt(tender.nCashBack, 1);
            pl.addInt(type, 1);
            pl.addInt(acquirerID, 4);
            pl.addInt(installment, 2);
            pl.addInt(0, 1);
            cmdMsg.CmdData = pl.getMsgAsByteArray();

            // Stored before sending, so a later continuation call uses this tender even if this
            // send fails.
            _eftFirstTender = tender;


            FPCommand cmdMsgOut;

            // A StatusCallbackHandler accompanies the send. The shared EFT parser reads the reply
            // and can return ERR_EFT_NEED_INFO with the request in info.
            int res = sendFPCommand(cmdMsg, out cmdMsgOut, new StatusCallbackHandler());

            return onEftPaymentCmdExecuted(res, cmdMsgOut, out balance, out authorizationCode, out payment, out info);
        }

        /// <summary>
        /// Eft transaction after receiving events
        /// </summary>
        /// <param name="response"></param>
        /// <param name="info"></param>
        /// <param name="payment"></param>
        /// <param name="balance"></param>
        /// <param name="authorizationCode"></param>
        /// <returns></returns>
        public int eftPayment(InfoMsg response, out InfoMsg info, out EftPayment payment, out long balance, out string authorizationCode)
        {
            LogWrapper.logMethodStart("eftPayment");
            info = new InfoMsg();
            payment = new EftPayment();
            FPCommand cmdMsg = new FPCommand(FPCOMMAND_ID.EFT_TENDER.toByte());

            // The header is rebuilt from the tender stored by the first eftPayment call: its
            // amount in 8, 00 padded with spaces to 42, its type and cash-back as one digit each,
            // and a fixed eight-character tail.
            byte[] startHeader = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(
                GenericFunctions.Int2Str(_eftFirstTender.nTenderAmount, 8) +
                "00".PadRight(42, ' ') +
                GenericFunctions.Int2Str(_eftFirstTender.nTenderType, 1) +
                GenericFunctions.Int2Str(_eftFirstTender.nCashBack, 1) +
                "10000001");

            // The message bytes from response are appended right after the header, sized by
            // response.msg.Length.
            cmdMsg.CmdData = new byte[startHeader.Length + response.msg.Length];
            Array.Copy(startHeader, cmdMsg.CmdData, startHeader.Length);

            Array.Copy(response.msg.Data, 0, cmdMsg.CmdData, startHeader.Length, response.msg.Length);

            FPCommand cmdMsgOut;
            int res = sendFPCommand(cmdMsg, out cmdMsgOut, new StatusCallbackHandler());

            return onEftPaymentCmdExecuted(res, cmdMsgOut, out balance, out authorizationCode, out payment, out info);
        }


        /// <summary>
        /// Parses the response of an eft payment command
        /// </summary>
        /// <param name="res"></param>
        /// <param name="cmdOut"></param>
        /// <param name="balance"></param>
        /// <param name="authorizationCode"></param>
        /// <param name="payment"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private int onEftPaymentCmdExecuted(int res,  FPCommand cmdOut, out long balance, out string authorizationCode, out EftPayment payment, out InfoMsg info)
        {
            // Outputs start as empty objects, balance 0 and an empty code. A failed send returns
            // its code with them unchanged.
            payment = new EftPayment();
            info = new InfoMsg();
            balance = 0;
            authorizationCode = "";

            if (res.isSuccess())
            {
                try
                {
                    // The first 15 reply bytes are a text header: balance in 12, base transaction
                    // type in 1, and step type in 2. The rest is the payload.
                    byte[] headerBytes = cmdOut.CmdData.Take(15).ToArray();
                    byte[] payload = cmdOut.CmdData.Skip(15).ToArray();

                    string header = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(headerBytes);
                    balance = long.Parse(header.Substring(0, 12));

                    // For example, header 000000001500003 gives balance 1500, base type 0 and step
                    // 3.
                    int baseTransactionType = int.Parse(header[12].ToString());
                    int stepType = int.Parse(header.Substring(13, 2));
                    // Base type 0 is a finished payment: the payload is parsed into EftPayment and
                    // the send result is returned. Any other base type is parsed into info with
                    // the step as its type and returns ERR_EFT_NEED_INFO.
                    if (baseTransactionType == 0)
                    {
                        EftPayment.fromCmdBytes(ref payment, payload);
                    }
                    else
                    {
                        info.type = stepType;
                        InfoMsg.fromCmdBytes(ref info, payload);
                        return ERROR_CODE.ERR_EFT_NEED_INFO.toInt();
                    }
                }
                catch (Exception e)
                {
                    // A short or non-numeric header, or a null payload, throws inside the try and
                    // becomes EC_ERR_DATA_PARSE.
                    LogWrapper.logExeption(e);
                    return ERROR_CODE.EC_ERR_DATA_PARSE.toInt();
                }
            }

            return res;
        }
     
        /// <summary>
        /// Refund transaction
        /// </summary>
        /// <param name="acquirerID"></param>
        /// <param name="stanID"></param>
        /// <param name="batchNo"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public int eftRefund(int acquirerID, int stanID, int batchNo, int amount)
        {
            LogWrapper.logMethodStart("eftRefund");
            ParamList pl = new ParamList();
            // Refund puts a leading 1 where void puts 0; _eftVoidRefund adds the rest.
            pl.addInt(1, 1);
            return _eftVoidRefund(acquirerID, stanID, batchNo, amount, pl);
        }

        /// <summary>
        /// Void transaction
        /// </summary>
        /// <param name="acquirerID"></param>
        /// <param name="stanID"></param>
        /// <param name="batchNo"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public int eftVoid(int acquirerID, int stanID, int batchNo, int amount)
        {
            LogWrapper.logMethodStart("eftVoid");
            ParamList pl = new ParamList();
            pl.addInt(0, 1);
            return _eftVoidRefund(acquirerID, stanID, batchNo, amount, pl);
        }

        /// <summary>
        /// Void/Refund
        /// </summary>
        /// <param name="acquirerID"></param>
        /// <param name="stanID"></param>
        /// <param name="batchNo"></param>
        /// <param name="amount"></param>
        /// <param name="pl"></param>
        /// <returns></returns>
        private int _eftVoidRefund(int acquirerID, int stanID, int batchNo, int amount, ParamList pl)
        {
            // After the prefix come amount 8, acquirer 4, stan 6 and batch 6, for 25 characters.
            // The send uses twice the long timeout.
            pl.addInt(amount, 8);
            pl.addInt(acquirerID, 4);
            pl.addInt(stanID, 6);
            pl.addInt(batchNo, 6);
            FPCommand cmdMsg = new FPCommand((byte)FPCOMMAND_ID.EFT_VOID);
            cmdMsg.CmdData = pl.getMsgAsByteArray();
            return sendFPCommand(cmdMsg, 2 * FCUConfiguration.longTimeout);
        }

        private int sendFPCommand(FPCOMMAND_ID cmdID, ParamList pl)
        {
            // Discards the reply; the short timeout applies through the cmdOut form.
            FPCommand cmdResultDummy;
            return sendFPCommand(cmdID, pl, out cmdResultDummy);
        }

        /// <summary>
        /// The given timeout is applied by the cmdOut timeout overload. A null list sends the
        /// command with no data, as fcuGetOpenOrders does.
        /// </summary>
        private int sendFPCommand(FPCOMMAND_ID cmdID, ParamList pl, long timeout, out FPCommand cmdOut)
        {
            // Only LANNELIXException, thrown while building or sending, is turned into its error code;
            // other exceptions reach the caller.
            try
            {
                FPCommand cmdMsg = new FPCommand(cmdID.toByte());
                if (pl != null)
                    cmdMsg.CmdData = pl.getMsgAsByteArray();
                return sendFPCommand(cmdMsg, out cmdOut, timeout);
            }
            catch (LANNELIXException.LANNELIXException e)
            {
                cmdOut = null;
                string ercm;
                Instance.fcuErrorCodeAsString(e.ErrorCode, out ercm);
                LogWrapper.logError(String.Format("Error while sending {0} command\tResult: {1}\nMessage: {2}", cmdID.ToString(), ercm, e.Message));
                return e.ErrorCode;
            }
        }

        private int sendFPCommand(FPCOMMAND_ID cmdID, ParamList pl, out FPCommand cmdOut)
        {
            // ParamList commands default to FCUConfiguration.shortTimeout, set explicitly rather
            // than left at the current port timeout.
            return sendFPCommand(cmdID, pl, FCUConfiguration.shortTimeout, out cmdOut);
        }


        /// <summary>
        ///EFT request other cashier information
        /// </summary>
        /// <param name="request"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        public int eftInfoRequest(InfoMsg request, out InfoMsg response)
        {
            LogWrapper.logMethodStart("eftInfoRequest");
            // response stays null when the send fails; otherwise InfoMsg's parse result is
            // returned. Twice the long timeout applies.
            response = null;
            FPCommand cmd = new FPCommand(FPCOMMAND_ID.EFT_INFO_REQ.toByte());
            cmd.CmdData = request.toCmdBytes();
            FPCommand cmdOut;
            int res = sendFPCommand(cmd, out cmdOut, 2 * FCUConfiguration.longTimeout);
            if (res.isFailed()) return res;
            response = new InfoMsg();

            
            return response.fromReceivedCmd(cmdOut.CmdData);

        }

        /// <summary>
        /// Retrieves id and names of reachable banks associated to this pos
        /// </summary>
        /// <param name="banks"></param>
        /// <returns></returns>
        public int eftBankList(out BankListHolder banks)
        {
            LogWrapper.logMethodStart("eftBankList");
            // banks starts empty. BankListHolder.fromCmdBytes fills it, and its result becomes the
            // return code after a successful send.
            banks = BankListHolder.create();
            FPCommand cmd = new FPCommand(FPCOMMAND_ID.EFT_BANK_LIST.toByte());

            FPCommand cmdOut;
            int res = sendFPCommand(cmd, out cmdOut);

            if (res.isFailed()) return res;

            return BankListHolder.fromCmdBytes(cmdOut.CmdData, ref banks);
        }

        /// <summary>
        /// Prints second copy of the slip with matching slipType
        /// </summary>
        /// <param name="slipType"></param>
        /// <returns></returns>
        public int eftPrintSecondCopy(int slipType)
        {
            LogWrapper.logMethodStart("eftPrintCopy");
            FPCommand cmd = new FPCommand(FPCOMMAND_ID.EFT_PRINT_COPY.toByte());
            // The slip type goes as one Int2Str character.
            cmd.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(GenericFunctions.Int2Str(slipType, 1));
            return sendFPCommand(cmd);
        }

        /// <summary>
        /// Eft end of day
        /// </summary>
        /// <param name="acquirerID"></param>
        /// <returns></returns>
        public int eftEOD(int acquirerID)
        {
            LogWrapper.logMethodStart("eftEOD");
            FPCommand cmd = new FPCommand(FPCOMMAND_ID.EFT_EOD.toByte());
            // The acquirer id goes as a five-character Int2Str field, with the long timeout.
            cmd.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(GenericFunctions.Int2Str(acquirerID, 5));
            return sendFPCommand(cmd, FCUConfiguration.longTimeout);
        }

        /// <summary>
        /// Every call with just a command and a timeout resolves to this overload, which discards
        /// the reply.
        /// </summary>
        private int sendFPCommand(FPCommand cmd, long timeout)
        {
            FPCommand cmdResultDummy;

            return sendFPCommand(cmd, out cmdResultDummy, timeout);
        }

        /// <summary>
        /// Swaps the port timeout around one send through the mode-probing overload, then restores
        /// the previous value after it returns.
        /// </summary>
        private int sendFPCommand(FPCommand cmd, out FPCommand cmdOut, long timeout)
        {
            long oldPortTimeout = communucator.getPortTimeout();
            communucator.setPortTimeout(timeout);
            int result = sendFPCommand(cmd, out cmdOut);
            communucator.setPortTimeout(oldPortTimeout);

            return result;
        }

        /// <summary>
        /// Prints copy of last document
        /// </summary>
        /// <returns></returns>
        public int fcuPrintCopyLastDocument()
        {
            LogWrapper.logMethodStart("fcuPrintLastDocument");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.PRINT_COPY_LAST_DOCUMENT;

            // Sent with no data; the result name is logged at the end.
            int result = sendFPCommand(cmdMsg);
            LogWrapper.logMethodEnd("fcuPrintLastDocument", getErrorCode(result));
            return result;
        }

        /// <summary>
        /// Sets Ip
        /// </summary>
        /// <param name="useDHCP"></param>
        /// <param name="ip"></param>
        /// <param name="subnetMask"></param>
        /// <param name="network"></param>
        /// <param name="gateWay"></param>
        /// <returns></returns>
        public int fcuSetIp(bool useDHCP, string ip, string subnetMask, string network, string gateWay)
        {
            LogWrapper.logMethodStart("fcuSetIp");
            ParamList pl = new ParamList();
            // The DHCP flag comes first. The four addresses follow only for a static setup, so a
            // DHCP request is just the flag.
            pl.addBoolean(useDHCP);
            if (!useDHCP)
            {
                pl.addIp(ip);
                pl.addIp(subnetMask);
                pl.addIp(network);
                pl.addIp(gateWay);
            }
            FPCommand cmdMsg = new FPCommand((byte)FPCOMMAND_ID.SET_ETH_INFO);
            cmdMsg.CmdData = pl.getMsgAsByteArray();

            // The long timeout applies to this send.
            return sendFPCommand(cmdMsg, FCUConfiguration.longTimeout);
        }

        /// <summary>
        /// Sets Receipt/Document Footer
        /// </summary>
        /// <param name="line"></param>
        /// <param name="footer"></param>
        /// <returns></returns>
        public int fcuSetFooter(int line, string footer)
        {
            LogWrapper.logMethodStart("fcuSetFooter");
            ParamList pl = new ParamList();
            // The line goes as one hex digit via addIntHex, and the text is padded to 42.
            pl.addIntHex(line, 1);
            pl.addStringRigthPadded(footer, 42, true);
            return sendFPCommand(FPCOMMAND_ID.SET_FOOTER, pl);
        }

        /// <summary>
        /// Gets Vat Distributions
        /// </summary>
        /// <param name="dv"></param>
        /// <returns></returns>
        public int fcuGetVatDistributionsByDepartment(out DeptVatDistributions dv)
        {
            LogWrapper.logMethodStart("fcuGetVatDistributionsByDepartment");
            FPCommand cmd = new FPCommand(FPCOMMAND_ID.GET_VAT_DIST_BY_DEPT.toByte());
            // dv is always non-null. Its parse result replaces a successful send result.
            dv = new DeptVatDistributions();
            FPCommand cmdOut;
            int res = sendFPCommand(cmd, out cmdOut);
            if (res.isSuccess())
            {
                res = dv.fromCmdBytes(cmdOut.CmdData);
            }
            return res;
        }

        /// <summary>
        /// Updates Firmware
        /// </summary>
        /// <param name="packageFilePath"></param>
        /// <returns></returns>
        public int fcuUploadSoftwarePackage(string packageFilePath)
        {
            LogWrapper.logMethodStart("fcuUploadSoftwarePackage");
            int result;
            // PackageUpdater drives the transfer over the shared communicator. This method only
            // logs and returns its result.
            PackageUpdater upd = new PackageUpdater(packageFilePath, communucator);
            result = upd.sendUpdatePackage();
            LogWrapper.logMethodFinish("fcuUploadSoftwarePackage", result + "");
            return result;
        }

        /// <summary>
        /// Turns logging on for one message and off again. fcuSmartSoftwareUpdate disables logging
        /// for the whole upload, and only the messages sent through here are written.
        /// </summary>
        public void LogAndDisable(string message)
        {
            LogWrapper.disableLogging(false);
            LogWrapper.logMessage(message,LOG_LEVEL.INFO);
            LogWrapper.disableLogging(true);
            
        }

        /// <summary>
        /// Smart update
        /// </summary>
        /// <param name="packageFilePath"></param>
        /// <returns></returns>
        public int fcuSmartSoftwareUpdate(string packageFilePath)
        {
            LogWrapper.logMethodStart("fcuSmartSoftwareUpdate");
            try
            {
                // The retry budget of 20 covers the whole upload; it is not reset after a part
                // succeeds.
                int timeoutRetryCount = 20;
                LogWrapper.disableLogging(true);

                // The file is read with one Read call into a buffer of its full length.
                FileStream fs = File.OpenRead(packageFilePath);
                byte[] fileData = new byte[fs.Length];
                fs.Read(fileData, 0, fileData.Length);

                byte[] cmdData;
                byte[] hashData;
                byte[] fileName = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(Path.GetFileName(packageFilePath));

                // Parts are 1720 bytes, rounded up, so a 5000-byte file gives 3 data parts.
                int partCount = (int)Math.Ceiling((double)fs.Length / 1720);

                LogAndDisable("Package will be send " + partCount + " parts.");

                byte[] partCountArr = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(partCount.ToString().PadLeft(6, '0'));

                // Progress is logged every partCount / 5 parts, at least every part. With 3 parts
                // that means every part.
                int notificationFrequency = partCount / 5;
                notificationFrequency = notificationFrequency == 0 ? 1 : notificationFrequency;

                // Part 0 carries the hash and file name, and parts 1 to partCount carry data. That
                // makes partCount + 1 commands, 4 for a 5000-byte file; an empty file sends only
                // part 0.
                for (int i = 0; i <= partCount; i++)
                {
                    FPCommand sendFirmwarePart = new FPCommand();
                    sendFirmwarePart.CmdId = (byte)FPCOMMAND_ID.SW_UPDATE_CHUNK_UPLOAD;
                    //real package data length + partcount data +part number data 
                    int cmdDataIndex = 0;
                    int realDataLength;
                    if (i == 0)
                    {
                        // Part 0 holds the part count in 6, its own number in 6, the hash, and the
                        // file name. The buffer reserves 32 bytes for the hash, so
                        // hashCalculator's result must fit in 32 or Array.Copy throws.
                        cmdData = new byte[32 + 6 + 6 + fileName.Length];
                        hashData = SmartUpdate.hashCalculator(packageFilePath);
                        realDataLength = hashData.Length;
                    }
                    else
                    {
                        realDataLength = 1720;
                        // The last part takes what remains, for example 5000 - 2 * 1720 = 1560
                        // bytes for part 3.
                        if (i == partCount)
                            realDataLength = fileData.Length - (i - 1) * 1720;
                        hashData = new byte[realDataLength];
                        // Data parts are the part count in 6, the part number in 6, and the slice
                        // copied from offset (i - 1) * 1720.
                        cmdData = new byte[realDataLength + 6 + 6];
                        Array.Copy(fileData, (i - 1) * 1720, hashData, 0, hashData.Length);
                    }
                    // Part count and part number are zero-padded decimal text, such as 000003 and
                    // 000002.
                    Array.Copy(partCountArr, cmdData, partCountArr.Length);
                    cmdDataIndex += partCountArr.Length;

                    byte[] partNumber = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(i.ToString().PadLeft(6, '0'));
                    Array.Copy(partNumber, 0, cmdData, cmdDataIndex, partNumber.Length);
                    cmdDataIndex += partNumber.Length;

                    Array.Copy(hashData, 0, cmdData, cmdDataIndex, realDataLength);
                    cmdDataIndex += realDataLength;
                    if (i == 0)
                    {
                        Array.Copy(fileName, 0, cmdData, cmdDataIndex, fileName.Length);
                        cmdDataIndex += realDataLength;
                    }
                    sendFirmwarePart.CmdData = cmdData;
                    int partResult = sendFPCommand(sendFirmwarePart);
                    // A part or full-package timeout decrements i, so the loop's increment resends
                    // the same part after 50 ms, until the shared budget runs out.
                    if (partResult == (int)ERROR_CODE.CE_ERR_SW_UPD_PACKAGE_PART_TIMEOUT || partResult == (int)ERROR_CODE.CE_ERR_SW_UPD_PACKAGE_FULL_TIMEOUT)
                    {
                        i--;
                        if (timeoutRetryCount > 0)
                        {
                            LogAndDisable("Timeout occured. retry again.");
                            LogAndDisable("Last successfull part index:" + i);
                            Thread.Sleep(50);
                            timeoutRetryCount--;
                        }
                        else
                        {
                            // Running out of retries, or any other non-success code, throws. The
                            // catch turns every failure, including file errors, into -1 rather
                            // than the device's code.
                            LogAndDisable("Max retry count exceeded.");
                            throw new Exception("fcuSmartSoftwareUpdate exception ->Max retry count exceeded." + i + ". part returns:" + partResult);
                        }
                    }
                    else if (partResult != (int)ERROR_CODE.EC_ERR_NO_ERROR)
                        throw new Exception("fcuSmartSoftwareUpdate exception" + i + ". part returns:" + partResult);
                    else if (i % notificationFrequency == 0)
                        LogAndDisable(i + ". part was successfully sent.");

                }
            }
            catch (Exception e)
            {
                // Logging is switched back on before the exception is logged, so the failure
                // reaches the log.
                LogWrapper.disableLogging(false);
                LogWrapper.logExeption(e);
                return -1;
            }
            // The success path also re-enables logging before logging the finish.
            LogWrapper.disableLogging(false);
            int result = (int)ERROR_CODE.EC_ERR_NO_ERROR;
            LogWrapper.logMethodFinish("fcuSmartSoftwareUpdate", result + "");
            return result;
        }

        /// <summary>
        /// Eft 
        /// </summary>
        /// <param name="ecrOptions"></param>
        /// <param name="acquireId"></param>
        /// <param name="tsmIp"></param>
        /// <param name="tsmPort"></param>
        /// <returns></returns>
        public int eftConfigure(int ecrOptions, int acquireId, string tsmIp, int tsmPort)
        {
            LogWrapper.logMethodStart("eftConfigure");
            ParamList pl = new ParamList();
            // ECR options and acquirer id go as decimal text padded to 10 and 4, then the TSM IP
            // through addZeroAllowedIp, then the port in 5.
            pl.addStringRigthPadded(ecrOptions.ToString(), 10, true);
            pl.addStringRigthPadded(acquireId.ToString(), 4, true);
            pl.addZeroAllowedIp(tsmIp);
            pl.addInt(tsmPort, 5);
            return sendFPCommand(FPCOMMAND_ID.EFT_CONFIGURE, pl);
        }

        /// <summary>
        /// TSM test
        /// </summary>
        /// <param name="nType"></param>
        /// <returns></returns>
        public int fcuTSMTest(int nType)
        {
            LogWrapper.logMethodStart("fcuTSMTest");
            FPCommand cmd = new FPCommand();
            cmd.CmdId = (byte)FPCOMMAND_ID.TSM_TEST;
            // Accepts type 1 to 6, sent as one digit. The command id is set before validation, but
            // nothing is sent on rejection.
            if (!ParamValidator.checkIntRanged(nType, 1, 6))
            {
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            }
            string tmpCmdData = nType + "";
            cmd.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(tmpCmdData);
            return sendFPCommand(cmd);
        }


        /// <summary>
        /// Begins the Order
        /// </summary>
        /// <param name="nOrderType"></param>
        /// <param name="nOrderId"></param>
        /// <returns></returns>
        public int fcuBeginOrder(int nOrderType, out int nOrderId)
        {
            LogWrapper.logMethodStart("fcuBeginOrder");
            ParamList pl = new ParamList();
            // The order type goes in 2; the new order id is the first four reply characters.
            pl.addInt(nOrderType, 2);
            FPCommand cmdMsgOut;
            int result = sendFPCommand(FPCOMMAND_ID.ADVANCE_START, pl, out cmdMsgOut);

            return getFirstIntFromFPCommand(result, cmdMsgOut, 4, out nOrderId);
        }

        /// <summary>
        /// Order add item
        /// </summary>
        /// <param name="nOrderId"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public int fcuAddItem(int nOrderId, Item item)
        {
            LogWrapper.logMethodStart("fcuAddItem");
            ParamList pl = new ParamList();
            // Layout: order id 4, entry id 12, item code padded to 20, text to 40, quantity 4,
            // unit price 8, and department index 1, for 89 characters.
            pl.addInt(nOrderId, 4);
            pl.addInt(item.nEntryId, 12);
            pl.addStringRigthPadded(item.strItemCode, MAX_CUS_DISP_TEXT_SIZE, true);
            pl.addStringRigthPadded(item.strItemText, 40, true);
            pl.addInt(item.nQuantity, 4);
            pl.addInt(item.nUnitPrice, 8);
            pl.addInt(item.nDepartmentIndex, 1);
            FPCommand cmdMsgOut;
            return sendFPCommand(FPCOMMAND_ID.REVIEW_CART, pl, out cmdMsgOut);
        }

        /// <summary>
        /// Order remove item
        /// </summary>
        /// <param name="nEntryId"></param>
        /// <returns></returns>
        public int fcuRemoveItem(int nEntryId)
        {
            LogWrapper.logMethodStart("fcuRemoveItem");
            ParamList pl = new ParamList();
            // The entry id goes in 12, with the short timeout.
            pl.addInt(nEntryId, 12);
            return sendFPCommand(FPCOMMAND_ID.REMOVE_ITEM, pl);
        }

        public int fcuUpdateItemCollection(int nOrderId, ItemList itemList)
        {
            LogWrapper.logMethodStart("fcuUpdateItemCollection");
            int result = (int)ERROR_CODE.EC_ERR_NO_ERROR;
            Item[] allItems = itemList.items;

            // Items go in batches of 12. For example, 30 items make batches of 12, 12 and 6, while
            // 24 items make 2 full batches because a zero remainder becomes 12.
            double batchCount = Math.Ceiling((double)allItems.Count() / 12);
            int lastBatchLength = allItems.Count() % 12;
            if (lastBatchLength == 0)
                lastBatchLength = 12;

            // An empty list runs no batch and returns success; the loop stops after the first
            // failing batch.
            for (int i = 0; i < batchCount && result.isSuccess(); i++)
            {
                // Only the last batch carries flag 1. isLastBatch compares against the double
                // batch count, which is exact for these whole numbers.
                int nLastBatch = Convert.ToInt32(isLastBatch(i, batchCount));
                int currentBatchSize = isLastBatch(i, batchCount) ? lastBatchLength : 12;

                Item[] itemData = new Item[currentBatchSize];
                Array.Copy(allItems, i * 12, itemData, 0, currentBatchSize);

                ParamList pl = new ParamList();
                pl.addInt(nOrderId, 4);
                pl.addInt(nLastBatch, 1);
                pl.addInt(currentBatchSize, 4);
                // Batch header: order id 4, last-batch flag 1, item count 4, and the value 92 in
                // 3, which equals the width of one item record below (12+20+40+4+8+8).
                pl.addInt(92, 3);
                foreach (var item in itemData)
                {
                    pl.addInt(item.nEntryId, 12);
                    pl.addStringRigthPadded(item.strItemCode, MAX_CUS_DISP_TEXT_SIZE, true);
                    pl.addStringRigthPadded(item.strItemText, 40, true);
                    pl.addInt(item.nQuantity, 4);
                    pl.addInt(item.nUnitPrice, 8);
                    pl.addInt(item.nDiscount, 8);
                }

                FPCommand cmdMsgOut;

                result = sendFPCommand(FPCOMMAND_ID.ADVANCE_ITEM_LIST_CMD, pl, out cmdMsgOut);
            }

            return result;

        }

        /// <summary>
        /// True for the final zero-based index, for example index 2 of 3 batches.
        /// </summary>
        bool isLastBatch(int batchIndex, double batchCount)
        {
            return (batchIndex + 1) == batchCount;
        }

        /// <summary>
        /// Order add item discount
        /// </summary>
        /// <param name="nOrderId"></param>
        /// <param name="nEntryId"></param>
        /// <param name="strItemCode"></param>
        /// <param name="nDiscount"></param>
        /// <returns></returns>
        public int fcuAddItemDiscount(int nOrderId, int nEntryId, string strItemCode, int nDiscount)
        {
            LogWrapper.logMethodStart("fcuAddItemDiscount");
            ParamList pl = new ParamList();
            // Order id 4, entry id 12, item code padded to 20, and discount 8, for 44 characters.
            pl.addInt(nOrderId, 4);
            pl.addInt(nEntryId, 12);
            pl.addStringRigthPadded(strItemCode, MAX_CUS_DISP_TEXT_SIZE, true);
            pl.addInt(nDiscount, 8);
            FPCommand cmdMsgOut;

            return sendFPCommand(FPCOMMAND_ID.ADVANCE_ITEM_DISC, pl, out cmdMsgOut);
        }

        /// <summary>
        /// Order add total discount
        /// </summary>
        /// <param name="nOrderId"></param>
        /// <param name="nEntryId"></param>
        /// <param name="nDiscount"></param>
        /// <returns></returns>
        public int fcuAddTotalDiscount(int nOrderId, int nEntryId, int nDiscount)
        {
            LogWrapper.logMethodStart("fcuAddTotalDiscount");
            ParamList pl = new ParamList();
            // Order id 4, entry id 12 and discount 8, for 24 characters.
            pl.addInt(nOrderId, 4);
            pl.addInt(nEntryId, 12);
            pl.addInt(nDiscount, 8);
            FPCommand cmdMsgOut;

            return sendFPCommand(FPCOMMAND_ID.ADVANCE_ADD_DISC, pl, out cmdMsgOut);


        }

        /// <summary>
        /// Order update item discount
        /// </summary>
        /// <param name="nOrderId"></param>
        /// <param name="nEntryId"></param>
        /// <param name="strItemCode"></param>
        /// <param name="nDiscount"></param>
        /// <returns></returns>
        public int fcuUpdateItemDiscount(int nOrderId, int nEntryId, string strItemCode, int nDiscount)
        {
            LogWrapper.logMethodStart("fcuUpdateItemDiscount");
            ParamList pl = new ParamList();
            // Same 44-character layout as fcuAddItemDiscount, sent with ADVANCE_UPD_ITEM_DISC.
            pl.addInt(nOrderId, 4);
            pl.addInt(nEntryId, 12);
            pl.addStringRigthPadded(strItemCode, MAX_CUS_DISP_TEXT_SIZE, true);
            pl.addInt(nDiscount, 8);
            FPCommand cmdMsgOut;
            return sendFPCommand(FPCOMMAND_ID.ADVANCE_UPD_ITEM_DISC, pl, out cmdMsgOut);

        }

        /// <summary>
        /// Order update total discount
        /// </summary>
        /// <param name="nOrderId"></param>
        /// <param name="nEntryId"></param>
        /// <param name="nDiscount"></param>
        /// <returns></returns>
        public int fcuUpdateTotalDiscount(int nOrderId, int nEntryId, int nDiscount)
        {
            LogWrapper.logMethodStart("fcuUpdateTotalDiscount");
            // Same 24-character layout as fcuAddTotalDiscount, sent with ADVANCE_UPD_ADD_DISC.
            ParamList pl = new ParamList();
            pl.addInt(nOrderId, 4);
            pl.addInt(nEntryId, 12);
            pl.addInt(nDiscount, 8);

            FPCommand cmdMsgOut;
            return sendFPCommand(FPCOMMAND_ID.ADVANCE_UPD_ADD_DISC, pl, out cmdMsgOut);
        }


        /// <summary>
        /// Get registered orders
        /// </summary>
        /// <param name="orderList"></param>
        /// <returns></returns>
        public int fcuGetOpenOrders(out OrderList orderList)
        {
            LogWrapper.logMethodStart("fcuGetOpenOrders");
            FPCommand cmdOut;
            // No data is sent. The list stays empty on failure or when the reply has no data, and
            // a parse failure becomes EC_ERR_DATA_PARSE.
            int result = sendFPCommand(FPCOMMAND_ID.ADV_CHK_DOC_OPEN, null, out cmdOut);
            orderList = new OrderList();
            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR && cmdOut.CmdData != null)
                if (!orderList.tryParse(cmdOut.CmdData))
                    return (int)ERROR_CODE.EC_ERR_DATA_PARSE;

            return result;
        }

        /// <summary>
        /// Gets authorized payments
        /// </summary>
        /// <param name="payments"></param>
        /// <returns></returns>
        public int fcuGetAuthorizedEftPayments(out AuthorizedPaymentList payments)
        {
            LogWrapper.logMethodStart("fcuGetAuthorizedEftPayments");
            FPCommand cmdOut;
            // Same pattern as fcuGetOpenOrders, for the authorized EFT payments list.
            int result = sendFPCommand(FPCOMMAND_ID.EFT_AUTH_TRXS, null, out cmdOut);
            payments = new AuthorizedPaymentList();

            if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR && cmdOut.CmdData != null)
                if (!payments.tryParse(cmdOut.CmdData))
                    return (int)ERROR_CODE.EC_ERR_DATA_PARSE;
            return result;
        }

        /// <summary>
        /// Order add tender
        /// </summary>
        /// <param name="nOrderId"></param>
        /// <param name="nTender"></param>
        /// <param name="strText"></param>
        /// <param name="nTenderType"></param>
        /// <returns></returns>
        public int fcuAddTender(int nOrderId, int nTender, string strText, int nTenderType)
        {
            LogWrapper.logMethodStart("fcuAddTender");
            ParamList pl = new ParamList();
            // Order id 4, amount 8, text padded to 42, and tender type 1, for 55 characters.
            pl.addInt(nOrderId, 4);
            pl.addInt(nTender, 8);
            pl.addStringRigthPadded(strText, 42, true);
            pl.addInt(nTenderType, 1);
            FPCommand cmdMsgOut;
            return sendFPCommand(FPCOMMAND_ID.ADVANCE_ADD_TEND, pl, out cmdMsgOut);

        }

        /// <summary>
        /// Order update tender
        /// </summary>
        /// <param name="nOrderId"></param>
        /// <param name="nTender"></param>
        /// <param name="strText"></param>
        /// <param name="nTenderType"></param>
        /// <returns></returns>
        public int fcuUpdateTenderTotal(int nOrderId, int nTender, string strText, int nTenderType)
        {
            LogWrapper.logMethodStart("fcuUpdateTenderTotal");

            // Same 55-character layout as fcuAddTender, sent with ADVANCE_UPD_ADD_TEND.
            ParamList pl = new ParamList();
            pl.addInt(nOrderId, 4);
            pl.addInt(nTender, 8);
            pl.addStringRigthPadded(strText, 42, true);
            pl.addInt(nTenderType, 1);
            FPCommand cmdMsgOut;
            return sendFPCommand(FPCOMMAND_ID.ADVANCE_UPD_ADD_TEND, pl, out cmdMsgOut);

        }

        /// <summary>
        /// Gets ungistered items
        /// </summary>
        /// <param name="nOrderId"></param>
        /// <param name="itemList"></param>
        /// <returns></returns>
        public int fcuGetMissingItems(int nOrderId, out ItemList itemList)
        {
            LogWrapper.logMethodStart("fcuGetMissingItems");
            // Fetches the order's item list page by page; each request names the index to start
            // from.
            int totalCount = 0;
            int fetchCount = 0;
            int currentIndex = 0;
            int itemCount = 0;
            int startIndex = 0;
            itemList = new ItemList();
            int result;
            do
            {
                // The next start index is where the previous page ended. After a first page of 12
                // items from index 0, for example, the next request starts at 12.
                startIndex = currentIndex + itemCount;
                ParamList pl = new ParamList();
                pl.addInt(nOrderId, 4);
                pl.addInt(startIndex, 4);
                FPCommand cmdMsgOut;
                result = sendFPCommand(FPCOMMAND_ID.ADV_ITEM_LIST_FETCH, pl, out cmdMsgOut);
                // A failed first request leaves every counter at 0, so the loop ends and the error
                // code is returned.
                if (result == (int)ERROR_CODE.EC_ERR_NO_ERROR && cmdMsgOut.CmdData != null)
                    if (!fillItemList(cmdMsgOut.CmdData, ref itemList, ref totalCount, ref currentIndex, ref startIndex, ref itemCount))
                        return (int)ERROR_CODE.EC_ERR_DATA_PARSE;

            } while (currentIndex + itemCount < totalCount);
            // The loop has ended once the device's current index plus the items read reaches its
            // total count.
            return result;

        }

        private bool fillItemList(byte[] rawData, ref ItemList itemList, ref int _totalCount, ref int _currentIndex, ref int _startIndex, ref int _itemCount)
        {
            try
            {
                // Reply layout: 4 header bytes skipped, total count as 4 digits, current index as
                // 4 digits, then the item data.
                BinaryReader reader = new BinaryReader(new MemoryStream(rawData));
                reader.ReadBytes(4);//Header
                _totalCount = int.Parse(Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(reader.ReadBytes(4)));
                _currentIndex = int.Parse(Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(reader.ReadBytes(4)));
                // While the output list's itemCount is still 0, as on the first page, it is
                // replaced by one sized to the total.
                if (itemList.itemCount == 0)
                    itemList = new ItemList(_totalCount);
                // Reads up to 4 + total * 92 further bytes and lets ItemList parse them from
                // _startIndex, updating _itemCount. Any exception, such as a non-numeric count,
                // gives false.
                return itemList.tryParse(reader.ReadBytes(4 + (_totalCount * 92)), _startIndex, ref _itemCount);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Register item 
        /// </summary>
        /// <param name="nEntryId"></param>
        /// <param name="nOperation"></param>
        /// <param name="strItemCode"></param>
        /// <param name="strItemText"></param>
        /// <param name="nQuantity"></param>
        /// <param name="nUnitPrice"></param>
        /// <param name="nVATIndex"></param>
        /// <param name="nIsWeight"></param>
        /// <param name="strUnitType"></param>
        /// <param name="nDiscount"></param>
        /// <param name="strDiscountText"></param>
        /// <param name="nDiscountType"></param>
        /// <param name="nDeptNO"></param>
        /// <param name="nTotal"></param>
        /// <returns></returns>
        public int fcuRegisteredItem(int nEntryId, int nOperation, string strItemCode, string strItemText, int nQuantity,int nUnitPrice, int nVATIndex, int nIsWeight, string strUnitType, int nDiscount, string strDiscountText,int nDiscountType, int nDeptNO, out int nTotal)
        {
            LogWrapper.logMethodStart("fcuRegisteredItem");
            // Same packing as fcuItem, but with the caller's entry id in the trailing 12-digit
            // field.
            return _fcuItem(nOperation, strItemCode, strItemText, nQuantity, nUnitPrice, nVATIndex, nIsWeight, strUnitType, nDiscount, strDiscountText, nDiscountType, nDeptNO, nEntryId, out nTotal);
        }

        /// <summary>
        /// Registered item discount
        /// </summary>
        /// <param name="nEntryId"></param>
        /// <param name="nOperation"></param>
        /// <param name="nDiscount"></param>
        /// <param name="strDiscountText"></param>
        /// <param name="nDiscountType"></param>
        /// <param name="nVATIndex"></param>
        /// <param name="nTotal"></param>
        /// <returns></returns>
        public int fcuRegisteredItemDiscount(int nEntryId, int nOperation, int nDiscount, string strDiscountText, int nDiscountType, int nVATIndex, out int nTotal)
        {
            LogWrapper.logMethodStart("fcuRegisteredItemDiscount");
            // Same packing as fcuItemDiscount, but with the caller's entry id.
            return _fcuItemDiscount(nOperation, nDiscount, strDiscountText, nDiscountType, nVATIndex, nEntryId, out nTotal);
        }

        /// <summary>
        /// Removes an authorized payment
        /// </summary>
        /// <param name="strAuthorizationCode"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public int eftVoidByAuthorizationCode(string strAuthorizationCode, out int amount)
        {
            LogWrapper.logMethodStart("eftVoidByAuthorizationCode");
            amount = 0;
            ParamList pl = new ParamList();
            // The authorization code is padded to 12. The voided amount is read from the first 12
            // reply characters.
            pl.addStringRigthPadded(strAuthorizationCode, 12, true);
			FPCommand cmdMsgOut;
            int result = sendFPCommand(FPCOMMAND_ID.AUTH_TRXS_RMV, pl, out cmdMsgOut);
            return getFirstIntFromFPCommand(result, cmdMsgOut, 12, out amount);
        }

        /// <summary>
        /// Closes Order
        /// </summary>
        /// <param name="orderInfo"></param>
        /// <returns></returns>
        public int fcuCloseCompletedOrder(CompletedOrderInfo orderInfo)
        {
            LogWrapper.logMethodStart("fcuCloseCompletedOrder");
            ParamList pl = new ParamList();
            // Layout: order id 4, date padded to 10, serial number to 12, Z number 6, receipt
            // number 6, tender count 2, then each tender as type 2 and amount 8. The count is sent
            // as given, not taken from the tenders array.
            pl.addInt(orderInfo.nOrderId, 4);
            pl.addStringRigthPadded(orderInfo.strDate, 10, false);
            pl.addStringRigthPadded(orderInfo.strSerialNumber, 12, false);
            pl.addInt(orderInfo.Zno, 6);
            pl.addInt(orderInfo.nReceiptNo, 6);
            pl.addInt(orderInfo.nTenderCount, 2);
            foreach (Tender t in orderInfo.tenders)
            {
                pl.addInt(t.nTenderType, 2);
                pl.addInt(t.nTenderAmount, 8);
            }
            FPCommand cmdMsgOut;

            return sendFPCommand(FPCOMMAND_ID.ADVANCE_FIN, pl, out cmdMsgOut);
        }

        /// <summary>
        /// Public key notification
        /// </summary>
        /// <returns></returns>
        public int fcuPublicKeyNotify()
        {
            LogWrapper.logMethodStart("fcuPublicKeyNotify");
            FPCommand cmd = new FPCommand();
            cmd.CmdId = (byte)FPCOMMAND_ID.GET_BANK_PUBLIC;
            return sendFPCommand(cmd);
        }
        
        /// <summary>
        /// Receipt parameter load
        /// </summary>
        /// <returns></returns>
        public int fcuReceiptParameterLoad()
        {
            LogWrapper.logMethodStart("fcuReceiptParameterLoad");
            FPCommand cmd = new FPCommand();
            cmd.CmdId = (byte)FPCOMMAND_ID.RECEIPT_PARAMS;
            return sendFPCommand(cmd);
        }


        /// <summary>
        /// Set meal voucher department feature info here
        /// </summary>
        /// <param name="ndepartmentFlag"></param>
        /// <param name="nvat"></param>
        /// <param name="nreturnVal"></param>
        /// <returns></returns>
        public int fcuSetMealVoucherDepartmentInfo(int ndepartmentFlag, int nvat, out int nreturnVal)
        {
            LogWrapper.logMethodStart("fcuSetMealVoucherDepartmentInfo");
            ParamList pl = new ParamList();
            // A leading 0 selects set. The department flag and VAT use the DepartmentVatTable
            // widths DEP_SIZE4 and VAT_SIZE4.
            pl.addInt(0, 1);
            pl.addInt(ndepartmentFlag, DepartmentVatTable.DEP_SIZE4);
            pl.addInt(nvat, DepartmentVatTable.VAT_SIZE4);

            nreturnVal = 0;

            FPCommand cmdMsgOut;
            int result = sendFPCommand(FPCOMMAND_ID.MEAL_COUPON, pl, out cmdMsgOut);
            if (result.isSuccess())
            {
                try
                {
                    if (cmdMsgOut.CmdData != null)
                    {
                        // The first four reply characters parse as the return value. Short or
                        // non-numeric data throws inside the try and becomes EC_ERR_DATA_PARSE.
                        nreturnVal = int.Parse(Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData, 0, 4));
                    }
                }
                catch (Exception e)
                {
                    LogWrapper.logExeption(e);
                    return ERROR_CODE.EC_ERR_DATA_PARSE.toInt();
                }
            }
            return result;
        }
        /// <summary>
        /// Get meal voucher department feature info here
        /// </summary>
        /// <param name="ndepartmentFlag"></param>
        /// <param name="nvat"></param>
        /// <returns></returns>
        public int fcuGetMealVoucherDepartmentInfo(out int ndepartmentFlag, out int nvat)
        {

            LogWrapper.logMethodStart("fcuGetMealVoucherDepartmentInfo");
            ndepartmentFlag = 0;
            nvat = 0;
            ParamList pl = new ParamList();
            // A leading 1 selects get; no other data is sent.
            pl.addInt(1, 1);
            FPCommand cmdMsgOut;
            int result = sendFPCommand(FPCOMMAND_ID.MEAL_COUPON, pl, out cmdMsgOut);
            if (result.isSuccess())
            {
                try
                {
                    if (cmdMsgOut.CmdData != null)
                    {
                        // The department flag comes from reply characters 0 to 3 and the VAT from
                        // 4 to 7, so 00010018 gives 1 and 18.
                        ndepartmentFlag = int.Parse(Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData, 0, 4));
                        nvat = int.Parse(Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetString(cmdMsgOut.CmdData, 4, 4));
                    }
                }
                catch (Exception e)
                {
                    LogWrapper.logExeption(e);
                    return ERROR_CODE.EC_ERR_DATA_PARSE.toInt();
                }
            }
            return result;
        }

        public int fcuReboot()
        {
            LogWrapper.logMethodStart("fcuReboot");
            FPCommand cmd = new FPCommand();
            cmd.CmdId = (byte)FPCOMMAND_ID.REBOOT;
            return sendFPCommand(cmd);
        }


        public int fcuCloseDoc2()
        {
            LogWrapper.logMethodStart("fcuCloseDoc2");
            FPCommand cmdMsg = new FPCommand();
            // Sends EFT_TRX_END as fcuCloseDoc(1) does, but without either native PrintCopy call.
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.EFT_TRX_END;
            return sendFPCommand(cmdMsg);
        }

        public int fcuEftPermission(int nAmount)
        {
            LogWrapper.logMethodStart("fcuEftPermission");
			FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.OPEN_DRAWER_EFT_PERMISSION;
			ParamList pl = new ParamList();
            // The amount, in 8, is the only data.
            pl.addInt(nAmount, 8);
            cmdMsg.CmdData = pl.getMsgAsByteArray(); 
            return sendFPCommand(cmdMsg);
        }

        public int fcuMatchDeviceManuel()
        {
            LogWrapper.logMethodStart("fcuMatchDeviceManuel");
            // Delegates to the communicator's new-session routine, outside sendFPCommand.
            int result = communucator.startNewSession();
            LogWrapper.logMethodFinish("fcuMatchDeviceManuel", "result:" + result);
            return result;
        }

        public int fcuPrintBlockLines(string strText) {
            LogWrapper.logMethodStart("fcuPrintBlockLines");
            FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.PRINT_BLOCK_LINES;
            
            String data = strText;
            // Logs the encoding in use, then sends the text encoded with it.
            LogWrapper.logMessage("CurrentEncoding: "+FCUConfiguration.currentEncoding,LOG_LEVEL.INFO);
            cmdMsg.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(data);
            return sendFPCommand(cmdMsg);
        }

        /// <summary>
        /// Same port open and backup as fcuOpen, without the native InitFiscalPrinter call or the
        /// MAC address logging change.
        /// </summary>
        public int fcuOpen2()
        {
            LogWrapper.logMethodStart("fcuOpen2");
            int result = 0;
            if (communucator.open(FCUConfiguration.BaudRate, FCUConfiguration.DataBits, FCUConfiguration.PortName, FCUConfiguration.StopBits, FCUConfiguration.Parity))
            {
                result = (int)ERROR_CODE.EC_ERR_NO_ERROR;
                LogWrapper.logMessage("Commport opened", LOG_LEVEL.INFO);
                FCUConfiguration.saveBackup();
            }
            else
                result = (int)ERROR_CODE.ERR_OPEN_COMM;
            LogWrapper.logMethodEnd("fcuOpen2", getErrorCode(result));
            return result;
        }

        public int fcuPrintBlockText(byte[] arr, int size) {
            LogWrapper.logMethodStart("fcuPrintBlockText");
            LogWrapper.logArray("fcuPrintBlockText Array:",arr);
            // size is only logged; the whole array is sent as the payload.
            LogWrapper.logMessage("fcuPrintBlockText size:" + size, LOG_LEVEL.INFO);
             FPCommand cmdMsg = new FPCommand();
            cmdMsg.CmdId = (byte)FPCOMMAND_ID.PRINT_BLOCK_LINES;
             cmdMsg.CmdData = arr;
            int result = sendFPCommand(cmdMsg);
            LogWrapper.logMethodEnd("fcuPrintBlockText", getErrorCode(result));
            return result;
        }

        public int fcuResetMemory(int type)
        {
            LogWrapper.logMethodStart("fcuResetMemory");
            // Accepts type 0 to 4, sent as one digit. The reply is discarded.
            if(!ParamValidator.checkIntRanged(type,0,4))
            {
                return (int)ERROR_CODE.EC_ERR_INVALID_PARAMETER;
            }
            FPCommand cmd = new FPCommand();
            cmd.CmdId = (byte)FPCOMMAND_ID.CLEAR_FSCPRM;
            cmd.CmdData = Encoding.GetEncoding(FCUConfiguration.currentEncoding).GetBytes(type+"");
            FPCommand cmdOut=new FPCommand();
            int result = sendFPCommand(cmd,out cmdOut);

            return result;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Native entry points in eftpos.dll, bound on first call. A missing DLL surfaces then as
        /// DllNotFoundException, which the constructor, fcuOpen and _PrintCopy catch and log.
        /// </summary>
        [DllImport("eftpos.dll")]
        static extern int PrintCopy(int type);

        [DllImport("eftpos.dll")]
        static extern int SetEftPath(string path);

        [DllImport("eftpos.dll")]
        static extern int InitFiscalPrinter();

        #endregion

        #endregion


    }


}
