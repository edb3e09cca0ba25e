/*
 * Reads the device clock and shows it as one labelled row. _run opens the printer and stores the
 * raw timestamp text in dateTime. _getDisplayable later parses that text with the fixed pattern
 * yyyyMMddHHmmss and shows it as day/month/year hour:minute. It needs a successful _run first;
 * otherwise it returns an empty list.
 */
using ActionLib;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using JaltaNex.Action;
using JaltaNex;
using ActionLib.Controls;

namespace GALDANEXActions.DateTime
{
    public class GetDateTime : DisplayableCommand
    {
        public override Control _getDisplayable()
        {
            List<DataElement> datas = new List<DataElement>();
            if (!string.IsNullOrEmpty(dateTime))
            {
                // Must match the 14-digit pattern exactly; any other non-empty value makes
                // ParseExact throw.
                System.DateTime dt = System.DateTime.ParseExact(dateTime, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                string field = StringGenerator.translateString("#date") + "-" + StringGenerator.translateString("#time");
                datas.Add(new DataElement(field, dt.ToString("dd/MM/yyyy HH:mm")));
            }
            return new DataDisplayer(datas);
        }

        /// <summary>
        /// Stays empty until a _run call succeeds, which keeps _getDisplayable from parsing.
        /// </summary>
        string dateTime = "";
        public override int _run(List<ParameterInfo> actionParams)
        {
            int errorCode;
            if (FiscalPrinterManager.Instance.openPrinTer(out errorCode))
            {
                errorCode = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetTime(out dateTime);
            }
            return errorCode;
        }
        public override void fill(List<ParamaterBase> parameters)
        {
        }
        
    }
}
