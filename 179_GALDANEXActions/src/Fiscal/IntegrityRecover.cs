/*
 * Runs the recover mode of fcuIntegrity on the memory area chosen in the combo box shared with
 * IntegrityCheck.
 */
using System.Collections.Generic;
using ActionLib;
using ActionLib.Paramaters;
using JaltaNex;
using JaltaNex.Action;


namespace GALDANEXActions.Fiscal
{
    class IntegrityRecover : NonDisplayableCommand
    {
        public override int _run(List<ParameterInfo> actionParams)
        {
            // With no value for parameter 0, it falls back to the translated EJ name, which
            // getMemoryType maps to 8.
            string memoryName = ActionBase.GetValueByID(0, actionParams) ?? StringGenerator.translateString(StringContainer.EJ);
            int res;
            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                int memoryType = IntegrityCheck.getMemoryType(memoryName);
                // Mode 1 asks for recovery, rather than the check that IntegrityCheck runs with 0.
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuIntegrity(1, memoryType);
            }
            return res;
        }


        public override void fill(List<ParamaterBase> parameters)
        {
            foreach (var param in parameters)
            {
                if (param.ID == 0)
                {
                    var temParam = param as IParamComboBox;
                    IntegrityCheck.fillCombo(temParam);
                }
            }
        }
    }

}
