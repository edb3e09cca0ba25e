/*
 * Command for picking a meal voucher type. fill lists each id in availableMealVouchers as a button
 * titled with the translated "#MealVoucher<id>" and valued with the id itself. _run converts the
 * chosen value into selectedMealVoucherID. A null list leaves the control untouched. The static
 * guard means only the first instance to fill with a list sets the buttons.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Paramaters;
using ActionLib;

namespace EftPosGui.actions
{
    class SelectMealVoucherAction : NonDisplayableCommand
    {
        public List<int> availableMealVouchers
        {
            get;
            set;
        }

        public int selectedMealVoucherID
        {
            get;
            set;
        }
        private const int ID_MEAL_VOUCHER_LIST = 0;
        /// <summary>
        /// Static and never reset in this class, so a later instance's availableMealVouchers are
        /// not applied to the list.
        /// </summary>
        static bool selectionFilled = false;

        public override int _run(List<ParameterInfo> actionParams)
        {
            String strParam = ActionBase.GetValueByID(ID_MEAL_VOUCHER_LIST, actionParams);

            // A null value converts to 0 and non-numeric text throws FormatException.
            this.selectedMealVoucherID = Convert.ToInt32(strParam);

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

            if (availableMealVouchers == null)
                return;
            if (selectionFilled)
                return;
            
            IParamSelectionButtonList list = this._parameters[0] as IParamSelectionButtonList;
            List<IParamSelectionButtonList.Selection> items = new List<IParamSelectionButtonList.Selection>();
            foreach (int availableMealVoucher in availableMealVouchers)
            {
                IParamSelectionButtonList.Selection item = new IParamSelectionButtonList.Selection();
                item.title = StringGenerator.translateString("#MealVoucher"+availableMealVoucher.ToString());
                item.value = availableMealVoucher;

                items.Add(item);
            }
            list.setItemSource(items);

            selectionFilled = true;
        }

    }
}
