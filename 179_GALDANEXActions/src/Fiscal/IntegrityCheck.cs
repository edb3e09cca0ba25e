/*
 * Runs an integrity check on a memory area picked from a combo box of translated names. The option
 * list and the name-to-type mapping are internal statics shared with IntegrityRecover.
 */
using System.Collections.Generic;
using ActionLib;
using ActionLib.Paramaters;
using JaltaNex;
using JaltaNex.Action;


namespace GALDANEXActions.Fiscal
{
    class IntegrityCheck : NonDisplayableCommand
    {

        /// <summary>
        /// The order of these options fixes the memory type codes returned by getMemoryType, so
        /// reordering them changes what is sent to the printer.
        /// </summary>
        static List<string> cmbOptions = new List<string>() { 
            StringGenerator.translateString(StringContainer.ALL),  
            StringGenerator.translateString(StringContainer.DAILY_MEMORY), 
            StringGenerator.translateString(StringContainer.FISCAL_MEMORY), 
            StringGenerator.translateString(StringContainer.EVENTLOG), 
            StringGenerator.translateString(StringContainer.EJ) 
        };

        public override int _run(List<ParameterInfo> actionParams)
        {
            string memoryName = ActionBase.GetValueByID(0, actionParams);
            int res;

            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {

                int memoryType = getMemoryType(memoryName);


                // A first argument of 0 makes this a check; IntegrityRecover sends 1 with the same
                // memory type.
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuIntegrity(0, memoryType);
            }
            return res;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            foreach (var param in parameters)
            {
                if (param.ID == 0)
                {
                    var tempParam = param as IParamComboBox;
                    fillCombo(tempParam);
                }
            }
        }

        internal static void fillCombo(IParamComboBox cmbBox)
        {
            cmbBox.setItemSource(cmbOptions, true);
        }

        internal static int getMemoryType(string param)
        {

            for (int i = 0; i < cmbOptions.Count; i++)
            {
                if (string.Compare(param, cmbOptions[i]) == 0)
                {
                    // Index 0 gives 15, and the other four give 2^(i-1): 1, 2, 4 and 8, so 15
                    // combines every bit of the others. A name that matches no option gives 0.
                    if (i == 0)
                        return 15;
                    else
                        return (int)System.Math.Pow(2, i - 1);
                }

            }

            return 0;
        }
    }
}
