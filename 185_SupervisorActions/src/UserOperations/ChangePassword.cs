/*
 * Sets a new password for the user named in parameter 0 on the fiscal printer, after checking that
 * parameters 1 and 2 match.
 */
using System.Collections.Generic;

using JaltaNex.Action;

using JaltaNex;
using TalvaBex;
using ActionLib;

namespace SupervisorActions.UserOperations
{
    class ChangePassword : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            string username = GetValueByID(0, actionParams);
            string passwd = GetValueByID(1, actionParams);
            string passwdretry = GetValueByID(2, actionParams);


            // A mismatch returns -1 without opening the printer; otherwise the open failure code
            // or fcuChangePassword's result is returned.
            if (passwd != passwdretry)
            {
                return -1;
            }
            int res;
            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuChangePassword(username, passwd);
            }
            return res;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
          
        }
    }
}
