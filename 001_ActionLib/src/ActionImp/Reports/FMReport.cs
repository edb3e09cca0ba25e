/*
 * Runs the FM report, or its receipt variant, on the fiscal printer. FMReport hands form setup and
 * value reading to an FMReportParamImp. Its fill loads one combo choosing a Z number or a date
 * range, and the combo's handler toggles fields 1–2 or 3–4. _run calls setParameters and then
 * isValidParameters before opening the printer. FMReceiptReport differs only by a flag set in its
 * constructor, which makes _run call fcuFMReceipt instead of fcuFM.
 */
using ActionLib.Paramaters;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;

namespace ActionLib.ActionImp.Reports {
    public class FMReport : NonDisplayableCommand {
        /// <summary>
        /// Each command owns one helper, which keeps the combo state and the last read values
        /// between fill and _run.
        /// </summary>
        private FMReportParamImp paramImp = new FMReportParamImp();
        protected bool isFmReceiptReport = false;

        public override int _run(List<ParameterInfo> actionParams) {
            paramImp.setParameters(actionParams);
            // Invalid input returns INVALID_PARAM without opening the printer.
            if (!paramImp.isValidParameters())
                return (int)LANNELIXError.INVALID_PARAM;
            int errorResult = 0;
            // If opening fails, the code that openPrinTer wrote is returned.
            if (FiscalPrinterManager.Instance.openPrinTer(out errorResult) == true) {
                if (isFmReceiptReport)
                    errorResult = FiscalPrinterManager.Instance.FiscalPrinter.fcuFMReceipt(paramImp.SelectedIndex, paramImp.Start, paramImp.End);
                else
                    errorResult = FiscalPrinterManager.Instance.FiscalPrinter.fcuFM(paramImp.SelectedIndex, paramImp.Start, paramImp.End);
            }
            return errorResult;
        }

        public override void fill(List<ParamaterBase> parameters) {
            paramImp.fill(parameters);
        }
    }

    class FMReceiptReport : FMReport {
        public FMReceiptReport() {
            isFmReceiptReport = true;
        }
    }

    public class FMReportParamImp {

        public int SelectedIndex { get; set; }
        public string Start { get; set; }
        public string End { get; set; }

        /// <summary>
        /// Any selection other than BY_NO, including the -1 given for unmatched text, reads the
        /// date fields 3 and 4.
        /// </summary>
        internal void setParameters(List<ParameterInfo> actionParams) {
            SelectedIndex = getCmbSelectedIndex(GetValueByID(0, actionParams));
            if (SelectedIndex == (int)FMReportType.BY_NO) {
                Start = GetValueByID(1, actionParams); End = GetValueByID(2, actionParams);
            } else {
                // Dates are reformatted as yyyyMMdd so that isValidParameters can compare them as
                // integers.
                Start = Convert.ToDateTime(GetValueByID(3, actionParams)).ToString("yyyyMMdd");
                End = Convert.ToDateTime(GetValueByID(4, actionParams)).ToString("yyyyMMdd");
            }
        }

        /// <summary>
        /// Linear search that returns the value of the first entry with a matching ID, or null if
        /// there is none.
        /// </summary>
        private string GetValueByID(int id, List<ParameterInfo> parameters) {
            foreach (ParameterInfo p in parameters) {
                if (p.ID == id)
                    return p.Value;
            }
            return null;
        }

        internal bool isValidParameters() {
            // Convert.ToInt32 runs before the SelectedIndex test, so non-numeric Start or End
            // throws even when the selection is invalid. Example: Start "7" and End "7" passes;
            // End "6" fails.
            return Convert.ToInt32(End).CompareTo(Convert.ToInt32(Start)) >= 0 && !(SelectedIndex < 0);
        }

        /// <summary>
        /// Unlike the other report commands, unmatched text returns -1 instead of throwing, and
        /// isValidParameters turns that into a rejection.
        /// </summary>
        private int getCmbSelectedIndex(string value) {

            if (string.Compare(value, StringGenerator.translateString(StringContainer.Z_NO)) == 0)
                return (int)FMReportType.BY_NO;
            else if (string.Compare(value, StringGenerator.translateString(StringContainer.DATE)) == 0)
                return (int)FMReportType.BY_DATE;
            else
                return -1;
        }

        public List<ParamaterBase> parameters { get; set; }
        public bool ComboFilled { get; set; } = false;

        public void fill(List<ParamaterBase> parameters) {
            this.parameters = parameters;
            foreach (ParamaterBase param in parameters) {
                // This flag is checked on every iteration, so a second fill call exits at the
                // first element without adding items or handlers again.
                if (ComboFilled) return;
                if (param.ID == 0) {
                    IParamComboBox comboBox = param as IParamComboBox;
                    List<String> items = new List<string>();
                    items.Add(StringGenerator.translateString(StringContainer.Z_NO));
                    items.Add(StringGenerator.translateString(StringContainer.DATE));
                    comboBox.setItemSource(items, true);
                    comboBox.setDefaultText(StringGenerator.translateString("#select"));
                    comboBox.comboBoxBase.AddSelectionChanged(cmbSelectionChanged);
                    // The handler is attached just before this selection, so choosing BY_NO can
                    // pass through cmbSelectionChanged.
                    comboBox.setSelectedIndex((int)FMReportType.BY_NO);
                    ComboFilled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Uses list positions as IDs: positions 1 and 2 hold the Z number range, and positions 3
        /// and 4 hold the date range read by setParameters.
        /// </summary>
        private void cmbSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            IParamComboBox comboBox = parameters[0] as IParamComboBox;
            if (comboBox.getSelectedIndex() == (int)FMReportType.BY_NO) {
                //enable zno params
                parameters[1].enable();
                parameters[2].enable();
                //disable date params
                parameters[3].disable();
                parameters[4].disable();
            } else { // date
                     // enable date params
                parameters[4].enable();
                parameters[3].enable();
                // disable zno params
                parameters[2].disable();
                parameters[1].disable();

            }
        }
    }
}
