/*
 * Sends an EFT terminal configuration to the printer: the chosen bank, a field83 string, a
 * terminal timeout and an event-log flag. fill loads the bank combo once from
 * EftPosEOD.getBankList. While doing so it records each acquirer ID in acquirerIDs, in the same
 * order as the translated names. _run maps the chosen name back to its ID through that list, so
 * fill must run first or the ID falls back to 0.
 */
using ActionLib;
using ActionLib.Controls;
using ActionLib.Paramaters;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace GALDANEXActions.EftPosOperations
{
    class ConfigureEftPos : NonDisplayableCommand
    {
        /// <summary>
        /// Kept in step with the combo's items. Both are filled together and the list is never
        /// cleared, so ComboFilled must stop a second fill.
        /// </summary>
        List<int> acquirerIDs = new List<int>();
        bool ComboFilled = false;

        public override int _run(List<ParameterInfo> actionParams)
        {
            
            string selectedBank = GetValueByID(0, actionParams);
            int acquirerID = getAcquirerId(selectedBank);
            string field83 = GetValueByID(1, actionParams);

            // Int32.Parse throws on an empty or non-numeric value for parameters 2 and 3.
            int terminalTimeout = Int32.Parse(GetValueByID(2, actionParams));
            int isEventLogNeeded = Int32.Parse(GetValueByID(3, actionParams));

            int errorCode;
            if (FiscalPrinterManager.Instance.openPrinTer(out errorCode))
            {
                errorCode = FiscalPrinterManager.Instance.FiscalPrinter.eftConfigure(isEventLogNeeded, acquirerID,
                    field83, terminalTimeout);
            }
            return errorCode;
        }


        /// <summary>
        /// Matches by each ID's translated label, not by combo index. Returns 0 when no label
        /// matches the selection.
        /// </summary>
        private int getAcquirerId(string selectedBank)
        {
            foreach (int item in acquirerIDs)
            {
                if (selectedBank.Equals(StringGenerator.translateString("#Bank" + item))) return item;
            }
            return 0;
        }


        public override void fill(List<ParamaterBase> parameters)
        {
            // Returns after the first fill, so later calls neither re-query the bank list nor add
            // duplicate IDs.
            if (ComboFilled) return;
            foreach (ParamaterBase param in parameters)
            {
                if (param.ID == 0)
                {
                    IParamComboBox comboHolder = (param as IParamComboBox);
                    comboHolder.reset();
                    List<string> bankNames = new List<string>();
                    Bank[] banks = EftPosEOD.getBankList();
                    foreach (Bank b in banks)
                    {
                        bankNames.Add(StringGenerator.translateString("#Bank" + b.AcquirerID));
                        acquirerIDs.Add(b.AcquirerID);
                    }

                    comboHolder.setItemSource(bankNames, true);
                    comboHolder.setSelectedIndex(0);
                    ComboFilled = true;
                    break;
                }
            }
        }
    }
}
