/*
 * Runs the EJ report on the fiscal printer and sets up its parameter form. fill loads the
 * report-type combo (ID 0) and the detail-type combo (ID 1) and attaches their selection handlers.
 * Those handlers enable either the Z number range fields (IDs 2 and 3) or the date range fields
 * (IDs 4 and 5). _run later reads the chosen texts back, maps them to enum values by comparing
 * them with the same translated strings, checks the chosen range and passes it to fcuEJReport.
 */
using ActionLib.Paramaters;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;

namespace ActionLib.ActionImp.Reports {
    class EJReport : NonDisplayableCommand {

        /// <summary>
        /// These IDs are also used as positions in the parameters list by the selection handlers,
        /// so the list must be ordered by ID.
        /// </summary>
        private const int TypeParamIndex = 0;
        private const int DetailTypeIndex = 1;

        /// <summary>
        /// These flags stop a repeated fill call from adding the combo items again or attaching a
        /// second selection handler.
        /// </summary>
        private bool ComboFilled = false;
        private bool DetailComboFilled = false;

        private List<ParamaterBase> parameterList;
        public List<ParamaterBase> parameters { get => parameterList; set => parameterList = value; }

        public override int _run(List<ParameterInfo> actionParams) {
            string selectedIndex = ActionBase.GetValueByID(TypeParamIndex, actionParams);
            int reportIndex = getReportIndex(selectedIndex);
            string detailIndex = ActionBase.GetValueByID(DetailTypeIndex, actionParams);
            int detailType = string.IsNullOrEmpty(detailIndex) ? 0 : getDetailIndex(detailIndex);
            // In date mode, the text of field 4 is parsed by Convert.ToDateTime and rewritten as
            // yyyyMMdd. Start and end then become eight-digit numbers, and because year, month and
            // day run from most to least significant, isValidParameters can compare them as
            // integers.
            string startNo = detailType == 0 ? ActionBase.GetValueByID(2, actionParams) : Convert.ToDateTime(ActionBase.GetValueByID(4, actionParams)).ToString("yyyyMMdd");
            string endNo = detailType == 0 ? ActionBase.GetValueByID(3, actionParams) : Convert.ToDateTime(ActionBase.GetValueByID(5, actionParams)).ToString("yyyyMMdd");
            // The range check is skipped when reportIndex is 0. A failed check returns -1 without
            // opening the printer.
            if (reportIndex != 0 && !isValidParameters(startNo, endNo))
                return -1;
            int errorResult = 0;

            // If openPrinTer returns false, the error code it wrote to errorResult is returned
            // unchanged.
            if (FiscalPrinterManager.Instance.openPrinTer(out errorResult) == true) {
                errorResult = FiscalPrinterManager.Instance.FiscalPrinter.fcuEJReport(
                    reportIndex, detailType, startNo, endNo);
            }
            return errorResult;
        }

        /// <summary>
        /// Example: start "15" and end "12" gives 12.CompareTo(15) &lt; 0, so false. Equal values
        /// pass. Non-numeric text makes Convert.ToInt32 throw FormatException.
        /// </summary>
        private bool isValidParameters(string start, string end) {
            return Convert.ToInt32(end).CompareTo(Convert.ToInt32(start)) >= 0;
        }

        /// <summary>
        /// The comparison is case-sensitive against the same translated strings that fill put in
        /// the combo. Any other text, such as an unselected combo, throws.
        /// </summary>
        private int getReportIndex(string sReportType) {
            if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.SUMMARY)) == 0)
                return (int)EJReportType.SUMMARY;
            else if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.DETAILED)) == 0)
                return (int)EJReportType.DETAILED;
            else
                throw new Exception("Report type was not valid");
        }

        private int getDetailIndex(string sDetailType) {
            if (string.Compare(sDetailType, StringGenerator.translateString(StringContainer.Z_NO)) == 0)
                return (int)EJDetailType.BY_ZNO;
            else if (string.Compare(sDetailType, StringGenerator.translateString(StringContainer.DATE)) == 0)
                return (int)EJDetailType.BY_DATE;
            else
                throw new Exception("Detail type was not valid");
        }

        /// <summary>
        /// Stores the list first so the selection handlers can index into it, even if setting an
        /// index below raises SelectionChanged.
        /// </summary>
        public override void fill(List<ParamaterBase> parameters) {
            this.parameters = parameters;
            foreach (ParamaterBase param in parameters) {
                if (param.ID == TypeParamIndex) {
                    if (ComboFilled)
                        continue;
                    IParamComboBox comboBox = param as IParamComboBox;
                    comboBox.setDefaultText(StringGenerator.translateString("#select"));
                    List<String> items = new List<string>();
                    items.Add(StringGenerator.translateString(StringContainer.SUMMARY));
                    items.Add(StringGenerator.translateString(StringContainer.DETAILED));
                    comboBox.setItemSource(items, true);
                    // The handler is attached before the DETAILED item is selected, so that
                    // selection can pass through cmbSelectionChanged.
                    comboBox.comboBoxBase.AddSelectionChanged(cmbSelectionChanged);
                    comboBox.setSelectedIndex((int)EJReportType.DETAILED);
                    ComboFilled = true;
                }
                if (param.ID == DetailTypeIndex) {
                    // This is a return rather than a continue: once the detail combo is filled,
                    // nothing else in the list needs work.
                    if (DetailComboFilled)
                        return;
                    IParamComboBox comboBox = param as IParamComboBox;
                    comboBox.setDefaultText(StringGenerator.translateString("#select"));
                    List<String> items = new List<string>();
                    items.Add(StringGenerator.translateString(StringContainer.Z_NO));
                    items.Add(StringGenerator.translateString(StringContainer.DATE));
                    comboBox.setItemSource(items, true);
                    comboBox.comboBoxBase.AddSelectionChanged(detailCmbSelectionChanged);
                    comboBox.setSelectedIndex((int)EJDetailType.BY_ZNO);
                    DetailComboFilled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Positions 2 and 3 hold the Z number range and positions 4 and 5 hold the date range,
        /// matching the IDs that _run reads.
        /// </summary>
        private void detailCmbSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            IParamComboBox detailCombo = parameters[DetailTypeIndex] as IParamComboBox;
            if (detailCombo.getSelectedIndex() == (int)EJDetailType.BY_ZNO) {
                //enable zno params
                parameters[2].enable();
                parameters[3].enable();
                //disable date params
                parameters[4].disable();
                parameters[5].disable();
            } else { // date
                // enable date params
                parameters[5].enable();
                parameters[4].enable();
                // disable zno params
                parameters[3].disable();
                parameters[2].disable();

            }
        }

        private void cmbSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            IParamComboBox comboBox = parameters[TypeParamIndex] as IParamComboBox;
            // The literal 1 is the second item of the list built in fill, the detailed entry.
            if (comboBox.getSelectedIndex() == 1) { //EJREPORT DETAILED 

                parameters[DetailTypeIndex].enable();
                // Re-runs the detail handler so the range fields follow the detail combo's current
                // choice.
                detailCmbSelectionChanged(parameters[DetailTypeIndex], e);
            } else {// DETAILTYPE ONLY FOR DETAILED
                // Any other choice needs no range, so all four range fields and the detail combo
                // are disabled.
                parameters[5].disable();
                parameters[4].disable();
                parameters[3].disable();
                parameters[2].disable();

                parameters[DetailTypeIndex].disable();
            }
        }
    }
}
