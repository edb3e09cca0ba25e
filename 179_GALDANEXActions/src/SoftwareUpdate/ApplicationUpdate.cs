/*
 * Opens the fiscal printer and, if that succeeds, starts fcuSoftwareUpdate. On a failed open,
 * openPrinTer's own code is returned, and no parameters are filled.
 */
using ActionLib;
using JaltaNex.Action;
using System.Collections.Generic;

namespace GALDANEXActions.SoftwareUpdate
{
    public class ApplicationUpdate : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;

            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSoftwareUpdate();
            }

            return result;
        }

        public override void fill(List<ParamaterBase> parameters)
        {

        }
    }
}
