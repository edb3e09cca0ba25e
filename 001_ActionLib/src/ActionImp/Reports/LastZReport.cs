/*
 * Reads the last closed Z report from the fiscal unit and shows its main fields. _run opens the
 * printer and reads the unit state into _fcuState. Unless the state's Flag is 'E', it first
 * exports the report for the current Z number to take its daily totals and deletes that file, then
 * exports the report for the number before it. _getDisplayable reads zrd and _fcuState, so it
 * needs a previous _run in which the export file was found.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using JaltaNex;
using JaltaNex.Action;
using System.IO;

using TalvaBex.Serializable;
using TalvaBex;

using ActionLib.Controls;

namespace ActionLib.ActionImp.Reports {
    class LastZReport : DisplayableCommand {

        /// <summary>
        /// Set only on the non-'E' path of _run; when true, zrd_currentDay's daily totals are
        /// copied into zrd.
        /// </summary>
        bool CurrentDayInfoExists = false;
        ZReportData zrd;
        ZReportData zrd_currentDay;
        string fullPath = "";
        FCUState _fcuState;
        public override Control _getDisplayable() {
            List<DataElement> elements = new List<DataElement>();
            elements.Add(
                new DataElement(
                    StringGenerator.translateString(StringContainer.DATE),
                    zrd.MetaData.Date));

            elements.Add(
                new DataElement(
                    StringGenerator.translateString(StringContainer.RECEIPT),
                    zrd.MetaData.FisNo.ToString()));

            elements.Add(
                new DataElement(
                    StringGenerator.translateString(StringContainer.TIME),
                    zrd.MetaData.Time));

            elements.Add(
                new DataElement(
                    StringGenerator.translateString(StringContainer.Z_NO),
                    zrd.MetaData.No.ToString()));

            elements.Add(
                new DataElement(
                    StringGenerator.translateString(StringContainer.DAILY_TOTAL_SALE),
                    convertMoneyFormat(zrd.GroupFields[0].TotalSales)));

            elements.Add(
                new DataElement(
                    StringGenerator.translateString(StringContainer.DAILY_TOTAL_VAT),
                    convertMoneyFormat(zrd.GroupFields[0].TotalVat)));

            elements.Add(
                new DataElement(
                    StringGenerator.translateString(StringContainer.CUMULATIVE_SALES),
                    convertMoneyFormat(zrd.GroupFields[0].CumulativeSales)));

            elements.Add(
                new DataElement(
                    StringGenerator.translateString(StringContainer.CUMULATIVE_VAT),
                    convertMoneyFormat(zrd.GroupFields[0].CumulativeVat)));

            elements.Add(
                new DataElement(
                StringGenerator.translateString(StringContainer.SERIALNO),
                _fcuState.SerialNumber)
            );

            elements.Add(
                new DataElement(
                    StringGenerator.translateString(StringContainer.FILE_PATH),
                    fullPath));

            return new DataDisplayer(elements);
        }

        /// <summary>
        /// Turns an amount in hundredths into a comma-decimal string by putting a comma before the
        /// last two digits. Positive values are first padded to three digits so a digit precedes
        /// the comma: 5 becomes "005", then "0,05", and 12345 becomes "123,45". Zero returns "0,00"
        /// directly.
        /// </summary>
        private string convertMoneyFormat(long nAmount) {
            string smt = nAmount.ToString();

            string sOut = "";
            if (smt == "0") {
                sOut = "0,00";
            } else {
                if (nAmount > 0) smt = smt.PadLeft(3, '0');
                sOut = smt.Substring(0, smt.Length - 2) + "," + smt.Substring(smt.Length - 2);
            }
            return sOut;
        }

        public override int _run(List<ParameterInfo> actionParams) {
            _fcuState = new FCUState(); 

            int result;
            
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
                  result =  TalvaBex.FiscalPrinter.Instance.fcuGetInfo(out _fcuState);
            if (result == SUCCESS) {
                string workingDirectory = getWorkingDirectory();
                string directory = System.IO.Path.Combine(workingDirectory, "Reports");
                int no = _fcuState.ZNumber;
                // With Flag 'E' the current Z number is exported as is and no daily totals are
                // merged.
                if (_fcuState.Flag == Convert.ToByte('E')) {
                    no = _fcuState.ZNumber;
                } else {
                    // The name is the current timestamp, the Z number and "_z.rpt" in a Reports
                    // folder beside the assembly; Z number 42 gives "<timestamp>_42_z.rpt".
                    fullPath = System.IO.Path.Combine(directory, DateTime.Now.ToString("yyyyMMddhhmmss") + "_" + no + "_z.rpt");
                    zrd_currentDay = null;
                    result = TalvaBex.FiscalPrinter.Instance.fcuZFile(no, fullPath);
                    // The file is read only when the export succeeded and the file exists. It is
                    // deleted afterwards, so only the second export stays on disk.
                    if (result == SUCCESS && System.IO.File.Exists(fullPath)) {
                        zrd_currentDay = ZReportData.deserialize(fullPath);
                        System.IO.File.Delete(fullPath);
                    }

                    no = _fcuState.ZNumber - 1;
                    CurrentDayInfoExists = zrd_currentDay != null;
                }

                fullPath = System.IO.Path.Combine(directory, DateTime.Now.ToString("yyyyMMddhhmmss") + "_" + no + "_z.rpt");
                // _run returns this export's result, but zrd is loaded whenever the file exists,
                // whatever that result is.
                result = TalvaBex.FiscalPrinter.Instance.fcuZFile(no, fullPath);
                if (System.IO.File.Exists(fullPath)) {
                    zrd = ZReportData.deserialize(fullPath);
                    if (CurrentDayInfoExists) {
                        // Only group 0's daily sale and VAT totals are replaced; the cumulative
                        // figures stay from the earlier report.
                        zrd.GroupFields[0].TotalSales = zrd_currentDay.GroupFields[0].TotalSales;
                        zrd.GroupFields[0].TotalVat = zrd_currentDay.GroupFields[0].TotalVat;
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Returns the folder of the executing assembly. CodeBase is a URI, so its path is
        /// unescaped (%20 back to a space) before the directory part is taken.
        /// </summary>
        private string getWorkingDirectory() {
            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
            UriBuilder uri = new UriBuilder(codeBase);
            string path = Uri.UnescapeDataString(uri.Path);
            return System.IO.Path.GetDirectoryName(path);
        }

        public override void fill(List<ParamaterBase> paramaters) {

        }
    }
}
