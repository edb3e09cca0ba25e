/*
 * Opens the fiscal printer and, if that works, calls fcuResetParameters. A failed open returns
 * openPrinTer's own code instead, and fill has nothing to set up.
 */
using ActionLib;
using JaltaNex.Action;
using System.Collections.Generic;

namespace GALDANEXActions.ParamaterOperations
{
    public class ResetParameters : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuResetParameters();
            }
            return result;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {

        }
    }
}
