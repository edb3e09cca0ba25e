/*
 * Opens the fiscal printer and, if that works, calls fcuResetUsers. A failed open returns
 * openPrinTer's own code unchanged, and fill has nothing to set up.
 */
using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;

namespace GALDANEXActions.ParamaterOperations
{
    class ResetUsers : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuResetUsers();
            }

            return result;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {

        }
    }
}
