/*
 * Command asking for a bank. fill builds buttons from availableBanks, whose strings must parse as
 * ints, each titled with the translated "#Bank<id>" and valued with the parsed id. _run converts
 * the chosen value into bankId. The static selectionFilled guard is cleared whenever an instance
 * is constructed. So each new Void1 rebuilds the list once, while refills on the same instance
 * skip it.
 */
using System;
using System.Collections.Generic;
using ActionLib.Paramaters;
using ActionLib;
using JaltaNex.Action;
using JaltaNex;
using Encore.Log;

namespace EftPosGui.actions
{
    class Void1 : NonDisplayableCommand
    {
        const int ID_BANKID = 0;

        public int bankId;

        public List<String> availableBanks { get; set; }

        public List<string> _availableBanks { get; set; }

        private Dictionary<string, int> dictionary = new Dictionary<string, int>();

        public Void1()
        {
            // Clearing the shared static flag here makes the next fill, on this or any other
            // instance, rebuild the list.
            selectionFilled = false;
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            try
            {
                String strAmount = ActionBase.GetValueByID(ID_BANKID, actionParams);
                // A conversion failure is only logged, so bankId keeps its earlier value, 0 on a
                // fresh instance, and _run still returns 0.
                this.bankId = Convert.ToInt32(strAmount);
            }
            catch (Exception ex)
            {
                EftLogWrapper.LoggerInstance.logMsg(Encore.Log.LOG_LEVEL.EL_TRACE, "void1 run exception" + ex.Message);
            }
            return 0;
        }

        private string controlValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "0";
            return value;
        }

        private string getBankId(string bankName)
        {
            int bankId = -1;

            dictionary.TryGetValue(bankName, out bankId);
            return bankId.ToString();
        }


        public List<ParamaterBase> _parameters { get; set; }

        public bool ComboFilled { get; set; }

        static bool selectionFilled = false;
        public override void fill(List<ParamaterBase> paramaters)
        {
            this._parameters = new List<ParamaterBase>();
            
            this._parameters = paramaters;

            if (availableBanks == null)
                return;
            if (selectionFilled)
                return;
            
            IParamSelectionButtonList list = this._parameters[0] as IParamSelectionButtonList;
            List<IParamSelectionButtonList.Selection> items = new List<IParamSelectionButtonList.Selection>();
            foreach (string availableBank in availableBanks)
            {
                // int.Parse throws on a non-numeric entry before setItemSource runs, leaving the
                // flag unset, so the next fill tries again.
                int availableBankId = int.Parse(availableBank);
                IParamSelectionButtonList.Selection item = new IParamSelectionButtonList.Selection();
                item.title = StringGenerator.translateString("#Bank" + availableBank);
                item.value = availableBankId;

                items.Add(item);
            }
            list.setItemSource(items);
            
            selectionFilled = true;
        }
    }
}
