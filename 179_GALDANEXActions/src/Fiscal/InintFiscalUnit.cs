/*
 * Initializes the fiscal unit with the memory serial from parameter 0 and a fixed second argument
 * of 1.
 */
using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;



namespace GALDANEXActions.Fiscal
{
    public class InintFiscalUnit : NonDisplayableCommand
    {

        public override int _run(List<ParameterInfo> actionParams)
        {
            string memorySerial = ActionBase.GetValueByID(0, actionParams);
            int res;

            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuInitialize(memorySerial, 1);
            }
            // Returns the printer's code, or the out code from openPrinTer when the printer could
            // not be opened.
            return res;
        }


        /// <summary>
        /// set parameter attributes for displaying UI
        /// </summary>
        public override void fill(List<ParamaterBase> parameters)
        {

        }

    }
}
