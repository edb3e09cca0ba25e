/*
 * Asks the fiscal printer to take on a new fiscal memory, using a connection type and two serial
 * numbers from the action's parameters.
 */
using System.Collections.Generic;
using JaltaNex.Action;
using ActionLib;


namespace GALDANEXActions.Fiscal.HardwareReplace
{
    class FMReplace : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            // int.Parse and long.Parse throw on empty or non-numeric values before the printer is
            // opened; if opening fails, its out code is returned unchanged.
            int connectionType = int.Parse(ActionBase.GetValueByID(0, actionParams));
            long ecrSerialno = long.Parse(ActionBase.GetValueByID(1, actionParams));
            long posSerialno = long.Parse(ActionBase.GetValueByID(2, actionParams));
            int res;

            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuNewFiscalMemory(connectionType, ecrSerialno, posSerialno);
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
