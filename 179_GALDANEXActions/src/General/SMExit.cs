/*
 * Leaves service mode on the fiscal printer and keeps the result so getErrorCode can turn it into
 * a translated message; nothing is displayed.
 */
using System.Collections.Generic;
using ActionLib;
using JaltaNex;
using JaltaNex.Action;


namespace GALDANEXActions.General
{
    class SMExit : ActionBase
    {
        /// <summary>
        /// Holds -1 until run stores either the open code or the exit command's code.
        /// </summary>
        public int Result = -1;

        public override bool IsResultDisplayable
        {
            get
            {
                return false;
            }
        }

        public override System.Windows.Controls.Control getResultDisplayable()
        {
            return null;
        }

        public override int run(List<ParameterInfo> actionParams)
        {

            if (FiscalPrinterManager.Instance.openPrinTer(out Result))
            {
                Result = FiscalPrinterManager.Instance.FiscalPrinter.fcuServiceModeExit();
            }

            return Result;
        }

        public override string getErrorCode()
        {
            string errorCode;

            FiscalPrinterManager.Instance.FiscalPrinter.fcuErrorCodeAsString(this.Result, out errorCode);
            // Keeps the part of the printer's error string between the first colon and any second
            // colon, then translates it.
            errorCode = errorCode.Split(':')[1];
            errorCode = StringGenerator.translateString(errorCode);

            return errorCode;

        }

        public override void fill(List<ParamaterBase> parameters)
        {

        }

        public override void onDependentActionExecuted(ActionBase action, bool isSuccess)
        {

        }

    }

}
