using System;
using System.Collections.Generic;
using JaltaNex;
using JaltaNex.Action;
using System.Windows.Controls;

namespace ActionLib
{
    public abstract class DisplayableCommand : ActionBase
    {
        /// <summary>Result code of a driver call that succeeded.</summary>
        protected const int SUCCESS = 0;

        /**
         * Gets the result of action.
         */
        protected int Result = -1;

        public override bool IsResultDisplayable
        {
            get
            {
                return true;
            }
        }

        public abstract Control _getDisplayable();

        public override Control getResultDisplayable()
        {
            return _getDisplayable();
        }

        /// <summary>
        /// Expects the error text in a "prefix:message" form. The part after the first colon is
        /// used as the translation key, so text without a colon makes strs[1] throw.
        /// </summary>
        public override String getErrorCode()
        {
            String templ; 
            FiscalPrinterManager.Instance.FiscalPrinter.fcuErrorCodeAsString(Result, out templ);
            String[] strs = templ.Split(':');
            String errCode = null;            
            errCode = StringGenerator.translateString(strs[1]);
            return errCode;
        }

        /// <summary>
        /// Each ActionBase use this funtion to run, but each has a specific job,
        /// declared in _run.
        /// </summary>
        public override int run(List<ParameterInfo>  actionParams)
        {
            // Result is kept so getErrorCode can describe the last run. It stays -1 until run is
            // called.
            Result = _run(actionParams);
            return Result;
        }

        public abstract int _run(List<ParameterInfo> actionParams);

        public override void onDependentActionExecuted(ActionBase action, bool isSuccess)
        {
            //do nothing here
        }
    }
}
