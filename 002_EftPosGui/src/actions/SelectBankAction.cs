/*
 * Command for picking a bank. fill turns availableBanks into buttons, each titled with the
 * translated "#Bank<id>" and valued with the id. _run converts the chosen value back into
 * selectedBankID. When availableBanks is null, fill builds nothing. The list is built once per
 * process, because the guard flag is static.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Paramaters;
using ActionLib;

namespace EftPosGui.actions
{
    class SelectBankAction : NonDisplayableCommand
    {
        public List<int> availableBanks
        {
            get;
            set;
        }

        public int selectedBankID
        {
            get;
            set;
        }
        private const int ID_BANK_LIST = 0;
        /// <summary>
        /// Shared by all instances and never cleared in this class, so a later instance's
        /// availableBanks are not applied to the list.
        /// </summary>
        static bool selectionFilled = false;

        public override int _run(List<ParameterInfo> actionParams)
        {
            String strParam = ActionBase.GetValueByID(ID_BANK_LIST, actionParams);

            // Convert.ToInt32 returns 0 for null and throws on non-numeric text.
            this.selectedBankID = Convert.ToInt32(strParam);

            return 0;
        }

        public List<ParamaterBase> _parameters
        {
            get;
            set;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            this._parameters = new List<ParamaterBase>();

            this._parameters = parameters;
            if (availableBanks == null)
                return;
            if (selectionFilled)
                return;

            IParamSelectionButtonList list = this._parameters[0] as IParamSelectionButtonList;
            List<IParamSelectionButtonList.Selection> items = new List<IParamSelectionButtonList.Selection>();
            foreach (int availableBank in availableBanks)
            {
                IParamSelectionButtonList.Selection item = new IParamSelectionButtonList.Selection();
                item.title = StringGenerator.translateString("#Bank"+availableBank.ToString());
                item.value = availableBank;

                items.Add(item);
            }
            list.setItemSource(items);

            selectionFilled = true;
        }

    }
}
