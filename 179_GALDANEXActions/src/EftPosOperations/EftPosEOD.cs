/*
 * Runs end-of-day on the EFT terminal for the bank picked in the combo, whose first entry is an
 * all-banks label. fill builds that combo once: the all-banks label, then each bank's translated
 * name, with acquirerIDs kept in step. _run maps the selected label back to an acquirer ID and
 * passes it to eftEOD. getBankList is static and is also used by ConfigureEftPos.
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
    class EftPosEOD : NonDisplayableCommand
    {
        List<int> acquirerIDs = new List<int>();
        bool ComboFilled = false;
        public override int _run(List<ParameterInfo> actionParams)
        {
            string selectedBankStr = GetValueByID(0, actionParams);
            // The all-banks label matches no entry in acquirerIDs, so choosing it yields 0.
            int acquirerID = getAcquirerId(selectedBankStr);
            int errorCode;
            if (FiscalPrinterManager.Instance.openPrinTer(out errorCode))
            {
                errorCode = FiscalPrinterManager.Instance.FiscalPrinter.eftEOD(acquirerID);
            }
            return errorCode;

        }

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
            if (ComboFilled) return;
            foreach (ParamaterBase param in parameters)
            {
                if (param.ID == 0)
                {
                    IParamComboBox comboHolder = (param as IParamComboBox);
                    comboHolder.reset();
                    List<string> bankNames = new List<string>();
                    // Inserted before the banks, so combo index 0 has no acquirerIDs entry, and
                    // combo index i above 0 corresponds to acquirerIDs[i-1].
                    bankNames.Add(StringGenerator.translateString(StringContainer.ALL_BANKS));
                    Bank[] banks = getBankList();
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

        /// <summary>
        /// Opens the printer and asks it for the bank list. The error code is not inspected: the
        /// method returns the holder's array whether or not opening or the query succeeded.
        /// </summary>
        internal static Bank[] getBankList() 
        {
            int errorCode = -1;
            BankListHolder banks = new BankListHolder();
            if (FiscalPrinterManager.Instance.openPrinTer(out errorCode))
            {
                errorCode = FiscalPrinterManager.Instance.FiscalPrinter.eftBankList(out banks);
            }
            return banks.banks;
        }
    }
}
