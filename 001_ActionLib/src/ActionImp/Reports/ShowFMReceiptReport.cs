/*
 * Reads receipt records for a range from the fiscal unit in batches and lists them in a table.
 * _run validates the parameters, builds the title from the start and end values and collects the
 * batches into reportList. _getDisplayable then turns every receipt of every batch into one row.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Windows.Controls;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;
using System.Windows;
using ActionLib.DataListControls;

namespace ActionLib.ActionImp.Reports {
    public class ShowFMReceiptReport : DisplayableCommand {
        private FMReportParamImp paramImp = new FMReportParamImp();
        private List<TalvaBex.FMReceiptReport> reportList;
        private string title;

        public override Control _getDisplayable() {
            DataListViewModel layout = new DataListViewModel( title, FMReceiptData.Instance.getHeaderNames(), FMReceiptData.Instance.getBindingColumnNames());
            foreach (TalvaBex.FMReceiptReport fmRep in reportList) {
                foreach ( FMReceipt rep in fmRep.receipts ) {
                    layout.addData(new FMReceiptData(rep));
                }
            }

            layout.setView();
            return layout.getControl();
        }

        public override int _run(List<ParameterInfo> actionParams) {
            paramImp.setParameters(actionParams);

            if (paramImp.isValidParameters() == false) {
                // Invalid parameters stop here with code 33, before the printer is opened.
                return 33;
            }

            title = String.Format("{0}_{1}-{2}", StringGenerator.translateString("#FMReceiptReport"), paramImp.Start, paramImp.End);
            
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result)) {
                result = getFMReceiptReport(paramImp.SelectedIndex, paramImp.Start, paramImp.End);
            }

            return result;
        }

        /// <summary>
        /// Fetches receipts from offset index onward, moving the offset by each batch's size and
        /// asking again while a batch holds exactly 25. For 60 receipts that means calls at 0, 25
        /// and 50, the last returning 10. A failing call ends the loop; its code is returned and
        /// earlier batches are kept.
        /// </summary>
        private int getFMReceiptReport( int selectedIndex, string start, string end ) {
            reportList = new List<TalvaBex.FMReceiptReport>();
            TalvaBex.FMReceiptReport tempRep;
            tempRep = new TalvaBex.FMReceiptReport();
            int result = 0;
            int index = 0;
            do {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetFMReceipt(selectedIndex, start, end, index, out tempRep);
                if (result != SUCCESS) break;
                reportList.Add(tempRep);
                index += tempRep.receipts.Count;
            } while ( tempRep.receipts.Count == 25);

            return result;
        }
        public override void fill(List<ParamaterBase> parameters) {
            paramImp.fill(parameters);
        }
    }
}
