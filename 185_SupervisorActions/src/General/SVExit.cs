/*
 * Logs the current user out of the fiscal printer and turns the resulting code into a translated
 * message; it shows no result control.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;
using ActionLib;
using JaltaNex;
using System.Windows.Controls;

namespace SupervisorActions.General
{
    public class SVExit : ActionBase
    {

        /// <summary>
        /// Starts at -1, is overwritten by openPrinTer's out value, and then by fcuLogout's code
        /// when the printer opened.
        /// </summary>
        public int Result = -1;

        public override bool IsResultDisplayable
        {
            get { return false; }
        }

        public override Control getResultDisplayable()
        {
            return null;
        }

        public override int run(List<ParameterInfo> actionParams)
        {
            if (FiscalPrinterManager.Instance.openPrinTer(out Result))
            {
                Result = FiscalPrinterManager.Instance.FiscalPrinter.fcuLogout();
            }
            return Result;
        }

        public override string getErrorCode()
        {
            string msg;
            FiscalPrinterManager.Instance.FiscalPrinter.fcuErrorCodeAsString(Result, out msg);
            // The translation key is the second colon-separated piece of the printer's message.
            string code = msg.Split(new char[] { ':' })[1];
            msg = StringGenerator.translateString(code);
            return msg;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
   
        }


        public override void onDependentActionExecuted(ActionBase action, bool isSuccess)
        {
           
        }

    }
}
