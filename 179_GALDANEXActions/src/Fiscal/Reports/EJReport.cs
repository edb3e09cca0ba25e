/*
 * Requests an electronic journal report from the fiscal printer. fill offers two combo boxes,
 * summary or detailed and Z number or date. _run maps those translated choices to 0 or 1 and
 * passes them, with two free-form range values, to fcuEJReport.
 */
using System.Collections.Generic;
using ActionLib;
using ActionLib.Paramaters;
using JaltaNex;
using JaltaNex.Action;


namespace GALDANEXActions.Fiscal.Reports
{
    class EJReport : NonDisplayableCommand
    {
        /// <summary>
        /// Parameter IDs of the two combo boxes; IDs 2 and 3 are read directly as the range values.
        /// </summary>
        const int TypeParamIndex = 0;
        const int DetailTypeIndex = 1;


        public override int _run(List<ParameterInfo> actionParams)
        {
            string sReportType = ActionBase.GetValueByID(TypeParamIndex, actionParams);
            string sDetailType = ActionBase.GetValueByID(DetailTypeIndex, actionParams);

            // Both lookups throw when the text matches neither option, which happens before the
            // printer is opened.
            int reportType = getReportIndex(sReportType);
            int detailType = getDetailIndex(sDetailType);
            // Passed through as raw strings, with no parsing or checks here.
            string firstParam = ActionBase.GetValueByID(2, actionParams);
            string secondParam = ActionBase.GetValueByID(3, actionParams);
            int res;

            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuEJReport(reportType, detailType, firstParam, secondParam);
            }
            return res;

        }

        private int getDetailIndex(string sDetailType)
        {
            // Z number gives 0 and date gives 1, matching the order in which fill adds them.
            if (string.Compare(sDetailType, StringGenerator.translateString(StringContainer.Z_NO)) == 0)
                return 0;
            else if (string.Compare(sDetailType, StringGenerator.translateString(StringContainer.DATE)) == 0)
                return 1;


            throw new System.Exception("Detail type was not valid");
        }

        int getReportIndex(string sReportType)
        {
            // Summary gives 0 and detailed gives 1; any other text throws.
            if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.SUMMARY)) == 0)
                return 0;
            else if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.DETAILED)) == 0)
                return 1;


            throw new System.Exception("Report type was not valid");
        }



        public override void fill(List<ParamaterBase> parameters)
        {

            foreach (var param in parameters)
            {

                if (param.ID == TypeParamIndex)
                {
                    var item = param as IParamComboBox;
                    // Both combos get a translated select prompt as default text; unlike
                    // MatchDevice, no index is selected here.
                    item.setDefaultText(StringGenerator.translateString("#select"));
                    List<string> types = new List<string>();

                    types.Add(StringGenerator.translateString(StringContainer.SUMMARY));
                    types.Add(StringGenerator.translateString(StringContainer.DETAILED));
                    item.setItemSource(types, true);
                }
                else if (param.ID == DetailTypeIndex)
                {
                    var item = param as IParamComboBox;
                    item.setDefaultText(StringGenerator.translateString("#select"));
                    List<string> types = new List<string>();

                    types.Add(StringGenerator.translateString(StringContainer.Z_NO));
                    types.Add(StringGenerator.translateString(StringContainer.DATE));
                    item.setItemSource(types, true);
                }



            }
        }

    }
}
