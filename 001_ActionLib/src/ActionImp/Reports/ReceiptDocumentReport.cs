/*
 * Requests a receipt and document report over a date range from the fiscal unit. fill fills four
 * combo boxes: document type, report type, and two subtype boxes. Changing the report type enables
 * one subtype box and disables the other. _run reads the dates and the chosen texts by parameter
 * ID and maps the texts to numeric codes. It then passes the dates and codes to
 * fcuGetReceiptDocumentReport once the printer opens.
 */
using System;
using System.Collections.Generic;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;
using System.Windows.Controls;
using ActionLib.Paramaters;

namespace ActionLib.ActionImp.Reports {
    public class ReceiptDocumentReport : NonDisplayableCommand {
        /// <summary>
        /// Each flag keeps fill from refilling its combo box and from attaching the selection
        /// handler again when fill runs more than once.
        /// </summary>
        private bool DocumentTypeComboFilled = false;
        private bool ReportTypeComboFilled = false;
        private bool Type1IndexComboFilled = false;
        private bool Type2IndexComboFilled = false;

        /// <summary>
        /// IDs of the combo controls. _run reads the same values by IDs 2 to 5, with IDs 0 and 1
        /// holding the start and end dates.
        /// </summary>
        private const int DocumentTypeIndex = 2;
        private const int ReportTypeIndex = 3;
        private const int Type1Index = 4;
        private const int Type2Index = 5;
        private string reportName;
        private DateInfo dateInfo = new DateInfo();

        private List<ParamaterBase> parameterList;
        public List<ParamaterBase> parameters {
            get { return parameterList; }
            set { parameterList = value; }
        }
        public override int _run(List<ParameterInfo> actionParams) {
            DateInfo dtStart = convertDateInfo(Convert.ToDateTime(ActionBase.GetValueByID(0, actionParams)));
            DateInfo dtEnd = convertDateInfo(Convert.ToDateTime(ActionBase.GetValueByID(1, actionParams)));
            string docType = ActionBase.GetValueByID(2, actionParams);
            int nDocType = getDocType(docType);

            string selectedRepType1 = ActionBase.GetValueByID(4, actionParams);
            string selectedRepType2 = ActionBase.GetValueByID(5, actionParams);

            string selectedRepType = ActionBase.GetValueByID(3, actionParams);
            int nRepType = getReportType(selectedRepType1, selectedRepType2, selectedRepType);

            int result = 0;
            if (FiscalPrinterManager.Instance.openPrinTer(out result)) {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetReceiptDocumentReport(dtStart, dtEnd, nDocType, nRepType, null);
            }
            
            return result;
        }

        /// <summary>
        /// Writes year, month and day into the dateInfo field and returns it; the time of day is
        /// dropped.
        /// </summary>
        public DateInfo convertDateInfo(DateTime dt) {
            dateInfo.year = dt.Year;
            dateInfo.month = dt.Month;
            dateInfo.day = dt.Day;
            return dateInfo;
        }

        public void setReportName(string data) {
            reportName = data;
        }

        /// <summary>
        /// Maps the translated text to a character code: invoice gives 'S' and return document
        /// gives 'R'. Any other text, including an empty selection, throws.
        /// </summary>
        private int getDocType(string sReportType) {
            if (String.Compare(sReportType, StringGenerator.translateString(StringContainer.INVOICE)) == 0) return 'S';
            else if (String.Compare(sReportType, StringGenerator.translateString(StringContainer.RETURN_DOCUMENT)) == 0) return 'R';
            else throw new Exception("Document type was not valid");
        }

        /// <summary>
        /// Only one subtype text is checked, picked by the report type: print with summary gives 2,
        /// print with detailed gives 4, save to USB gives 3 and save to disk gives 1. A known
        /// report type with an unmatched subtype leaves 0; an unknown report type throws.
        /// </summary>
        private int getReportType(string sType1, string sType2, string sRepType) {
            int type = 0;

            if (String.Compare(sRepType, StringGenerator.translateString(StringContainer.PRINT_REPORT)) == 0) {
                // print report
                if (String.Compare(sType1, StringGenerator.translateString(StringContainer.SUMMARY_TYPE)) == 0) type = 2;
                else if (String.Compare(sType1, StringGenerator.translateString(StringContainer.DETAILED_TYPE)) == 0) type = 4;
            } else if (String.Compare(sRepType, StringGenerator.translateString(StringContainer.SAVE_REPORT)) == 0) {
                // save to usb or disk
                if (String.Compare(sType2, StringGenerator.translateString(StringContainer.SAVE_USB)) == 0) type = 3;
                else if (String.Compare(sType2, StringGenerator.translateString(StringContainer.SAVE_DISK)) == 0) type = 1;
            } else throw new Exception("Report range was not valid");
            
            return type;
        }

