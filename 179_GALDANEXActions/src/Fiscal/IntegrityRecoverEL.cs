/*
 * Runs integrity recovery (mode 1) on memory type 4, the value getMemoryType in IntegrityCheck
 * yields for the event log option; it takes no parameters.
 */
using System.Collections.Generic;
using ActionLib;
using ActionLib.Paramaters;
using JaltaNex;
using JaltaNex.Action;

namespace GALDANEXActions.Fiscal
{
    class IntegrityRecoverEL : NonDisplayableCommand
    {
      

        public override int _run(List<ParameterInfo> actionParams)
        {
            
            int res;
            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuIntegrity(1, 4);
            }
            return res;
            

        }

        public override void fill(List<ParamaterBase> paramaters)
        {

        }
    }

}
