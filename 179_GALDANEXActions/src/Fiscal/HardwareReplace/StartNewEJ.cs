using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;


namespace GALDANEXActions.Fiscal.HardwareReplace
{
    /// <summary>
    /// fcuEJBegin action
    /// 
    /// This command starts new EJ.
    /// 
    /// </summary>
    public class StartNewEJ : NonDisplayableCommand
    {
        /// <summary>
        /// Returns the code from opening the printer if that fails, otherwise the code returned by
        /// fcuEJBegin.
        /// </summary>
        public override int _run(List<ParameterInfo> actionParams)
        {
            int res;
            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuEJBegin();
            }
            return res;
        }


        /// <summary>
        /// set parameter attributes for displaying UI
        /// </summary>
        public override void fill(List<ParamaterBase> parameters)
        {

        }
    }
}
