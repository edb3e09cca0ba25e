using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;


namespace GALDANEXActions.General
{
    /// <summary>
    /// fcuCheckRestoreHealth action
    /// 
    /// This command checks the basic health of ECR system and attempts Restore if it is health damaged.
    /// 
    /// </summary>
    public class CheckRestoreHealth : NonDisplayableCommand
    {
        /// <summary>
        /// Returns the code from opening the printer if that fails, otherwise the code returned by
        /// fcuCheckRestoreHealth, so a failed open is reported like a failed check.
        /// </summary>
        public override int _run(List<ParameterInfo> actionParams)
        {
            int res;
            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuCheckRestoreHealth();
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
