/*
 * Edits the owner information held by the fiscal printer: store, terminal and tax identifiers,
 * latitude and longitude, bound to text boxes with IDs 0 to 4. fill reads the values from the
 * printer and copies them, trimmed, into the boxes. _run reads the boxes in the same ID order and
 * writes them with fcuSetOwnerInfo. The IsReadParams flag links the two methods, so a _run makes
 * the next fill reread the printer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ActionLib;
using ActionLib.Paramaters;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Controls;

namespace GALDANEXActions.ParamaterOperations
{
    class SetLANNELIXParam : NonDisplayableCommand
    {
        private string storeId;
        private string terminalId;
        private string taxID;
        private string latitude;
        private string longitude;
        private bool IsReadParams = false;
        public override int _run(List<ParameterInfo> actionParams)
        {
            // These locals shadow the fields taxID, latitude and longitude, so _run never changes
            // the values cached by fill.
            string storeID = ActionBase.GetValueByID(0, actionParams);
            string terminalID = ActionBase.GetValueByID(1, actionParams);
            string taxID = ActionBase.GetValueByID(2, actionParams);
            string latitude = ActionBase.GetValueByID(3, actionParams);
            string longitude = ActionBase.GetValueByID(4, actionParams);
            int result;
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {

                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuSetOwnerInfo(storeID, terminalID, taxID,
                    latitude, longitude);
            }
            // Cleared whatever the write returned, so the following fill shows the printer's
            // current values.
            IsReadParams = false;

            return result;
            
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            // When called first time, information on controller is fetched and then paramaters are filled.
            // For successive calls, same information is utilized.

            if (!IsReadParams)
            {
                int result;
                if (FiscalPrinterManager.Instance.openPrinTer(out result))
                {

                    result = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetOwnerInfo(out storeId, out terminalId,
                        out taxID, out latitude, out longitude);
                }
                // On a failed open or read the flag stays false and the boxes are not touched, so
                // the next call retries.
                if (result != SUCCESS)
                    return;
                foreach (ParamaterBase param in parameters)
                {
                    IParamTxtBox param_txt = param as IParamTxtBox;

                    switch (param.ID)
                    {
                        // Trim removes padding around each value, e.g. " 1234 " is shown as
                        // "1234"; IDs outside 0 to 4 are skipped.
                        case 0: { param_txt.setText(storeId.Trim()); break; }
                        case 1: { param_txt.setText(terminalId.Trim()); break; }
                        case 2: { param_txt.setText(taxID.Trim()); break; }
                        case 3: { param_txt.setText(latitude.Trim()); break; }
                        case 4: { param_txt.setText(longitude.Trim()); break; }
                    }
                }
                IsReadParams = true;
            }
        }
    }
}
