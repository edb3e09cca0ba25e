/*
 * Opens the fiscal printer and asks it to reboot. It returns the open failure code, or the reboot
 * call's code once the printer is open.
 */
using System.Collections.Generic;
using ActionLib.Controls;
using JaltaNex.Action;
using System.Windows.Controls;

namespace ActionLib.ActionImp.Fiscal
{
    class Reboot : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuReboot();
            }
            return result;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
        }

    }
}
