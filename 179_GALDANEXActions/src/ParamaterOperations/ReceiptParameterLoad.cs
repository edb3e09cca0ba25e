/*
 * Opens the fiscal printer and, only when that succeeds, runs fcuReceiptParameterLoad. The result
 * is either openPrinTer's failure code or the load call's code. There are no parameters to fill.
 */
using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;

namespace GALDANEXActions.ParamaterOperations
{
    class ReceiptParameterLoad : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuReceiptParameterLoad();
            }

            return result;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
          
        }
    }
}
