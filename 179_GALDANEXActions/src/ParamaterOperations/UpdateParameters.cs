/*
 * Opens the fiscal printer and, if that succeeds, calls fcuParamUpdate. On a failed open,
 * openPrinTer's own code is returned, and there are no parameters to fill.
 */
using ActionLib;
using JaltaNex.Action;
using System.Collections.Generic;

namespace GALDANEXActions.ParamaterOperations
{
    public class UpdateParameters : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuParamUpdate();
            }

            return result;
        }
        public override void fill(List<ParamaterBase> paramaters)
        {

        }
    }
}
