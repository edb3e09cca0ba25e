/*
 * Drives a fiscal printer from a point-of-sale host through one adapter object, and keeps the same
 * sale bookkeeping when no printer is attached. Each sale writes fixed-width lines into a temp
 * RALMETEC file. CloseDoc or ECFEndOfTransactionEx3 commits them to the day file, and the running
 * day counters on Definitions.getNonFiscalReceiptInst() are saved to a temp KZR XML file. The host
 * calls in sequence: OpenPort and ReadStoreDBParameters, then ECFBeginOfDay, and for each sale
 * ECFBeginOfSaleEx3, the item calls, ECFTotalSaleEx3, ECFTenderingEx3 and ECFEndOfSaleEx3.
 * ECFEndOfDay runs the Z report, archives the files and runs maintenance batches. Every device
 * call's return code passes through SetErrorIfExist, which records it and may show a dialog.
 */
using dorlaVia.Kzr;
using dorlaVia.Promo;
using TalvaBex;
using TalvaBex.Serializable;
using TalvaBex.Definitions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace dorlaVia
{
    /// <summary>
    /// COM-visible adapter behind ILorrevex. Receipt state lives in this object's fields and in the
    /// statics of Definitions. Most device calls retry until they succeed, but in kiosk mode they
    /// get one attempt and the status is returned.
    /// </summary>
    [ComVisible(true),
    Guid("EE06F207-F9C4-4D0F-B9E6-12F458B071F1"),
    ClassInterface(ClassInterfaceType.None)]
    public class LorrevexAdapter : ILorrevex
    {
        /// <summary>
        /// Replaced on every ECFTenderingEx3 call made while TransactionId is the refund id. Refund
        /// tenders go here and never into listTender, so ECFEndOfSaleEx3 never sends them to the
        /// device.
        /// </summary>
        Tender refundTender = new Tender();
        /// <summary>
        /// Tenders buffered by ECFTenderingEx3 for any non-zero TenderOperation. ECFEndOfSaleEx3
        /// sends them to the device in arrival order and then replaces the list, so a sale's
        /// tenders reach the printer only when the sale ends.
        /// </summary>
        List<Tender> listTender = new List<Tender>();
        /// <summary>
        /// ECFEndOfSaleEx3 sends each entry as a subtotal discount before any tender, adds it to
        /// INDIRIM_TUTARI, writes a "$" BottomDiscount line, and then replaces the list with an
        /// empty one.
        /// </summary>
        List<Discount> listDiscount = new List<Discount>();
        public LogManager logMngr = LogManager.Instance; //Information,exception,error logs for action.
        public IFiscalPrinter fPrinter = FiscalPrinter.Instance;
        public RALMETEC ralmetec = new RALMETEC();
        /// <summary>
        /// Snapshot of the device state, filled only by ECFGetInfo when a printer exists.
        /// isStateChanged and isAnyInfoChange compare fresh readings against it without updating
        /// it, so it stays as it was at the last ECFGetInfo call.
        /// </summary>
        FCUState fcuState; //Printer informations(receiptnumber,vatTotal,total,balancedue)
        /// <summary>
        /// Holds the code and text of the most recent SetErrorIfExist call. Success codes are
        /// recorded too. ECFGetLastError hands it to the host.
        /// </summary>
        Error errorInst = new Error();
        /// <summary>
        /// Lines collected by ECFNFprint. ECFBeginNFprint replaces the list, and ECFEndNFprint or
        /// ECFEndNFprintKiosk prints it. Printing does not clear it.
        /// </summary>
        List<String> listPrintItems = new List<string>();

        /// <summary>
        /// PLU and SeqNo pairs that received a promotion discount in the current sale.
        /// ECFCancelLastItemEx3 checks this list to decide whether a void must also reverse the
        /// discount. It is reset at sale start and after each tender.
        /// </summary>
        List<PromotedProduct> listPromotedPluNumbers = new List<PromotedProduct>();

        /// <summary>
        /// Filled by GetGeneralSettings. DepartmentFlag is set to 0 first, so a missing or
        /// unreadable settings file leaves it at 0.
        /// </summary>
        GeneralSettingsStruct GeneralSettingsStruct;

        /// <summary>
        /// Set by CancelDocIfOpened when it finds an open document. ECFInitialize3 reads it once,
        /// reports the interrupted totals and clears it.
        /// </summary>
        public bool shouldVoid;

        /// <summary>
        /// These three lists are filled by readPromoDat, each from the promo file lines that carry
        /// one prefix (P:, T: or Y:). The prefix itself is dropped.
        /// </summary>
        private List<string> listPromoItemCode;
        private List<string> listPromoFooterLines;
        private List<string> listPromoCodeLines;

        private static LorrevexAdapter _instance;

        /// <summary>
        /// Created lazily on first read without locking. The implicit public constructor still lets
        /// COM activation create separate instances that do not share this one's fields.
        /// </summary>
        public static LorrevexAdapter Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LorrevexAdapter();

                return _instance;
            }
        }

        /// <summary>
        /// Stub for the interface. It logs the area and reports version 0. 1 comes back only if
        /// logging throws.
        /// </summary>
        public UInt32 NewPOSGetVersion(string Area)
        {
            try
            {

                logMngr.AddToLog("[+-NewPosGetVersion] Parameters -> Area:" + Area, LogType.INFO);
                return 0U;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!NewPosGetVersion] Error msg:" + ex.Message, LogType.ERROR);
                return 1U;
            }
        }

        /// <summary>
        /// Wraps a raw window handle as an IWin32Window so WinForms ShowDialog can use the host
        /// window as the dialog owner.
        /// </summary>
        public LorrevexAdapter.ManagedWindow ConvertToManaged(IntPtr hWnd)
        {
            return new LorrevexAdapter.ManagedWindow(hWnd);
        }

        /// <summary>
        /// Returns nret unchanged on every path. Callers that store the result as "status" and then
        /// copy it into nret in kiosk mode end up with the same value. A success code is only
        /// recorded. Other codes pick an operator message by code, or by printer status bits for
        /// unknown codes, and show it in a dialog unless in kiosk mode. Two codes trigger device
        /// actions: ZREPORT_NOT_DONE closes the document in a loop, and 49 rematches the device.
        /// </summary>
        public int SetErrorIfExist(Int32 nret)
        {

            errorInst.LastErrorCode = nret;

            String errMsg;
            // The human-readable text comes from the printer library. It is stored even for
            // success, so ECFGetLastError always reflects the latest call.
            fPrinter.fcuErrorCodeAsString(nret, out errMsg);

            errorInst.LastErrorMsg = errMsg;

            if (nret == Definitions.EC_Success)
            {
                return (Definitions.EC_Success);
            }
            
            // This line is reached only when nret differs from Definitions.EC_Success, so the
            // DEBUG choice applies only if that constant is not 0.
            logMngr.AddToLog("[+SetErrorIfExist] Parameters -> LastErrorCode:" + errorInst.LastErrorCode + " , LastErrorMsg:" + errorInst.LastErrorMsg, nret == 0 ? LogType.DEBUG : LogType.ERROR);


            String popUpMsg = "";
            if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_CUSTOMER_DISPLAY_FAILED)
            {

                popUpMsg = "MÜŞTERİ GÖSTERGESİ TAKILI DEĞİL.\nLÜTFEN MÜŞTERİ GÖSTEGESİNİ KONTROL EDİNİZ.";
                popUpMsg += "\n(Please Check Custumer Display)";
                logMngr.AddToLog("  [SetErrorIfExist] ErrorMsg:Customer Display Error!", LogType.ERROR);
            }
            else if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_END_OF_DAY_IN_PROGRESS)//WAIT_FOR_NEXT_DAY
            {


                popUpMsg = "MALİ YAZICIDA GÜN SONU İŞLEMİ DEVAM EDİYOR.\nLÜTFEN BEKLEYİNİZ.";
                popUpMsg += "\n(End of Day Process Is Continuing.Please Wait)";
                logMngr.AddToLog("  [SetErrorIfExist] ErrorMsg: WAIT_FOR_NEXT_DAY error!", LogType.ERROR);

            }
            else if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_ZREPORT_NOT_DONE)
            {
                logMngr.AddToLog("  [SetErrorIfExist] ErrorMsg: ERR_INCOMPLETE_REPORT ; Document will be closed!", LogType.ERROR);
                int status = -1;
                do
                {
                    // Argument 0 is the same close flag CloseDoc passes for an ordinary receipt
                    // (nType 0). A second failure with the same code is deliberately not passed
                    // back in, so this branch cannot recurse into itself.
                    status = fPrinter.fcuCloseDoc(0);
                    if (status != nret)
                        SetErrorIfExist(status);
                    // The document is closed again and again until a call succeeds or the device's
                    // transaction state moves away from the cached fcuState. A failed close with a
                    // different error is passed back through this method, and a repeat of the same
                    // error is not, so this branch is not re-entered.
                    status = isStateChanged() ? 0 : status;
                } while (status != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
            }
            else if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_PRINTER_BUSY)
            {

                popUpMsg = "MALİ YAZICI MEŞGUL.\nLÜTFEN BEKLEYİNİZ.";
                popUpMsg += "\n(Printer is Busy.Please Wait)";
                logMngr.AddToLog("[SetErrorIfExist] ErrorMsg: ERROR_PRINTER_BUSY error!", LogType.ERROR);
            }
            else if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_NO_SPACE)
            {
                popUpMsg = "GÜNLÜK HAFIZADA YER KALMADI.\nLÜTFEN YENİ TAKVİM GÜNÜNÜ BEKLEYİNİZ.";
                logMngr.AddToLog("[SetErrorIfExist] ErrorMsg: ERR_FREE_SPACE error!", LogType.ERROR);


            }
            else if (nret == 49)
            {
                logMngr.AddToLog("[SetErrorIfExist] ErrorMsg: EC_ERR_GMP_TLV_LENGTH error!", LogType.ERROR);
                logMngr.AddToLog("[SetErrorIfExist] [+fcuMatchDeviceManuel] ", LogType.INFO);

                popUpMsg = "LÜTFEN BEKLEYİNİZ.\nANA ÜNİTE İLE ÖKC TEKRAR EŞLEŞTİRİLİYOR!\n";
                try
                {
                    if (!Definitions.isKiosk)
                    {
                        // The argument is ignored. SetHWND looks up the host process window again
                        // so the dialog is owned by the current host window.
                        SetHWND(new IntPtr());
                        FrmInform frmInf = new FrmInform(popUpMsg, MessageTypes.ERROR);
                        frmInf.Message = popUpMsg;
                        frmInf.ShowDialog(ConvertToManaged(Definitions.NewPOSHWND));
                    }

                    // Cleared so the shared popup block at the end does not show a second dialog
                    // for this code.
                    popUpMsg = "";

                    fPrinter.fcuMatchDeviceManuel();
                }
                catch (Exception ex)
                {
                    logMngr.AddToLog("[!SetErrorIfExist] [!fcuMatchDeviceManuel] Error Msg:" + ex.Message);
                }
                logMngr.AddToLog("[SetErrorIfExist] [-fcuMatchDeviceManuel] ", LogType.INFO);
            }
            else
            {
                // Unknown codes are explained from the printer's status string. A failed status
                // query, or a string under 13 characters, gives the generic printer message.
                // Otherwise characters 1, 5 and 8 are checked in that order and the first '1'
                // wins. For example, "0100010000000" reports the cover and never the power cable.
                popUpMsg = "";

                String statusOfPrinter;
                int errCode;

                errCode = fPrinter.fcuPrinterStatus(out statusOfPrinter);

                logMngr.AddToLog("  [SetErrorIfExist] Printer status return value:" + errCode + " Status:" + statusOfPrinter);

                // The length check runs first so the Substring calls below never index past a
                // short status string.
                if (statusOfPrinter.Length < 13 || errCode != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                {
                    popUpMsg = Definitions.PrinterErrorMsg;
                    popUpMsg += "\n(Printer Error!Plese check Printer Connections;Electronic Records Unit;Fiscal Printer Serial No)";
                    logMngr.AddToLog("  [SetErrorIfExist] ErrorMsg:Printer Status Error!", LogType.ERROR);
                }
                else if (statusOfPrinter.Substring(1, 1).Equals("1"))
                {
                    popUpMsg = "KAPAK AÇIK. \n LÜTFEN KAPAĞI KONTROL EDİNİZ.";
                    popUpMsg += "\n(Please Check Fiscal Printer Cover.)";
                    logMngr.AddToLog("  [SetErrorIfExist] Error Msg:KAPAK AÇIK. LÜTFEN KAPAĞI KONTROL EDİNİZ!", LogType.ERROR);
                }
                else if (statusOfPrinter.Substring(5, 1).Equals("1"))
                {
                    popUpMsg = "PRINTER GÜÇ KABLOSUNU KONTROL EDİNİZ";
                    popUpMsg += "\n(Please Check Power Cable of Fiscal Printer.)";
                    logMngr.AddToLog("  [SetErrorIfExist] Error Msg:PRINTER GÜÇ KABLOSUNU KONTROL EDİNİZ!", LogType.ERROR);
                }
                else if (statusOfPrinter.Substring(8, 1).Equals("1"))
                {
                    popUpMsg = "KAĞIT YOK. \n LÜTFEN KAĞIT TAKINIZ.";
                    popUpMsg += "\n(No Paper.Please Renew.)";
                    logMngr.AddToLog("  [SetErrorIfExist] Error Msg:KAĞIT YOK. LÜTFEN KAĞIT TAKINIZ!", LogType.ERROR);
                }
                else
                {
                    // All three checked bits are clear, so the code matches no known condition and
                    // the generic operation message is used.
                    popUpMsg = Definitions.OperationErrorMsg;
                    popUpMsg += "\n(Undefined Error!The operation Could Not Be Completed.Please Contact Technical Service)";
                    logMngr.AddToLog("  [SetErrorIfExist] ErrorMsg:" + Definitions.OperationErrorMsg, LogType.ERROR);
                }
            }


            // Any message set above is shown once here. Kiosk mode suppresses the dialog. A dialog
            // failure is logged and does not change the return value.
            if (popUpMsg != "")
            {

                try
                {
                    if (!Definitions.isKiosk)
                    {
                        SetHWND(new IntPtr());
                        FrmInform frmInf = new FrmInform(popUpMsg, MessageTypes.ERROR);
                        frmInf.Message = popUpMsg;
                        frmInf.ShowDialog(ConvertToManaged(Definitions.NewPOSHWND));
                    }

                }
                catch (Exception ex)
                {
                    logMngr.AddToLog("[!SetErrorIfExist] Error Msg:" + ex.Message);
                }
            }


            return nret;
        }

        /// <summary>
        /// Performs the same status-bit checks as SetErrorIfExist but without dialogs, mapping each
        /// condition to a distinct error code: not connected, cover open, power cable or no paper.
        /// ECFGetInfo uses it for FLAG_GET_PRINTER_STATUS.
        /// </summary>
        private int CheckPrinter(out string errMessage)
        {

            String statusOfPrinter = "";
            int errCode;
            errMessage = "";

            errCode = fPrinter.fcuPrinterStatus(out statusOfPrinter);

            logMngr.AddToLog("  [CheckPrinter] Printer status return value:" + errCode + " Status:" + statusOfPrinter);

            // A failed status query is returned as the query's own code, and errMessage stays
            // empty.
            if (errCode != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
            {
                return errCode;
            }

            if (statusOfPrinter.Length < 13)
            {
                errMessage = Definitions.PrinterErrorMsg;
                errMessage += "\n(Printer Error!Plese check Printer Connections;Electronic Records Unit;Fiscal Printer Serial No)";
                logMngr.AddToLog("  [CheckPrinter] ErrorMsg:Printer Status Error!", LogType.ERROR);
                return (int)LANNELIXDefinitions.FcuInformationErrors.ERR_PRINTER_NOT_CONNECTED;
            }
            else if (statusOfPrinter.Substring(1, 1).Equals("1"))
            {
                errMessage = "KAPAK AÇIK. \n LÜTFEN KAPAĞI KONTROL EDİNİZ.";

                errMessage += "\n(Please Check Fiscal Printer Cover.)";
                logMngr.AddToLog("  [CheckPrinter] Error Msg:KAPAK AÇIK. LÜTFEN KAPAĞI KONTROL EDİNİZ!", LogType.ERROR);
                return (int)LANNELIXDefinitions.FcuInformationErrors.ERR_COVER_OPEN;
            }
            else if (statusOfPrinter.Substring(5, 1).Equals("1"))
            {
                errMessage = "PRINTER GÜÇ KABLOSUNU KONTROL EDİNİZ";

                errMessage += "\n(Please Check Power Cable of Fiscal Printer.)";
                logMngr.AddToLog("  [CheckPrinter] Error Msg:PRINTER GÜÇ KABLOSUNU KONTROL EDİNİZ!", LogType.ERROR);
                return (int)LANNELIXDefinitions.FcuInformationErrors.ERR_POWER_CABLE;
            }
            else if (statusOfPrinter.Substring(8, 1).Equals("1"))
            {
                errMessage = "KAĞIT YOK. \n LÜTFEN KAĞIT TAKINIZ.";

                errMessage += "\n(No Paper.Please Renew.)";
                logMngr.AddToLog("  [CheckPrinter] Error Msg:KAĞIT YOK. LÜTFEN KAĞIT TAKINIZ!", LogType.ERROR);
                return (int)LANNELIXDefinitions.FcuInformationErrors.ERR_NO_PAPER;
            }

            // No checked bit is set, so this returns the query's success code.
            return errCode;
        }


        /// <summary>
        /// Closes the device port only when a printer is configured. Without a printer it reports
        /// success.
        /// </summary>
        public Int32 ECFclose()
        {
            Int32 nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFclose]", LogType.INFO);

                if (Definitions.ExistFiscalPrinter)
                {
                    nret = fPrinter.fcuClose();
                }


                logMngr.AddToLog("[-ECFclose]", LogType.INFO);
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFclose] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Sets the printer clock from DateTime. SetGet is only logged. The call is repeated until
        /// it succeeds, except in kiosk mode, which makes one attempt.
        /// </summary>
        public int ECFSetDateTime(string DateTime, Int32 SetGet)
        {


            Int32 nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFSetDateTime] Parameters -> DateTime:" + DateTime + " SetGet:" + SetGet, LogType.INFO);

                if (Definitions.ExistFiscalPrinter)
                {
                    do
                    {
                        nret = fPrinter.fcuSetTime(DateTime);
                        int _status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = _status;
                            break;
                        }
                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                }

                logMngr.AddToLog("[-ECFSetDateTime Return Values -> SetValue:" + nret + " Datetime:" + DateTime, LogType.INFO);

            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFDateTime] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Called at the start of each sale. A non-fiscal document left open would block opening a
        /// fiscal receipt, so one found in that state is cancelled first. ECFGetInfo also refreshes
        /// fcuState here.
        /// </summary>
        void CancelNonFiscalDoc()
        {
            try
            {
                logMngr.AddToLog("[+CancelNonFiscalDoc]", LogType.INFO);


                if (ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_ACTIVESTATE) == (int)LANNELIXDefinitions.FcuDocumentTypes.TYPE_NON_FISCAL)
                {
                    int status = 0;
                    do
                    {
                        status = fPrinter.fcuCancelDoc();
                        SetErrorIfExist(status);
                    } while (!Definitions.isKiosk && status != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                    logMngr.AddToLog("  [CancelNonFiscalDoc]  must be cancelled!");
                }

                logMngr.AddToLog("[-CancelNonFiscalDoc]", LogType.INFO);
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[*CancelNonFiscalDoc] hata :" + ex.Message);
            }
        }

        /// <summary>
        /// Clears a sale left open by an earlier session. Without a printer only the RALMETEC and flag
        /// handling below runs.
        /// </summary>
        public void CancelDocIfOpened(out int totalValue, out int status)
        {
            // Both out values are reset first, so an early return or a caught exception reports 0
            // total and status 0 (nothing cancelled).
            totalValue = 0;
            status = 0;
            long nret = 0;

            logMngr.AddToLog("[+CancelDocIfOpened] Parameters -> totalValue:" + totalValue + " status:" + status, LogType.INFO);

            try
            {

                // ECFGetInfo refreshes fcuState and returns 1 for an open document. With a printer
                // this means TransactionState above 1; without one, the temp RALMETEC file has no
                // 'E' line.
                nret = ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_ACTIVEDOCUMENT);

                if (nret == 1)
                {
                    logMngr.AddToLog("  [CancelDocIfOpened] sale must be cancelled!");
                    // Tells ECFInitialize3 to report the interrupted sale's totals to the host.
                    shouldVoid = true;

                    int tempTot = 0;


                    if (Definitions.ExistFiscalPrinter)
                    {
                        // FLAG_DOCUMENTOPEN is 0 when TransactionTotal equals BalanceDue, meaning
                        // nothing has been paid yet. This call also refreshes fcuState again.
                        nret = ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_DOCUMENTOPEN);
                        AddToLog("fcuState --> TransactionState:" + fcuState.TransactionState + " TransactionType:" + fcuState.TransactionType);

                        // A document already in payment state is not cancelled on the device. Only
                        // the bookkeeping below closes it, through needCloseDoc and Trx_UnSuccess.
                        if (fcuState.TransactionState != (int)LANNELIXDefinitions.FcuTransactionStates.STATE_PAYMENT)
                        {
                            AddToLog("nret:" + nret + " ECFGetInfo(1):" + ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL) + " fcuState.TransactionState:" + fcuState.TransactionState);

                            // A subtotal is requested only when nothing was paid, the total is
                            // above the ERR_SUCCESS value and the state is not SALE. tempTot then
                            // receives the device subtotal, which becomes totalValue; otherwise
                            // totalValue stays 0.
                            if (nret == 0 && ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL) > (int)LANNELIXDefinitions.FcuErrors.ERR_SUCCESS && fcuState.TransactionState != (int)LANNELIXDefinitions.FcuTransactionStates.STATE_SALE)
                            {
                                do
                                {
                                    nret = fPrinter.fcuSubtotal(out tempTot);
                                    int status1 = SetErrorIfExist((int)nret);

                                    if (Definitions.isKiosk)
                                    {
                                        if (status1 != 0)
                                        {
                                            logMngr.AddToLog(string.Format("[CancelDocIfOpened] result:{0}", status1));
                                            return;
                                        }
                                        nret = status1;
                                        break;
                                    }

                                } while (nret != (int)LANNELIXDefinitions.FcuErrors.ERR_SUCCESS);
                            }


                            // The cancel is repeated until it succeeds, or until the device state
                            // differs from the fcuState snapshot. The state change covers a cancel
                            // that took effect even though it reported an error.
                            do
                            {

                                nret = fPrinter.fcuCancelDoc();

                                int status1 = SetErrorIfExist((int)nret);

                                if (Definitions.isKiosk)
                                {
                                    if (status1 != 0)
                                    {
                                        logMngr.AddToLog(string.Format("[CancelDocIfOpened] result:{0}", status1));
                                        return;
                                    }
                                    nret = status1;
                                    break;
                                }

                                nret = isStateChanged() ? 0 : nret;

                            } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                        }

                    }

                    // Restores TrxNo and CheckerNo from the begin line of the temp RALMETEC file so the
                    // unsuccessful close below is written under the interrupted sale's numbers.
                    int cDocSaleCount = 0;
                    int cDocSeqNo = 0;
                    // Both out values are discarded. Only the side effects on ralmetec matter
                    // here: TrxNo, CheckerNo and LineSeqNo are restored from the temp file.
                    GetValuesFromTemp(out cDocSaleCount, out cDocSeqNo);

                    // Uses the fcuState snapshot taken before the cancel. Any state from OPEN to
                    // PAYMENT means the interrupted receipt still needs its RALMETEC and KZR
                    // bookkeeping closed.
                    if (needCloseDoc())
                    {
                        nret = CloseDoc(RALMETEC.RALMETECTrxType.Trx_UnSuccess);
                    }

                    Definitions.ClearFlags();

                    // A Z report interrupted in payment state is run again here, still using the
                    // snapshot taken before the cancel.
                    if (Definitions.ExistFiscalPrinter && fcuState.TransactionState == (int)LANNELIXDefinitions.FcuTransactionStates.STATE_PAYMENT && fcuState.TransactionType == (int)LANNELIXDefinitions.FcuTransactionTypes.TYPE_ZREPORT)
                    {
                        AddToLog("ECFENDOFDAY operation will be processed");

                        ECFEndOfDay();
                    }

                    totalValue = tempTot;
                    // status 1 tells the host that an open document was found and handled.
                    status = 1;

                }
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("hata :" + ex.Message);
            }

            logMngr.AddToLog("[-CancelDocIfOpened] Return values -> totalValue:" + totalValue + " status:" + status, LogType.INFO);
        }

        /// <summary>
        /// Escape test for retry loops. It returns true when the device transaction state has moved
        /// away from the last ECFGetInfo snapshot. The snapshot is not updated, so once the device
        /// moves, every later call returns true until ECFGetInfo runs again.
        /// </summary>
        private bool isStateChanged()
        {
            FCUState fcuState_ = fcuState;
            FCUState currentInfo = getCurrentInfo();
            return fcuState_.TransactionState != currentInfo.TransactionState;
        }

        /// <summary>
        /// Used by the Z report loop in ECFEndOfDay. A day-synced flag means the Z report completed
        /// even if fcuZ returned an error.
        /// </summary>
        private bool isFlagEndOfDay()
        {
            return getCurrentInfo().Flag == (int)LANNELIXDefinitions.FcuFlags.FLAG_DAYSYNCED;
        }

        /// <summary>
        /// Broader escape test for steps that change totals without changing the transaction state,
        /// such as adding a pick-up amount or voiding an item. Any of the nine fields compared by
        /// equals counts as a change.
        /// </summary>
        private bool isAnyInfoChange()
        {
            FCUState fcuState_ = fcuState;
            FCUState currentInfo = getCurrentInfo();
            return !equals(fcuState_, currentInfo);
        }

        /// <summary>
        /// Polls fcuGetInfo until it returns FCU_OK, with no delay and no kiosk exit. The caller
        /// blocks for as long as the device keeps failing.
        /// </summary>
        private FCUState getCurrentInfo()
        {
            FCUState state;
            int code = -1;
            do
            {
                code = fPrinter.fcuGetInfo(out state);
            } while (code != (int)LANNELIXDefinitions.FCUstatus.FCU_OK);

            return state;
        }

        /// <summary>
        /// Compares nine fields field by field. SerialNumber and any other FCUState members are not
        /// part of the comparison.
        /// </summary>
        private bool equals(FCUState state1, FCUState state2)
        {

            if (state1.TransactionState != state2.TransactionState)
                return false;
            if (state1.TransactionType != state2.TransactionType)
                return false;
            if (state1.TransactionAttribute != state2.TransactionAttribute)
                return false;
            if (state1.Flag != state2.Flag)
                return false;
            if (state1.DocumentNumber != state2.DocumentNumber)
                return false;
            if (state1.TransactionTotal != state2.TransactionTotal)
                return false;
            if (state1.VatTotal != state2.VatTotal)
                return false;
            if (state1.BalanceDue != state2.BalanceDue)
                return false;
            if (state1.ZNumber != state2.ZNumber)
                return false;

            return true;
        }

        /// <summary>
        /// True for any state from OPEN to PAYMENT in the last snapshot, that is, a receipt that
        /// was started but not finished.
        /// </summary>
        private bool needCloseDoc()
        {
            return fcuState.TransactionState == (int)LANNELIXDefinitions.FcuTransactionStates.STATE_OPEN
                || fcuState.TransactionState == (int)LANNELIXDefinitions.FcuTransactionStates.STATE_SALE
                || fcuState.TransactionState == (int)LANNELIXDefinitions.FcuTransactionStates.STATE_SUBTOTAL
                || fcuState.TransactionState == (int)LANNELIXDefinitions.FcuTransactionStates.STATE_PAYMENT;
        }

        /// <summary>
        /// ConfigManager.Init runs first because later code reads ConfigManager.Config. With a
        /// printer, the port is opened with retries, versions are logged and the result of
        /// CompareTime becomes the return value. Without a printer, the Z number comes from the
        /// ZInfo file, which is created with ZNo 1 when missing.
        /// </summary>
        public Int32 OpenPort()
        {
            try
            {
                ConfigManager.Init();
                logMngr.AddToLog("[+OpenPort]", LogType.INFO);

                int nret = Definitions.EC_Success;
                logMngr.AddToLog("Definitions.ExistFiscalPrinter:" + Definitions.ExistFiscalPrinter);
                if (Definitions.ExistFiscalPrinter)
                {
                    do
                    {
                        nret = fPrinter.fcuOpen();
                        int _status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (_status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-OpenPort] result:{0}", _status));

                                // In kiosk mode a failed open returns at once, so isInvoiceActive
                                // below is not refreshed.
                                return _status;
                            }
                            nret = _status;
                            break;
                        }
                    } while (nret != (int)LANNELIXDefinitions.FCUstatus.FCU_OK);

                    logMngr.AddToLog("Port opened.");

                    string printerVersion, printerEvent;
                    printerVersion = printerEvent = "";
                    string memoryVersion;
                    memoryVersion = "";
                    fPrinter.fcuAppVersions(out printerVersion, out printerEvent, out memoryVersion);

                    logMngr.AddToLog("strVerFiscal:" + printerVersion + " strVerEvent:" + printerEvent + " strVerMemory:" + memoryVersion);

                    logMngr.standardOperations();

                    // A clock difference of more than two hours makes OpenPort return -12, even
                    // though the port is open.
                    nret = CompareTime();

                }
                else
                {

                    if (File.Exists(Definitions.ZInfoPath))
                    {
                        ZInfo zInfo = ZInfo.deserialize();
                        Definitions.getNonFiscalReceiptInst().Z_NO = zInfo.ZNo;
                    }
                    else
                    {
                        ZInfo.serialize(new ZInfo { ZNo = 1, Cumulative_Z_Sales = 0, Cumulative_Z_Vat = 0 });
                        Definitions.getNonFiscalReceiptInst().Z_NO = 1;
                    }
                }

                // Both paths set isInvoiceActive from whether the invoice file exists, so an
                // invoice pending from an earlier run stays active.
                Definitions.isInvoiceActive = System.IO.File.Exists(Definitions.InvoiceFullPath);



                logMngr.AddToLog("[-OpenPort]", LogType.INFO);
                return nret;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!OpenPort] Error Msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }


        /// <summary>
        /// Parses the printer time as yyyyMMddHHmmss and compares it with the PC clock. For
        /// example, printer 10:00:00 and PC 12:30:00 on the same day differ by 2.5 hours, so -12 is
        /// returned. A string that does not parse gives EC_Error. Without a printer the printer
        /// time is the PC clock, so the difference is near zero.
        /// </summary>
        public Int32 CompareTime()
        {
            Int32 nret = Definitions.EC_Success;
            logMngr.AddToLog("[+CompareTime] ");
            try
            {
                string printerDateTime = "";
                ECFGetDateTime(out printerDateTime, 0);

                DateTime PrinterDateTime = DateTime.ParseExact(printerDateTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                DateTime lorrevexDateTime = DateTime.Now;
                TimeSpan diff = lorrevexDateTime.Subtract(PrinterDateTime);
                logMngr.AddToLog("zaman farkı:" + diff.TotalHours);
                if (Math.Abs(diff.TotalHours) > 2.00)
                {

                    nret = -12;
                    logMngr.AddToLog("[!CompareTime] ZAMAN FARKI !!! Mali yazıcı ile kasa saati arasında 2 saaten fazla fark var. Lütfen teknisyen çağırın. Printer DateTime:" + printerDateTime + " System DateTime:" + lorrevexDateTime.ToString(), LogType.ERROR);

                }
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!CompareTime] Error Msg:" + ex.Message);
                nret = Definitions.EC_Error;
            }

            logMngr.AddToLog("[-CompareTime] ");

            return nret;
        }

        public Int32 ECFGetDateTime(out string DateTime, int SetGet)
        {

            // The out parameter named DateTime hides the System.DateTime type inside this method,
            // which is why the no-printer branch calls GetTime to get the current time.
            DateTime = "";
            logMngr.AddToLog("[+ECFGetDateTime] Parameters -> SetGet:" + SetGet + " DateTime:" + DateTime, LogType.INFO);
            int nret = Definitions.EC_Success;

            try
            {

                if (Definitions.ExistFiscalPrinter)
                {
                    do
                    {
                        // SetGet is only logged. The call is repeated until it succeeds, except in
                        // kiosk mode, which makes one attempt and keeps whatever string came back.
                        nret = fPrinter.fcuGetTime(out DateTime);
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = status;
                            break;
                        }
                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                }
                else
                {
                    DateTime = GetTime();
                }

                logMngr.AddToLog("[-ECFGetDateTime Return values -> DateTime:" + DateTime, LogType.INFO);


            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFGetDateTime Error msg:" + ex.Message + " nret:" + nret, LogType.ERROR);
                return Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Produces the same yyyyMMddHHmmss layout the printer returns, so CompareTime can parse
        /// either source.
        /// </summary>
        public String GetTime()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// The following ECF members up to ECFGetLastError are interface stubs. They log, ignore
        /// their parameters and return success, and EC_Error comes back only if logging throws.
        /// </summary>
        public Int32 ECFDaylightSavings(string DaySav, int SetGet)
        {
            try
            {
                logMngr.AddToLog("[+-ECFDaylightSavings]", LogType.INFO);
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFDaylightSavings] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        public Int32 ECFGetProp(string Retstr)
        {
            Int32 nRet = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+-ECFGetProp] Parameters -> RetStr:" + Retstr, LogType.INFO);
                nRet = Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFGetProp] Error msg:" + ex.Message, LogType.ERROR);
                nRet = Definitions.EC_Error;
            }
            return nRet;
        }

        public Int32 ECFReset()
        {
            try
            {
                logMngr.AddToLog("[+-ECFReset]", LogType.INFO);
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFReset] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Returns the code and text that SetErrorIfExist recorded last. After a successful call
        /// this is the success code.
        /// </summary>
        public Int32 ECFGetLastError(out string ErrorMsg)
        {

            ErrorMsg = errorInst.LastErrorMsg;

            logMngr.AddToLog("[+-ECFGetLastError] Return values -> LastErrorCode:" + errorInst.LastErrorCode + " , ErrorMsg:" + ErrorMsg, LogType.INFO);

            return errorInst.LastErrorCode;
        }

        public Int32 ECFdireto(String StrInput, String StrOutput)
        {
            try
            {
                logMngr.AddToLog("[+-ECFdireto]", LogType.INFO);
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFdireto] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Return receives the raw printer status string. nFlag receives the grand total from
        /// GetGrandTotal, cast to int. sodFlag is 1 while the SOD.dat marker exists; begin of day
        /// and begin of sale create that marker and end of day deletes it.
        /// </summary>
        public Int32 ECFStatusRead(out string Return, out int nFlag, out int sodFlag)
        {

            Return = "";
            nFlag = 0;
            sodFlag = 0;

            int nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFStatusRead] Parameters -> Return:" + Return + " nFlag:" + nFlag + " sodFlag:" + sodFlag, LogType.INFO);

                if (Definitions.ExistFiscalPrinter)
                {
                    do
                    {
                        nret = fPrinter.fcuPrinterStatus(out Return);
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = status;
                            break;
                        }
                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);


                    // Reading the grand total makes the device write a Z report file and reads it
                    // back, so this status read does device and file work.
                    nFlag = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETGRANDTOTAL);
                }

                if (File.Exists("./SOD.dat"))
                {
                    sodFlag = 1;
                }

                logMngr.AddToLog("[-ECFStatusRead] ReturnValues -> Return:" + Return + " nFlag:" + nFlag, LogType.INFO);
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFStatusRead] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Books the opening cash float. A zero amount returns success with no login and no printer
        /// work. Otherwise the operator is logged in, and an income-mode pick-up document is
        /// opened, given the amount and closed. Each step retries with its own escape test.
        /// </summary>
        public int ECFOperatorShiftEx3(Int32 NewOperatorId, string OperatorName, Int32 ManagerOnDuty, long InitialAmount, string TenderName)
        {

            Int32 nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFOperatorShiftEx3 Parameters -> newOperatorId:" + NewOperatorId + " OperatorName:" + OperatorName + " ManagerOnDuty:" + ManagerOnDuty + " InitialAmount:" + InitialAmount + " TenderName:" + TenderName, LogType.INFO);

                if (InitialAmount == 0)
                    return Definitions.EC_Success;

                if (Definitions.ExistFiscalPrinter)
                {
                    do
                    {
                        // The operator name is cut to its first 11 characters before login.
                        // Cutting again on a retry changes nothing.
                        if (OperatorName.Length > 11)
                        {
                            OperatorName = OperatorName.Substring(0, 11);
                        }
                        nret = fPrinter.fcuLogin((int)LANNELIXDefinitions.FcuLogOperation.OPERATION_LOGIN, NewOperatorId.ToString(),
                            OperatorName, "");

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFOperatorShiftEx3] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                    // open the pick-up
                    do
                    {
                        nret = fPrinter.fcuOpenPickUpLoan((int)LANNELIXDefinitions.FcuEndLogInOut.INCOME_MODE);
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFOperatorShiftEx3] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }

                        // The open step stops retrying once the device state moves, because an
                        // open pick-up document means the call took effect.
                        nret = isStateChanged() ? 0 : nret;

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                    // add the amount
                    do
                    {
                        // The amount is cast to int for the device call, and PROCESS_ONLY_ADD with
                        // TOTAL_CASH books it as cash.
                        nret = fPrinter.fcuAddPickUpLoanAmount((int)LANNELIXDefinitions.FcuAddTotalCommand.TOTAL_CASH, (int)LANNELIXDefinitions.FcuAddTotalProcess.PROCESS_ONLY_ADD, (int)InitialAmount, "");

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFOperatorShiftEx3] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }

                        // Adding an amount may leave the transaction state as it was, so the
                        // escape test here is any change in the nine compared fields.
                        nret = isAnyInfoChange() ? 0 : nret;

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                    //close the pick-up
                    do
                    {
                        nret = fPrinter.fcuClosePickUpLoan();

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFOperatorShiftEx3] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }

                        nret = isStateChanged() ? 0 : nret;

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                }
                logMngr.AddToLog("[-ECFOperatorShiftEx3]", LogType.INFO);
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFOperatorShiftEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Stub that only logs the new operator and returns success.
        /// </summary>
        public Int32 ECFOperatorShift(string NewOperator)
        {
            try
            {
                logMngr.AddToLog("[+-ECFOperatorShift] Parameters -> NewOperator:" + NewOperator, LogType.INFO);

                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("!ECFOperatorShift Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// SOD.dat marks that the day was begun. ECFStatusRead and FLAG_RECEIPTNUMBER read it, and
        /// end of day deletes it. Day sales in the receipt instance are cleared before the printer
        /// work. SOD.bat runs last through RunBatch, which closes and reopens the port around it.
        /// The return value of SODOperations is not used.
        /// </summary>
        public Int32 ECFBeginOfDay()
        {
            try
            {
                Int32 nret = Definitions.EC_Success;
                logMngr.AddToLog("[+ECFBeginOfDay]");

                logMngr.standardOperations();

                if (!File.Exists("./SOD.dat"))
                {
                    File.Create("./SOD.dat");
                }
                Definitions.clearSalesInNonFiscalReceiptInst();

                if (!Definitions.ExistFiscalPrinter)
                {
                    RunBatch("/FisManTR/sh", "SOD.bat");
                    logMngr.AddToLog("[-ECFBeginOfDay]");

                    return nret;
                }


                // Without a printer, control has already returned above, so this always runs
                // against a device.
                SODOperations();

                RunBatch("/FisManTR/sh", "SOD.bat");

                logMngr.AddToLog("[-ECFBeginOfDay]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFBeginOfDay] Error Msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }


        }

        /// <summary>
        /// Aligns the printer with TRInfo.xml at the start of the day. The VAT table and the 16
        /// receipt header lines are compared with the printer. Only when either differs is a
        /// supervisor logged in, the differing parts written and the supervisor logged out again.
        /// When both match, success is returned with no login.
        /// </summary>
        public int SODOperations()
        {

            int status = Definitions.EC_Success;
            logMngr.AddToLog("[+SODOperations]");

            bool isSameVatTable = true;
            bool hasExposureProblem = false;
            bool hasHeaderExposureProblem = false;



            int storeNo;
            int registerNo;
            string storeHeader;
            string storeFooter;
            string podType;
            // Store number, header and footer are read fresh from TRInfo.xml and override what
            // ReadStoreDBParameters stored earlier.
            GetValuesFromInfoXml(out storeNo, out storeHeader, out storeFooter, out registerNo, out podType);
            ralmetec.StoreNo = storeNo;
            Definitions.receiptHeader = storeHeader;
            Definitions.receiptFooter = storeFooter;
            Definitions.szPodType = podType;


            Definitions.getNonFiscalReceiptInst().registerNo = registerNo.ToString();
            Definitions.getNonFiscalReceiptInst().storeid = storeNo.ToString();

            bool storeHeaderFrmNewPosEqualsLannelixStoreHeader = true;

            logMngr.AddToLog("Receipt Header of NewPos:");
            logMngr.AddToLog(Definitions.receiptHeader);

            // A null table counts as "same", so only the header can trigger the rewrite below. The
            // loop stops at the first differing index. It reads the printer table at the same
            // indexes, so it assumes the printer table is at least as long.
            if (Definitions.DepartmentVatTableFromNewPos.deptVats != null)
            {
                for (int i = 0; i < Definitions.DepartmentVatTableFromNewPos.deptVats.Length; i++)
                {

                    logMngr.AddToLog("Fiscal Dept. Vat" + i + ":" + Definitions.CurrentDeptVatTable.deptVats[i].percent);
                    logMngr.AddToLog("NewPos Dept Vat" + i + ":" + Definitions.DepartmentVatTableFromNewPos.deptVats[i].percent);
                    if (Definitions.CurrentDeptVatTable.deptVats[i].percent != Definitions.DepartmentVatTableFromNewPos.deptVats[i].percent)
                    {
                        logMngr.AddToLog("Difference between NewPos vat table and Fiscal dept. vat table at index " + i);
                        isSameVatTable = false;
                        break;
                    }




                }
            }
            else
            {
                logMngr.AddToLog("<Definitions.DepartmentVatTableFromNewPos.deptVats> value is null !! Newpos vat table and Fiscal dept vat table values will not be set.");
                hasExposureProblem = true;
            }



            List<String> newPosReceiptHeaderLines = new List<string>();


            if (!String.IsNullOrEmpty(Definitions.receiptHeader))
            {

                // GetValuesFromInfoXml joins header lines with backslashes. Splitting on them
                // gives the lines back, and the list is padded with empty lines to 16. For example
                // "A\B" becomes "A", "B" and 14 empty lines.
                String[] arrReceiptHeader = Definitions.receiptHeader.Split('\\');

                newPosReceiptHeaderLines = new List<String>(arrReceiptHeader);

                for (int i = arrReceiptHeader.Length; i < 16; i++)
                {
                    newPosReceiptHeaderLines.Add("");
                }

                for (int i = 0; i < newPosReceiptHeaderLines.Count; i++)
                {
                    // Lines are brought into the form the printer returns: plain lines get the
                    // NormalPrintLine prefix, and in lines starting with ">" every ">" is replaced
                    // by "20", so ">X" becomes "20X". Empty lines are left empty.
                    if (!"".Equals(newPosReceiptHeaderLines[i]) && !newPosReceiptHeaderLines[i].StartsWith(">"))
                    {
                        newPosReceiptHeaderLines[i] = Definitions.NormalPrintLine + newPosReceiptHeaderLines[i];
                    }
                    else if (newPosReceiptHeaderLines[i].StartsWith(">"))
                    {
                        newPosReceiptHeaderLines[i] = newPosReceiptHeaderLines[i].Replace(">", "20");
                    }

                }

                logMngr.AddToLog("----NewPos receipt header----");
                for (int i = 0; i < newPosReceiptHeaderLines.Count; i++)
                {
                    logMngr.AddToLog(newPosReceiptHeaderLines[i]);
                }
                logMngr.AddToLog("-----------------------------");

                // Header lines are read back one by one, and the first mismatch stops the
                // comparison.
                for (int i = 0; i < newPosReceiptHeaderLines.Count; i++)
                {
                    String header;

                    do
                    {
                        status = fPrinter.fcuGetReceiptHeader(i, out header);
                        int status1 = SetErrorIfExist(status);

                        if (Definitions.isKiosk)
                        {
                            if (status1 != 0)
                            {
                                logMngr.AddToLog(string.Format("[-SODOperations] result:{0}", status1));

                                return status1;
                            }
                            status = status1;
                            break;
                        }

                    } while (status != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                    if (!header.Equals(newPosReceiptHeaderLines[i]))
                    {
                        storeHeaderFrmNewPosEqualsLannelixStoreHeader = false;
                        logMngr.AddToLog("Difference between NewPos header line and printer header line");
                        break;
                    }
                }
            }
            else
            {
                logMngr.AddToLog("<Definitions.receiptHeader> value is null !! Receipt header will not be set.");
                hasHeaderExposureProblem = true;
            }




            if (isSameVatTable && !hasExposureProblem)
            {
                logMngr.AddToLog("Fiscal dept. vat table and NewPos vat table are same.");
            }
            if (storeHeaderFrmNewPosEqualsLannelixStoreHeader && !hasHeaderExposureProblem)
            {
                logMngr.AddToLog("Printer receipt header and NewPos receipt header are same.");
            }



            // Both match, so no supervisor session is opened and nothing is written.
            if (isSameVatTable && storeHeaderFrmNewPosEqualsLannelixStoreHeader)
            {
                logMngr.AddToLog("[-SODOperations]");
                return Definitions.EC_Success;
            }





            do
            {
                // Writing the VAT table and header needs a supervisor session. The credentials
                // come from ConfigManager.Config.
                status = fPrinter.fcuLogin(2, ConfigManager.Config.supervisorUserID, ConfigManager.Config.supervisorUserName, ConfigManager.Config.supervisorUserPassword);
                int status1 = SetErrorIfExist(status);

                if (Definitions.isKiosk)
                {
                    if (status1 != 0)
                    {
                        logMngr.AddToLog(string.Format("[-SODOperations] result:{0}", status1));

                        return status1;
                    }
                    status = status1;
                    break;
                }

            } while (status != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

            if (status == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
            {
                logMngr.AddToLog("Supervisor logon successfuly before begin of day");
            }
            else
            {
                logMngr.AddToLog("Error exist while supervisor was logging", LogType.ERROR);
            }





            if (!isSameVatTable)
            {
                do
                {
                    status = fPrinter.fcuSetVats(Definitions.DepartmentVatTableFromNewPos);
                    int status1 = SetErrorIfExist(status);

                    if (Definitions.isKiosk)
                    {
                        if (status1 != 0)
                        {
                            logMngr.AddToLog(string.Format("[-SODOperations] result:{0}", status1));

                            return status1;
                        }
                        status = status1;
                        break;
                    }

                } while (status != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                if (status == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                {
                    logMngr.AddToLog("Vat sections set succesfully to printer");
                }
                else
                {
                    logMngr.AddToLog("Vat sections could not be set to printer", LogType.ERROR);
                }

            }



            if (!storeHeaderFrmNewPosEqualsLannelixStoreHeader)
            {
                logMngr.AddToLog("Receipt Header will be set");
                // When the header differs, all 16 lines are rewritten, not only the ones that
                // differ.
                for (int i = 0; i < newPosReceiptHeaderLines.Count; i++)
                {

                    do
                    {
                        status = fPrinter.fcuSetReceiptHeader(i, newPosReceiptHeaderLines[i]);
                        int status1 = SetErrorIfExist(status);

                        if (Definitions.isKiosk)
                        {
                            if (status1 != 0)
                            {
                                logMngr.AddToLog(string.Format("[-SODOperations] result:{0}", status1));

                                return status1;
                            }
                            status = status1;
                        }

                    } while (status != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                    if (status == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                    {
                        logMngr.AddToLog(i + 1 + " header line set succesfully to printer");
                    }
                    else
                    {
                        logMngr.AddToLog(i + 1 + " header line could not be set to printer");
                    }
                }
            }

            // The logout runs whenever the login path was taken, and its code is the value this
            // method returns.
            do
            {
                status = fPrinter.fcuLogout();
                int status1 = SetErrorIfExist(status);

                if (Definitions.isKiosk)
                {
                    if (status1 != 0)
                    {
                        logMngr.AddToLog(string.Format("[-SODOperations] result:{0}", status1));

                        return status1;
                    }
                    status = status1;
                    break;
                }

            } while (status != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
            if (status == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
            {
                logMngr.AddToLog("Supervisor logout successfuly after begin of day");
            }
            else
            {
                logMngr.AddToLog("Error exist while supervisor was logging out");
            }

            logMngr.AddToLog("[-SODOperations]");

            return status;
        }

        /// <summary>
        /// Reads the first MealVoucherVatInfo entry of /FisManTR/config/GeneralSettings.xml into
        /// GeneralSettingsStruct. A missing file leaves DepartmentFlag at 0. A parse failure is
        /// logged and keeps whatever was set before it.
        /// </summary>
        private void GetGeneralSettings()
        {
            try
            {

                logMngr.AddToLog("[+GetGeneralSettings]");

                GeneralSettingsStruct = new GeneralSettingsStruct();
                GeneralSettingsStruct.DepartmentFlag = 0;

                DirectoryInfo dir = new DirectoryInfo("/FisManTR/config");
                FileInfo[] genSettingsFile = dir.GetFiles("GeneralSettings.xml");

                if (genSettingsFile.Length == 0)
                {
                    logMngr.AddToLog("GeneralSettings.xml not exists!");
                    logMngr.AddToLog("[-GetGeneralSettings]");
                    return;
                }
                string rootName = "GeneralSettings";
                XmlSerializer serializer = new XmlSerializer(typeof(GeneralSettings), new XmlRootAttribute() { ElementName = rootName });
                GeneralSettings GenSet;
                using (XmlReader xmlReader = XmlReader.Create("/FisManTR/config/GeneralSettings.xml"))
                    GenSet = (GeneralSettings)serializer.Deserialize(xmlReader);

                GeneralSettingsStruct.DepartmentFlag = int.Parse(GenSet.MealVoucherVatInfo[0].DepartmentFlag);
                GeneralSettingsStruct.Vat = int.Parse(GenSet.MealVoucherVatInfo[0].Vat);
            }
            catch (Exception ex)
            {

                logMngr.AddToLog("!GetGeneralSettings Error Message: " + ex.Message, LogType.ERROR);
            }

            logMngr.AddToLog("[-GetGeneralSettings]");
        }

        /// <summary>
        /// Configures meal-voucher department 12 with flag 0 on the printer. The VAT value the
        /// device returns is discarded. ECFEndOfDay aborts its Z report if this does not succeed.
        /// </summary>
        private int setMealVoucherDepartments()
        {

            int nret = -1;
            do
            {

                logMngr.AddToLog("[+setMealVoucherDepartments]");
                int departmentNo = 12;

                int departmentVat;

                nret = fPrinter.fcuSetMealVoucherDepartmentInfo(departmentNo, 0, out departmentVat);
                int status = SetErrorIfExist(nret);

                if (Definitions.isKiosk)
                {
                    if (status != 0)
                    {
                        logMngr.AddToLog(string.Format("[-setMealVoucherDepartments] result:{0}", status));

                        return status;
                    }
                    nret = status;
                    break;
                }

            } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

            logMngr.AddToLog(string.Format("[-setMealVoucherDepartments]  result:{0}", nret));
            return nret;
        }

        /// <summary>
        /// End-of-day sequence. With a printer: supervisor login, meal-voucher department setup, Z
        /// report, logout. Then in both modes the SOD marker is removed, the Z data is written
        /// (RALMETEC Z lines without a printer, missing KZR files with one), the Z number is
        /// advanced, the day RALMETEC file is archived, the KZR file is finalized, and the update
        /// and eod batches run.
        /// </summary>
        public int ECFEndOfDay()
        {


            try
            {
                logMngr.AddToLog("[+ECFEndOfDay]");
                int nret = Definitions.EC_Success;

                if (Definitions.ExistFiscalPrinter)
                {
                    do
                    {
                        nret = fPrinter.fcuLogin(2, ConfigManager.Config.supervisorUserID, ConfigManager.Config.supervisorUserName, ConfigManager.Config.supervisorUserPassword);

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFEndOfDay] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }
                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);


                    if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                    {
                        logMngr.AddToLog("Supervisor " + ConfigManager.Config.supervisorUserID + " logon successfully");
                    }
                    else
                    {
                        logMngr.AddToLog("Error exist while supervisor was logging!", LogType.ERROR);
                    }


                    int mealVoucherDepartmentError = setMealVoucherDepartments();
                    if (mealVoucherDepartmentError != (int)LANNELIXDefinitions.FcuErrors.ERR_SUCCESS)
                    {
                        // A meal-voucher setup failure ends the end of day here, before the Z
                        // report and before any file handling.
                        return mealVoucherDepartmentError;
                    }


                    //z report
                    do
                    {

                        nret = fPrinter.fcuZ();

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFEndOfDay] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }

                        // The Z report counts as done once the device shows the day-synced flag,
                        // even if fcuZ itself returned an error.
                        nret = isFlagEndOfDay() ? 0 : nret;

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);


                    if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                    {
                        logMngr.AddToLog("Z report finished");
                    }
                    else
                    {
                        logMngr.AddToLog("Error exist in z report ", LogType.ERROR);
                    }


                    do
                    {
                        nret = fPrinter.fcuLogout();

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFEndOfDay] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                }


                if (File.Exists("./SOD.dat"))
                {
                    File.Delete("./SOD.dat");
                }


                // Path of the day RALMETEC file that the Z lines are appended to and that is
                // archived below.
                string fileName = Path.Combine("/FisManTR/DATA", ralmetec.RALMETECFileName);

                if (Definitions.dh != null)
                {
                    logMngr.AddToLog(string.Format("INDIRIM_TUTARI:{0}", Definitions.dh.INDIRIM_TUTARI));
                    logMngr.AddToLog(string.Format("NAKIT:{0}", Definitions.dh.NAKIT));
                }

                // Without a printer the Z number and cumulative totals live in the ZInfo file.
                // They are increased here, copied into Definitions.dh and written to the RALMETEC file
                // as Z lines.
                if (!Definitions.ExistFiscalPrinter)
                {
                    logMngr.AddToLog("NoFiscalPrinter");
                    ZInfo info = ZInfo.deserialize();
                    info.ZNo = info.ZNo + 1;
                    info.Cumulative_Z_Sales += Definitions.getNonFiscalReceiptInst().Z_TUTARI;
                    info.Cumulative_Z_Vat += Definitions.getNonFiscalReceiptInst().Z_KDV_TUTARI;
                    ZInfo.serialize(info);


                    adaptToKzrDataHolder(info);

                    writeEODInfoToRALMETEC(fileName);
                }
                else
                {
                    logMngr.AddToLog("FiscalPrinter exists.");
                    writeMissingKZRFiles();
                }

                // Advanced in both modes after the Z data was copied. Example without a printer:
                // ZInfo.ZNo 5 becomes 6, adaptToKzrDataHolder copied Z_NO 5 into the Z lines, and
                // Z_NO now becomes 6, so it matches ZInfo again.
                Definitions.getNonFiscalReceiptInst().Z_NO += 1;


                try
                {

                    // The day's RALMETEC file is moved into the history folder. A failed move is only
                    // logged.
                    string destPath = Path.Combine(ralmetec.RALMETECHistoryFolderName, ralmetec.getRALMETECHistoryName(ralmetec));


                    System.IO.File.Move(fileName, destPath);


                }
                catch (Exception ex)

                {
                    logMngr.AddToLog("Error while writing to RALMETEC file. Err:" + ex.Message, LogType.ERROR);
                }


                // false leaves out the current-receipt fields. Without a printer it adds the
                // cumulative totals from Definitions.dh, which adaptToKzrDataHolder set just
                // above.
                writeDataToKZR(false);
                if (File.Exists(Definitions.tempKZRFilePath) && !Definitions.ExistFiscalPrinter)
                {
                    // Without a printer, the KZR file is kept under /FisManTR/KZR as "Z" + StoreNo
                    // + "_" + yyMMddhhmmss + RegNo. hh is the 12-hour clock, so at 14:05:09 the
                    // time part is 020509.
                    File.Move(Definitions.tempKZRFilePath, "/FisManTR/KZR/" + "Z" + ralmetec.StoreNo + "_" + System.DateTime.Now.ToString("yyMMddhhmmss") + ralmetec.RegNo);
                }
                else if (File.Exists(Definitions.tempKZRFilePath) && Definitions.ExistFiscalPrinter)
                {
                    // With a printer, the temp KZR file is discarded. The KZR data for a printer
                    // comes from writeMissingKZRFiles.
                    File.Delete(Definitions.tempKZRFilePath);
                }

                UploadNewLANNELIXVersion();
                RunBatch("/FisManTR/sh", "eod.bat");

                logMngr.standardOperations();

                logMngr.AddToLog("[-ECFEndOfDay]");

                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFEndOfDay Error msg:" + ex.Message, LogType.ERROR);
                logMngr.AddToLog("[!ECFEndOfDay Stack Trace:" + ex.StackTrace, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }


        /// <summary>
        /// Runs filename from filepath if it exists and waits for it to exit. With a printer the
        /// port is closed first and reopened afterwards with retries. The batch is skipped if the
        /// close fails. A failure to start the process is logged and the port is still reopened.
        /// </summary>
        public void RunBatch(string filepath, string filename)
        {
            int nret = Definitions.EC_Success;

            DirectoryInfo sh = new DirectoryInfo(filepath);
            FileInfo[] fileForBatch = sh.GetFiles(filename);
            if (fileForBatch.Length != 0)
            {
                if (Definitions.ExistFiscalPrinter)
                {
                    nret = fPrinter.fcuClose();
                }

                if (nret == Definitions.EC_Success || !Definitions.ExistFiscalPrinter)
                {
                    logMngr.AddToLog("Port Closed.");

                    try
                    {
                        Process p = new Process();

                        p.StartInfo.FileName = fileForBatch[0].FullName;
                        p.StartInfo.WorkingDirectory = fileForBatch[0].Directory.ToString();
                        p.Start();
                        p.WaitForExit();

                        logMngr.AddToLog(filename + " file was run.");
                    }
                    catch (Exception ex)
                    {
                        logMngr.AddToLog("Error while running to " + filename + " file. Err:" + ex.Message, LogType.ERROR);
                    }
                    if (Definitions.ExistFiscalPrinter)
                    {
                        do
                        {
                            nret = fPrinter.fcuOpen();
                            int status = SetErrorIfExist(nret);

                            if (Definitions.isKiosk)
                            {
                                nret = status;
                                break;
                            }
                        } while (nret != (int)LANNELIXDefinitions.FcuErrors.ERR_SUCCESS);
                    }


                    logMngr.AddToLog("Port Opened.");

                }


            }
        }

        /// <summary>
        /// Copies the day counters of the non-fiscal receipt instance into a new Definitions.dh for
        /// writeEODInfoToRALMETEC, casting amounts to int. The cumulative totals come from the
        /// ZInfo passed in, which ECFEndOfDay has already advanced by this day's totals.
        /// </summary>
        public void adaptToKzrDataHolder(ZInfo inf)
        {
            logMngr.AddToLog("+adaptToKzrDataHolder");

            logMngr.AddToLog(string.Format("NAKIT:{0}", (int)Definitions.getNonFiscalReceiptInst().NAKIT));
            Definitions.dh = new KzrDataHolder();
            Definitions.dh.VatDataHolder = new List<VatDataHolder>();

            Definitions.dh.Z_TUTARI = (int)Definitions.getNonFiscalReceiptInst().Z_TUTARI;
            Definitions.dh.Z_KDV_TUTARI = (int)Definitions.getNonFiscalReceiptInst().Z_KDV_TUTARI;
            Definitions.dh.Z_NO = Definitions.getNonFiscalReceiptInst().Z_NO;


            Definitions.dh.INDIRIM_TUTARI = (int)Definitions.getNonFiscalReceiptInst().INDIRIM_TUTARI;

            Definitions.dh.SATIS_FIS_SAYISI = Definitions.getNonFiscalReceiptInst().SATIS_FIS_SAYISI;
            Definitions.dh.IPTAL_FIS_SAYISI = Definitions.getNonFiscalReceiptInst().IPTAL_FIS_SAYISI;
            Definitions.dh.IPTAL_FIS_TUTARI = (int)Definitions.getNonFiscalReceiptInst().IPTAL_FIS_TUTARI;
            Definitions.dh.IPTAL_MAL_TUTARI = (int)Definitions.getNonFiscalReceiptInst().IPTAL_MAL_TUTARI;

            // Only the date part is kept, in the current culture's short format.
            // writeEODInfoToRALMETEC builds its own timestamp when there is no printer.
            Definitions.dh.date = Definitions.getNonFiscalReceiptInst().date.ToShortDateString();

            Definitions.dh.TICKET = (int)Definitions.getNonFiscalReceiptInst().TicketAmount;
            Definitions.dh.TICKET_COUNT = (int)Definitions.getNonFiscalReceiptInst().TicketCount;

            Definitions.dh.NAKIT = (int)Definitions.getNonFiscalReceiptInst().NAKIT;
            Definitions.dh.KREDI_KARTI = (int)Definitions.getNonFiscalReceiptInst().KREDI_KARTI;
            Definitions.dh.DIGER_ODEMELER = (int)Definitions.getNonFiscalReceiptInst().DIGER_ODEMELER;
            Definitions.dh.FisNo = (int)Definitions.getNonFiscalReceiptInst().ReceiptNumber;
            Definitions.dh.CumulativeSales = inf.Cumulative_Z_Sales;
            Definitions.dh.CumulativeVat = inf.Cumulative_Z_Vat;


            for (int i = 0; i < Definitions.getNonFiscalReceiptInst().KdvData.Count; i++)
            {
                // KDVORAN is divided by 10 here and multiplied by 10 again in writeEODInfoToRALMETEC.
                // Example: 180 becomes percent 18 and is written back as 180. Any last digit other
                // than 0 is lost on the way.
                Definitions.dh.VatDataHolder.Add(new VatDataHolder()
                {
                    percent = Definitions.getNonFiscalReceiptInst().KdvData[i].KDVORAN / 10,
                    vatOnlyTotal = (int)Definitions.getNonFiscalReceiptInst().KdvData[i].KDVTUTAR,
                    vatInclusiveTotal = Definitions.getNonFiscalReceiptInst().KdvData[i].KDVMATRAHI
                });

            }



            logMngr.AddToLog("-adaptToKzrDataHolder");
        }

        /// <summary>
        /// Appends the Z record group to the RALMETEC file under the file lock. VatIndex selects
        /// the meaning of each Z line: 0 totals, 1 receipt count, 2 cumulative totals, 3 one line
        /// per VAT rate, 4 cancellations, 5 discount and cash, 6 card and other, 7 meal tickets, 8
        /// serial, receipt number and Z number.
        /// </summary>
        public void writeEODInfoToRALMETEC(String path)
        {
            try
            {
                logMngr.AddToLog("[+writeEODInfoToRALMETEC] path:" + path);


                ralmetec.wait();
                ralmetec.lockFile();

                if (Definitions.dh == null) { return; };

                // TrxNo 9999999999 and CheckerNo 9999 separate the Z lines from sale lines in the
                // same file.
                ralmetec.TrxNo = 9999999999;
                ralmetec.RecordType = 'Z';
                ralmetec.CheckerNo = 9999;
                ralmetec.NumberOfUnits = 0;
                ralmetec.UnitPrice = 0;
                ralmetec.ItemCode = RALMETEC.EditAndGet("", 20);
                ralmetec.TrxType = 1;
                ralmetec.LineSeqNo = 0;
                ralmetec.Sign = '+';
                ralmetec.VatRate = 0;

                String dateTime = Definitions.dh.date + Definitions.dh.time;
                if (!Definitions.ExistFiscalPrinter)
                {
                    // Without a printer the timestamp is the current local time in yyyyMMddHHmm
                    // form, with the seconds fixed at 00.
                    dateTime = System.DateTime.Now.ToString("yyyyMMdd") + System.DateTime.Now.ToString("HHmm") + "00";
                }

                ralmetec.VatIndex = 0;
                ralmetec.LineType = 0;

                ralmetec.TotalPrice = Definitions.dh.Z_TUTARI;
                ralmetec.UnitPrice = Definitions.dh.Z_KDV_TUTARI;
                // Each WriteTempDC takes all current field values, so a field not reset keeps its
                // value from the previous Z line. For example, NumberOfUnits stays 0 until the VAT
                // rows set it.
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.EOD, path, dateTime);

                ralmetec.VatIndex = 1;
                ralmetec.TotalPrice = Definitions.dh.SATIS_FIS_SAYISI;
                ralmetec.UnitPrice = 0;
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.EOD, path, dateTime);

                ralmetec.VatIndex = 2;
                ralmetec.UnitPrice = Definitions.dh.CumulativeSales;
                ralmetec.TotalPrice = Definitions.dh.CumulativeVat;
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.EOD, path, dateTime);

                ralmetec.VatIndex = 3;
                for (int i = 0; i < Definitions.dh.VatDataHolder.Count; i++)
                {
                    // LineType numbers the VAT rows from 0. It is reset to 0 after the loop so the
                    // later Z lines carry 0.
                    ralmetec.LineType = i;
                    ralmetec.NumberOfUnits = Definitions.dh.VatDataHolder[i].percent * 10;
                    ralmetec.UnitPrice = Definitions.dh.VatDataHolder[i].vatOnlyTotal;
                    ralmetec.TotalPrice = Definitions.dh.VatDataHolder[i].vatInclusiveTotal;

                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.EOD, path, dateTime);
                }

                ralmetec.LineType = 0;
                ralmetec.VatIndex = 4;
                ralmetec.NumberOfUnits = Definitions.dh.IPTAL_FIS_SAYISI;
                ralmetec.UnitPrice = Definitions.dh.IPTAL_FIS_TUTARI;
                ralmetec.TotalPrice = Definitions.dh.IPTAL_MAL_TUTARI;
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.EOD, path, dateTime);




                logMngr.AddToLog(string.Format("INDIRIM_TUTARI:{0}", Definitions.dh.INDIRIM_TUTARI));
                logMngr.AddToLog(string.Format("NAKIT:{0}", Definitions.dh.NAKIT));
                ralmetec.VatIndex = 5;
                ralmetec.NumberOfUnits = 0;
                ralmetec.UnitPrice = Definitions.dh.INDIRIM_TUTARI;
                ralmetec.TotalPrice = Definitions.dh.NAKIT;
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.EOD, path, dateTime);

                ralmetec.VatIndex = 6;
                ralmetec.NumberOfUnits = 0;
                ralmetec.UnitPrice = Definitions.dh.KREDI_KARTI;
                ralmetec.TotalPrice = Definitions.dh.DIGER_ODEMELER;
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.EOD, path, dateTime);

                ralmetec.VatIndex = 7;
                ralmetec.NumberOfUnits = 0;
                ralmetec.UnitPrice = Definitions.dh.TICKET_COUNT;
                ralmetec.TotalPrice = Definitions.dh.TICKET;
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.EOD, path, dateTime);

                ralmetec.VatIndex = 8;
                // The printer serial number is trimmed and placed in the 20-character item code
                // field, filled from the left.
                ralmetec.ItemCode = RALMETEC.EditAndGet(ralmetec.FcuSerNo.Trim(), 20, RALMETEC.StartDirection.FromLeftToRight);
                ralmetec.NumberOfUnits = Definitions.dh.FisNo;
                ralmetec.TotalPrice = Definitions.dh.Z_NO;
                ralmetec.UnitPrice = 0;
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.EOD, path, dateTime);

                ralmetec.unlockFile();
                logMngr.AddToLog("[-writeEODInfoToRALMETEC]");
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!writeEODInfoToRALMETEC Error msg:" + ex.Message, LogType.ERROR);
            }
        }

        /// <summary>
        /// Lets KZRGenerator build the KZR files for a printer, passing this adapter in. Any
        /// failure is logged with its stack trace and end of day goes on.
        /// </summary>
        public void writeMissingKZRFiles()
        {
            try
            {

                KZRGenerator kzrGenerator = new KZRGenerator(this);
                kzrGenerator.generateMissingKZRFiles();

            }
            catch (Exception e)
            {
                AddToLog("Cannot create KZR file");
                AddToLog(e.Message);
                AddToLog(e.StackTrace);
            }
        }


        /// <summary>
        /// Prints an X report with retries, except in kiosk mode, which makes one attempt. Without
        /// a printer it only logs and returns success.
        /// </summary>
        public Int32 ECFXreport()
        {

            Int32 nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFXreport]");
                if (Definitions.ExistFiscalPrinter)
                {

                    do
                    {
                        nret = fPrinter.fcuX();
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = status;
                            break;
                        }

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                }
                logMngr.AddToLog("[-ECFXreport]");
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFXreport] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// The dump type and the two range strings are passed unchanged to fcuFM.
        /// </summary>
        public int ECFDmpMem(string FromDR, string ToDR, int TypeDmp)
        {

            Int32 nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFDmpMem] Parameters -> FromDR:" + FromDR + " ToDR:" + ToDR + " TypeDmp:" + TypeDmp);

                if (Definitions.ExistFiscalPrinter)
                {

                    do
                    {
                        // outputflag
                        nret = fPrinter.fcuFM(TypeDmp, FromDR, ToDR);
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = status;
                            break;
                        }

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                }
                logMngr.AddToLog("[-ECFDmpMem]");
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFDmpMem] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }




        /// <summary>
        /// Stub: non-fiscal printing is driven by ECFBeginNFprint, ECFNFprint and ECFEndNFprint
        /// instead.
        /// </summary>
        public int ECFBeginNFprintEx3(Int32 Mode, String StoreName, Int32 POSnumber, long ReceiptNumber, Int32 DTMajor, int DTMinor)
        {
            try
            {
                logMngr.AddToLog("[+-ECFBeginNFprintEx3]");


                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFBeginNFprintEx3] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }
        /// <summary>
        /// Starts a new non-fiscal print job by discarding any lines left from the last one.
        /// </summary>
        public int ECFBeginNFprint()
        {

            Int32 nret = Definitions.EC_Success;


            try
            {
                logMngr.AddToLog("[+-ECFBeginNFprint]");

                listPrintItems = new List<string>();

            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFBeginNFprint] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return  nret;
        }

        /// <summary>
        /// Stub: the buffered lines stay until ECFEndNFprint prints them or ECFBeginNFprint
        /// discards them.
        /// </summary>
        public int ECFEndNFprintEx3()
        {

            Int32 nret = Definitions.EC_Success;

            try
            {
                logMngr.AddToLog("[+-ECFEndNFprintEx3]");

                

            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFEndNFprintEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }


            return nret;
        }


        /// <summary>
        /// Prints one text line on the open document. It retries until success, except in kiosk
        /// mode, which makes one attempt. Without a printer it returns success and logs nothing. An
        /// exception returns the last code received.
        /// </summary>
        internal int freeText(String text)
        {

            int nret = Definitions.EC_Success;

            try
            {
                if (Definitions.ExistFiscalPrinter)
                {
                    logMngr.AddToLog(text);
                    do
                    {
                        nret = fPrinter.fcuFreeText(text);
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = status;
                            break;
                        }
                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                }
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("Error:" + ex.Message);
            }

            return nret;

        }

        /// <summary>
        /// Kiosk form of non-fiscal printing. The receipt is opened once, and each buffered line is
        /// printed on its own, with tag markup deciding its style. A line holding both BigChar tags
        /// is printed reverse-bold with the tags removed. A BoldOn and DoubleCharOn line switches
        /// double height on, and a DoubleCharOff and BoldOff line switches it off. Neither switch
        /// line is printed.
        /// </summary>
        public int ECFEndNFprintKiosk()
        {

            try
            {
                logMngr.AddToLog("[+ECFEndNFprintKiosk]");

                int nret = Definitions.EC_Success;

                if (!Definitions.ExistFiscalPrinter)
                {
                    return nret;
                }

                nret = fPrinter.fcuOpenReceiptNonFiscal(out Definitions.ReceiptNumber);
                if (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                {
                    // Without retries in kiosk mode, a failed open ends the job here and its code
                    // is returned.
                    return nret;
                }

                string doubleChar = "";
                bool isDoubleChar = false;
                for (int i = 0; i < listPrintItems.Count; i++)
                {

                    if (listPrintItems[i].Contains("<@BigCharOn>") && listPrintItems[i].Contains("<@BigCharOff>"))
                    {
                        string printitem = listPrintItems[i].Replace("<@BigCharOn>", "");
                        printitem = printitem.Replace("<@BigCharOff>", "").Trim();


                        freeText(Definitions.ReverseBoldAndCenterLine + printitem);
                    }
                    else if (listPrintItems[i].Contains("<@DoubleCharOff>") && listPrintItems[i].Contains("<@BoldOff>"))
                    {
                        isDoubleChar = false;
                    }
                    else if (listPrintItems[i].Contains("<@BoldOn>") && listPrintItems[i].Contains("<@DoubleCharOn>"))
                    {
                        doubleChar = Definitions.DoubleheightBoldCenterLine;
                        isDoubleChar = true;
                    }
                    else if (isDoubleChar)
                    {
                        freeText(doubleChar + listPrintItems[i]);
                    }
                    else
                    {
                        freeText(Definitions.NormalPrintLine + listPrintItems[i]);
                    }
                }
                // The close result is not checked. Once the lines have been sent, success is
                // returned.
                nret = fPrinter.fcuCloseDoc((int)LANNELIXDefinitions.FcuCloseDocFlags.FLAG_SAVE);
                logMngr.AddToLog("[-ECFEndNFprintKiosk]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFEndNFprintKiosk] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Non-kiosk non-fiscal printing. The buffered lines are joined with newlines into chunks
        /// under 500 characters, and each chunk is sent as one free-text call. The open and close
        /// are repeated until success or a device state change.
        /// </summary>
        public int ECFEndNFprint()
        {

            try
            {
                logMngr.AddToLog("[+ECFEndNFprint]");

                string lineToPrint;
                lineToPrint = Definitions.NormalPrintLine;


                int nret = Definitions.EC_Success;

                if (!Definitions.ExistFiscalPrinter)
                {
                    return nret;
                }

                if (Definitions.isKiosk)
                {
                    return ECFEndNFprintKiosk();
                }
                do
                {
                    nret = fPrinter.fcuOpenReceiptNonFiscal(out Definitions.ReceiptNumber);
                    SetErrorIfExist(nret);

                    nret = isStateChanged() ? 0 : nret;
                } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                if (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                {
                    return nret;
                }


                for (int i = 0; i < listPrintItems.Count; i++)
                {
                    // A line that would bring the chunk to 500 or more characters flushes the
                    // chunk first and starts a new one. For example, 480 characters buffered plus
                    // a 30-character line sends the 480 and starts "NormalPrintLine + line".
                    if ((lineToPrint.Length + listPrintItems[i].Length + Environment.NewLine.Length) >= 500)
                    {
                        freeText(lineToPrint);
                        lineToPrint = Definitions.NormalPrintLine + listPrintItems[i];
                    }
                    else
                    {
                        lineToPrint += listPrintItems[i];
                    }

                    // A newline follows every line except the last, so a flushed chunk ends with a
                    // newline.
                    if (i < (listPrintItems.Count - 1))
                    {
                        lineToPrint += Environment.NewLine;
                    }
                }

                logMngr.AddToLog(lineToPrint);
                freeText(lineToPrint);

                do
                {
                    nret = fPrinter.fcuCloseDoc((int)LANNELIXDefinitions.FcuCloseDocFlags.FLAG_SAVE);
                    SetErrorIfExist(nret);

                    nret = isStateChanged() ? 0 : nret;
                } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                logMngr.AddToLog("[-ECFEndNFprint]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFEndNFprint] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        public Int32 ECFNFprintEx3(Int64 PLU, string NameProd, string LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int32 SalePromoQty, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, UInt32 GeneralFlags)
        {
            try
            {
                logMngr.AddToLog("[+-ECFNFprintEx3]");

                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFNFprintEx3] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }
        /// <summary>
        /// Buffers one line for ECFEndNFprint. The text is turned into bytes with Encoding.Default
        /// and those bytes are decoded as UTF-8. Bytes that are not valid UTF-8 come out as
        /// replacement characters.
        /// </summary>
        public Int32 ECFNFprint(string Linha)
        {
            try
            {
                Byte[] byte1 = Encoding.Default.GetBytes(Linha);
                Linha = Encoding.UTF8.GetString(byte1);
                logMngr.AddToLog("[+-ECFNFprint] Parameters -> Line:" + Linha);

                listPrintItems.Add(Linha);

                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFNFprint] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Fiscal readout calls are stubs that only log and return success.
        /// </summary>
        public int ECStartFiscalReadout()
        {
            try
            {
                logMngr.AddToLog("[+-ECStartFiscalReadout]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECStartFiscalReadout] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        public Int32 ECFiscalReadout(string FieldName, string RetVal)
        {
            try
            {
                logMngr.AddToLog("[+-ECFiscalReadout]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFiscalReadout] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Answers the host's info queries. With a printer, fcuState is refreshed from the device
        /// first, with retries except in kiosk mode. The answer then comes from fcuState, or,
        /// without a printer, from the non-fiscal receipt instance or the temp RALMETEC file. Many
        /// retry loops call this only to refresh fcuState or to read FLAG_GETTOTAL.
        /// </summary>
        public Int64 ECFGetInfo(Int32 param)
        {

            int nret = Definitions.EC_Success;
            Int64 nRetValue = -99999999;


            try
            {
                logMngr.AddToLog("[+ECFGetInfo Parameters -> param:" + param);

                if (Definitions.ExistFiscalPrinter)
                {
                    do
                    {
                        nret = fPrinter.fcuGetInfo(out fcuState);
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = status;
                            break;
                        }
                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                }

                // A failed refresh (kiosk mode only) returns the device code in place of the
                // requested value.
                if (nret != Definitions.EC_Success)
                {
                    logMngr.AddToLog("[-ECFGetInfo Returns -> nret:" + nret);
                    return nret;
                }

                switch (param)
                {

                    case (int)LANNELIXDefinitions.Flags.FLAG_RECEIPTNUMBER: //lastReceiptNumber
                        // Once the day is synced and the SOD marker exists, the last receipt
                        // number reads as 0. ECFBeginOfSaleEx3 adds 1, so the next receipt is
                        // numbered 1.
                        if (fcuState.Flag == (char)LANNELIXDefinitions.FcuFlags.FLAG_DAYSYNCED && File.Exists("./SOD.dat"))
                        {
                            nRetValue = 0;
                        }
                        else
                        {
                            nRetValue = Definitions.ExistFiscalPrinter ? fcuState.DocumentNumber : Definitions.getNonFiscalReceiptInst().ReceiptNumber;
                        }
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL: //returnValue is SubTotal 
                        // The device subtotal. The sale and discount retry loops compare it before
                        // and after a call to see whether the device booked it.
                        nRetValue = Definitions.ExistFiscalPrinter ? fcuState.TransactionTotal : Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal;

                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_GETGRANDTOTAL: //Grand Total
                        nRetValue = GetGrandTotal();
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_SERIALNO:
                        nRetValue = Definitions.ExistFiscalPrinter ? fcuState.DocumentNumber : Definitions.getNonFiscalReceiptInst().ReceiptNumber;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_MSTVATVAL:
                        nRetValue = 0;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_MODEL:

                        nRetValue = Definitions.PRINTER_FISCAL;
                        break;

                    // Literal param 9 always answers 1.
                    case 9:
                        nRetValue = 1;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_ZNUMBER:
                        nRetValue = Definitions.ExistFiscalPrinter ? fcuState.ZNumber : Definitions.getNonFiscalReceiptInst().Z_NO;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_NONFISCALOPEN:
                        nRetValue = 0;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_LTC_ERRORS:
                        nRetValue = 0;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_X_IN_PROGRESS:
                        nRetValue = 0;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_ACTIVEDOCUMENT: //Check whether the document is open or not
                        if (Definitions.ExistFiscalPrinter)
                        {
                            // With a printer, any TransactionState above 1 counts as an open
                            // document. Without one, the sale counts as open until the temp RALMETEC
                            // file holds an 'E' line.
                            if (fcuState.TransactionState > 1)
                            {
                                nRetValue = 1;
                            }
                            else
                            {
                                nRetValue = 0;
                            }

                        }
                        else
                        {
                            // Without a printer, the sale counts as open until an 'E' line appears
                            // in the temp RALMETEC file.
                            if (RALMETEC.ReadTempDC().Find(p => p.RecordType == 'E') != null)
                            {
                                nRetValue = 0;
                            }
                            else
                            {
                                nRetValue = 1;
                            }

                        }
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_DRAWER: // Drawer Close or Open
                        int drawer = 0;

                        if (Definitions.ExistFiscalPrinter)
                        {
                            // The drawer check's return code is ignored. Without a printer the
                            // drawer always reads 0.
                            fPrinter.fcuDrawer((int)LANNELIXDefinitions.FcuControlDrawerFlags.FLAG_DRAWER_CHECK_OPEN, out drawer);
                        }

                        nRetValue = drawer;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_ACTIVEENTRY:
                        nRetValue = 0;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_DOCUMENTOPEN: // nflag
                        if (Definitions.ExistFiscalPrinter)
                        {
                            nRetValue = (fcuState.TransactionTotal == fcuState.BalanceDue) ? 0 : 1;
                        }
                        else
                        {
                            nRetValue = (Definitions.getNonFiscalReceiptInst().CurrentReceiptTenderTotal == 0) ? 0 : 1;
                        }

                        break;
                    case (int)LANNELIXDefinitions.Flags.FLAG_FISCALDOCUMENT:
                        // Read from fcuState even without a printer, where fcuState is never
                        // refreshed.
                        nRetValue = fcuState.TransactionType;
                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_BALANCEDUE: //saleValue
                        // Without a printer this is the receipt total minus the tenders so far. It
                        // goes negative once the tenders exceed the total, and the amount below
                        // zero is the change.
                        nRetValue = Definitions.ExistFiscalPrinter ? fcuState.BalanceDue : Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal - Definitions.getNonFiscalReceiptInst().CurrentReceiptTenderTotal;

                        break;

                    case (int)LANNELIXDefinitions.Flags.FLAG_ACTIVESTATE: // for find printer status
                        // -1 means no device state is available, as without a printer.
                        nRetValue = -1;
                        if (Definitions.ExistFiscalPrinter)
                        {
                            nRetValue = fcuState.TransactionState;
                        }

                        break;

                    case(int)LANNELIXDefinitions.Flags.FLAG_GET_PRINTER_STATUS:

                        String TempString;
                        // Returns a status-specific error code, and the message is not used.
                        nRetValue = CheckPrinter(out TempString);
                        break;

                    default:
                        nRetValue = 0;
                        break;
                }

                logMngr.AddToLog("[-ECFGetInfo] Return values -> nRetValue:" + nRetValue);
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFGetInfo] Error msg:" + ex.Message, LogType.ERROR);
                nRetValue = Definitions.EC_Error;
            }

            return nRetValue;
        }

        /// <summary>
        /// The grand total is the first group's CumulativeSales plus TotalSales, taken from a Z
        /// report file the device writes for the current Z number. The file is deleted after
        /// reading. Without a printer, or on any failure, the result is 0.
        /// </summary>
        private long GetGrandTotal()
        {

            logMngr.AddToLog("[+GetGrandTotal]");
            long Total = 0;

            try
            {

                if (Definitions.ExistFiscalPrinter)
                {
                    FCUState state;
                    int nret = Definitions.EC_Success;

                    do
                    {
                        nret = fPrinter.fcuGetInfo(out state);
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = status;
                            break;
                        }

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                    // readZReport throws when the device cannot write the file, and the catch
                    // below turns that into a 0 total.
                    String zReportPath = readZReport(state.ZNumber);

                    ZReportData zReportData = ZReportData.deserialize(zReportPath);
                    Total = zReportData.GroupFields[0].CumulativeSales + zReportData.GroupFields[0].TotalSales;

                    File.Delete(zReportPath);
                }

                logMngr.AddToLog("[-GetGrandTotal]");
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!GetGranTotal] Error msg: " + ex.Message, LogType.ERROR);
            }

            return Total;
        }

        /// <summary>
        /// Has the device write the Z report for zNumber as XML into /FisManTR/tmp and returns the
        /// path. The name uses the 12-hour clock (hh), so files written at 02:00 and 14:00 in the
        /// same minute and second would share a name.
        /// </summary>
        private string readZReport(int zNumber)
        {
            logMngr.AddToLog("[+readZReport]");
            String sztmpFileName = Path.Combine("/FisManTR/tmp", DateTime.Now.ToString("yyyyMMddhhmmss") + "_z.xml");
            prepareNewTempFile(sztmpFileName);
            Extensions.throwLANNELIXExceptionIfNotEqualsZero(fPrinter.fcuZFile(zNumber, sztmpFileName));

            logMngr.AddToLog("[-readZReport]");
            return sztmpFileName;
        }

        /// <summary>
        /// Deletes any old file of that name and makes sure the folder exists before the device
        /// writes to it.
        /// </summary>
        private void prepareNewTempFile(String sztmpFileName)
        {
            logMngr.AddToLog("[+prepareNewTempFile]");
            if (System.IO.File.Exists(sztmpFileName))
            {
                System.IO.File.Delete(sztmpFileName);
            }

            Directory.CreateDirectory(Path.GetDirectoryName(sztmpFileName));
            logMngr.AddToLog("[-prepareNewTempFile]");

        }

        /// <summary>
        /// Starts a sale. The SOD marker is ensured, the receipt totals are cleared and the KDV
        /// rows captured, a stray non-fiscal document is cancelled, and the RALMETEC header fields
        /// are set. Refund and waste entries then branch off. Ordinary sales open a fiscal receipt
        /// of the type chosen by Definitions.TransactionType and write the Begin line only if the
        /// open succeeded.
        /// </summary>
        public Int32 ECFBeginOfSaleEx3(string LinesSepBy0x0a, Int32 PosId, Int32 OperatorId, String OperatorName, long ReceiptNumber, Int64 FiscalReceiptNumber, Int32 SaleType, Int32 TransactionId, Int32 DTMajor, Int32 DTMinor)
        {

            Int32 nret = Definitions.EC_Success;
            try
            {

                if (!File.Exists("./SOD.dat"))
                {
                    File.Create("./SOD.dat");
                }
                clearNonFiscalReceiptValues();
                Definitions.isSaleOpen = true;

                logMngr.AddToLog("HANDLER HWND:" + Definitions.NewPOSHWND);
                logMngr.AddToLog("[+ECFBeginOfSaleEx3] Parameters -> PosId:" + PosId + " OperatorId:" + OperatorId + " OperatorName:" + OperatorName + " ReceiptNumber-TrxNo:" + ReceiptNumber + " FiscalReceiptNumber:" + FiscalReceiptNumber + " SaleType:" + SaleType + " TransactionId:" + TransactionId + " NumberOfUnits" + ralmetec.NumberOfUnits);

                if (Definitions.ExistFiscalPrinter)
                {
                    CancelNonFiscalDoc();
                }

                Definitions.TransactionId = TransactionId;
                listPromotedPluNumbers = new List<PromotedProduct>();
                Definitions.CheckerName = OperatorName;

                ralmetec.RegNo = PosId;
                // The Begin line carries the expected receipt number, the device's last number
                // plus one, in NumberOfUnits. getPromoCode reads it back from there.
                ralmetec.NumberOfUnits = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_RECEIPTNUMBER) + 1;
                ralmetec.TrxNo = (int)ReceiptNumber;
                ralmetec.CheckerNo = OperatorId;

                // A refund opens nothing on the device. Its lines go only to the temp file, and
                // ECFEndOfTransactionEx3 commits them as Trx_Refund.
                if (TransactionId == Definitions.TRANSACTION_ID_REFUND)
                {
                    Definitions.TransactionId = TransactionId;
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Begin);
                    logMngr.AddToLog("- ECFBeginOfSaleEx3(), THIS IS REFUND.");
                    return nret;
                }


                // A waste entry prints on a non-fiscal receipt and writes no temp RALMETEC lines.
                // ECFEndOfTransactionEx3 closes it.
                if (TransactionId == Definitions.TRANSACTION_ID_WASTEENTRY)
                {
                    logMngr.AddToLog("- ECFBeginOfSaleEx3(), THIS IS WASTE ENTRY.");

                    nret = fPrinter.fcuOpenReceiptNonFiscal(out Definitions.ReceiptNumber);
                    nret = SetErrorIfExist(nret);
                    freeText(Definitions.BoldPrintLine + "  ***ATIK GİRİŞİ***");
                    // Header columns: the product name is padded to 25 characters, then "  ADET".
                    // ECFSaleEx3 and ECFCancelLastItemEx3 use the same 25 width, so quantities
                    // line up under it.
                    String line = RALMETEC.EditAndGet("ÜRÜN", 25, RALMETEC.StartDirection.FromLeftToRight) + "  ADET";
                    freeText(Definitions.NormalPrintLine + line);
                    return nret;
                }



                string de_ec_number = "";
                string de_ec_print_name = "";
                int de_receipt_type = (int)LANNELIXDefinitions.FcuReceiptTypes.TYPE_RECEIPT;

                // Definitions.TransactionType is set beforehand by ECFOperationEx (types 96, 19,
                // 20 and 97) and by writeInvoiceLinesToRALMETEC, which resets it to Receipt.
                switch (Definitions.TransactionType)
                {
                    case TransactionTypes.Receipt:
                        de_receipt_type = (int)LANNELIXDefinitions.FcuReceiptTypes.TYPE_RECEIPT;


                        break;
                    case TransactionTypes.EArsiv:
                        de_receipt_type = (int)LANNELIXDefinitions.FcuReceiptTypes.TYPE_EARCHIVE;

                        Fatura fatura = new Fatura();
                        de_ec_number = fatura.getFatura().TCNo;

                        // E-archive reference: store number at width 4, register at width 3 and
                        // transaction number at width 10, followed by ddMMyy, which gives 23
                        // characters.
                        de_ec_print_name = RALMETEC.EditAndGet(ralmetec.StoreNo, 4) + RALMETEC.EditAndGet(ralmetec.RegNo, 3) + RALMETEC.EditAndGet(ralmetec.TrxNo, 10) + System.DateTime.Now.ToString("ddMMyy");
                        break;
                    case TransactionTypes.EFatura:
                        de_receipt_type = (int) LANNELIXDefinitions.FcuReceiptTypes.TYPE_EINVOICE;
                        break;
                    case TransactionTypes.RestaurantPayment:
                        de_receipt_type = (int)LANNELIXDefinitions.FcuReceiptTypes.TYPE_DINERROOM;
                        break;
                    default:
                        break;
                }

                if (Definitions.ExistFiscalPrinter)
                {
                    do
                    {

                        // The Receipt object is rebuilt on each attempt from the same values, so a
                        // retry sends identical data.
                        Receipt receipt = new Receipt();
                        receipt.type = de_receipt_type;
                        receipt.taxNumber = de_ec_number;
                        receipt.referanceNumber = de_ec_print_name;

                        nret = fPrinter.fcuOpenReceipt(receipt, out Definitions.ReceiptNumber);

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFBeginOfSaleEx3] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }

                        // The retry stops once the device state moves, which means the receipt is
                        // open even though the call reported an error.
                        nret = isStateChanged() ? 0 : nret;

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                }

                // Without a printer nret is still success, so the Begin line is always written in
                // that mode.
                if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Begin);

                logMngr.AddToLog("[-ECFBeginOfSaleEx3]");


            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFBeginOfSaleEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }



        /// <summary>
        /// Waits through wait.bat for the gap between the two times plus one minute. Hours are
        /// ignored: a gap of 1 h 2 min 5 s gives 2*60+5+60 = 185 seconds. A missing batch or a
        /// start failure is logged, and one more second of sleep always follows.
        /// </summary>
        private void WaitForTime(TimeSpan endtime, TimeSpan comparetime)
        {
            TimeSpan temp = endtime.Subtract(comparetime);

            int totalsec = temp.Minutes * 60 + temp.Seconds + 60;

            logMngr.AddToLog("total waiting time: " + string.Format("{0}", totalsec));


            try
            {
                DirectoryInfo sh = new DirectoryInfo("/FisManTR/sh");
                FileInfo[] fileForBatch = sh.GetFiles("wait.bat");
                if (fileForBatch.Length != 0)
                {
                    Process p = new Process();
                    p.StartInfo.FileName = fileForBatch[0].FullName;
                    p.StartInfo.WorkingDirectory = fileForBatch[0].Directory.ToString();
                    p.StartInfo.Arguments = string.Format("{0}", totalsec);
                    p.Start();
                    p.WaitForExit();

                }
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!SetErrorIfExist] Error Msg:" + ex.Message);
            }

            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Stub: sales begin and end through ECFBeginOfSaleEx3 and ECFEndOfSaleEx3.
        /// </summary>
        public Int32 ECFBeginOfSale(string LinesSepBy0x0a)
        {

            try
            {
                logMngr.AddToLog("[+-ECFBeginOfSale]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFBeginOfSale] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }

        }

        public Int32 ECFEndOfSale(string LinesSepBy0x0a)
        {

            try
            {
                logMngr.AddToLog("[+-ECFEndOfSale]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFEndOfSale] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Sells one line. The RALMETEC fields are set first, so the refund, waste and normal paths
        /// all write the same values. With a printer, a zero price prints the name as a text line,
        /// and otherwise fcuItem books it with retries. The local receipt totals and the KDV row
        /// then grow by TotPrice whatever the device returned.
        /// </summary>
        public Int32 ECFSaleEx3(Int64 PLU, string NameProd, string LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, long GeneralFlags)
        {
            int nret = Definitions.EC_Success;
            Int32 receivedTotal = 0;

            try
            {

                logMngr.AddToLog("[+ECFSaleEx3] Parameters -->  PLU:" + PLU + ",NameProd:" + NameProd + ",LongName:" + LongName + ",QtdInteiro:" + QtdInteiro + ",QtdFracionario:" + QtdFracionario + ",UnitPrice:" + UnitPrice + ",DiscountVal:" + DiscountVal + ",TotPrice:" + TotPrice + ",VendaAcc:" + VendaAcc + ",TribIndex:" + TribIndex + ",SeqNo:" + SeqNo + ",GeneralFlags:" + GeneralFlags);

                // The name is limited to 40 characters before it is printed or written.
                LongName = LongName.Length > 40 ? LongName.Substring(0, 40) : LongName;

                ralmetec.ItemCode = PLU.ToString();
                ralmetec.NumberOfUnits = QtdInteiro;
                ralmetec.Sign = '+';
                ralmetec.TotalPrice = (int)TotPrice;
                ralmetec.UnitPrice = (int)UnitPrice;
                ralmetec.VatIndex = TribIndex;


                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                {
                    logMngr.AddToLog("- ECFSaleEx3(), THIS IS REFUND.");
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Item);
                    return nret;
                }

                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_WASTEENTRY)
                {

                    logMngr.AddToLog("- ECFSaleEx3(), THIS IS WASTE ENTRY.");
                    String str = RALMETEC.EditAndGet(LongName, 25, RALMETEC.StartDirection.FromLeftToRight) + "  " + QtdInteiro;
                    freeText(Definitions.NormalPrintLine + str);
                    return nret;
                }


                if (Definitions.ExistFiscalPrinter)
                {
                    if (UnitPrice == 0)
                    {
                        logMngr.AddToLog("-  ECFSaleEx3(), This is a free text line, and if price is 0");
                        nret = freeText(Definitions.NormalPrintLine + "          (" + LongName + ")");
                    }
                    else
                    {
                        int receipttotalbeforesaleitem = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL);
                        do
                        {
                            // The four trailing arguments carry no item discount here.
                            // ECFCancelLastItemEx3 uses the same slots to reverse a promotion
                            // discount.
                            nret = fPrinter.fcuItem(Definitions.MODE_SELL,
                                                        ConfigManager.Config.printProductBarcodeInReceipt ? PLU.ToString() : "" ,
                                            Definitions.NormalPrintLine + LongName,
                                                        QtdInteiro, // quantity
                                            Convert.ToInt32(UnitPrice), // price
                                            TribIndex, // vat rate
                                            Definitions.NORMALITEM,
                                            "AD", //unit
                                            0,
                                            "",
                                            0,
                                            0,
                                            out receivedTotal
                                            );

                            if (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                            {
                                int status = SetErrorIfExist(nret);
                                if (Definitions.isKiosk)
                                {
                                    nret = status;
                                    break;
                                }

                                // The item may be booked even though fcuItem reported an error. If
                                // the receipt total moved, the loop stops so the item is not sold
                                // twice. nret keeps the error, so the temp RALMETEC line below is
                                // skipped, but the running totals are still updated.
                                if (receipttotalbeforesaleitem != (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL))
                                {
                                    break;
                                }
                            }
                        } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                    }
                }

                // A local running total. With a printer, CloseDoc later replaces it with the
                // device total.
                Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal += TotPrice;

                logMngr.AddToLog("TotPrice: " + TotPrice + "TribIndex: " + TribIndex);

                Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal += getVatFromTotal(TotPrice, TribIndex);
                // The KDV row is found by rate. ReadStoreDBParameters stores a table rate of 999
                // as 0 in its row, so an item at 999 finds no row and updates no KDV totals.
                KDV kvd = Definitions.getNonFiscalReceiptInst().KdvData.Find(p => p.KDVORAN == Definitions.VatTableFromNewPOS.vats[TribIndex].percent);

                // Restaurant payments add to the receipt totals above but not to the day's KDV
                // rows.
                if (kvd != null && Definitions.TransactionType != TransactionTypes.RestaurantPayment)
                {
                    kvd.KDVORAN = Definitions.VatTableFromNewPOS.vats[TribIndex].percent;
                    kvd.KDVMATRAHI += (int)TotPrice;
                    kvd.KDVTUTAR += getVatFromTotal(TotPrice, TribIndex);
                }

                if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Item);

                logMngr.AddToLog("[-ECFSaleEx3] Return values -> receivedTotal:" + receivedTotal);

            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFSaleEx3] Error Msg:" + ex.Message, LogType.ERROR);
            }

            return nret;
        }


        /// <summary>
        /// Takes the VAT out of a gross amount: TotPrice minus round(TotPrice / (1 + rate/100)).
        /// For example, 1180 at 18 gives 1180 - 1000 = 180. Without a printer the table holds
        /// tenths of a percent, so 180 is divided by 10 first. Math.Round's default rounds a .5
        /// midpoint to the even neighbour.
        /// </summary>
        public long getVatFromTotal(Int64 TotPrice, Int32 VatIndex)
        {

            double vatRate = Definitions.VatTableFromNewPOS.vats[VatIndex].percent;

            if (!Definitions.ExistFiscalPrinter)
                vatRate /= 10;


            logMngr.AddToLog("vatRate" + vatRate);
            logMngr.AddToLog("Vat:" + (TotPrice - Math.Round((double)TotPrice / (1 + vatRate / 100))));
            return (long)(TotPrice - Math.Round(TotPrice / (1 + vatRate / 100)));
        }

        /// <summary>
        /// Stub that only logs and returns success.
        /// </summary>
        public Int32 ECFSale(Int64 CodProd, string NameProd, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex)
        {
            try
            {
                logMngr.AddToLog("[+-ECFSale]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFSale] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Applies the receipt-level discount. A refund does nothing. A discount with a non-zero
        /// Value is an ordinary subtotal discount. A discount with Value 0 is a staff meal, which
        /// discounts all but 1, pays that 1 and closes the receipt as Trx_TeamDinner. Every
        /// non-refund path ends by setting the receipt totals to Value and TaxValue.
        /// </summary>
        public Int32 ECFTotalSaleEx3(Int64 Value, Int64 DiscountValue, Int64 DiscountPercent, Int64 TaxValue, Int32 SaleType, Int32 SpecialTrans, Int32 ManagerId, Int64 ReduceCoupon)
        {
            // percent holds the sale Value, not DiscountPercent. A non-zero Value is what selects
            // the ordinary discount path.
            double percent = Value;
            int nret = Definitions.EC_Success;
            Int32 total = 0;

            try
            {
                logMngr.AddToLog("[+ECFTotalSaleEx3] Parameters-> Value:" + Value + ", DiscountValue:" + DiscountValue + ", DiscountPercent:" + DiscountPercent + ", TaxValue:" + TaxValue + ", SaleType:" + SaleType + ", SpecialTrans:" + SpecialTrans + ", ManagerId:" + ManagerId + ", ReduceCoupon:" + ReduceCoupon);


                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                {
                    logMngr.AddToLog("- ECFTotalSaleEx3(), THIS IS REFUND.");
                    return nret;
                }

                if (DiscountValue > 0)
                {
                    ralmetec.TotalPrice = (int)DiscountValue;
                    if (percent != 0)
                    {

                        string discountType = "%" + DiscountPercent + " indirim";

                        logMngr.AddToLog(discountType);
                        if (Definitions.ExistFiscalPrinter)
                        {
                            int receipttotalbeforediscount = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL);
                            // The discount is repeated while the device total is unchanged and the
                            // call failed. Once the total moves, the loop stops even if an error
                            // was reported.
                            do
                            {
                                nret = fPrinter.fcuTotalDiscount(Definitions.Discount,
                                                             (int)DiscountValue,
                                                             Definitions.NormalPrintLine + "TUTAR İND.", // description
                                                             (int)LANNELIXDefinitions.FcuDiscountOptions.DISCOUNT_TYPE_MAIN_DEPT, out total);

                                int status = SetErrorIfExist(nret);
                                if (Definitions.isKiosk)
                                {
                                    if (status != 0)
                                    {
                                        logMngr.AddToLog(string.Format("[-ECFTotalSaleEx3] result:{0}", status));

                                        return status;
                                    }
                                    nret = status;
                                    break;
                                }


                            } while (receipttotalbeforediscount == (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL) && nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                        }

                        // The discount percent text, "%" + DiscountPercent + " indirim", prints in
                        // parentheses below the discount line.
                        freeText(Definitions.NormalPrintLine + "(" + discountType + ")");

                        if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                        {
                            ralmetec.ItemCode = "$";
                            ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.BottomDiscount);
                        }


                        Definitions.getNonFiscalReceiptInst().INDIRIM_TUTARI += DiscountValue;

                        // Spreads the discount over this receipt's share of the KDV rows in
                        // proportion to DiscountValue / Value. Value is non-zero on this path, so
                        // the division is defined.
                        setDiscountToTotalAndVatTotal(DiscountValue, Value);

                    }
                    else
                    {
                        logMngr.AddToLog("  ECFTotalSaleEx3(), Employee meal or 100% discount");
                        // One unit is left payable so the receipt is not zero. A 500 discount
                        // becomes 499, and the tender below pays the remaining 1.
                        DiscountValue -= 1;

                        logMngr.AddToLog("  ECFTotalSaleEx3(), discountval:" + DiscountValue);

                        if (Definitions.ExistFiscalPrinter)
                        {
                            int receipttotalbeforediscountsecond = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL);
                            do
                            {
                                nret = fPrinter.fcuTotalDiscount(Definitions.Discount,
                                                             (int)DiscountValue,
                                                             Definitions.NormalPrintLine + "TUTAR İND.", // description
                                                             (int)LANNELIXDefinitions.FcuDiscountOptions.DISCOUNT_TYPE_MAIN_DEPT, out total);

                                int status = SetErrorIfExist(nret);
                                if (Definitions.isKiosk)
                                {
                                    if (status != 0)
                                    {
                                        logMngr.AddToLog(string.Format("[-ECFTotalSaleEx3] result:{0}", status));

                                        return status;
                                    }
                                    nret = status;
                                    break;
                                }

                            } while (receipttotalbeforediscountsecond == (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL) && nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                            freeText(Definitions.NormalPrintLine + "(PERSONEL İNDİRİMİ)");

                            do
                            {
                                // SpecialTrans 13 selects the first meal label and any other value
                                // the second. The tender type is 9 after getTrueTenderType.
                                string tenderOptions = (SpecialTrans == 13) ? "Müdür Yemeği" : "Ekip Yemeği";
                                nret = fPrinter.fcuTender(1, Definitions.NormalPrintLine + tenderOptions, getTrueTenderType(9), out total);

                                int status = SetErrorIfExist(nret);
                                if (Definitions.isKiosk)
                                {
                                    if (status != 0)
                                    {
                                        logMngr.AddToLog(string.Format("[-ECFTotalSaleEx3] result:{0}", status));

                                        return status;
                                    }
                                    nret = status;
                                    break;
                                }
                            } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                        }

                        if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                        {

                            // Staff meals get their own count and total. The paid 1 is counted
                            // under other payments, and the receipt is set to total 1 and VAT 0
                            // before CloseDoc. With a printer, CloseDoc then replaces these with
                            // the device totals.
                            Definitions.getNonFiscalReceiptInst().EKIP_YEMEGI_ADEDI += 1;
                            Definitions.getNonFiscalReceiptInst().EKIP_YEMEGI_TOPLAM += DiscountValue;


                            Definitions.getNonFiscalReceiptInst().DIGER_ODEMELER += 1;
                            Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal = 1;
                            Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal = 0;

                            // An "E" BottomDiscount line with the discount, then a Payment line of
                            // 1, and CloseDoc commits them as Trx_TeamDinner. Without a printer
                            // nret is success, so this always runs in that mode.
                            ralmetec.ItemCode = "E";
                            ralmetec.TotalPrice = (int)DiscountValue;
                            ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.BottomDiscount);

                            ralmetec.TotalPrice = 1;
                            ralmetec.Sign = '+';
                            ralmetec.VatRate = 0;
                            ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Payment);

                            nret = CloseDoc(RALMETEC.RALMETECTrxType.Trx_TeamDinner);
                        }

                    }
                }




                // Runs on every non-refund path, including after the staff-meal close above.
                Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal = Value;
                logMngr.AddToLog("CurrentReceiptTotal:" + Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal);
                Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal = TaxValue;
                logMngr.AddToLog("CurrentReceiptVatTotal:" + Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal);


                // The final code is recorded again in errorInst, so the host's last error matches
                // what this method returns.
                if (Definitions.ExistFiscalPrinter)
                    nret = SetErrorIfExist(nret);

                logMngr.AddToLog("[-ECFTotalSaleEx3] Return values -> total:" + total);
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFTotalSaleEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// KdvData holds the day's totals, so only this receipt's part of each row (its growth since
        /// the receipt began) is reduced, by discountValue / saleValue.
        /// </summary>
        public void setDiscountToTotalAndVatTotal(long discountValue, long saleValue)
        {
            List<KDV> kdvData = Definitions.getNonFiscalReceiptInst().KdvData;
            for (int i = 0; i < kdvData.Count; i++)
            {
                // A KDV row that did not exist when the receipt began counts as starting from
                // zero, so its whole value belongs to this receipt.
                KDV start = i < kdvDataAtReceiptStart.Count ? kdvDataAtReceiptStart[i] : new KDV();
                // Integer division truncates. For example, a receipt share of 1000 base and 180
                // VAT with discount 100 on sale 1000 loses 100 base and 18 VAT.
                kdvData[i].KDVMATRAHI -= (int)((kdvData[i].KDVMATRAHI - start.KDVMATRAHI) * discountValue / saleValue);
                kdvData[i].KDVTUTAR -= (kdvData[i].KDVTUTAR - start.KDVTUTAR) * discountValue / saleValue;
            }
        }




        /// <summary>
        /// Stub that only logs and returns success.
        /// </summary>
        public Int32 ECFTotalSale(Int64 Value, Int64 DiscountValue)
        {
            try
            {
                logMngr.AddToLog("[+-ECFTotalSale]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFTotalSale] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Records a tender without touching the device. Tender types other than cash, change,
        /// foreign currency and credit card become COUPON. A waste entry ignores the call, a refund
        /// keeps only the last tender in refundTender, and operation 0 is ignored. Everything else
        /// is buffered for ECFEndOfSaleEx3.
        /// </summary>
        public Int32 ECFTenderingEx3(Int32 TenderOperation, Int32 TenderTypeIndex, int TenderType, string TenderName, Int64 TenderValue, Int64 TenderValueFC, string TenderNotice, string StrAux, Int64 EuroValue, Int32 GiftCertificatesID)
        {
            int nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFTenderingEx3] Parameters ->  TenderOperation:" + TenderOperation + " TenderTypeIndex:" + TenderTypeIndex + " , TenderType:" + TenderType + " , TenderName:" + TenderName + " , TenderValue:" + TenderValue + " , TenderValueFC:" + TenderValueFC + " , TenderNotice: , StrAux:" + StrAux + " , EuroValue:" + EuroValue + ", GiftCertificatesID" + GiftCertificatesID);

                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_WASTEENTRY)
                {
                    logMngr.AddToLog("[-ECFTenderingEx3] #WASTEENTRY#");
                    return nret;
                }

                if (TenderType != (int)LANNELIXDefinitions.FcuPaymentTypes.PAYMENT_CASH &&
                    TenderType != (int)LANNELIXDefinitions.FcuPaymentTypes.PAYMENT_CHANGE &&
                    TenderType != (int)LANNELIXDefinitions.FcuPaymentTypes.PAYMENT_FOREIGN &&
                    TenderType != (int)LANNELIXDefinitions.FcuPaymentTypes.PAYMENT_CREDITCARD)
                {
                    TenderType = (int)LANNELIXDefinitions.FcuPaymentTypes.PAYMENT_COUPON;
                }

                logMngr.AddToLog("[+ECFTenderingEx3] Parameters ->  TenderOperation:" + TenderOperation + " TenderTypeIndex:" + TenderTypeIndex + " , TenderType:" + TenderType + " , TenderName:" + TenderName + " , TenderValue:" + TenderValue + " , TenderValueFC:" + TenderValueFC + " , TenderNotice: , StrAux:" + StrAux + " , EuroValue:" + EuroValue + ", GiftCertificatesID" + GiftCertificatesID);

                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                {
                    // Convert.ToInt32 throws OverflowException for values outside the int range,
                    // and the catch below returns EC_Error.
                    refundTender = new Tender { Operation = TenderOperation, Value = Convert.ToInt32(TenderValue), Text = Definitions.NormalPrintLine + TenderName, Type = (TenderTypes)TenderType, TypeIndex = TenderTypeIndex };
                    logMngr.AddToLog("- ECFTenderingEx3(), THIS IS REFUND.");
                    return nret;
                }

                if (TenderOperation == 0)
                {

                    logMngr.AddToLog("- ECFTenderingEx3 Return values TenderOperation:0");
                    return nret;
                }



                // The text gets the normal print prefix here, so ECFEndOfSaleEx3 sends it to
                // fcuTender unchanged.
                listTender.Add(new Tender { Operation = TenderOperation, Value = Convert.ToInt32(TenderValue), Text = Definitions.NormalPrintLine + TenderName, Type = (TenderTypes)TenderType, TypeIndex = TenderTypeIndex });
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFTenderingEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Stub that only logs and returns success.
        /// </summary>
        public Int32 ECFTendering(Int32 TenderType, Int64 Value, string StrAux)
        {
            try
            {
                logMngr.AddToLog("[+-ECFTendering]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFTendering] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Cancels a whole receipt. A refund writes a negative End line and commits the temp file
        /// as Trx_RefundCancel. Otherwise, if a document is open, the printer gets a subtotal and
        /// then a cancel, and CloseDoc books the cancellation with Trx_Cancel.
        /// </summary>
        public int ECFCancelCoupomEx3(Int32 SaleOpen, Int64 ReceiptNumber, Int64 FiscalReceiptNumber, Int64 SaleTotal)
        {

            int nret = Definitions.EC_Success;

            try
            {

                logMngr.AddToLog("[+ECFCancelCoupomEx3] Parameters -> SaleOpen:" + SaleOpen + " , ReceiptNumber:" + ReceiptNumber + " , FiscalReceiptNumber:" + FiscalReceiptNumber + " , SaleTotal:" + SaleTotal);
                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                {


                    logMngr.AddToLog("- ECFCancelCoupomEx3(), THIS IS REFUND.");
                    ralmetec.Sign = '-';
                    ralmetec.TotalPrice = (int)SaleTotal;
                    // The refund commit uses the host's receipt number as TrxNo, replacing the one
                    // set at sale start.
                    ralmetec.TrxNo = ReceiptNumber;
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.End);
                    ralmetec.WriteTempDCToRALMETEC(ralmetec, RALMETEC.RALMETECTrxType.Trx_RefundCancel);
                    return nret;
                }


                // nret takes the info value here. When no document is open, that value is what
                // gets returned.
                nret = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_ACTIVEDOCUMENT);

                if (nret == 1)
                {

                    if (Definitions.ExistFiscalPrinter)
                    {

                        do
                        {
                            int nTotal;
                            nret = fPrinter.fcuSubtotal(out nTotal);
                            int status = SetErrorIfExist(nret);

                            if (Definitions.isKiosk)
                            {
                                if (status != 0)
                                {
                                    logMngr.AddToLog(string.Format("[-ECFCancelCoupomEx3] result:{0}", status));

                                    return status;
                                }
                                nret = status;
                                break;
                            }

                        } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                        do
                        {
                            nret = fPrinter.fcuCancelDoc();

                            int status = SetErrorIfExist(nret);

                            if (Definitions.isKiosk)
                            {
                                if (status != 0)
                                {
                                    logMngr.AddToLog(string.Format("[-ECFCancelCoupomEx3] result:{0}", status));

                                    return status;
                                }
                                nret = status;
                                break;
                            }
                        } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                    }


                    // With Trx_Cancel, CloseDoc adds to the cancelled-receipt count and amount,
                    // restores the KDV rows from the KZR file and rewrites that file.
                    nret = CloseDoc(RALMETEC.RALMETECTrxType.Trx_Cancel);



                    if (Definitions.ExistFiscalPrinter)
                    {
                        nret = SetErrorIfExist(nret);
                    }

                    Definitions.ClearFlags();
                }

                logMngr.AddToLog("[-ECFCancelCoupomEx3]");
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFCancelCoupomEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Stub that only logs and returns success.
        /// </summary>
        public Int32 ECFCancelCoupom()
        {
            try
            {
                logMngr.AddToLog("[+-ECFCancelCoupom]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFCancelCoupom] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Stub that only logs and returns success.
        /// </summary>
        public Int32 ECFNewCancelCoupon(Int32 SaleOpen, Int64 ReceiptNumber, Int64 FiscalReceiptNumber, Int64 SaleTotal, Int64 SaleDiscount)
        {
            try
            {
                logMngr.AddToLog("[+-ECFNewCancelCoupon]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFNewCancelCoupon] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Voids one sold line. The RALMETEC fields are set with sign '-'. A refund writes only
        /// that line, and a waste entry prints a cancel note and the name. For a promoted line, the
        /// void also reverses the promotion discount in the same fcuItem call. On success the
        /// running totals are reduced, but only for lines without a promotion.
        /// </summary>
        public Int32 ECFCancelLastItemEx3(Int64 PLU, string NameProd, string LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, UInt32 GeneralFlags)
        {
            int totalPrice = 0;
            int discounttype = 0;
            string discounttext = "";
            int discountValue = 0;
            int nret = Definitions.EC_Success;

            try
            {
                logMngr.AddToLog("[+ECFCancelLastItemEx3] Parameters -->  PLU:" + PLU + ",NameProd:" + NameProd + ",LongName:" + LongName + ",QtdInteiro:" + QtdInteiro + ",QtdFracionario:" + QtdFracionario + ",UnitPrice:" + UnitPrice + ",DiscountVal:" + DiscountVal + ",TotPrice:" + TotPrice + ",VendaAcc:" + VendaAcc + ",TribIndex:" + TribIndex + ",SeqNo:" + SeqNo + ",GeneralFlags:" + GeneralFlags);

                LongName = LongName.Length > 40 ? LongName.Substring(0, 40) : LongName;

                ralmetec.ItemCode = PLU.ToString();
                ralmetec.UnitPrice = (int)UnitPrice;
                ralmetec.TotalPrice = (int)TotPrice;
                ralmetec.Sign = '-';
                ralmetec.VatIndex = TribIndex;
                ralmetec.NumberOfUnits = QtdInteiro;


                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                {
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Item);
                    logMngr.AddToLog("- ECFCancelLastItemEx3(), THIS IS REFUND.");
                    return nret;
                }

                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_WASTEENTRY)
                {
                    freeText(Definitions.NormalPrintLine + "***ÜRÜN İPTAL***");
                    String str = RALMETEC.EditAndGet(LongName, 25, RALMETEC.StartDirection.FromLeftToRight) + "  " + QtdInteiro;
                    freeText(Definitions.NormalPrintLine + str);
                    logMngr.AddToLog("- ECFCancelLastItemEx3(), THIS IS WASTE ENTRY.");
                    return nret;
                }



                // The same PLU can appear more than once in a receipt, so SeqNo is matched too, to
                // find the exact promoted line.
                if (listPromotedPluNumbers.Exists(p => p.ProductNo == PLU && p.ProductSeqNo == SeqNo))
                {
                    totalPrice = (int)TotPrice;
                    discounttype = 1;
                    discounttext = Definitions.NormalPrintLine + "PROMOSYON İND. İPTAL";
                }




                logMngr.AddToLog("  Discount parameters:DiscountTotal:" + totalPrice + " discountType:" + discounttype + " Discount Text:" + discounttext);

                if (Definitions.ExistFiscalPrinter)
                {

                    if (UnitPrice == 0)
                    {
                        logMngr.AddToLog("-  ECFCancelLastItemEx3(), This is a free text line, and if price is 0");

                        nret = freeText(Definitions.NormalPrintLine + "          (" + LongName + ")");
                    }
                    else
                    {
                        do
                        {
                            // MODE_VOID with totalPrice, discounttext and discounttype set makes
                            // the device take back the item and, for a promoted line, its discount
                            // together.
                            nret = fPrinter.fcuItem(Definitions.MODE_VOID,
                                                    ConfigManager.Config.printProductBarcodeInReceipt ? PLU.ToString() : "",
                                        Definitions.NormalPrintLine + LongName,
                                                    QtdInteiro, // quantity
                                        Convert.ToInt32(UnitPrice), // price
                                        TribIndex, // vat rate
                                        Definitions.NORMALITEM,
                                        "AD", //unit
                                        totalPrice,
                                        discounttext,
                                        discounttype,
                                        0,
                                        out discountValue
                                        );
                            int status = SetErrorIfExist(nret);

                            if (Definitions.isKiosk)
                            {
                                nret = status;
                                break;
                            }

                            // A void may change totals without changing the transaction state, so
                            // the retry stops on any change in the nine compared fields.
                            nret = isAnyInfoChange() ? 0 : nret;

                        } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                    }
                }

                if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                {

                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Item);


                    // A promoted line's sale added TotPrice and its promotion took TotPrice off
                    // again. The totals are therefore left unchanged, and only a '+' PromoteItem
                    // line is written to reverse the '-' promotion line. Example: sale +500,
                    // promotion -500, void leaves 0.
                    if (listPromotedPluNumbers.Exists(p => p.ProductNo == PLU && p.ProductSeqNo == SeqNo))
                    {
                        ralmetec.ItemCode = PLU.ToString();
                        ralmetec.UnitPrice = (int)UnitPrice;
                        ralmetec.TotalPrice = totalPrice;
                        ralmetec.Sign = '+';
                        ralmetec.VatIndex = TribIndex;
                        ralmetec.NumberOfUnits = QtdInteiro;
                        ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.PromoteItem);

                    }
                    else

                    {

                        // This undoes exactly what ECFSaleEx3 added: the receipt total, the VAT
                        // and the matching KDV row.
                        Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal -= TotPrice;


                        Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal -= getVatFromTotal(TotPrice, TribIndex);



                        KDV kvd = Definitions.getNonFiscalReceiptInst().KdvData.Find(p => p.KDVORAN == Definitions.VatTableFromNewPOS.vats[TribIndex].percent);

                        if (kvd != null)
                        {
                            kvd.KDVORAN = Definitions.VatTableFromNewPOS.vats[TribIndex].percent;
                            kvd.KDVMATRAHI -= (int)TotPrice;
                            kvd.KDVTUTAR -= getVatFromTotal(TotPrice, TribIndex);
                        }


                    }
                    // Find returns null when the line was not promoted, and List.Remove(null) then
                    // removes nothing.
                    PromotedProduct promotedItem = listPromotedPluNumbers.Find(p => p.ProductNo == PLU && p.ProductSeqNo == SeqNo);

                    listPromotedPluNumbers.Remove(promotedItem);

                    // ralmetec.TotalPrice holds TotPrice on both paths at this point.
                    Definitions.getNonFiscalReceiptInst().IPTAL_MAL_TUTARI += ralmetec.TotalPrice;

                }

                logMngr.AddToLog("[-ECFCancelLastItemEx3 Return values -> totalPrice:" + discountValue);


            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFCancelLastItemEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// The following two members are stubs that only log and return success.
        /// </summary>
        public Int32 ECFBankCheckPrint(Int32 CodBan, Int64 Value, string Towho, string Cidade, string Data, string Comment2LinesSepBy0x0a)
        {
            try
            {
                logMngr.AddToLog("[+-ECFBankCheckPrint]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFBankCheckPrint] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        public Int32 ECFPrintValidation(string Text)
        {
            try
            {
                logMngr.AddToLog("[+-ECFPrintValidation]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFPrintValidation] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// Sets up or carries out a host operation. Type 200 turns on kiosk mode and goes on
        /// through the other checks. 96, 19, 20 and 97 choose the next receipt type, with 19
        /// opening the invoice form and 97 switching into or out of restaurant mode. 99 with Flags
        /// 0 runs a card payment dialog. 100 sets the order number to print, and 2 with Flags 0
        /// books a skim of Param2.
        /// </summary>
        public Int32 ECFOperationEx(Int32 Type, UInt32 Flags, string Param1, string Param2, string Param3, string Param4)
        {
            int nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFOperationEx] Parameters -> Type:" + Type + " Flags:" + Flags + " Param1:" + Param1 + " Param2:" + Param2 + " Param3:" + Param3 + " Param4:" + Param4);

                if (Type == 200)
                {
                    Definitions.isKiosk = true;
                    logMngr.AddToLog("[+ECFOperationEx] Kiosk mode enabled...");
                }



                // The marker file is created by GetValuesFromInfoXml when TRInfo.xml is missing.
                // It is deleted here. Kiosk mode gets 9999 back, and other modes get an error
                // dialog that reopens every time it is closed, so this call does not return.
                if (File.Exists("/FisManTR/TRInfoNotExist.dat"))
                {
                    logMngr.AddToLog("TRInfoNotExist found.Pos will be restart.");
                    File.Delete("/FisManTR/TRInfoNotExist.dat");
                    if (Definitions.isKiosk)
                    {
                        return 9999;
                    }
                    while (true)
                    {
                        PopupErrorMessage("TRInfo.xml dosyası bulunamadı.Lütfen cihazı yeniden başlatınız!");
                    }
                }

                if (Type == 96)
                {
                    Definitions.TransactionType = TransactionTypes.Receipt;
                }
                else if (Type == 19)
                {
                    SetHWND(new IntPtr());
                    Definitions.TransactionType = TransactionTypes.EArsiv;

                    // The e-archive receipt needs customer details, which the invoice form
                    // collects before the sale starts.
                    frmFatura frmFatura = new frmFatura();
                    frmFatura.ShowDialog(ConvertToManaged(Definitions.NewPOSHWND));
                }
                else if (Type == 20)
                {
                    Definitions.TransactionType = TransactionTypes.EFatura;
                }
                else if (Type == 97)
                {
                    switch (Flags)
                    {
                        case 0:
                            Definitions.TransactionType = TransactionTypes.RestaurantPayment; //bu if e girerse acik fiş düşünmeme gerek yok çünkü girilen optda restoran fişi aciliyor.Sadece e-faturayi iptal edelim.
                            cancelInvoice();
                            break;

                        case 1://restaurantan normale odeme aldi►normal moda gecis.
                            // Leaving restaurant mode cancels any sale still marked open. The out
                            // values from CancelDocIfOpened are not used.
                            int totaltac = 0;
                            int statustac = 0;
                            if (Definitions.isSaleOpen)
                                CancelDocIfOpened(out totaltac, out statustac);
                            Definitions.TransactionType = TransactionTypes.Receipt;
                            break;
                        default:

                            break;
                    }


                }
                else if (Type == 99)
                {
                    switch (Flags)
                    {
                        case 1:

                            break;
                        case 0:

                            FrmInform frm = new FrmInform("İşlemlere Banka Pos Cihazı Üzerinden Devam Ediniz.\nİptal için Çıkış'a Basın.", MessageTypes.INFO);
                            frm.TenderText = "Kredi Kart";
                            // Param1 is the card amount. A value that does not parse as an int
                            // throws FormatException, and the outer catch returns EC_Error.
                            frm.TenderValue = Convert.ToInt32(Param1.Trim());
                            frm.isCreditCardMessage = true;
                            frm.ShowDialog(ConvertToManaged(Definitions.NewPOSHWND));
                            // The form reports the outcome. On success a card Payment line is
                            // written with VatRate 1 and VatIndex CreditCard, and the EFT marker
                            // file is created. Card amounts booked here are not added to
                            // KREDI_KARTI.
                            nret = frm.nret;


                            if (nret == Definitions.EC_Success)
                            {
                                ralmetec.VatRate = 1;

                                ralmetec.VatIndex = (int)TenderTypes.CreditCard;
                                listPromotedPluNumbers = new List<PromotedProduct>();
                                ralmetec.Sign = '+';
                                ralmetec.TotalPrice = Convert.ToInt32(Param1.Trim());
                                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Payment);

                                if (!File.Exists(Definitions.EFTFilePath))
                                    File.Create(Definitions.EFTFilePath);
                            }
                            else
                            {
                                try
                                {

                                    String msg = Definitions.CreditCardPaymentErrorMsg;

                                    if (nret == Definitions.EC_Error)
                                    {
                                        msg = "Kredi Kartı ile Ödeme İşlemi İptal Edildi.";
                                    }

                                    FrmInform frmInform = new FrmInform(msg, MessageTypes.ERROR);
                                    frmInform.ShowDialog(ConvertToManaged(Definitions.NewPOSHWND));

                                    // After a failed or cancelled card payment the operator sees
                                    // why, but the host is told success so the sale can go on. The
                                    // EFT marker file is removed.
                                    nret = Definitions.EC_Success;

                                    if (File.Exists(Definitions.EFTFilePath))
                                    {
                                        File.Delete(Definitions.EFTFilePath);
                                    }
                                }
                                catch (Exception e)
                                {
                                    logMngr.AddToLog("ERR:" + e.Message);
                                }

                            }
                            break;





                        default:

                            break;
                    }

                }
                else if (Type == 100)
                {
                    // A non-zero order id makes ECFEndOfSaleEx3 print the order block and makes
                    // CloseDoc leave out its first dashed separator.
                    Definitions.OrderIdToPrint = Convert.ToInt32(Param1);

                }
                else if (Type == 2)
                {
                    switch (Flags)
                    {
                        case 0:
                            // Only the amount in Param2 is passed. Operator fields are zero or
                            // empty, and ECFSkimEx3 does not use them for the device calls.
                            ECFSkimEx3(0, "", 0, Convert.ToInt64(Param2), "", "");
                            break;

                        default:
                            break;
                    }
                }


            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFOperationEx] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }
            logMngr.AddToLog("[-ECFOperationEx]");
            return nret;
        }

        /// <summary>
        /// Removes the pending invoice file and clears the flag, so no invoice lines are written
        /// for the restaurant receipt.
        /// </summary>
        private void cancelInvoice()
        {

            if (File.Exists(Definitions.InvoiceFullPath))
            {
                File.Delete(Definitions.InvoiceFullPath);
            }
            Definitions.isInvoiceActive = false;
        }

        /// <summary>
        /// Books a cash withdrawal as an emergency-mode pick-up document: open, add amount, close.
        /// It follows the same steps and escape tests as the float in ECFOperatorShiftEx3, but
        /// without an operator login. A zero amount returns success without device work.
        /// </summary>
        public Int32 ECFSkimEx3(Int32 OperatorId, string OperatorName, Int32 ManagerOnDuty, Int64 SkimAmount, string SkimCurrency, string SkimAmountFC)
        {
            Int32 nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFSkimEx3] Parameters -> OperatorId:" + OperatorId + " OperatorName:" + OperatorName + " ManagerOnDuty:" + ManagerOnDuty + " SkimAmount:" + SkimAmount + " SkimCurrency:" + SkimCurrency + " SkimAmountFC:" + SkimAmountFC);

                if (SkimAmount == 0)
                    return Definitions.EC_Success;
                if (Definitions.ExistFiscalPrinter)
                {

                    // open the pick-up
                    do
                    {
                        nret = fPrinter.fcuOpenPickUpLoan((int)LANNELIXDefinitions.FcuEndLogInOut.EMERGENCY_MODE);
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFSkimEx3] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }
                        nret = isStateChanged() ? 0 : nret;

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                    // add the amount
                    do
                    {
                        nret = fPrinter.fcuAddPickUpLoanAmount((int)LANNELIXDefinitions.FcuAddTotalCommand.TOTAL_CASH, (int)LANNELIXDefinitions.FcuAddTotalProcess.PROCESS_ONLY_ADD, (int)(SkimAmount), "");

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFSkimEx3] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }

                        nret = isAnyInfoChange() ? 0 : nret;

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                    //close the pick-up
                    do
                    {
                        nret = fPrinter.fcuClosePickUpLoan();

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            if (status != 0)
                            {
                                logMngr.AddToLog(string.Format("[-ECFSkimEx3] result:{0}", status));

                                return status;
                            }
                            nret = status;
                            break;
                        }
                        nret = isStateChanged() ? 0 : nret;

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                }
                logMngr.AddToLog("[-ECFSkimEx3]");
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFSkimEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }


            return nret;
        }

        /// <summary>
        /// Applies a promotion discount to a line just sold. TotPrice is recomputed as UnitPrice *
        /// QtdInteiro, so 250 * 2 gives 500 whatever the host passed. A refund does nothing. On
        /// success the line joins listPromotedPluNumbers and a '-' PromoteItem line is written. The
        /// receipt totals and KDV row drop by TotPrice regardless of the result.
        /// </summary>
        public Int32 ECFPromoItemEx3(Int64 PLU, string NameProd, string LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, UInt32 GeneralFlags)
        {
            TotPrice = UnitPrice * QtdInteiro;
            int discountTotal;
            int nret = Definitions.EC_Success;

            try
            {
                LongName = LongName.Length > 40 ? LongName.Substring(0, 40) : LongName;

                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                {
                    logMngr.AddToLog("- ECFPromoItemEx3(), THIS IS REFUND.");
                    return nret;
                }

                logMngr.AddToLog("[+ECFPromoItemEx3] Parameters -->  PLU:" + PLU + ",NameProd:" + NameProd + ",LongName:" + LongName + ",QtdInteiro:" + QtdInteiro + ",QtdFracionario:" + QtdFracionario + ",UnitPrice:" + UnitPrice + ",DiscountVal:" + DiscountVal + ",TotPrice:" + TotPrice + ",VendaAcc:" + VendaAcc + ",TribIndex:" + TribIndex + ",SeqNo:" + SeqNo + ",GeneralFlags:" + GeneralFlags + ",IsPromo:" + Definitions.IsPromo);



                if (Definitions.ExistFiscalPrinter)
                {

                    if (UnitPrice == 0)
                    {
                        logMngr.AddToLog("-  ECFPromoItemEx3(), This is a free text line, and if price is 0");
                        nret = freeText(Definitions.NormalPrintLine + "          (" + LongName + ")");
                    }
                    else
                    {
                        // This result is overwritten by the discount loop below. Only the discount
                        // result decides the RALMETEC line.
                        nret = freeText(Definitions.NormalPrintLine + "** PROMOSYON İND. **");
                        nret = SetErrorIfExist(nret);

                        int receipttotalbeforediscount = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL);
                        int secondload = 0;
                        // A discount equal to the whole receipt total would leave nothing to pay,
                        // so 1 less is loaded and IsPromo is set. Example: total 500 and discount
                        // 500 load 499, and ECFEndOfSaleEx3 pays the remaining 1.
                        if (receipttotalbeforediscount == Convert.ToInt32(TotPrice))
                        {
                            Definitions.IsPromo = true;
                            secondload = Convert.ToInt32(TotPrice) - 1;
                        }
                        else
                        {
                            secondload = Convert.ToInt32(TotPrice);
                        }

                        do
                        {

                            nret = fPrinter.fcuItemDiscount(Definitions.Discount,
                                                        secondload,
                                         Definitions.NormalPrintLine + LongName,
                                                        1, // quantity
                                                        TribIndex,
                                                        out discountTotal);

                            int status = SetErrorIfExist(nret);

                            if (Definitions.isKiosk)
                            {
                                nret = status;
                                break;
                            }
                        } while (receipttotalbeforediscount == (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL) && nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                        logMngr.AddToLog("[-ECFPromoItemEx3] Return values -> totalPrice:" + discountTotal);
                    }
                }

                if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                {
                    PromotedProduct ppro = new PromotedProduct(PLU, SeqNo);
                    listPromotedPluNumbers.Add(ppro);


                    ralmetec.Sign = '-';
                    ralmetec.NumberOfUnits = QtdInteiro;
                    ralmetec.ItemCode = PLU.ToString();
                    ralmetec.UnitPrice = (int)UnitPrice;
                    ralmetec.TotalPrice = (int)TotPrice;
                    ralmetec.VatIndex = TribIndex;
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.PromoteItem);
                }


                Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal -= TotPrice;
                Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal -= getVatFromTotal(TotPrice, TribIndex);

                KDV kvd = Definitions.getNonFiscalReceiptInst().KdvData.Find(p => p.KDVORAN == Definitions.VatTableFromNewPOS.vats[TribIndex].percent);

                if (kvd != null)
                {
                    kvd.KDVORAN = Definitions.VatTableFromNewPOS.vats[TribIndex].percent;
                    kvd.KDVMATRAHI -= (int)TotPrice;
                    kvd.KDVTUTAR -= getVatFromTotal(TotPrice, TribIndex);
                }


            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFPromoItemEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Sells a line as ECFSaleEx3 does, then, when SalePromoQty is non-zero, applies a
        /// promotion discount of UnitPrice * SalePromoQty. Example: price 300 with promo quantity 1
        /// gives 300. The discount follows the same 1-less rule as ECFPromoItemEx3. Outside kiosk
        /// mode, success is returned whatever the device reported.
        /// </summary>
        public Int32 ECFSaleWithPromoEx3(Int64 PLU, string NameProd, string LongName, Int32 QtdInteiro, Int32 QtdFracionario, Int64 UnitPrice, Int64 DiscountVal, Int32 SalePromoQty, Int64 TotPrice, Int64 VendaAcc, Int32 TribIndex, Int32 SeqNo, UInt32 GeneralFlags)
        {

            Int32 receivedTotal = 0;

            int nret = Definitions.EC_Success;

            try
            {
                logMngr.AddToLog("[+ECFSaleWithPromoEx3] Parameters -->  PLU:" + PLU + ",NameProd:" + NameProd + ",LongName:" + LongName + ",QtdInteiro:" + QtdInteiro + ",QtdFracionario:" + QtdFracionario + ",UnitPrice:" + UnitPrice + ",DiscountVal:" + DiscountVal + ",TotPrice:" + TotPrice + ",SalePromoQty:" + SalePromoQty + ",VendaAcc:" + VendaAcc + ",TribIndex:" + TribIndex + ",SeqNo:" + SeqNo + ",GeneralFlags:" + GeneralFlags);

                LongName = LongName.Length > 40 ? LongName.Substring(0, 40) : LongName;
                ralmetec.ItemCode = PLU.ToString();
                ralmetec.NumberOfUnits = QtdInteiro;
                ralmetec.Sign = '+';
                ralmetec.TotalPrice = (int)TotPrice;
                ralmetec.UnitPrice = (int)UnitPrice;
                ralmetec.VatIndex = TribIndex;


                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
                {
                    logMngr.AddToLog("- ECFSaleEx3(), THIS IS REFUND.");
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Item);
                    return nret;
                }

                if (Definitions.TransactionId == Definitions.TRANSACTION_ID_WASTEENTRY)
                {

                    logMngr.AddToLog("- ECFSaleEx3(), THIS IS WASTE ENTRY.");
                    String str = RALMETEC.EditAndGet(LongName, 25, RALMETEC.StartDirection.FromLeftToRight) + "  " + QtdInteiro;
                    freeText(Definitions.NormalPrintLine + str);
                    return nret;
                }



                if (Definitions.ExistFiscalPrinter)
                {
                    if (UnitPrice == 0)
                    {
                        logMngr.AddToLog("-  ECFSaleWithPromoEx3(), This is a free text line, and if price is 0");
                        nret = freeText(Definitions.NormalPrintLine + "          (" + LongName + ")");
                    }
                    else
                    {
                        int receipttotalbeforesaleitem = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL);
                        do
                        {
                            nret = fPrinter.fcuItem(Definitions.MODE_SELL,
                                                        ConfigManager.Config.printProductBarcodeInReceipt ? PLU.ToString() : "",
                                            Definitions.NormalPrintLine + LongName,
                                                        QtdInteiro, // quantity
                                            Convert.ToInt32(UnitPrice), // price
                                            TribIndex, // vat rate
                                            Definitions.NORMALITEM,
                                            "AD", //unit
                                            0,
                                            "",
                                            0,
                                            0,
                                            out receivedTotal
                                            );

                            if (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                            {
                                int status = SetErrorIfExist(nret);
                                if (Definitions.isKiosk)
                                {
                                    if (status != 0)
                                    {
                                        logMngr.AddToLog(string.Format("[-ECFSaleWithPromoEx3] result:{0}", status));

                                        return status;
                                    }
                                    nret = status;
                                    break;
                                }

                                if (receipttotalbeforesaleitem != (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL))
                                {
                                    break;
                                }
                            }
                        } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                    }
                }

                Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal += TotPrice;

                logMngr.AddToLog("TotPrice: " + TotPrice + "TribIndex: " + TribIndex);

                Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal += getVatFromTotal(TotPrice, TribIndex);
                KDV kvd = Definitions.getNonFiscalReceiptInst().KdvData.Find(p => p.KDVORAN == Definitions.VatTableFromNewPOS.vats[TribIndex].percent);

                if (kvd != null && Definitions.TransactionType != TransactionTypes.RestaurantPayment)
                {
                    kvd.KDVORAN = Definitions.VatTableFromNewPOS.vats[TribIndex].percent;
                    kvd.KDVMATRAHI += (int)TotPrice;
                    kvd.KDVTUTAR += getVatFromTotal(TotPrice, TribIndex);
                }

                if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Item);




                if (SalePromoQty != 0)
                {
                    if (Definitions.ExistFiscalPrinter)
                    {
                        nret = freeText(Definitions.NormalPrintLine + "** PROMOSYON **");
                        nret = SetErrorIfExist(nret);

                        int receipttotalbeforediscount = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL);
                        int secondload = 0;
                        // Only the promoted units' price is compared with the receipt total, so
                        // the 1-less rule applies when they make up the whole receipt.
                        if (receipttotalbeforediscount == Convert.ToInt32(UnitPrice) * SalePromoQty)
                        {
                            Definitions.IsPromo = true;
                            secondload = (Convert.ToInt32(UnitPrice) * SalePromoQty) - 1;
                        }
                        else
                        {
                            secondload = Convert.ToInt32(UnitPrice) * SalePromoQty;
                        }

                        do
                        {

                            nret = fPrinter.fcuItemDiscount(Definitions.Discount,
                                                        secondload,
                                         Definitions.NormalPrintLine + LongName,
                                                        1, // quantity
                                                        TribIndex,
                                                        out receivedTotal);

                            int status = SetErrorIfExist(nret);

                            if (Definitions.isKiosk)
                            {
                                if (status != 0)
                                {
                                    logMngr.AddToLog(string.Format("[-ECFSaleWithPromoEx3] result:{0}", status));

                                    return status;
                                }
                                nret = status;
                                break;
                            }
                        } while (receipttotalbeforediscount == (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL) && nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                        logMngr.AddToLog("[-ECFPromoItemEx3] Return values -> totalPrice:" + receivedTotal);
                    }

                    if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                    {
                        PromotedProduct ppro = new PromotedProduct(PLU, SeqNo);
                        listPromotedPluNumbers.Add(ppro);



                        ralmetec.Sign = '-';
                        ralmetec.NumberOfUnits = QtdInteiro;
                        ralmetec.ItemCode = PLU.ToString();
                        ralmetec.UnitPrice = (int)UnitPrice;
                        ralmetec.TotalPrice = (int)TotPrice;
                        ralmetec.VatIndex = TribIndex;
                        ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.PromoteItem);
                    }

                    Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal -= TotPrice;
                    Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal -= getVatFromTotal(TotPrice, TribIndex);

                    KDV kvd2 = Definitions.getNonFiscalReceiptInst().KdvData.Find(p => p.KDVORAN == Definitions.VatTableFromNewPOS.vats[TribIndex].percent);

                    if (kvd2 != null)
                    {
                        kvd2.KDVORAN = Definitions.VatTableFromNewPOS.vats[TribIndex].percent;
                        kvd2.KDVMATRAHI -= (int)TotPrice;
                        kvd2.KDVTUTAR -= getVatFromTotal(TotPrice, TribIndex);
                    }
                }

                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFSaleWithPromoEx3] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        /// <summary>
        /// The following three members are stubs that only log and return success. POScash returns
        /// -1 rather than EC_Error if logging throws.
        /// </summary>
        public Int32 ECFIoctlEx3(Int32 Mask, Int32 TurnOn)
        {
            try
            {
                logMngr.AddToLog("[+-ECFIoctlEx3]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFIoctlEx3] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }

        public Int32 POScash(Int32 Comando)
        {
            try
            {
                logMngr.AddToLog("[+-POScash]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!POScash] Error msg:" + ex.Message, LogType.ERROR);
                return -1;
            }
        }

        public Int32 POScashTerm()
        {
            try
            {
                logMngr.AddToLog("[+-POScashTerm]");
                return Definitions.EC_Success;
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!POScashTerm] Error msg:" + ex.Message, LogType.ERROR);
                return Definitions.EC_Error;
            }
        }


        /// <summary>
        /// Finishes a receipt for any outcome. It picks the close type and, with a printer, takes
        /// the totals from the device and prints the cashier and footer block for completed sales.
        /// It updates the day counters, runs the promotion check, closes the device document and
        /// writes the VAT line. When the close succeeded it writes the End line and commits the
        /// temp lines. Last, it rewrites the KZR file.
        /// </summary>
        public Int32 CloseDoc(RALMETEC.RALMETECTrxType TrxStatus)
        {

            int nType = 0;


            // nType 1 is used for e-archive and restaurant receipts, and also for device document
            // type 78 or DINERROOM. Everything else closes with 0.
            if (Definitions.TransactionType == TransactionTypes.EArsiv || Definitions.TransactionType == TransactionTypes.RestaurantPayment)
            {
                nType = 1;
            }
            else if (Definitions.ExistFiscalPrinter)
            {
                long type = ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_FISCALDOCUMENT);
                if (type == 78 || type == (int)LANNELIXDefinitions.FcuReceiptTypes.TYPE_DINERROOM)
                {
                    nType = 1;
                }
            }

            logMngr.AddToLog("[+CloseDoc] Parameters nType:" + nType + " TrxStatus:" + TrxStatus.ToString());

            int nret = Definitions.EC_Success;
            // E-archive receipts are committed under their own success and cancel types. Every
            // later check here sees the mapped value.
            if (Definitions.TransactionType == TransactionTypes.EArsiv)
            {
                if (TrxStatus == RALMETEC.RALMETECTrxType.Trx_Success)
                {
                    TrxStatus = RALMETEC.RALMETECTrxType.Trx_EArchive;
                }

                if (TrxStatus == RALMETEC.RALMETECTrxType.Trx_Cancel)
                {
                    TrxStatus = RALMETEC.RALMETECTrxType.Trx_EArchiveCancel;
                }
            }

            if (Definitions.ExistFiscalPrinter)
            {



                FCUState state;

                do
                {
                    nret = fPrinter.fcuGetInfo(out state);
                    int status = SetErrorIfExist(nret);

                    if (Definitions.isKiosk)
                    {
                        if (status != 0)
                        {
                            logMngr.AddToLog(string.Format("[-CloseDoc] result:{0}", status));

                            return status;
                        }
                        nret = status;
                        break;
                    }
                } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                // With a printer attached, the totals written to RALMETEC and KZR come from the device,
                // replacing the locally summed values.
                Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal = state.TransactionTotal;

                Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal = state.VatTotal;


                // The cashier, register, time and footer block is printed only for completed
                // receipts. Cancels and unfinished receipts get none of it.
                if (TrxStatus != RALMETEC.RALMETECTrxType.Trx_Cancel && TrxStatus != RALMETEC.RALMETECTrxType.Trx_UnSuccess && TrxStatus != RALMETEC.RALMETECTrxType.Trx_EArchiveCancel)
                {

                    if (Definitions.OrderIdToPrint == 0)
                    {
                        freeText(Definitions.DoubleheightBoldCenterLine + "".PadLeft(21, '-'));
                    }

                    string lines = Definitions.NormalPrintLine + "KASİYER: " + ralmetec.CheckerNo + "-" + Definitions.CheckerName + "\n";
                    // Register line: RegNo, then "/116" and the store number at width 4, then "/"
                    // and the transaction number at width 10, then the time as ddMMyyHHmmss.
                    lines += "KASA: " + ralmetec.RegNo + "/116" + RALMETEC.EditAndGet(ralmetec.StoreNo, 4) + "/" + RALMETEC.EditAndGet(ralmetec.TrxNo, 10) + " " + System.DateTime.Now.ToString("ddMMyyHHmmss") + "\n";
                    freeText(lines);

                    lines = Definitions.NormalPrintLine + "TARIH: " + System.DateTime.Now.ToString("dd'/'MM'/'yyyy") + "     REG NO # " + ralmetec.RegNo + Environment.NewLine;
                    lines += "SAAT : " + System.DateTime.Now.ToString("HH:mm") + "          RES NO # 116" + RALMETEC.EditAndGet(ralmetec.StoreNo, 4) + Environment.NewLine;
                    // D4 pads to four digits, so 7 prints as 0007. Longer numbers print in full.
                    lines += "ORD NO # " + Definitions.ReceiptNumber.ToString("D4");
                    freeText(lines);
                    freeText(Definitions.DoubleheightBoldCenterLine + "".PadLeft(21, '-'));
                    lines = Definitions.NormalPrintLine;
                    // The footer keeps the backslash-separated form from TRInfo.xml and is printed
                    // as one text block with line breaks.
                    string[] footerLines = Definitions.receiptFooter.Split('\\');
                    for (int i = 0; i < footerLines.Length; i++)
                    {
                        lines += footerLines[i];
                        if (i != (footerLines.Length - 1))
                        {
                            lines += "\n";
                        }
                    }

                    freeText(lines);

                }

            }

            if (TrxStatus == RALMETEC.RALMETECTrxType.Trx_Cancel || TrxStatus == RALMETEC.RALMETECTrxType.Trx_UnSuccess || TrxStatus == RALMETEC.RALMETECTrxType.Trx_EArchiveCancel)
            {
                // Trx_UnSuccess (an interrupted receipt) touches no counters. Cancels add one
                // receipt and its total to the cancelled figures.
                if (TrxStatus != RALMETEC.RALMETECTrxType.Trx_UnSuccess)
                {
                    Definitions.getNonFiscalReceiptInst().IPTAL_FIS_SAYISI += 1;
                    Definitions.getNonFiscalReceiptInst().IPTAL_FIS_TUTARI += Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal;


                }
            }
            else
            {
                Definitions.getNonFiscalReceiptInst().SATIS_FIS_SAYISI += 1;
                // Restaurant receipts count as sales but add nothing to the Z totals.
                if (Definitions.TransactionType != TransactionTypes.RestaurantPayment)
                {
                    Definitions.getNonFiscalReceiptInst().Z_TUTARI += Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal;
                    Definitions.getNonFiscalReceiptInst().Z_KDV_TUTARI += Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal;
                }

            }
            if (TrxStatus != RALMETEC.RALMETECTrxType.Trx_UnSuccess)
            {
                // Every outcome except Trx_UnSuccess uses up a local receipt number, cancels
                // included.
                Definitions.getNonFiscalReceiptInst().ReceiptNumber += 1;
            }

            if (File.Exists(Definitions.PromoFilePath))
            {
                // Promotions are checked only for completed sales and e-archive receipts, while
                // the temp file still holds this receipt's lines.
                if (TrxStatus == RALMETEC.RALMETECTrxType.Trx_Success || TrxStatus == RALMETEC.RALMETECTrxType.Trx_EArchive)
                {
                    checkSaleForPromo();
                }
            }


            if (Definitions.ExistFiscalPrinter)
            {
                do
                {
                    nret = fPrinter.fcuCloseDoc(nType);

                    int status = SetErrorIfExist(nret);

                    if (Definitions.isKiosk)
                    {
                        if (status != 0)
                        {
                            logMngr.AddToLog(string.Format("[-CloseDoc] result:{0}", status));

                            return status;
                        }
                        nret = status;
                        break;
                    }

                    // The close is repeated until it succeeds, or until the device state moves,
                    // which means the document did close.
                    nret = isStateChanged() ? 0 : nret;

                } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                logMngr.AddToLog("  CloseDoc received VatTotal:" + Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal + " Total:" + Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal);
            }



            ralmetec.TrxType = (int)TrxStatus;

            // A VAT line is written for every status except Trx_Cancel and Trx_UnSuccess.
            // Trx_EArchiveCancel still gets one.
            if (TrxStatus != RALMETEC.RALMETECTrxType.Trx_Cancel && TrxStatus != RALMETEC.RALMETECTrxType.Trx_UnSuccess)
            {
                ralmetec.TotalPrice = (int)Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal;
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Vat);
            }

            // The End line and the commit to the RALMETEC file happen only when fcuCloseDoc finally
            // succeeded. Otherwise the temp lines stay in place for the next attempt.
            if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
            {
                if (Definitions.isInvoiceActive)
                {
                    writeInvoiceLinesToRALMETEC();
                }

                Definitions.isSaleOpen = false;
                // The End line carries the receipt total: the device total with a printer, the
                // locally summed one without.
                ralmetec.TotalPrice = (int)Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal;
                // A receipt cancelled through a zero-value tender is committed to the RALMETEC file as
                // Trx_Success. TrxStatus is switched back to Trx_Cancel right after, so the
                // counters and KZR handling below still treat it as cancelled.
                if (Definitions.cancelledRcpt)
                {
                    TrxStatus = RALMETEC.RALMETECTrxType.Trx_Success;
                }
                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.End);
                ralmetec.WriteTempDCToRALMETEC(ralmetec, TrxStatus);
                if (Definitions.cancelledRcpt)
                {
                    TrxStatus = RALMETEC.RALMETECTrxType.Trx_Cancel;
                }
                Definitions.ClearFlags();
                // A fresh RALMETEC is built from the current one before the next sale starts.
                ralmetec = new RALMETEC(ralmetec);
            }

            // Completed sales write the full KZR file. Cancels and staff meals first reload only
            // the KDV rows from the KZR file, dropping any row changes made during this receipt,
            // and then rewrite it. Trx_UnSuccess leaves the KZR file as it was.
            if (TrxStatus != RALMETEC.RALMETECTrxType.Trx_Cancel && TrxStatus != RALMETEC.RALMETECTrxType.Trx_UnSuccess && TrxStatus != RALMETEC.RALMETECTrxType.Trx_EArchiveCancel && TrxStatus != RALMETEC.RALMETECTrxType.Trx_TeamDinner)
            {
                writeDataToKZR();
            }
            else if (TrxStatus != RALMETEC.RALMETECTrxType.Trx_UnSuccess)
            {
                logMngr.AddToLog("readNonFiscalReceiptInfo will call(1).");
                readNonFiscalReceiptInfo(false, true);
                writeDataToKZR();
            }

            logMngr.AddToLog("[-CloseDoc] Return values -> nret:" + nret + " StoreNo:" + ralmetec.StoreNo);

            return nret;
        }

        /// <summary>
        /// Reloads every numeric counter from the KZR file and logs them all.
        /// </summary>
        public void readNonFiscalReceiptInfo() { logMngr.AddToLog("readNonFiscalReceiptInfo will call(2)."); readNonFiscalReceiptInfo(true, true); }


        /// <summary>
        /// Restores values from the temp KZR XML. Text under an element named like KDV_ORAN_2 goes
        /// to the KDV row named by the last part minus one, with underscores removed from the
        /// property name; here that is KDVORAN of row 1. Other numeric Int64 or Int32 properties
        /// are set by tag name only when readAllDataFromKzr is true. date and time are never read
        /// back.
        /// </summary>
        public void readNonFiscalReceiptInfo(bool readAllDataFromKzr, bool logAllData = true)
        {
            try
            {
                logMngr.AddToLog("[+readNonFiscalReceiptInfo] ");

                if (!File.Exists(Definitions.tempKZRFilePath))
                {
                    return;
                }

                string tagName = "";
                using (XmlReader reader = XmlReader.Create(Definitions.tempKZRFilePath))
                {
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {


                            case XmlNodeType.Element:
                                // The element name is kept until the next element starts, so the
                                // text node that follows is matched to it. Whitespace nodes are
                                // not Text and are skipped.
                                tagName = reader.Name;

                                break;
                            case XmlNodeType.Text:

                                if (tagName.StartsWith("KDV") && tagName.Contains("_"))
                                {
                                    string[] arrTagName = tagName.Split('_');
                                    int listIndex = 0;
                                    string realTagName = "";
                                    for (int i = 0; i < arrTagName.Length; i++)
                                    {
                                        if (i == arrTagName.Length - 1)
                                        {
                                            listIndex = Convert.ToInt16(arrTagName[i]) - 1;

                                        }
                                        else
                                        {
                                            realTagName += arrTagName[i];

                                        }
                                    }

                                    // A row index past the end of KdvData, or a tag with no
                                    // matching property, throws. The catch below ends the whole
                                    // read at that point.
                                    Definitions.getNonFiscalReceiptInst().KdvData[listIndex].GetType().GetProperty(realTagName).SetValue(Definitions.getNonFiscalReceiptInst().KdvData[listIndex], Convert.ToInt32(reader.Value), null);

                                }
                                else if (!"date".Equals(tagName) && !"time".Equals(tagName) && readAllDataFromKzr)
                                {

                                    // Properties of types other than Int64 and Int32, such as the
                                    // string storeid, are looked up but not set.
                                    Type propertyType = Definitions.getNonFiscalReceiptInst().GetType().GetProperty(tagName).PropertyType;
                                    if (propertyType == typeof(Int64))
                                    {

                                        Definitions.getNonFiscalReceiptInst().GetType().GetProperty(tagName).SetValue(Definitions.getNonFiscalReceiptInst(), Convert.ToInt64(reader.Value), null);

                                    }
                                    else if (propertyType == typeof(Int32))
                                    {


                                        Definitions.getNonFiscalReceiptInst().GetType().GetProperty(tagName).SetValue(Definitions.getNonFiscalReceiptInst(), Convert.ToInt32(reader.Value), null);
                                    }

                                }

                                break;
                        }
                    }
                }


                if (logAllData)
                {
                    foreach (var item in Definitions.getNonFiscalReceiptInst().GetType().GetProperties())
                    {
                        logMngr.AddToLog(item.Name + ":" + item.GetValue(Definitions.getNonFiscalReceiptInst(), null).ToString());
                    }
                }

                int index = 1;
                foreach (KDV item in Definitions.getNonFiscalReceiptInst().KdvData)
                {
                    logMngr.AddToLog("item.KDVORANI" + index + ":" + item.KDVORAN);

                    logMngr.AddToLog("item.KDVTUTARI" + index + ":" + item.KDVTUTAR);

                    logMngr.AddToLog("item.KDVMATRAHI" + index + ":" + item.KDVMATRAHI);

                    index++;
                }
                logMngr.AddToLog("[-readNonFiscalReceiptInfo] ");

            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!readNonFiscalReceiptInfo] Error Msg:" + ex.Message, LogType.ERROR);
                logMngr.AddToLog("[!readNonFiscalReceiptInfo] Stack Trace:" + ex.StackTrace, LogType.ERROR);
            }
        }

        public void writeDataToKZR() { writeDataToKZR(true); }

        /// <summary>
        /// Rewrites the temp KZR XML from scratch out of the non-fiscal receipt instance.
        /// writeAllDataToKzr adds the current-receipt fields that readNonFiscalReceiptInfo needs
        /// after a restart. KDV rows are written numbered from 1 with names that reading maps back
        /// to row indexes. The cumulative tags need Definitions.dh to be set.
        /// </summary>
        public void writeDataToKZR(bool writeAllDataToKzr)
        {
            try
            {
                logMngr.AddToLog("[+writeDataToKZR] Received Parameters->writeAllDataToKzr:" + writeAllDataToKzr);

                if (File.Exists(Definitions.tempKZRFilePath))
                {
                    File.Delete(Definitions.tempKZRFilePath);
                }

                logMngr.AddToLog("writeDataToKZR 1");


                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // With the declaration left out, WriteStartDocument adds no XML declaration line.
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(Definitions.tempKZRFilePath, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("NEWPOSZLOG");
                    writer.WriteStartElement("ZDETAIL");
                    writer.WriteElementString("storeid", Definitions.getNonFiscalReceiptInst().storeid);
                    writer.WriteElementString("registerNo", Definitions.getNonFiscalReceiptInst().registerNo);

                    writer.WriteElementString("date", System.DateTime.Now.ToString("yyyyMMdd"));
                    // hh is the 12-hour clock. Reading skips date and time, so only readers of the
                    // file outside this class see it.
                    writer.WriteElementString("time", System.DateTime.Now.ToString("hhmm"));

                    writer.WriteElementString("Z_TUTARI", Definitions.getNonFiscalReceiptInst().Z_TUTARI.ToString());
                    writer.WriteElementString("Z_KDV_TUTARI", Definitions.getNonFiscalReceiptInst().Z_KDV_TUTARI.ToString());
                    writer.WriteElementString("SATIS_FIS_SAYISI", Definitions.getNonFiscalReceiptInst().SATIS_FIS_SAYISI.ToString());
                    if (writeAllDataToKzr)
                    {

                        writer.WriteElementString("CurrentReceiptTotal", Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal.ToString());

                        writer.WriteElementString("CurrentReceiptVatTotal", Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal.ToString());
                        writer.WriteElementString("CurrentReceiptTenderTotal", Definitions.getNonFiscalReceiptInst().CurrentReceiptTenderTotal.ToString());
                        writer.WriteElementString("ReceiptNumber", Definitions.getNonFiscalReceiptInst().ReceiptNumber.ToString());

                        writer.WriteElementString("TicketAmount", Definitions.getNonFiscalReceiptInst().TicketAmount.ToString());
                        writer.WriteElementString("TicketCount", Definitions.getNonFiscalReceiptInst().TicketCount.ToString());
                    }

                    logMngr.AddToLog("Definitions.getNonFiscalReceiptInst().KdvData.Count:" + Definitions.getNonFiscalReceiptInst().KdvData.Count.ToString());
                    int index = 0;
                    foreach (KDV item in Definitions.getNonFiscalReceiptInst().KdvData)
                    {
                        index++;
                        writer.WriteElementString("KDV_ORAN_" + index, item.KDVORAN.ToString());
                        writer.WriteElementString("KDV_TUTAR_" + index, item.KDVTUTAR.ToString());
                        writer.WriteElementString("KDVMATRAHI_" + index, item.KDVMATRAHI.ToString());
                    }

                    writer.WriteElementString("IPTAL_FIS_SAYISI", Definitions.getNonFiscalReceiptInst().IPTAL_FIS_SAYISI.ToString());
                    writer.WriteElementString("IPTAL_FIS_TUTARI", Definitions.getNonFiscalReceiptInst().IPTAL_FIS_TUTARI.ToString());
                    writer.WriteElementString("IPTAL_MAL_TUTARI", Definitions.getNonFiscalReceiptInst().IPTAL_MAL_TUTARI.ToString());
                    writer.WriteElementString("INDIRIM_TUTARI", Definitions.getNonFiscalReceiptInst().INDIRIM_TUTARI.ToString());
                    writer.WriteElementString("NAKIT", Definitions.getNonFiscalReceiptInst().NAKIT.ToString());
                    writer.WriteElementString("KREDI_KARTI", Definitions.getNonFiscalReceiptInst().KREDI_KARTI.ToString());
                    writer.WriteElementString("DIGER_ODEMELER", Definitions.getNonFiscalReceiptInst().DIGER_ODEMELER.ToString());
                    writer.WriteElementString("YEMEK_FIS_TUTARI", Definitions.getNonFiscalReceiptInst().TicketAmount.ToString());
                    writer.WriteElementString("YEMEK_FIS_SAYISI", Definitions.getNonFiscalReceiptInst().TicketCount.ToString());


                    writer.WriteElementString("Z_NO", Definitions.getNonFiscalReceiptInst().Z_NO.ToString());
                    writer.WriteElementString("SERI_NO", Definitions.getNonFiscalReceiptInst().SERI_NO.ToString());

                    // Only the end-of-day write without a printer gets here with Definitions.dh
                    // freshly set by adaptToKzrDataHolder.
                    if (!Definitions.ExistFiscalPrinter && !writeAllDataToKzr)
                    {
                        writer.WriteElementString("KUMULATIF_SATIS", Definitions.dh.CumulativeSales.ToString());
                        writer.WriteElementString("KUMULATIF_KDV", Definitions.dh.CumulativeVat.ToString());
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                }

                logMngr.AddToLog("[-writeDataToKZR]");

            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!writeDataToKZR] Error Msg:" + ex.Message, LogType.ERROR);
            }
        }

        /// <summary>
        /// Copy of the KDV rows taken when the receipt began, so setDiscountToTotalAndVatTotal can
        /// tell this receipt's share from the rest of the day.
        /// </summary>
        private List<KDV> kdvDataAtReceiptStart = new List<KDV>();

        /// <summary>
        /// Resets only the current-receipt totals, and the day counters stay. The KDV rows are
        /// copied as the receipt starts.
        /// </summary>
        public void clearNonFiscalReceiptValues()
        {
            Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal = 0;
            Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal = 0;
            Definitions.getNonFiscalReceiptInst().CurrentReceiptTenderTotal = 0;

            // Without a printer the KDV rows are reloaded from the KZR file first, so the snapshot
            // matches the saved day totals.
            if (!Definitions.ExistFiscalPrinter)
            {
                logMngr.AddToLog("readNonFiscalReceiptInfo will call(3).");

                readNonFiscalReceiptInfo(false, false);
            }
            // The rows are copied into new KDV objects so later changes to the live rows do not
            // alter the snapshot.
            kdvDataAtReceiptStart = Definitions.getNonFiscalReceiptInst().KdvData.Select(k => new KDV { KDVORAN = k.KDVORAN, KDVTUTAR = k.KDVTUTAR, KDVMATRAHI = k.KDVMATRAHI }).ToList();
        }

        /// <summary>
        /// Splits the promo file into three lists by line prefix and drops the two-character
        /// prefix, so "P:1234" adds "1234" to the item codes. Lines without a known prefix are
        /// ignored. The file is read with Encoding.Default.
        /// </summary>
        public void readPromoDat()
        {
            listPromoItemCode = new List<string>();
            listPromoFooterLines = new List<string>();
            listPromoCodeLines = new List<string>();

            foreach (string line in System.IO.File.ReadAllLines(Definitions.PromoFilePath, Encoding.Default))
            {
                if (line.StartsWith("P:"))
                {
                    listPromoItemCode.Add(line.Substring(2));
                }
                else if (line.StartsWith("T:"))
                {
                    listPromoFooterLines.Add(line.Substring(2));
                }
                else if (line.StartsWith("Y:"))
                {
                    listPromoCodeLines.Add(line.Substring(2));
                }
            }
        }

        /// <summary>
        /// Wraps the promotion run so any failure, ConverterException or other, is only logged and
        /// the receipt close goes on.
        /// </summary>
        public void checkSaleForPromo()
        {
            try
            {
                logMngr.AddToLog("[+checkSaleForPromo]");

                readPromoFileAndDoPromotion();

                logMngr.AddToLog("[-checkSaleForPromo]");

            }
            catch (dorlaVia.exc.ConverterException e)
            {
                logMngr.AddToLog("[!checkSaleForPromo] ConverterException msg:" + e.Msg);

                logMngr.AddToLog("[!checkSaleForPromo] Error msg:" + e.Message);

            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!checkSaleForPromo] Error msg:" + ex.Message);
            }
        }

        private void readPromoFileAndDoPromotion()
        {
            PromoFileReader promoReader = new PromoFileReader(Definitions.PromoFilePath);
            promoReader.read();

            // Promotions are judged against the lines of the receipt just closed in the temp RALMETEC
            // file.
            List<RALMETEC> ralmetecLines = RALMETEC.ReadTempDC();


            PromoFactory promoFactory = new PromoFactory();

            // PromoFactory chooses the promotion from the parsed file and the receipt lines, and
            // gets this adapter so the promotion can print and use its helpers.
            promoFactory.create(promoReader, ralmetecLines, this).doPromo();

        }

        /// <summary>
        /// Turns on kiosk mode when the pod type read from TRInfo.xml equals
        /// Definitions.KIOSK_POD_NUMBER. It never turns kiosk mode off. The header and footer outs
        /// land in the unused locals ppPath and szDoB.
        /// </summary>
        private void SetKioskParam()
        {
            try
            {
                logMngr.AddToLog("[+SetKioskParam]");

                int storeNo = 0;
                int retisterNo = 0;
                string ppPath = "";
                string szDoB = "";
                string szPodType = "";
                GetValuesFromInfoXml(out storeNo, out ppPath, out szDoB, out retisterNo, out szPodType);

                logMngr.AddToLog("szPodType:" + szPodType);
                if (Definitions.KIOSK_POD_NUMBER.Equals(szPodType))
                {
                    Definitions.isKiosk = true;
                    logMngr.AddToLog("Kiosk mode enabled...");
                }

                logMngr.AddToLog("[-SetKioskParam]");
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[*SetKioskParam]:" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Tells the host how to start up. The device state is refreshed, and when
        /// CancelDocIfOpened found an open sale, its total and already-paid amount are reported:
        /// total 1000 with balance due 400 gives TenderAmount 600. ic_Action and ic_ShouldVoid are
        /// always 1, and the other outputs stay 0.
        /// </summary>
        public Int32 ECFInitialize3(out int ic_Action, out int ic_ShouldVoid, out int ic_OpenSale, out int ic_SaleCount, out int ic_SeqNo, out Int64 ic_Value, out Int64 ic_TenderAmount, out int ic_FiscalState)
        {
            ic_Action = ic_ShouldVoid = ic_OpenSale = ic_SaleCount = ic_SeqNo = ic_FiscalState = 0;

            ic_Value = ic_TenderAmount = 0;

            Int32 nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+ECFInitialize3]");

                SetKioskParam();


                ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_RECEIPTNUMBER);
                if (shouldVoid)
                {
                    logMngr.AddToLog("  [ECFInitialize3] sale should be voided");
                    shouldVoid = false;
                    ic_Value = fcuState.TransactionTotal;
                    ic_TenderAmount = fcuState.TransactionTotal - fcuState.BalanceDue;
                }


                ic_OpenSale = 0;
                ic_Action = 1;
                ic_ShouldVoid = 1;

                logMngr.AddToLog("[-ECFInitialize3] Return values -> ic_Action:" + ic_Action + ",ic_ShouldVoid:" + ic_ShouldVoid + ",ic_OpenSale:" + ic_OpenSale + ", ic_SaleCount:" + ic_SaleCount + ", ic_SeqNo:" + ic_SeqNo + ", ic_Value:" + ic_Value + ", ic_TenderAmount:" + ic_TenderAmount + ", ic_FiscalState:" + ic_FiscalState);
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFInitialize3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Reads the fixed-width temp file. Column 48 is the record type. On 'I' lines, column 83
        /// is the sign and columns 84 to 89 the quantity. On 'B' lines, columns 33 to 42 hold TrxNo
        /// and 57 to 60 CheckerNo. Example: I +2, I +1, I -1 give saleCount 2 and seqNo 3.
        /// LineSeqNo becomes the total line count, so new lines continue the numbering.
        /// </summary>
        public void GetValuesFromTemp(out int saleCount, out int seqNo)
        {
            saleCount = seqNo = 0;
            string[] ralmetecLineArr = File.ReadAllLines("/FisManTR/DATA/TEMPIDC.dat");

            for (int i = 0; i < ralmetecLineArr.Length; i++)
            {

                int isMultiplyByMinusOne = 1;
                if (Convert.ToChar(ralmetecLineArr[i].Substring(48, 1)) == 'I')
                {
                    if (Convert.ToChar(ralmetecLineArr[i].Substring(83, 1)) == '-')
                    {
                        isMultiplyByMinusOne *= -1;
                    }

                    // A line shorter than the columns read throws, and nothing in this method
                    // catches it. CancelDocIfOpened's catch ends its handling at that point.
                    saleCount = saleCount + (Convert.ToInt32(ralmetecLineArr[i].Substring(84, 6)) * isMultiplyByMinusOne);

                    seqNo = seqNo + 1;

                }

                if (Convert.ToChar(ralmetecLineArr[i].Substring(48, 1)) == 'B')
                {
                    ralmetec.TrxNo = Convert.ToInt32(ralmetecLineArr[i].Substring(33, 10));
                    ralmetec.CheckerNo = Convert.ToInt32(ralmetecLineArr[i].Substring(57, 4));
                }
            }

            ralmetec.LineSeqNo = ralmetecLineArr.Length;
        }

        /// <summary>
        /// Shows one error dialog owned by the host window. A failure to show it is only logged.
        /// </summary>
        private void PopupErrorMessage(String errMessage)
        {
            try
            {
                SetHWND(new IntPtr());
                FrmInform frmInf = new FrmInform(errMessage, MessageTypes.ERROR);
                frmInf.Message = errMessage;
                frmInf.ShowDialog(ConvertToManaged(Definitions.NewPOSHWND));
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!SetErrorIfExist] Error Msg:" + ex.Message);
            }
        }

        /// <summary>
        /// Reads store number, register, pod type, header and footer from TRInfo.xml. A missing
        /// file creates the TRInfoNotExist marker, which ECFOperationEx later acts on; the read
        /// then throws and the outs keep -1 and "". Header and footer lines are cut to
        /// FLENGTH_PUBLIC_LINE and joined with backslashes: "A", "B", "C" gives "A\B\C".
        /// </summary>
        public void GetValuesFromInfoXml(out int StoreNo, out string _receiptHeader, out string _receiptFooter, out int RegNo, out string szPodType)
        {

            logMngr.AddToLog("[+GetValuesFromInfoXml]");

            DirectoryInfo dir = new DirectoryInfo("/Newpos61/POSData");
            FileInfo[] infoFile = dir.GetFiles("TRInfo.xml");

            if (infoFile.Length == 0)
            {
                logMngr.AddToLog("TRInfo.xml not exists!");
                if (!File.Exists("/FisManTR/TRInfoNotExist.dat")) { File.Create("/FisManTR/TRInfoNotExist.dat"); }
            }

            StoreNo = -1;
            RegNo = -1;
            _receiptHeader = "";
            _receiptFooter = "";
            szPodType = "";

            try
            {
                string rootName = "Info";
                XmlSerializer serializer = new XmlSerializer(typeof(Info), new XmlRootAttribute() { ElementName = rootName });
                Info inst;
                using (XmlReader xmlReader = XmlReader.Create("/Newpos61/POSData/TRInfo.xml"))
                    inst = (Info)serializer.Deserialize(xmlReader);
                // The store id is brought to four characters by characterCountControl before
                // parsing, so longer ids keep only their last four digits.
                StoreNo = Convert.ToInt32(characterCountControl(inst.StoreInfo[0].StoreIdNumber, 4));


                int storeHeaderLen = inst.StoreInfo[0].ReceiptHeaderLines[0].Line.Count;
                logMngr.AddToLog("inst.StoreInfo[0].ReceiptHeaderLines.Count: " + storeHeaderLen);
                int footerHeaderLen = inst.StoreInfo[0].ReceiptFooterLines[0].Line.Count;
                logMngr.AddToLog("inst.StoreInfo[0].ReceiptFooterLines.Count: " + footerHeaderLen);

                string receiptHeader = "";
                for (int i = 0; i < inst.StoreInfo[0].ReceiptHeaderLines[0].Line.Count; i++)
                {
                    // While nothing non-empty has been joined yet, each line replaces the result
                    // instead of being appended. Leading empty lines therefore vanish: "", "X"
                    // gives "X". An empty line after that stays as an empty segment: "A", "", "B"
                    // gives "A\\B".
                    if (!String.IsNullOrEmpty(receiptHeader))
                    {
                        if (inst.StoreInfo[0].ReceiptHeaderLines[0].Line[i].Text.Length > (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_PUBLIC_LINE)
                        {
                            inst.StoreInfo[0].ReceiptHeaderLines[0].Line[i].Text = inst.StoreInfo[0].ReceiptHeaderLines[0].Line[i].Text.Substring(0, (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_PUBLIC_LINE);
                        }
                        receiptHeader += @"\" + inst.StoreInfo[0].ReceiptHeaderLines[0].Line[i].Text;
                    }
                    else
                    {
                        if (inst.StoreInfo[0].ReceiptHeaderLines[0].Line[i].Text.Length > (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_PUBLIC_LINE)
                        {
                            inst.StoreInfo[0].ReceiptHeaderLines[0].Line[i].Text = inst.StoreInfo[0].ReceiptHeaderLines[0].Line[i].Text.Substring(0, (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_PUBLIC_LINE);
                        }
                        receiptHeader = inst.StoreInfo[0].ReceiptHeaderLines[0].Line[i].Text;
                    }
                }

                _receiptHeader = receiptHeader;

                string receiptFooter = "";
                for (int i = 0; i < inst.StoreInfo[0].ReceiptFooterLines[0].Line.Count; i++)
                {
                    if (!String.IsNullOrEmpty(receiptFooter))
                    {
                        if (inst.StoreInfo[0].ReceiptFooterLines[0].Line[i].Text.Length > (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_PUBLIC_LINE)
                        {
                            inst.StoreInfo[0].ReceiptFooterLines[0].Line[i].Text = inst.StoreInfo[0].ReceiptFooterLines[0].Line[i].Text.Substring(0, (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_PUBLIC_LINE);
                        }
                        receiptFooter += @"\" + inst.StoreInfo[0].ReceiptFooterLines[0].Line[i].Text;
                    }
                    else
                    {
                        if (inst.StoreInfo[0].ReceiptFooterLines[0].Line[i].Text.Length > (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_PUBLIC_LINE)
                        {
                            inst.StoreInfo[0].ReceiptFooterLines[0].Line[i].Text = inst.StoreInfo[0].ReceiptFooterLines[0].Line[i].Text.Substring(0, (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_PUBLIC_LINE);
                        }
                        receiptFooter = inst.StoreInfo[0].ReceiptFooterLines[0].Line[i].Text;
                    }
                }

                _receiptFooter = receiptFooter;

                RegNo = Convert.ToInt32(inst.PosInfo[0].PosNumber);
                // The pod type is derived from both the pod type and the POS number. SetKioskParam
                // compares the result with the kiosk pod number.
                szPodType = PodType.getPodNumber(inst.PosInfo[0].PodType, inst.PosInfo[0].PosNumber);

            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!GetValuesFromInfoXml] Error Msg:" + ex.Message, LogType.ERROR);
            }

            logMngr.AddToLog("[-GetValuesFromInfoXml]");
        }

        /// <summary>
        /// Brings text to exactly characterCount characters. A shorter text must parse as an int,
        /// which throws otherwise, and is widened by RALMETEC.EditAndGet. A longer text keeps its
        /// rightmost characters, so "123456" with 4 gives "3456".
        /// </summary>
        public string characterCountControl(string text, int characterCount)
        {
            // A text of exactly characterCount characters is kept as it is.
            string returnVal = text;

            if (text.Length < characterCount)
            {
                returnVal = RALMETEC.EditAndGet(Convert.ToInt32(text), characterCount);
            }
            else if (text.Length > characterCount)
            {
                returnVal = text.Substring(text.Length - characterCount);
            }
            return returnVal;
        }

        /// <summary>
        /// Loads store data at startup. StoreNo, RegNo, szPodType and the header and footer
        /// parameters are overwritten with TRInfo.xml values. From the host it takes szDOB,
        /// fcuSerNo (used only without a printer) and vatRates. It then reads the printer VAT
        /// tables, builds the local tables and KDV rows from vatRates and reloads the saved day
        /// counters.
        /// </summary>
        public void ReadStoreDBParameters(Int32 StoreNo, Int32 RegNo, string szDOB, string szPodType, string fcuSerNo, string _receiptHeader, string _receiptFooter, [MarshalAs(UnmanagedType.LPArray, SizeConst = 8)] int[] vatRates)
        {
            try
            {

                GetValuesFromInfoXml(out StoreNo, out _receiptHeader, out _receiptFooter, out RegNo, out szPodType);

                Definitions.getNonFiscalReceiptInst().registerNo = RegNo.ToString();
                Definitions.getNonFiscalReceiptInst().storeid = StoreNo.ToString();


                ralmetec.StoreNo = StoreNo;
                ralmetec.RegNo = RegNo;
                ralmetec.SzDOB = szDOB;

                // Refreshes fcuState so the device serial number is available on the next line.
                ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_RECEIPTNUMBER);
                ralmetec.FcuSerNo = Definitions.ExistFiscalPrinter ? fcuState.SerialNumber : fcuSerNo;
                // The day file is named from the register number at width 3, for example "RALMETEC" +
                // EditAndGet(7, 3) + ".dat".
                ralmetec.RALMETECFileName = "RALMETEC" + RALMETEC.EditAndGet(ralmetec.RegNo, 3).ToString() + ".dat";

                Definitions.receiptHeader = _receiptHeader;
                Definitions.receiptFooter = _receiptFooter;
                Definitions.szPodType = szPodType;
                logMngr.AddToLog("[+ReadStoreDB] Parameters -> StoreNo:" + StoreNo + " RegNo:" + RegNo + " szDOB:" + szDOB + " szPodType:" + szPodType + " fcuSerNo:" + fcuSerNo);

                Definitions.CurrentDeptVatTable = new DepartmentVatTable();
                Definitions.NextDayDeptVatTable = new DepartmentVatTable();

                if (Definitions.ExistFiscalPrinter)
                {
                    int nret = Definitions.EC_Success;
                    do
                    {
                        // Fills both the current-day and next-day department VAT tables from the
                        // device. SODOperations compares the current one with the host table.
                        nret = fPrinter.fcuGetVats(out Definitions.CurrentDeptVatTable, out Definitions.NextDayDeptVatTable);

                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = status;
                            break;
                        }

                    } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);


                    logMngr.AddToLog("  Fiscal Current Day Department Vat Table: -> " + Definitions.CurrentDeptVatTable.deptVats[0].percent + "," + Definitions.CurrentDeptVatTable.deptVats[1].percent + "," + Definitions.CurrentDeptVatTable.deptVats[2].percent + "," + Definitions.CurrentDeptVatTable.deptVats[3].percent);

                    logMngr.AddToLog("  Fiscal Next Day Department Vat Table: -> " + Definitions.NextDayDeptVatTable.deptVats[0].percent + "," + Definitions.NextDayDeptVatTable.deptVats[1].percent + "," + Definitions.NextDayDeptVatTable.deptVats[2].percent + "," + Definitions.NextDayDeptVatTable.deptVats[3].percent);
                }


                Definitions.VatTableFromNewPOS = new TalvaBex.VatTable();
                // Eight slots are allocated, so more than eight rates throw, and the catch below
                // ends the load.
                Definitions.VatTableFromNewPOS.vats = new TalvaBex.Vat[8];

                Definitions.DepartmentVatTableFromNewPos = new TalvaBex.DepartmentVatTable();
                Definitions.DepartmentVatTableFromNewPos.deptVats = new TalvaBex.DepartmentVat[8];

                for (int i = 0; i < vatRates.Length; i++)
                {
                    logMngr.AddToLog(vatRates[i].ToString());
                    Definitions.VatTableFromNewPOS.vats[i].index = Definitions.DepartmentVatTableFromNewPos.deptVats[i].index = i;
                    Definitions.VatTableFromNewPOS.vats[i].percent = Definitions.DepartmentVatTableFromNewPos.deptVats[i].percent = vatRates[i];
                    Definitions.DepartmentVatTableFromNewPos.deptVats[i].deptName = null;
                    KDV KVD = new KDV();
                    // A rate of 999 becomes 0 in its KDV row while the VAT tables keep 999, which
                    // is why item lookups by 999 find no row.
                    KVD.KDVORAN = vatRates[i] == 999 ? 0 : vatRates[i];

                    Definitions.getNonFiscalReceiptInst().KdvData.Add(KVD);

                }

                // Brings back every counter saved in the KZR file, so the day totals survive a
                // restart of the host.
                readNonFiscalReceiptInfo();
              
                ralmetec.waitDELETE();
                logMngr.AddToLog("[-ReadStoreDB]");

            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ReadStoreDB] Error Msg:" + ex.Message, LogType.ERROR);
            }

        }

        /// <summary>
        /// Completes a paid sale. A pending 1-unit promo leftover is paid first, then the buffered
        /// discounts and tenders are sent to the device and written as RALMETEC lines. The lists
        /// are then cleared and the device state refreshed for the outputs. The order block is
        /// printed if needed and CloseDoc(Trx_Success) runs. saleDiscountLorrevex always stays 0.
        /// </summary>
        public Int32 ECFEndOfSaleEx3(out Int64 ReceiptNumberLorrevex, out Int64 saleTotalLorrevex, out Int64 saleDiscountLorrevex)
        {

            ReceiptNumberLorrevex = saleTotalLorrevex = saleDiscountLorrevex = 0;
            Int32 nret = Definitions.EC_Success;
            int receivedTotalPrice = 0;

            try
            {

                logMngr.AddToLog("[+ECFEndOfSaleEx3]");

                if (Definitions.IsPromo)
                {
                    if (Definitions.ExistFiscalPrinter)
                    {
                        do
                        {
                            string tenderOptions = "Diğer";
                            Int32 balanceDue = 0;


                            // Restaurant receipts pay the leftover 1 with tender type 3 and all
                            // others with 9. The same pair is written to ralmetec.VatRate below.
                            int nTenderType = Definitions.TransactionType == TransactionTypes.RestaurantPayment ? 3 : 9;


                            // Pays the 1 left open by loading a discount 1 less than the receipt
                            // total.
                            nret = fPrinter.fcuTender(1, Definitions.NormalPrintLine + tenderOptions, nTenderType, out balanceDue);

                            int status = SetErrorIfExist(nret);

                            if (Definitions.isKiosk)
                            {
                                if (status != 0)
                                {
                                    logMngr.AddToLog(string.Format("[-ECFEndOfSaleEx3] result:{0}", status));

                                    return status;
                                }
                                nret = status;
                                break;
                            }
                        } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);
                    }

                    if (nret == (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                    {
                        // The leftover 1 counts as an other payment. The receipt total is set to 1
                        // with 0 VAT, which CloseDoc replaces with device totals when a printer is
                        // attached.
                        Definitions.getNonFiscalReceiptInst().DIGER_ODEMELER += 1;
                        Definitions.getNonFiscalReceiptInst().CurrentReceiptTotal = 1;
                        Definitions.getNonFiscalReceiptInst().CurrentReceiptVatTotal = 0;


                        ralmetec.TotalPrice = 1;
                        ralmetec.Sign = '+';

                        ralmetec.VatRate = Definitions.TransactionType == TransactionTypes.RestaurantPayment ? 3 : 9;


                        ralmetec.VatIndex = 2;
                        ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Payment);
                    }
                }


                foreach (var item in listDiscount)
                {
                    logMngr.AddToLog("  [ECFEndOfSaleEx3] Total Discount Parameters -> Discount Text:" + item.Text + " Discount Sub Text:" + item.SubText + " Discount Value:" + item.Value + " Discount Type:" + (int)item.Type);

                    if (Definitions.ExistFiscalPrinter)
                    {
                        int receipttotalbeforediscountonpayment = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_GETTOTAL);
                        do
                        {
                            nret = fPrinter.fcuTotalDiscount(
                                                    Definitions.Discount,
                                                    item.Value, //indirim
                                                    item.Text, // description
                                                    (int)item.Type,
                                                    out receivedTotalPrice
                                                    );

                            if (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                            {
                                int status = SetErrorIfExist(nret);

                                if (Definitions.isKiosk)
                                {
                                    if (status != 0)
                                    {
                                        logMngr.AddToLog(string.Format("[-ECFEndOfSaleEx3] result:{0}", status));

                                        return status;
                                    }

                                    nret = status;
                                    break;
                                }

                                if (receipttotalbeforediscountonpayment != (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_BALANCEDUE))
                                {
                                    break;
                                }
                            }
                        } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                        logMngr.AddToLog(" [ECFEndOfSaleEx3] Total Discount Return Values -> Received Total:" + receivedTotalPrice);

                        freeText(item.SubText);
                    }

                    Definitions.getNonFiscalReceiptInst().INDIRIM_TUTARI += item.Value;


                    ralmetec.ItemCode = "$";
                    ralmetec.TotalPrice = item.Value;
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.BottomDiscount);
                }

                foreach (var item in listTender)
                {
                    logMngr.AddToLog("  [ECFEndOfSaleEx3] Payment Parameters -> Tender Operation:" + item.Operation + " Tender Text:" + item.Text + " Tender Value:" + item.Value + " Tender Type:" + (int)item.Type + " Tender Type Index:" + item.TypeIndex);

                    // Operation 1 is change given back. It becomes a '-' Payment line with the
                    // absolute value, and nothing is sent to the device.
                    if (item.Operation == 1)
                    {
                        ralmetec.Sign = '-';
                        ralmetec.TotalPrice = Math.Abs(Convert.ToInt32(item.Value));
                        ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Payment);

                        logMngr.AddToLog("  [ECFEndOfSaleEx3] Paraüstü işlemi");
                    }
                    else
                    {

                        // A zero-value tender cancels the whole receipt. It is marked for CloseDoc
                        // so the RALMETEC commit still reads as Trx_Success.
                        if (item.Value == 0)
                        {
                            Definitions.cancelledRcpt = true;
                            nret = CloseDoc(RALMETEC.RALMETECTrxType.Trx_Cancel);

                            listTender = new List<Tender>();
                            listDiscount = new List<Discount>();

                            Definitions.ClearFlags();

                            logMngr.AddToLog("[-ECFEndOfSaleEx3] Return values -> TransactionTotal:0");

                            return nret;
                        }

                        // On Payment lines VatRate carries the tender type index, and VatIndex is
                        // the tender type for cash and card and 2 for all others. The promo
                        // leftover payment uses the same 2.
                        ralmetec.VatRate = item.TypeIndex;

                        if (item.Type == TenderTypes.Cash || item.Type == TenderTypes.CreditCard)
                        {
                            ralmetec.VatIndex = (int)item.Type;
                        }
                        else
                        {
                            ralmetec.VatIndex = 2;
                        }


                        // Read before the tender is sent or counted. With a printer it is the
                        // device balance due, without one the total minus the tenders so far.
                        long balanceDueBeforeTender = ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_BALANCEDUE);

                        if (Definitions.ExistFiscalPrinter)
                        {
                            Int32 calculatedChange = 0;
                            int receipttotalbeforepayment = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_BALANCEDUE);

                            do
                            {

                                int getTenderType = getTrueTenderType((int)item.Type);
                                // The text already carries the print prefix from ECFTenderingEx3.
                                // Credit card is mapped to device type 4 by getTrueTenderType.
                                nret = fPrinter.fcuTender(
                                                            Convert.ToInt32(item.Value),
                                                            item.Text,
                                                            getTenderType,
                                                            out calculatedChange
                                                            );



                                logMngr.AddToLog("FCUTENDER RETURNS " + nret);


                                if (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS)
                                {
                                    int status = SetErrorIfExist(nret);

                                    if (Definitions.isKiosk)
                                    {
                                        if (status != 0)
                                        {
                                            logMngr.AddToLog(string.Format("[-ECFEndOfSaleEx3] result:{0}", status));

                                            return status;
                                        }
                                        nret = status;
                                        break;
                                    }

                                    // A payment that changed the balance counts as booked despite
                                    // an error, so it is not sent twice.
                                    if (receipttotalbeforepayment != (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_BALANCEDUE))
                                    {

                                        break;
                                    }
                                }

                            } while (nret != (int)LANNELIXDefinitions.FcuInformationErrors.ERROR_SUCCESS);

                            logMngr.AddToLog(" [ECFEndOfSaleEx3] Payment Return Values -> Received Balance:" + calculatedChange);
                        }

                        // Example of the cap: balance due 730 paid with 1000 cash adds 730 to
                        // NAKIT, because the 270 was returned as change.
                        if (item.Type == TenderTypes.Cash || item.Type == TenderTypes.ForeignCurrency)
                        {

                            // Cash and "other" tenders count at most the balance due. That balance
                            // is read before the tender went to the device and before
                            // CurrentReceiptTenderTotal is raised below.
                            Definitions.getNonFiscalReceiptInst().NAKIT += Math.Min(item.Value, balanceDueBeforeTender);

                        }
                        else if (item.Type == TenderTypes.CreditCard)
                        {
                            Definitions.getNonFiscalReceiptInst().KREDI_KARTI += item.Value;

                        }
                        else if (item.Type == TenderTypes.RestourantPayment)
                        {

                            Definitions.getNonFiscalReceiptInst().TicketAmount += item.Value;
                            Definitions.getNonFiscalReceiptInst().TicketCount += 1;

                        }
                        else
                        {
                            Definitions.getNonFiscalReceiptInst().DIGER_ODEMELER += Math.Min(item.Value, balanceDueBeforeTender);
                        }

                        // The full value is added, so without a printer FLAG_BALANCEDUE reads 730
                        // - 1000 = -270 afterwards.
                        Definitions.getNonFiscalReceiptInst().CurrentReceiptTenderTotal += item.Value;


                        // After a payment, promoted lines can no longer be voided with their
                        // discount, so the list is emptied.
                        listPromotedPluNumbers = new List<PromotedProduct>();
                        ralmetec.Sign = '+';
                        ralmetec.TotalPrice = item.Value;
                        ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Payment);
                    }
                }

                listTender = new List<Tender>();
                listDiscount = new List<Discount>();
                // Refreshes fcuState so the receipt number and total handed back are the device's
                // values before the close.
                ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_RECEIPTNUMBER);

                saleTotalLorrevex = fcuState.TransactionTotal;
                ReceiptNumberLorrevex = fcuState.DocumentNumber;


                if (Definitions.OrderIdToPrint != 0)
                {
                    printOrderMessage();
                }
                nret = CloseDoc(RALMETEC.RALMETECTrxType.Trx_Success);

                logMngr.AddToLog("[-ECFEndOfSaleEx3] Return values -> ReceiptNumber:" + ReceiptNumberLorrevex + " saleTotal:" + saleTotalLorrevex + " nret:" + nret);
            }
            catch (Exception ex)
            {
                logMngr.AddToLog("[!ECFEndOfSaleEx3] Error msg:" + ex.Message, LogType.ERROR);
                nret = Definitions.EC_Error;
            }


            return nret;
        }

        /// <summary>
        /// Prints the order number from ECFOperationEx type 100 in reverse bold between two dashed
        /// double-height lines.
        /// </summary>
        private void printOrderMessage()
        {
            freeText(Definitions.DoubleheightBoldCenterLine + "".PadLeft(21, '-'));
            freeText(Definitions.DoubleheightBoldCenterLine + "Sipariş Numaranız");
            freeText(Definitions.DoubleheightBoldCenterLine + " ");
            freeText(Definitions.ReverseBoldAndCenterLine + Definitions.OrderIdToPrint);
            freeText(Definitions.DoubleheightBoldCenterLine + "".PadLeft(21, '-'));
        }

        /// <summary>
        /// Runs fcuUpdate.bat when an encoreupdate*.tar.gz file is waiting in /FisManTR/upd. The
        /// port is closed around the batch, and the batch gets no arguments. A failed close skips
        /// the update, and a failed start is logged before the port is reopened.
        /// </summary>
        public void UploadNewLANNELIXVersion()
        {
            if (!Definitions.ExistFiscalPrinter)
                return;
            logMngr.AddToLog("[+UploadNewLANNELIXVersion]");
            int nret = Definitions.EC_Success;
            DirectoryInfo dirinfoShell = new DirectoryInfo("/FisManTR/sh");
            FileInfo[] batfile = dirinfoShell.GetFiles("fcuUpdate.bat");
            DirectoryInfo dirinfoUpd = new DirectoryInfo("/FisManTR/upd");
            FileInfo[] updfile = dirinfoUpd.GetFiles("encoreupdate*.tar.gz");
            if (batfile.Length != 0 && updfile.Length != 0)
            {
                nret = fPrinter.fcuClose();

                if (nret == Definitions.EC_Success)
                {
                    logMngr.AddToLog("Port Closed to upload new version");

                    try
                    {
                        Process p = new Process();
                        p.StartInfo.FileName = batfile[0].FullName;
                        p.StartInfo.WorkingDirectory = batfile[0].Directory.ToString();
                        p.Start();
                        p.WaitForExit();

                        logMngr.AddToLog("New version uploaded.");
                    }
                    catch (Exception ex)
                    {
                        logMngr.AddToLog("ex.Message: " + ex.Message + "stacktrace: " + ex.StackTrace.ToString(), LogType.ERROR);
                    }

                    do
                    {
                        nret = fPrinter.fcuOpen();
                        int status = SetErrorIfExist(nret);

                        if (Definitions.isKiosk)
                        {
                            nret = status;
                            break;
                        }
                    } while (nret != (int)LANNELIXDefinitions.FcuErrors.ERR_SUCCESS);
                    if (nret == (int)LANNELIXDefinitions.FcuErrors.ERR_SUCCESS)
                    {
                        logMngr.AddToLog("Port Opened.");
                    }
                    else
                    {
                        logMngr.AddToLog("Port Couldnt Open.");
                    }
                }
            }
            logMngr.AddToLog("[-UploadNewLANNELIXVersion]");
        }


        /// <summary>
        /// Credit card becomes device tender type 4, and every other type passes through unchanged.
        /// </summary>
        public static int getTrueTenderType(int initialType)
        {
            return initialType == (int)TenderTypes.CreditCard ? 4 : initialType;
        }

        /// <summary>
        /// Returns EC_Error when any rate in the printer's current department table differs from
        /// the host table at the same index, or when the comparison throws, for example because a
        /// table is missing or shorter.
        /// </summary>
        public Int32 VerifyItemsVAT()
        {
            Int32 nret = Definitions.EC_Success;

            try
            {
                for (int i = 0; i < Definitions.CurrentDeptVatTable.deptVats.Length; i++)
                {
                    if (Definitions.CurrentDeptVatTable.deptVats[i].percent != Definitions.VatTableFromNewPOS.vats[i].percent)
                    {
                        nret = Definitions.EC_Error;
                        break;
                    }
                }

            }
            catch (Exception)
            {
                nret = Definitions.EC_Error;
            }

            return nret;
        }

        /// <summary>
        /// Ends transactions that ECFEndOfSaleEx3 does not. A waste entry closes its non-fiscal
        /// receipt. A refund writes its Payment, Vat, invoice and End lines and commits them as
        /// Trx_Refund, then starts a fresh RALMETEC. For any other transaction nothing happens and
        /// success is returned.
        /// </summary>
        public Int32 ECFEndOfTransactionEx3(int SaleTotal, int VatTotal)
        {
            Int32 nret = Definitions.EC_Success;

            logMngr.AddToLog("[+ECFEndOfTransactionEx3] Parameters -> SaleTotal:" + SaleTotal + " VatTotal:" + VatTotal);

            // A waste entry ends by closing its non-fiscal receipt, and no RALMETEC data is written.
            if (Definitions.TransactionId == Definitions.TRANSACTION_ID_WASTEENTRY)
            {
                logMngr.AddToLog("[-ECFEndOfTransactionEx3] #WASTEENTRY#");
                freeText(Definitions.NormalPrintLine);
                nret = fPrinter.fcuCloseDoc((int)LANNELIXDefinitions.FcuCloseDocFlags.FLAG_SAVE);
                nret = SetErrorIfExist(nret);
                return nret;
            }

            if (Definitions.TransactionId == Definitions.TRANSACTION_ID_REFUND)
            {
                try
                {
                    ralmetec.Sign = '-';
                    // Restaurant refunds use VatRate 3 and VatIndex 2, the same pair the promo
                    // leftover payment writes. Other refunds use 0 and 0.
                    ralmetec.VatRate = Definitions.TransactionType == TransactionTypes.RestaurantPayment ? 3 : 0;
                    ralmetec.VatIndex = Definitions.TransactionType == TransactionTypes.RestaurantPayment ? 2 : 0;
                    ralmetec.TotalPrice = SaleTotal;
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Payment);
                    ralmetec.TotalPrice = VatTotal;
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.Vat);
                    if (Definitions.isInvoiceActive)
                    {
                        writeInvoiceLinesToRALMETEC();

                    }
                    ralmetec.TotalPrice = SaleTotal;
                    ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.End);
                    ralmetec.WriteTempDCToRALMETEC(ralmetec, RALMETEC.RALMETECTrxType.Trx_Refund);
                    // Built from the current instance before the next sale, as CloseDoc does after
                    // a commit.
                    ralmetec = new RALMETEC(ralmetec);
                    Definitions.ClearFlags();

                }
                catch (Exception ex)
                {
                    logMngr.AddToLog("[!ECFEndOfTransactionEx3] ErrorMsg:" + ex.Message, LogType.ERROR);
                    nret = Definitions.EC_Error;
                }

                logMngr.AddToLog("[-ECFEndOfTransactionEx3]");
            }

            return nret;
        }

        /// <summary>
        /// Writes the invoice customer data as InvoiceInfo lines. Each Fatura property except
        /// FaturaType is split into pieces, by the ID length for TCNo and the name length
        /// otherwise. Each non-empty piece becomes one line whose LineType is the property's
        /// position, counting from 1. On success the invoice file is removed and the next receipt
        /// type goes back to Receipt.
        /// </summary>
        public Int32 writeInvoiceLinesToRALMETEC()
        {
            Int32 nret = Definitions.EC_Success;
            try
            {
                logMngr.AddToLog("[+writeInvoiceLinesToRALMETEC] ");
                Fatura fatura = new Fatura();
                fatura = fatura.getFatura();


                List<PropertyInfo> tagsFromFatura = new List<PropertyInfo>(fatura.GetType().GetProperties());
                int lineType = 1;
                foreach (PropertyInfo item in tagsFromFatura)
                {

                    int denominator = item.Name.Equals("TCNo") ? (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_CUSTOMER_IDNO : (int)LANNELIXDefinitions.FcuFieldLength.FLENGTH_CUSTOMER_NAME;

                    if (!item.Name.Equals("FaturaType"))
                    {
                        List<string> pieces = ralmetec.getPiecesOfRALMETECLine(fatura.GetType().GetProperty(item.Name).GetValue(fatura, null).ToString(), denominator);
                        ralmetec.LineType = lineType;
                        foreach (var piece in pieces)
                        {
                            if (!"".Equals(piece))
                            {
                                logMngr.AddToLog(piece);
                                // Each piece fills the 20-character item code field starting from
                                // the right.
                                ralmetec.ItemCode = RALMETEC.EditAndGet(piece, 20, RALMETEC.StartDirection.FromRightToLeft);

                                ralmetec.WriteTempDC(ralmetec, RALMETEC.RALMETECRecordType.InvoiceInfo);
                            }
                        }
                        lineType++;
                    }

                }

                logMngr.AddToLog("[-writeInvoiceLinesToRALMETEC] ");
            }
            catch (Exception ex)
            {
                nret = Definitions.EC_Error;
                logMngr.AddToLog("[!writeInvoiceLinesToRALMETEC] Error Msg:" + ex.Message, LogType.ERROR);

            }
            // Only a full success clears the invoice. After an error the file and flag stay, so
            // the next receipt writes the lines again.
            if (nret == Definitions.EC_Success)
            {

                Definitions.isInvoiceActive = false;
                File.Delete(Definitions.InvoiceFullPath);
                Definitions.TransactionType = TransactionTypes.Receipt;
            }
            return nret;
        }

        /// <summary>
        /// The argument is ignored. The handle comes from the main window of the first running
        /// npApp process, and with no such process Definitions.NewPOSHWND keeps its value. Always
        /// returns 0.
        /// </summary>
        public Int32 SetHWND(IntPtr HWND)
        {
            Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension("npApp"));

            if(processes.Length != 0)
            {
                Definitions.NewPOSHWND = processes[0].MainWindowHandle;
            }

            return 0;
        }

        /// <summary>
        /// Builds the promotion code from the receipt's Begin line: register mod 10, minute mod 10,
        /// then seconds, Z number, store number and receipt number at widths 2, 4, 3 and 4. That
        /// gives a 15-digit decimal, which generatePromoCode turns into base 34. Register 13 and
        /// minute 47 contribute 3 and 7. Success is returned even when this fails.
        /// </summary>
        public int getPromoCode()
        {
            logMngr.AddToLog("[+getPromoCode]");
            string promocode = "";
            int seconds = 0;
            int minutes = 0;
            int regno = 0;
            int storeno = 0;
            int receiptno = 0;
            int zno = 0;

            try
            {

                foreach (var item in RALMETEC.ReadTempDC())
                {
                    if (item.RecordType == 'B')
                    {
                        seconds = item.Time.Second;

                        minutes = item.Time.Minute % 10;

                        storeno = item.StoreNo;

                        regno = item.RegNo % 10;

                        receiptno = item.NumberOfUnits;

                        zno = (int)ECFGetInfo((int)LANNELIXDefinitions.Flags.FLAG_ZNUMBER);


                        logMngr.AddToLog(" regno % 10:" + regno + " minutes % 10:" + minutes + "seconds 2 chars:" + seconds + " zno 4 chars:" + zno + " storeno 3 chars:" + storeno + " receiptno 4 chars:" + receiptno);

                        promocode = Definitions.promoCode = regno + "" + minutes + "" + RALMETEC.EditAndGet(seconds, 2) + RALMETEC.EditAndGet(zno, 4) + RALMETEC.EditAndGet(storeno, 3) + RALMETEC.EditAndGet(receiptno, 4);
                        int radix = 34;

                        generatePromoCode(Convert.ToInt64(promocode), radix);

                        break;
                    }

                }
                logMngr.AddToLog("[-getPromoCode] return parameters -> Promo Code:" + promocode + " Seconds:" + seconds + " Minutes:" + minutes + " Storeno:" + storeno + " Regno:" + regno + " Receipt no:" + receiptno + " Zno:" + zno);

            }
            catch (Exception)
            {
                logMngr.AddToLog("[!getPromoCode]", LogType.ERROR);

            }

            return Definitions.EC_Success;
        }

        /// <summary>
        /// Writes n in base radix using a 34-symbol alphabet with no '0' and no 'O', so remainder 0
        /// is written as '1'. Digits fill a 64-character '0' buffer from the right, and every '0'
        /// is then removed, which leaves only the generated digits. Example: 35 in base 34 is
        /// remainders 1 and 1, giving "22". A negative input produces a negative remainder, which
        /// throws and is only logged.
        /// </summary>
        public void generatePromoCode(long n64decimalNumber, int radix)
        {

            try
            {
                logMngr.AddToLog("[+generatePromoCode]");
                int charCount = 64;

                char[] digits = "123456789ABCDEFGHIJKLMNPQRSTUVWXYZ".ToCharArray();

                // 34 is the largest radix because the alphabet has 34 symbols.
                if (radix < 2 || radix > 34)
                {
                    return;
                }

                if (n64decimalNumber == 0)
                {
                    return;
                }

                int position = charCount - 1;

                long number = n64decimalNumber;
                char[] resultChars = new char[64];
                for (int i = 0; i < resultChars.Length; i++)
                {
                    resultChars[i] = '0';
                }

                while (number != 0)
                {
                    var rem = (int)(number % radix);

                    resultChars[position--] = digits[rem];

                    number /= radix;
                }

                // remove the unused "0" padding characters
                Definitions.generatedPromoCode = new string(resultChars).Replace("0", "");

                logMngr.AddToLog("[-generatePromoCode] return parameters -> Generated Promo Code:" + Definitions.generatedPromoCode);
            }
            catch (Exception)
            {
                logMngr.AddToLog("[!generatePromoCode]", LogType.ERROR);
            }
        }



        /// <summary>
        /// Writes a log line, dropping nulls silently.
        /// </summary>
        internal void AddToLog(string log)
        {
            if (log != null)
                logMngr.AddToLog(log);
        }

        /// <summary>
        /// Lets a raw host window handle serve as the owner of WinForms dialogs.
        /// </summary>
        public class ManagedWindow : System.Windows.Forms.IWin32Window
        {
            private IntPtr _handle;

            public IntPtr Handle
            {
                get { return _handle; }
            }
            public ManagedWindow(IntPtr handle)
            {
                _handle = handle;
            }
        }
    }
}
