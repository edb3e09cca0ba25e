/*
 * Reads the owner information, three identifiers plus two coordinates, from the fiscal printer and
 * shows it as a five-row table. _run opens the printer and fills the fields from fcuGetOwnerInfo.
 * _getDisplayable then lists them untrimmed, in the printer's order, so it must follow a run to
 * show current values.
 */
using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;
using JaltaNex;
using System.Windows.Controls;
using ActionLib.Controls;

namespace GALDANEXActions.ParamaterOperations
{
    class GetLANNELIXParam : DisplayableCommand
    {
        private string storeId;
        private string terminalId;
        private string taxID;
        /// <summary>
        /// Receives the fourth value of fcuGetOwnerInfo, the same position SetLANNELIXParam stores
        /// as latitude.
        /// </summary>
        private string altitude;
        private string longitude;

        public override Control _getDisplayable()
        {
            List<DataElement> elements = new List<DataElement>();

            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.STORE_ID), storeId));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.TERMINAL_ID), terminalId));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.TAX_ID), taxID));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.ALTIDUTE), altitude));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.LONGITUDE), longitude));

            return new DataDisplayer(elements);
        }
        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            // On an open failure the open code is returned and the fields stay as before.
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetOwnerInfo(out storeId, out terminalId,
                    out taxID, out altitude, out longitude);
            }
            return result;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
            
        }
    }
}
