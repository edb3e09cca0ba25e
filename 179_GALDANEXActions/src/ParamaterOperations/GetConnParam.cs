/*
 * Reads the primary and secondary server addresses and ports from the fiscal printer and shows
 * them as a four-row table. _run opens the printer and stores the four strings in fields.
 * _getDisplayable only formats those fields, so it reflects the values from the last _run that
 * reached fcuGetTSMInfo.
 */
using System;
using System.Collections.Generic;
using ActionLib;
using JaltaNex.Action;
using TalvaBex;
using JaltaNex;
using System.Windows.Controls;
using ActionLib.Controls;

namespace GALDANEXActions.ParamaterOperations
{
    class GetConnParam : DisplayableCommand
    {
        private string strPrimaryIP;
        private string strPrimaryPort;
        private string strSecondaryIP;
        private string strSecondaryPort;

        public override Control _getDisplayable()
        {
            string primaryIp = strPrimaryIP;
            string secondaryIp = strSecondaryIP;

            // Both addresses share one try block: if cutting the primary fails, the secondary is
            // also left unformatted, while a failure on the secondary keeps the already formatted
            // primary.
            try
            {
                primaryIp = strPrimaryIP.Substring(0, 3) + "." + strPrimaryIP.Substring(3, 3) + "." + strPrimaryIP.Substring(6, 3) + "." + strPrimaryIP.Substring(9);
                secondaryIp = strSecondaryIP.Substring(0, 3) + "." + strSecondaryIP.Substring(3, 3) + "." + strSecondaryIP.Substring(6, 3) + "." + strSecondaryIP.Substring(9);
            }catch(Exception){}          
            
            List<DataElement> elements = new List<DataElement>();

            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.PRIMARY_IP), primaryIp));
            // Leading zeros are dropped from ports, e.g. "00080" shows as "80"; an all-zero port
            // shows as an empty string.
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.PRIMARY_PORT), strPrimaryPort.TrimStart('0')));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.SECONDARY_IP), secondaryIp));
            elements.Add(new DataElement(StringGenerator.translateString(StringContainer.SECONDARY_PORT), strSecondaryPort.TrimStart('0')));

            return new DataDisplayer(elements);
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;
            // If the printer cannot be opened, openPrinTer's own code is returned and the fields
            // keep their earlier values.
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetTSMInfo(out strPrimaryIP,
                    out strPrimaryPort, out strSecondaryIP, out strSecondaryPort);
            }
            return result;
        }

        public override void fill(List<ParamaterBase> parameters)
        {

        }
    }
}
