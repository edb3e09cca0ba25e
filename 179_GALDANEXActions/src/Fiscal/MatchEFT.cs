/*
 * Starts matching the fiscal printer with an EFT POS terminal of the chosen type and serial. If
 * that succeeds, it shows three translated messages about the matching.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ActionLib;
using ActionLib.Controls;
using ActionLib.Paramaters;
using JaltaNex;
using JaltaNex.Action;


namespace GALDANEXActions.Fiscal
{
    class MatchEFT : DisplayableCommand
    {
        const int ID_EFT_TYPE = 0;
        const int ID_POS_SERIAL_NUM = 1;

        /// <summary>
        /// Kept in a field so _getDisplayable can see the outcome of the last _run; it starts at
        /// -1.
        /// </summary>
        int res = -1;
        public override int _run(List<ParameterInfo> actionParams)
        {
            // Unlike MatchDevice there is no +1 shift: Verifone gives 0, Ingenico gives 1, and an
            // unknown name passes -1 as is.
            int eftTypeIndex = getEftTypeIndex(ActionBase.GetValueByID(ID_EFT_TYPE, actionParams));
            string posSerial = ActionBase.GetValueByID(ID_POS_SERIAL_NUM, actionParams);


            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuMatchEft(eftTypeIndex, posSerial);
            }

            return res;



        }

        int getEftTypeIndex(string eftType)
        {

            if (string.Compare(eftType, StringGenerator.translateString(StringContainer.VERIFONE)) == 0)
                return 0;
            if (string.Compare(eftType, StringGenerator.translateString(StringContainer.INGENICO)) == 0)
                return 1;
            else
                return -1;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            foreach (var param in parameters)
            {
                List<string> types = new List<string>();

                if (param.ID == ID_EFT_TYPE)
                {
                    types.Add(StringGenerator.translateString(StringContainer.VERIFONE));
                    types.Add(StringGenerator.translateString(StringContainer.INGENICO));
                    ((IParamComboBox)param).setItemSource(types, false);
                    ((IParamComboBox)param).setSelectedIndex(0);

                    // Stops the loop once the EFT type combo is filled; the serial number
                    // parameter gets no setup.
                    break;
                }

            }
        }

        

        public override Control _getDisplayable()
        {
            // Nothing is shown unless the last _run returned SUCCESS.
            if (res != SUCCESS)
                return null;

            List<DataElement> list = new List<DataElement>();



            // Each entry has an empty first argument and a translated text as its second.
            list.Add(new DataElement("", StringGenerator.translateString("#matching_starts")));

            list.Add(new DataElement("", StringGenerator.translateString("#continue_over_pos")));
            list.Add(new DataElement("", StringGenerator.translateString("#take_about_2min")));

            DataDisplayer displayerView = new DataDisplayer(list);


            return displayerView;
        }

    }
}
