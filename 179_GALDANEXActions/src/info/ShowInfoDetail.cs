/*
 * Reads the fiscal printer's status record and shows it as a table of seventeen labelled rows.
 * _run opens the printer and stores the record from fcuGetInfo in the state field, and
 * _getDisplayable builds the rows from that field, so it shows the record of the latest run. The
 * private helpers turn the numeric codes for state, transaction type, attribute, fiscal mode,
 * printer type and customer display into translated labels. Each helper maps unlisted codes to the
 * translated UNKNOWN label. Counters and totals are shown with ToString, and text fields are
 * trimmed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ActionLib;
using ActionLib.Controls;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;

namespace GALDANEXActions.info
{
    public class ShowInfoDetail : DisplayableCommand
    {
        /// <summary>
        /// Set only by _run and read by _getDisplayable.
        /// </summary>
        private FCUState state;

        public override Control _getDisplayable()
        {
            List<DataElement> elements = new List<DataElement>();

            // The first three rows decode transaction codes; each label is trimmed before display.
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.STATE), getStateStr(state.TransactionState).Trim() ?? ""));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.TYPE), getTypeStr(state.TransactionType).Trim() ?? ""));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.ATTRIBUTE), getAttributeStr(state.TransactionAttribute).Trim() ?? ""));
            // Document number, totals, balance and the Z and EJ counters use their default
            // ToString form, with no formatting of amounts.
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.DOCUMENT_NUMBER), state.DocumentNumber.ToString()));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.TOTAL), state.TransactionTotal.ToString()));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.VAT_TOTAL), state.VatTotal.ToString()));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.BALANCE), state.BalanceDue.ToString()));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.Z_NO), state.ZNumber.ToString()));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.EJ_NO), state.EJNumber.ToString()));
            // Serial number and both IP addresses arrive as text and are trimmed of surrounding
            // white space.
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.SERIALNO), state.SerialNumber.Trim()));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.IPV4), state.IPV4.Trim()));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.IPV6), state.IPV6.Trim()));
            // Record counts for the first and second sections, shown as plain numbers.
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.SECT1_RECORD_COUNT), state.FirstSectionRecordCount.ToString()));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.SECT2_RECORD_COUNT), state.SecondSectionRecordCount.ToString()));
            // The last three rows decode fiscal mode, printer type and customer-display state.
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.FISCAL_MODE), getFiscalModeStr(state.FiscalMode).Trim() ?? ""));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.FPTYPE), getFPTypeStr(state.FPInitType).Trim() ?? ""));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.CUST_DISP_STATE), getCustDispStr(state.CustDispFlag).Trim() ?? ""));

            return new DataDisplayer(elements);
        }

        /// <summary>
        /// 0 gives DISCONNECTED and 1 gives CONNECTED; any other code, e.g. 2, gives UNKNOWN.
        /// </summary>
        private string getCustDispStr(int CUST_DISP_STATE)
        {
            switch (CUST_DISP_STATE)
            {
                case (0):
                    return StringGenerator.translateString(StringContainer.DISCONNECTED);
                case (1):
                    return StringGenerator.translateString(StringContainer.CONNECTED);
                default:
                    return StringGenerator.translateString(StringContainer.UNKNOWN);
            }

        }

        /// <summary>
        /// Codes 1 to 3 give MARKET, CINEMA and CINEMA_MARKET; 0 and every other code give UNKNOWN.
        /// </summary>
        private string getFPTypeStr(int nFPType)
        {
            switch (nFPType)
            {

                case (1):
                    return StringGenerator.translateString(StringContainer.MARKET);
                case (2):
                    return StringGenerator.translateString(StringContainer.CINEMA);
                case (3):
                    return StringGenerator.translateString(StringContainer.CINEMA_MARKET);
                default:
                    return StringGenerator.translateString(StringContainer.UNKNOWN);

            }

        }

        /// <summary>
        /// 0 gives TRAINING_MODE and 1 gives FISCAL_MODE, the same key this row uses for its
        /// caption; other codes give UNKNOWN.
        /// </summary>
        private string getFiscalModeStr(int nFiscalMode)
        {
            switch (nFiscalMode)
            {
                case (0):
                    return StringGenerator.translateString(StringContainer.TRAINING_MODE);
                case (1):
                    return StringGenerator.translateString(StringContainer.FISCAL_MODE);
                default:
                    return StringGenerator.translateString(StringContainer.UNKNOWN);
            }

        }

        /// <summary>
        /// 0 gives GROSS_SALES and 1 gives ABORT_TRANSACTION; all other codes give UNKNOWN.
        /// </summary>
        private string getAttributeStr(int attribute)
        {
            switch (attribute)
            {
                case (0):
                    return StringGenerator.translateString(StringContainer.GROSS_SALES);
                case (1):
                    return StringGenerator.translateString(StringContainer.ABORT_TRANSACTION);
                default:
                    return StringGenerator.translateString(StringContainer.UNKNOWN);
            }
        }
        /// <summary>
        /// Codes 1 to 5 are the document kinds from RECEIPT to CATALOG, and 78, 88 and 90 give
        /// NON_FISCAL, X_REPORT and Z_REPORT. 89 is listed with default, so it shows UNKNOWN like
        /// any unlisted code such as 6.
        /// </summary>
        private string getTypeStr(int type)
        {
            switch (type)
            {
                case (1):
                    return StringGenerator.translateString(StringContainer.RECEIPT);
                case (2):
                    return StringGenerator.translateString(StringContainer.INVOICE);
                case (3):
                    return StringGenerator.translateString(StringContainer.RETURN);
                case (4):
                    return StringGenerator.translateString(StringContainer.DIPLOMATIC);
                case (5):
                    return StringGenerator.translateString(StringContainer.CATALOG);
                case (78):
                    return StringGenerator.translateString(StringContainer.NON_FISCAL);
                case (88):
                    return StringGenerator.translateString(StringContainer.X_REPORT);
                case (90):
                    return StringGenerator.translateString(StringContainer.Z_REPORT);
                case (89):
                default:
                    return StringGenerator.translateString(StringContainer.UNKNOWN);
            }
        }
        /// <summary>
        /// Codes 1 to 8 give the STATE_ labels from MONITOR to SERVICE in order; 0 and codes above
        /// 8 give UNKNOWN.
        /// </summary>
        private string getStateStr(int nState)
        {
            switch (nState)
            {
                case (1):
                    return StringGenerator.translateString(StringContainer.STATE_MONITOR);
                case (2):
                    return StringGenerator.translateString(StringContainer.STATE_RECEIPT);
                case (3):
                    return StringGenerator.translateString(StringContainer.STATE_NON_FISCAL);
                case (4):
                    return StringGenerator.translateString(StringContainer.STATE_TOTAL);
                case (5):
                    return StringGenerator.translateString(StringContainer.STATE_BLOCKED);
                case (6):
                    return StringGenerator.translateString(StringContainer.STATE_RECEIPT_ENDING);
                case (7):
                    return StringGenerator.translateString(StringContainer.STATE_REPORT);
                case (8):
                    return StringGenerator.translateString(StringContainer.STATE_SERVICE);
                default:
                    return StringGenerator.translateString(StringContainer.UNKNOWN);
            }
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            int result = -1;

            // On an open failure the open code is returned and state keeps the previous record.
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetInfo(out state);
                return result;
            }
            else
                return result;
        }

        public override void fill(List<ParamaterBase> parameters)
        {

        }
    }
}
