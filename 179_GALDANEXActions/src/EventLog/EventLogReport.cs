/*
 * Prints a long or short event log report, chosen either by a log date range or by the last N
 * entries. fill populates two combos, report type (ID 0) and criterion (ID 1), and hooks criterion
 * changes to cmbSelectionChanged. That handler enables the inputs for the chosen criterion (IDs 2
 * and 3 for the range, ID 4 for the count) and disables the others. _run maps the translated combo
 * texts back to indices and passes them, with start and end, to fcuLogReportPrint.
 */
using ActionLib;
using ActionLib.Paramaters;
using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace GALDANEXActions.EventLog
{
    class EventLogReport : NonDisplayableCommand
    {
        /// <summary>
        /// Stored as fields, but every successful run overwrites both, since the criterion is
        /// always 1 or 2 or an exception is thrown.
        /// </summary>
        private int start = 0;
        private int end = 0;
        bool ComboFilled = false;

        public override int _run(List<ParameterInfo> actionParams)
        {
            string sReportType = GetValueByID(0, actionParams);
            // Throws if the text matches neither translated report label.
            int reportType = getReportType(sReportType);
            string criterion = GetValueByID(1, actionParams);
            int criterionIndex = getCriterionIndex(criterion);
            switch (criterionIndex)
            {
                case 1://Log date interval
                    start = Int32.Parse(GetValueByID(2, actionParams));
                    end = Int32.Parse(GetValueByID(3, actionParams));
                    break;
                case 2: //Last N log
                    // For last N, start is 0 and end carries N, so the device gets (false, 0, N,
                    // ...).
                    start = 0;
                    end = Int32.Parse(GetValueByID(4, actionParams));
                    break;
            }

            int errorCode;
            if (FiscalPrinterManager.Instance.openPrinTer(out errorCode))
            {
                // The first argument is true only for the date-range criterion, and the last is
                // true only for the long report.
                errorCode = FiscalPrinterManager.Instance.FiscalPrinter.fcuLogReportPrint(criterionIndex == 1, start, end, reportType == 1);
            }
            return errorCode;
        }

        /// <summary>
        /// Compares with the same translated labels that fill puts in the combo: long gives 1,
        /// short gives 0.
        /// </summary>
        private int getReportType(string sReportType)
        {
            if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.LONG_REPORT)) == 0) return 1;
            else if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.SHORT_REPORT)) == 0) return 0;
            else throw new Exception("Report type was not valid");
        }

        private int getCriterionIndex(string sCriterion)
        {
            if (string.Compare(sCriterion, StringGenerator.translateString(StringContainer.LOG_DAY_RANGE)) == 0) return 1;
            else if (string.Compare(sCriterion, StringGenerator.translateString(StringContainer.NUM_OF_LAST_LOG)) == 0) return 2;
            else throw new Exception("Detail type was not valid");
        }

        /// <summary>
        /// Kept so cmbSelectionChanged can reach the parameter controls after fill returns.
        /// </summary>
        List<ParamaterBase> parameterList;

        public List<ParamaterBase> parameters
        {
            get { return parameterList; }
            set { parameterList = value; }
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            this.parameters = parameters;
            foreach (ParamaterBase param in parameters)
            {
                // The ID 0 branch leaves ComboFilled false and the ID 1 branch sets it true before
                // breaking. So once the criterion combo is filled, every later call returns here
                // at once.
                if (ComboFilled) return;
                if(param.ID == 0)
                {
                    IParamComboBox comboHolder = (param as IParamComboBox);
                    comboHolder.reset();
                    comboHolder.setDefaultText(StringGenerator.translateString("#select"));
                    List<string> reportTypeChoices = new List<string>();
                    reportTypeChoices.Add(StringGenerator.translateString(StringContainer.LONG_REPORT));
                    reportTypeChoices.Add(StringGenerator.translateString(StringContainer.SHORT_REPORT));
                    comboHolder.setItemSource(reportTypeChoices, true);
                    comboHolder.setSelectedIndex(0);
                    ComboFilled = false;
                }
                else if (param.ID == 1)
                {
                    IParamComboBox comboHolder = (param as IParamComboBox);
                    comboHolder.reset();
                    comboHolder.setDefaultText(StringGenerator.translateString("#select"));
                    List<string> reportTypeChoices = new List<string>();
                    reportTypeChoices.Add(StringGenerator.translateString(StringContainer.LOG_DAY_RANGE));
                    reportTypeChoices.Add(StringGenerator.translateString(StringContainer.NUM_OF_LAST_LOG));
                    comboHolder.setItemSource(reportTypeChoices, true);
                    // Hooked before setSelectedIndex(0), so selecting the first item can already
                    // run the handler and set the enabled state of IDs 2 to 4.
                    comboHolder.comboBoxBase.AddSelectionChanged(cmbSelectionChanged);
                    comboHolder.setSelectedIndex(0);
                    ComboFilled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Takes parameters[1] as the criterion combo, so that list position must hold it. Each ids
        /// entry's position equals a combo index: entry 0 {2,3} is the range and entry 1 {4} is
        /// last N. Example: selected index 1 enables ID 4 and disables IDs 2 and 3; any ID in no
        /// entry is left unchanged.
        /// </summary>
        private void cmbSelectionChanged(object sender,SelectionChangedEventArgs e)
        {
            IParamComboBox comboHolder = parameters[1] as IParamComboBox;
            List<int[]> ids = new List<int[]>();
            ids.Add(new int[] { 2,3 });
            ids.Add(new int[] { 4 });
            foreach(ParamaterBase param in parameters)
            {
                if (param.ID == 0 || param.ID == 1) continue;
                int index = 0;
                foreach (int[] values in ids)
                {
                    if(values.Contains(param.ID))
                    {
                        if (comboHolder.getSelectedIndex() == index) param.enable(); else param.disable();
                        break;
                    }
                    ++index;
                }
            }
        }
    }
}
