/*
 * Opens the fiscal printer and, only if that works, has it run an X report; otherwise the code
 * from opening is returned. It takes no parameters.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;

namespace ActionLib.ActionImp.Reports {
    class XReport : NonDisplayableCommand {
        public override int _run(List<ParameterInfo> actionParams) {
            int result = 0;
            if (FiscalPrinterManager.Instance.openPrinTer(out result)) {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuX();
            }
            return result;
        }
        public override void fill(List<ParamaterBase> parameters) {
        }
    }
}
