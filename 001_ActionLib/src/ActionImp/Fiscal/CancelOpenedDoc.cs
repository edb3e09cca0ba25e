/*
 * Cancels the document open on the fiscal printer, if there is one. _run opens the printer and
 * reads its transaction state. When that state is one of the listed sale, refund, cancel, multi or
 * pickup-loan states, _run cancels the document and then closes the fiscal, refund and invoice
 * document types in turn. _run records whether a document was found, and _getDisplayable later
 * reads that flag to show a warning when there was nothing to cancel, so _run has to come first.
 */
using System;
using System.Collections.Generic;
using JaltaNex;
using JaltaNex.Action;
using System.Windows.Controls;
using ActionLib.Controls;
using TalvaBex;

namespace ActionLib.ActionImp.Fiscal
{
    public class CancelOpenedDoc : DisplayableCommand
    {
        /// <summary>
        /// Set by _run and read by _getDisplayable; it stays false if the printer could not be
        /// opened.
        /// </summary>
        bool existsOpenDocument = false;
        private const int  STATE_PICKUPLOAN = 9;

        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            // If opening fails, result already holds the code from openPrinTer and is returned
            // unchanged at the end.
            if (FiscalPrinterManager.Instance.openPrinTer(out result) == true)
            {
                int sstate , fiscRes, refundRes, invoiceRes;
                // The assignment keeps the flag for _getDisplayable. sstate receives the matched
                // state for the checks below.
                if ((existsOpenDocument = hasOpenDoc(getState(), out sstate)))
                {
                    result = FiscalPrinterManager.Instance.FiscalPrinter.fcuCancelDoc();
                    // A failed cancel stops here, except once payment is done (Cancel state),
                    // where the close below ends the document, as dorlaVia does in that state.
                    if (result != SUCCESS && sstate != (int)SwitchState.Cancel)
                        return result;
                    fiscRes = FiscalPrinterManager.Instance.FiscalPrinter.fcuCloseDoc(0);//closing fiscal
                    refundRes = FiscalPrinterManager.Instance.FiscalPrinter.fcuCloseDoc(1);//closing refund
                    invoiceRes = FiscalPrinterManager.Instance.FiscalPrinter.fcuCloseDoc(2);//closing invoice
                    // In the pickup-loan state, success is reported whatever the three close calls
                    // returned.
                    if (sstate == STATE_PICKUPLOAN)
                        return SUCCESS;
                    return fiscRes * refundRes * invoiceRes == SUCCESS ? SUCCESS : fiscRes > refundRes ? fiscRes : refundRes > invoiceRes ? refundRes : invoiceRes;
                }
            }
            return result;
        }

        private int getState()
        {
            FCUState res; 
            // Returns -1 when fcuGetInfo does not succeed, so hasOpenDoc gets a value outside its
            // listed cases unless a listed state equals -1.
            if(FiscalPrinterManager.Instance.FiscalPrinter.fcuGetInfo(out res).isSuccess())
                return res.TransactionState;
            return -1;
        }

        /// <summary>
        /// Any state not in the case list means no open document, and nstate stays 0.
        /// </summary>
        private bool hasOpenDoc(int state, out int nstate)
        {
            nstate = 0;
            switch (state)
            {
                case (int)SwitchState.Normal_Sales: case (int)SwitchState.Refund: case (int)SwitchState.Sales: case (int)SwitchState.Cancel: case (int)SwitchState.Multi: case (int)SwitchState.PickupLoan:
                    {
                        nstate = state;
                        return true;
                    }
            }
            return false;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            
        }

        public override Control _getDisplayable()
        {
             List<DataElement> DataList = new List<DataElement>();
             // A warning is shown only when no open document was found; otherwise there is no
             // result view.
             if (existsOpenDocument == false)
             {
                 String title = StringGenerator.translateString("#warning");
                 String value = StringGenerator.translateString("#not_exist_open_doc");
                 DataList.Add(new DataElement(title, value));
                 return new DataDisplayer(DataList);
             }
             return null;
        }
    }
}
