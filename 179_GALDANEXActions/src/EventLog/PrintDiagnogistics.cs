/*
 * Opens the printer and asks it to print its diagnostics; no parameters are used. If opening
 * fails, the code set by openPrinTer is returned instead of the print result.
 */
using ActionLib;
using JaltaNex.Action;
using System.Collections.Generic;
namespace GALDANEXActions.EventLog
{
    public class PrintDiagnogistics : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int errorCode = -1;
            if (FiscalPrinterManager.Instance.openPrinTer(out errorCode))
            {
                errorCode = FiscalPrinterManager.Instance.FiscalPrinter.fcuPrintDiagnogistics();
            }
            return errorCode;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
        }
    }
}
