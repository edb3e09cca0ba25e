/*
 * Matches the fiscal printer with a device by turning the translated device type, connection type
 * and baud rate chosen in the UI into one-based indexes, plus a port number. fill populates the
 * combo boxes in the same order the index helpers expect, and _run retries the match call up to
 * three times.
 */
using System.Collections.Generic;
using ActionLib;
using ActionLib.Paramaters;
using JaltaNex;
using JaltaNex.Action;


namespace GALDANEXActions.Fiscal
{
    public class MatchDevice : NonDisplayableCommand
    {
        /// <summary>
        /// Parameter IDs used both by _run to read values and by fill to set up the matching
        /// controls.
        /// </summary>
        const int ID_DEVICE_TYPE = 0;
        const int ID_CONNECTION_TYPE = 1;
        const int ID_BAUDRATE = 2;
        const int ID_PORT_NUMBER = 3;


        public override int _run(List<ParameterInfo> actionParams)
        {

            // Each helper returns a zero-based index or -1, and the +1 shifts it, so the first
            // option becomes 1 and an unknown value becomes 0.
            int deviceTypeIndex = getDeviceTypeIndex(ActionBase.GetValueByID(ID_DEVICE_TYPE, actionParams)) + 1;
            int connectionTypeIndex = getConnectionTypeIndex(ActionBase.GetValueByID(ID_CONNECTION_TYPE, actionParams)) + 1;
            int baudrateIndex = getBaudRateIndex(ActionBase.GetValueByID(ID_BAUDRATE, actionParams)) + 1;
            
            // Throws on a port that is not an integer, before the printer is opened.
            int portNum = int.Parse(ActionBase.GetValueByID(ID_PORT_NUMBER, actionParams));

            int res;

            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {


                // Overwrites the open result with -1 so the loop condition starts from a failed
                // state.
                res = -1;

                // Makes up to three attempts and ends at the first SUCCESS; the last attempt's
                // code is returned.
                for (int i = 0; i < 3 && res != SUCCESS; i++)
                {
                    res = FiscalPrinterManager.Instance.FiscalPrinter.fcuMatchDevice(deviceTypeIndex, connectionTypeIndex, baudrateIndex, portNum);
                }
            }
            return res;

        }

        int getDeviceTypeIndex(string deviceType)
        {

            if (string.Compare(deviceType, StringGenerator.translateString(StringContainer.CASH_REGISTER)) == 0)
                return 0;
            if (string.Compare(deviceType, StringGenerator.translateString(StringContainer.EFT_POS)) == 0)
                return 1;
            else
                return -1;
        }

        int getConnectionTypeIndex(string connectionType)
        {

            if (string.Compare(connectionType, StringGenerator.translateString(StringContainer.RS232)) == 0)
                return 0;
            else if (string.Compare(connectionType, StringGenerator.translateString(StringContainer.USB)) == 0)
                return 1;
            else
                return -1;
        }

        int getBaudRateIndex(string baudrate)
        {

            // Indexes follow the fastest-first order used in fill: 115200 gives 0, which the +1 in
            // _run makes 1, and 9600 becomes 5 after the shift.
            switch (baudrate)
            {
                case "115200":
                    return 0;
                case "57600":
                    return 1;
                case "38400":
                    return 2;
                case "19200":
                    return 3;
                case "9600":
                    return 4;
            }

            return -1;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            foreach (var param in parameters)
            {
                // Despite its name, this list is created fresh for each parameter and holds the
                // options of whichever combo box is being filled.
                List<string> deviceTypes = new List<string>();

                switch (param.ID)
                {
                    case ID_DEVICE_TYPE:
                        // Only the cash register is offered, although getDeviceTypeIndex also
                        // recognises the EFT POS name.
                        deviceTypes.Add(StringGenerator.translateString(StringContainer.CASH_REGISTER));
                        ((IParamComboBox)param).setItemSource(deviceTypes, false);
                        ((IParamComboBox)param).setSelectedIndex(0);
                        break;
                    case ID_CONNECTION_TYPE:
                        deviceTypes.Add(StringGenerator.translateString(StringContainer.RS232));
                        deviceTypes.Add(StringGenerator.translateString(StringContainer.USB));
                        ((IParamComboBox)param).setItemSource(deviceTypes, false);
                        ((IParamComboBox)param).setSelectedIndex(0);
                        break;
                    case ID_BAUDRATE:
                        deviceTypes.Add("115200");
                        deviceTypes.Add("57600");
                        deviceTypes.Add("38400");
                        deviceTypes.Add("19200");
                        deviceTypes.Add("9600");
                        ((IParamComboBox)param).setItemSource(deviceTypes, false);
                        ((IParamComboBox)param).setSelectedIndex(0);
                        break;
                    // The port number is a text box that defaults to 1.
                    case ID_PORT_NUMBER:
                        ((IParamTxtBox)param).setText("1");
                        break;
                }

            }
        }

    }
}
