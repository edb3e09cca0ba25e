/*
 * Sets the fiscal printer's network address either as static values or by DHCP. fill loads a
 * Static/DHCP choice into the combo box with ID 0, only once, and hooks its selection change so
 * the other inputs are enabled only for Static. _run maps the chosen text back to an index and
 * sends fcuSetIp. fill keeps the parameter list for the handler, so the handler relies on fill
 * having run and on the combo being the list's first entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ActionLib;
using ActionLib.Paramaters;
using JaltaNex.Action;
using JaltaNex;

namespace GALDANEXActions.ParamaterOperations
{
    class SetIP : NonDisplayableCommand
    {
        /// <summary>
        /// STATIC_IP_INDEX matches the combo by parameter ID, while TYPE_PARAM_INDEX finds it by
        /// list position; both assume the combo is ID 0 and first in the list.
        /// </summary>
        const int STATIC_IP_INDEX = 0;
        const int TYPE_PARAM_INDEX = 0;
        
        private List<ParamaterBase> parameters;

        private bool ComboFilled = false;
        public override int _run(List<ParameterInfo> actionParams)
        {
            // The parameter holds the visible translated text, not an index, so it is compared
            // against the same translations fill put in the list.
            int selectedIndex = getCmbSelectedIndex(ActionBase.GetValueByID(0, actionParams));
            bool DDCP = true;
            string IP = "";
            string SM = "";
            string GW = "";
            string PORT = "";

            // Static: IDs 1 to 4 fill IP, SM, GW and PORT in that order. DHCP (index 1) sends the
            // flag true with all four strings empty.
            if (selectedIndex == 0)
            {
                DDCP = false;
                IP = ActionBase.GetValueByID(1, actionParams);
                SM = ActionBase.GetValueByID(2, actionParams);
                GW = ActionBase.GetValueByID(3, actionParams);
                PORT = ActionBase.GetValueByID(4, actionParams);
            }
            else if (selectedIndex == -1)
            {
                // Text matching neither choice returns 33 without opening the printer.
                return 33;
            }

            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetIp(DDCP, IP, SM, GW, PORT);
            }
            return result;
        }
        private int getCmbSelectedIndex(string value)
        {
            if (string.Compare(value, StringGenerator.translateString(StringContainer.STATIC)) == 0)
                return 0;
            else if (string.Compare(value, StringGenerator.translateString(StringContainer.DHCP)) == 0)
                return 1;
            else
                return -1;
        }
        public override void fill(List<ParamaterBase> parameters)
        {
            this.parameters = parameters;

            foreach (ParamaterBase param in parameters)
            {
                // Once the combo is filled, later calls return at once, so the items and the
                // handler are added only one time.
                if (ComboFilled)
                    return;
                if (param.ID == STATIC_IP_INDEX)
                {
                    IParamComboBox typeParam = param as IParamComboBox;
                    List<String> items = new List<string>();
                    items.Add(StringGenerator.translateString(StringContainer.STATIC));
                    items.Add(StringGenerator.translateString(StringContainer.DHCP));
                    typeParam.setItemSource(items, true);
                    typeParam.setDefaultText(StringGenerator.translateString("#select"));
                    // The handler is subscribed before the initial selection is set to Static
                    // (index 0).
                    typeParam.comboBoxBase.AddSelectionChanged(cmbSelectionChanged);
                    typeParam.setSelectedIndex(0);

                    ComboFilled = true;
                    break;
                }
            }
        }

        private void cmbSelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Reads the combo from position 0 of the list saved in fill.
            IParamComboBox typeParam = parameters[TYPE_PARAM_INDEX] as IParamComboBox;

            if (typeParam.getSelectedIndex() == 0)
            {
                enableStaticIPParameters();
            }
            else
            {
                disableStaticIPParameters();
            }
        }
        /// <summary>
        /// Enables every parameter after the combo, that is list positions 1 onward; the disable
        /// method below covers the same range.
        /// </summary>
        private void enableStaticIPParameters()
        {
            for (int i = TYPE_PARAM_INDEX + 1; i < parameters.Count; i++)
            {
                parameters[i].enable();
            }
        }
        private void disableStaticIPParameters()
        {
            for (int i = TYPE_PARAM_INDEX + 1; i < parameters.Count; i++)
            {
                parameters[i].disable();
            }
        }
    }
}
