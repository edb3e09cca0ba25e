/*
 * Runs a periodic fiscal report that the printer either prints or saves. fill loads two combos,
 * the report type (ID 0) and the daily or monthly range (ID 1), without selection handlers or a
 * default choice. _run maps both chosen texts back to numbers by comparing them with the same
 * translated strings. It copies year, month and day from the date in field 2 into dateInfo, then
 * passes that and the name from setReportName to fcuGetFiscalReport.
 */
using ActionLib.Paramaters;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;

namespace ActionLib.ActionImp.Reports {
    public class PeriodicReport : NonDisplayableCommand {

        private const int TypeParamIndex = 0;
        private const int ReportRangeParamIndex = 1;

        private bool ComboFilled = false;
        private bool RangeComboFilled = false;

        /// <summary>
        /// Set only through setReportName; if that is never called, _run passes null.
        /// </summary>
        private string reportName;
        /// <summary>
        /// This field is reused across runs, and each run overwrites year, month and day.
        /// </summary>
        private DateInfo dateInfo;
        private List<ParamaterBase> parameterList;
        public List<ParamaterBase> parameters { get => parameterList; set => parameterList = value; }

        public override int _run(List<ParameterInfo> actionParams) {
            string selectedIndex = ActionBase.GetValueByID(TypeParamIndex, actionParams);
            int reportType = getReportType(selectedIndex);

            // Field 2 is parsed even for a monthly range, because year and month still come from
            // it.
            DateTime myDate = Convert.ToDateTime(ActionBase.GetValueByID(2, actionParams));
            string reportRange = ActionBase.GetValueByID(ReportRangeParamIndex, actionParams);
            int reportRangeIndex = getReportRange(reportRange);

            dateInfo.year = myDate.Year;
            dateInfo.month = myDate.Month;
            // if monthly, day value = 0, else use date
            dateInfo.day = reportRangeIndex == 1 ? 0 : myDate.Day;

            int errorResult = 0;

            // If opening fails, the code that openPrinTer wrote is returned.
            if (FiscalPrinterManager.Instance.openPrinTer(out errorResult) == true) {
                errorResult = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetFiscalReport(dateInfo, reportType, reportName);
            }
            return errorResult;
        }

        public void setReportName(string data) {
            reportName = data;
        }

        /// <summary>
        /// Any text other than the two translated entries, such as an unselected combo, throws.
        /// </summary>
        public int getReportType(string sReportType) {
            if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.PRINT_REPORT)) == 0)
                return (int)LANNELIXReportType.PRINT_REPORT;
            else if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.SAVE_REPORT)) == 0)
                return (int)LANNELIXReportType.SAVE_REPORT;
            else
                throw new Exception("Report type was not valid");
        }

        /// <summary>
        /// Returns the item's position in the list built by fill, not an enum value. _run treats 1
        /// as monthly.
        /// </summary>
        public int getReportRange(string sDetailType) {
            if (string.Compare(sDetailType, StringGenerator.translateString(StringContainer.DAILY)) == 0)
                return 0;
            else if (string.Compare(sDetailType, StringGenerator.translateString(StringContainer.MONTHLY)) == 0)
                return 1;
            else
                throw new Exception("Report range was not valid");
        }

        public override void fill(List<ParamaterBase> parameters) {
            this.parameters = parameters;
            foreach (ParamaterBase param in parameters) {
                if (param.ID == TypeParamIndex) {
                    // The continue lets one pass fill both combos, while the flags keep repeated
                    // fill calls from adding items twice.
                    if (ComboFilled)
                        continue;
                    IParamComboBox comboBox = param as IParamComboBox;
                    comboBox.setDefaultText(StringGenerator.translateString("#select"));
                    List<String> items = new List<string>();
                    items.Add(StringGenerator.translateString(StringContainer.PRINT_REPORT));
                    items.Add(StringGenerator.translateString(StringContainer.SAVE_REPORT));
                    comboBox.setItemSource(items, true);
                    ComboFilled = true;
                } else if (param.ID == ReportRangeParamIndex) {
                    if (RangeComboFilled)
                        continue;
                    IParamComboBox comboBox = param as IParamComboBox;
                    comboBox.setDefaultText(StringGenerator.translateString("#select"));
                    List<String> items = new List<string>();
                    items.Add(StringGenerator.translateString(StringContainer.DAILY));
                    items.Add(StringGenerator.translateString(StringContainer.MONTHLY));
                    comboBox.setItemSource(items, true);
                    RangeComboFilled = true;
                }
            }
        }
    }
}
