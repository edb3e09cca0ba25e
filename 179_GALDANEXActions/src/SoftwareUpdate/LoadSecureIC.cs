/*
 * Opens the fiscal printer and, if that succeeds, calls fcuLoadSecureIC. On a failed open,
 * openPrinTer's own code is returned, and fill has no parameters.
 */
using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;

namespace GALDANEXActions.SoftwareUpdate
{
    public class LoadSecureIC:NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuLoadSecureIC();
            }
            return result;
        }

        public override void fill(List<ParamaterBase> parameters)
        {

        }

    }
}
