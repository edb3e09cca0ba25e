/*
 * Fetches version and status details from the fiscal printer and displays them as nine labelled
 * rows. _run fills appver through fcuAppVersions2, and _getDisplayable reads its fields, so the
 * display relies on _run having completed with the printer open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActionLib.Paramaters;
using JaltaNex.Action;
using ActionLib.Controls;
using ActionLib;
using JaltaNex;
using TalvaBex;

namespace SupervisorActions.info
{
    internal class VersionInformation : DisplayableCommand
    {
        /// <summary>
        /// Set only by _run, through fcuAppVersions2's out parameter.
        /// </summary>
        AppVersion appver;

        public override System.Windows.Controls.Control _getDisplayable()
        {
            List<DataElement> elemList = new List<DataElement>();
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.FISCAL_VERSION), appver.fiscalAppVersion));
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.EVENT_VERSION), appver.eventLog));
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.MEMORY_VERSION), appver.fiscalMemory));
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.SECUREIC_VERSION), appver.secureIC));
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.KERNEL_VERSION), appver.kernelVersion));
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.SYSTEM_DATE), appver.systemDate));
            // The battery value's own label is stripped so it does not repeat the row's translated
            // label.
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.BATTERY_VOLTAGE), ReplaceBatteryVoltageMsg(appver.batteryVoltage)));
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.EVENTLOG_UNIQUEID), appver.eventLogUniqueId));
            elemList.Add(new DataElement(StringGenerator.translateString(StringContainer.FM_UNIQUEID), appver.FMUniqueId));

            return new DataDisplayer(elemList);
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            int res;
            // When the printer fails to open, appver is left untouched and the open failure code
            // is returned.
            if (FiscalPrinterManager.Instance.openPrinTer(out res))
            {
                res = FiscalPrinterManager.Instance.FiscalPrinter.fcuAppVersions2(out appver);
                return res;
            }
            else return res;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
           
        }

        private string ReplaceBatteryVoltageMsg(String batteryVoltage)
        {
            string str = batteryVoltage;
            // Null or empty input comes back unchanged; otherwise every occurrence of the label is
            // removed, so "BATTERY VOLTAGE:12.1V" becomes "12.1V", while any spaces after the
            // colon remain.
            if (!String.IsNullOrEmpty(batteryVoltage) && batteryVoltage.Contains("BATTERY VOLTAGE:"))
                str = batteryVoltage.Replace("BATTERY VOLTAGE:", "");
            return str;
        }

    }
}
