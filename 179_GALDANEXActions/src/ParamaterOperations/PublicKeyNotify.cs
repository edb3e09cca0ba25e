/*
 * Opens the fiscal printer and sends fcuPublicKeyNotify only if that succeeds. The returned code
 * is the open code on failure, or the printer call's code otherwise. The action takes no
 * parameters.
 */
using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;
using JaltaNex;

namespace GALDANEXActions.ParamaterOperations
{
    class PublicKeyNotify : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuPublicKeyNotify();
            }
            
            return result;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
          
        }
    }
}