        public override void fill(List<ParamaterBase> parameters) {
            this.parameters = parameters;
            foreach (ParamaterBase pb in parameters) {
                if (pb.ID == DocumentTypeIndex) {
                    if (DocumentTypeComboFilled) continue;
                    IParamComboBox pcb = pb as IParamComboBox;
                    pcb.setDefaultText(StringGenerator.translateString("#select"));
                    List<string> reportTypeList = new List<string>();
                    reportTypeList.Add(StringGenerator.translateString(StringContainer.INVOICE));
                    reportTypeList.Add(StringGenerator.translateString(StringContainer.RETURN_DOCUMENT));
                    pcb.setItemSource(reportTypeList, true);
                    DocumentTypeComboFilled = true;
                    continue;
                }

                if (pb.ID == ReportTypeIndex) {
                    if (ReportTypeComboFilled) continue;
                    IParamComboBox pcb = pb as IParamComboBox;
                    pcb.setDefaultText(StringGenerator.translateString("#select"));
                    List<string> reportTypeList = new List<string>();
                    reportTypeList.Add(StringGenerator.translateString(StringContainer.PRINT_REPORT));
                    reportTypeList.Add(StringGenerator.translateString(StringContainer.SAVE_REPORT));
                    pcb.setItemSource(reportTypeList, true);
                    // Only the report type combo drives the subtype boxes, through
                    // cmbSelectionChanged.
                    pcb.comboBoxBase.AddSelectionChanged(new SelectionChangedEventHandler(cmbSelectionChanged));
                    ReportTypeComboFilled = true;
                    continue;
                }

                if (pb.ID == Type1Index) {
                    if (Type1IndexComboFilled) continue;
                    IParamComboBox pcb1 = pb as IParamComboBox;
                    pcb1.setDefaultText(StringGenerator.translateString("#select"));
                    List<string> reportTypeList = new List<string>();
                    reportTypeList.Add(StringGenerator.translateString(StringContainer.SUMMARY_TYPE));
                    reportTypeList.Add(StringGenerator.translateString(StringContainer.DETAILED_TYPE));
                    pcb1.setItemSource(reportTypeList, true);
                    // The subtype boxes start disabled and are enabled only after a report type is
                    // chosen.
                    pb.disable();
                    Type1IndexComboFilled = true;
                    continue;
                }

                if (pb.ID == Type2Index) {
                    if (Type2IndexComboFilled) continue;
                    IParamComboBox pcb2 = pb as IParamComboBox;
                    pcb2.setDefaultText(StringGenerator.translateString("#select"));
                    List<string> reportTypeList = new List<string>();
                    reportTypeList.Add(StringGenerator.translateString(StringContainer.SAVE_USB));
                    reportTypeList.Add(StringGenerator.translateString(StringContainer.SAVE_DISK));
                    pcb2.setItemSource(reportTypeList, true);
                    pb.disable();
                    Type2IndexComboFilled = true;
                }
            }
        }

        /// <summary>
        /// Reads the controls by list position, so positions 3, 4 and 5 must hold the report type
        /// box and the two subtype boxes. Selected index 0 enables the summary/detailed box and
        /// disables the USB/disk box; any other index does the reverse.
        /// </summary>
        void cmbSelectionChanged(object sender, SelectionChangedEventArgs e) {
            IParamComboBox pc = parameters[3] as IParamComboBox;

            if ( pc.getSelectedIndex() == 0 ) {
                parameters[4].enable();
                parameters[5].disable();
            } else {
                parameters[4].disable();
                parameters[5].enable();
            }
        }
    }
}
