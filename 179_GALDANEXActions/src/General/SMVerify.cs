/*
 * Checks a service-mode password against the fiscal printer, then sets the reader's current menu
 * from the user the printer reports. run stores the printer's code in Result, and getErrorCode
 * later turns that code into a translated message, so getErrorCode describes the most recent run.
 * The action shows no result control and takes no extra parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ActionLib;
using TalvaBex;
using JaltaNex.Action;
using JaltaNex;

namespace GALDANEXActions.General
{
    class SMVerify : ActionBase
    {
        int r;
        public int Result
        {
            get { return r; }
            set { r = value; }
        }

        public override int run(List<ParameterInfo> actionParams)
        {           
            // Parameter ID 0 carries the password text, which is passed unchanged to the printer.
            string pass = ActionBase.GetValueByID(0, actionParams);

             Result = FiscalPrinterManager.Instance.FiscalPrinter.fcuServiceModeVerify(pass);
             // Runs after the verify call, so the menu follows the user type the printer holds
             // once the password has been checked; the menu is set whatever code the verify
             // returned.
             JaltaNex.Reader.Settings.currentMenuId = getCurrentUserType();
           
             return Result;
            
        }

        private string getCurrentUserType()
        {

            FCUState ut;
             FiscalPrinterManager.Instance.FiscalPrinter.fcuGetInfo(out ut);
             // A CurrentUser of 5 selects the "eftpos" menu; any other value selects "general".
             return ut.CurrentUser == 5 ? "eftpos" : "general";
            

        }

        public override string getErrorCode()
        {
            string err;

             FiscalPrinterManager.Instance.FiscalPrinter.fcuErrorCodeAsString(Result, out err);

            // Keeps the segment between the first and second colon of the printer's text, e.g.
            // "12:ABC" gives "ABC", which is then translated.
            string[] arr = err.Split(':');
            string errorMsg = arr[1];
            err = StringGenerator.translateString(errorMsg);
            return err;

        }

        public override bool IsResultDisplayable
        {
            get { return false; }
        }

        public override Control getResultDisplayable()
        {
            return null;
        }

        public override void fill(List<ParamaterBase> parameters)
        {

        }

        public override void onDependentActionExecuted(ActionBase action, bool isSuccess)
        {
            
        }
    }
}
