/*
 * Deletes the fiscal printer user named in parameter 0, refusing to delete the name LoginRequest
 * stored as logged in. _run saves the name in userName and _getDisplayable reads it afterwards, so
 * _getDisplayable must be called after _run.
 */
using System;
using System.Collections.Generic;

using JaltaNex.Action;

using JaltaNex;
using TalvaBex;
using System.Windows.Controls;
using ActionLib;
using ActionLib.Controls;

namespace SupervisorActions.UserOperations
{
    class DeleteUser : DisplayableCommand
    {
        int res;
        string userName;
        public override Control _getDisplayable()
        {
            List<DataElement> elemList = new List<DataElement>();
            if (userName.Equals(FiscalPrinterManager.LoginedUserName))
            {
                string key = StringGenerator.translateString("#error");
                string value = StringGenerator.translateString("#logined_user_cant_be_deleted");
                elemList.Add(new DataElement(key, value, ActionLib.Controls.DISPLAY_STYLES.NEGATIVE_RESULT));
                return new DataDisplayer(elemList);
            }
            // No control is shown when the deletion was sent to the printer.
            return null;
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            userName = GetValueByID(0, actionParams);
            // For the logged-in user this returns 0 without contacting the printer; the refusal is
            // reported only by the error element _getDisplayable builds.
            if (userName.Equals(FiscalPrinterManager.LoginedUserName))
                return 0;

            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuDeleteUser(userName);
            }
            return res;
        }

        public override void fill(List<ParamaterBase> paramaters)
        {
           
        }
    }
}
