using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;

namespace GALDANEXActions.ParamaterOperations
{
    /// <summary>
    /// Registers the device via fcuRegisterLannelix. If opening fails, openPrinTer's own error code is
    /// returned.
    /// </summary>
    class RegisterOKCtoGMP: NonDisplayableCommand
    {
         public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
             if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuRegisterLannelix();  
            }
            return result;
            
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
          
        }
    }
}
