/*
 * Base for commands without a result view. run stores the code from _run, and getErrorCode asks
 * the printer to describe that code and translates the text after the first colon.
 */
using System;
using System.Collections.Generic;
using JaltaNex;
using JaltaNex.Action;
using System.Windows.Controls;

namespace ActionLib
{
    public abstract class NonDisplayableCommand : ActionBase
    {
        /// <summary>Result code of a driver call that succeeded.</summary>
        protected const int SUCCESS = 0;

        /// <summary>
        /// Holds -1 until run is called, so getErrorCode asks about -1 before any run.
        /// </summary>
        private int Result = -1;
        
        public override bool IsResultDisplayable
        {
            get
            {
                return false;
            }
        }

        public override Control getResultDisplayable()
        {
            return null;
        }

        public override int run(List<ParameterInfo> actionParams)
        {
            Result = _run(actionParams);
            return Result;
        }

        public abstract int _run(List<ParameterInfo> actionParams);

        public override string getErrorCode()
        {
            String templ; 
            FiscalPrinterManager.Instance.FiscalPrinter.fcuErrorCodeAsString(Result, out templ);
            // The description must contain a colon, because only the part at index 1 is
            // translated.
            String[] strs = templ.Split(':');
            String errCode = null;            
            errCode = StringGenerator.translateString(strs[1]);
            return errCode;
        }

        public override void onDependentActionExecuted(ActionBase action, bool isSuccess)
        {
            //Do nothing here
        }
    }
}
