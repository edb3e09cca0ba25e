/*
 * Reads version and identity strings from the fiscal printer and shows them as a nine-row table.
 * _run opens the printer and stores the fcuAppVersions2 result in appver. _getDisplayable lists
 * its fields, passing the battery voltage and both unique identifiers through
 * ReplaceBatteryVoltageMsg first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActionLib;
using TalvaBex;
using JaltaNex.Action;
using JaltaNex;
using System.Windows.Controls;
using ActionLib.Controls;

namespace GALDANEXActions.info
{
    class VersionInformation : DisplayableCommand
    {
        /// <summary>
        /// Filled only by _run; _getDisplayable reads whatever the last run left here.
        /// </summary>
        AppVersion appver;

      
        public override Control _getDisplayable()
        {
            List<DataElement> versionInfoElements = new List<DataElement>();
           

            versionInfoElements.Add(new DataElement(StringGenerator.translateString(StringContainer.FISCAL_VERSION), appver.fiscalAppVersion));
            versionInfoElements.Add(new DataElement(StringGenerator.translateString(StringContainer.EVENT_VERSION), appver.eventLog));
            versionInfoElements.Add(new DataElement(StringGenerator.translateString(StringContainer.MEMORY_VERSION), appver.fiscalMemory));
            versionInfoElements.Add(new DataElement(StringGenerator.translateString(StringContainer.SECUREIC_VERSION), appver.secureIC));
            versionInfoElements.Add(new DataElement(StringGenerator.translateString(StringContainer.KERNEL_VERSION), appver.kernelVersion));
            versionInfoElements.Add(new DataElement(StringGenerator.translateString(StringContainer.SYSTEM_DATE), appver.systemDate));
            versionInfoElements.Add(new DataElement(StringGenerator.translateString(StringContainer.BATTERY_VOLTAGE), ReplaceBatteryVoltageMsg(appver.batteryVoltage)));
            versionInfoElements.Add(new DataElement(StringGenerator.translateString(StringContainer.EVENTLOG_UNIQUEID), ReplaceBatteryVoltageMsg(appver.eventLogUniqueId)));
            // The two unique-identifier rows also go through ReplaceBatteryVoltageMsg, which
            // changes them only if they contain the same prefix text.
            versionInfoElements.Add(new DataElement(StringGenerator.translateString(StringContainer.FM_UNIQUEID), ReplaceBatteryVoltageMsg(appver.FMUniqueId)));

            return new DataDisplayer(versionInfoElements);
        }

        public override int _run(List<ParameterInfo> actionParams)
        {
            int result;

            // If opening fails, openPrinTer's own code is returned and appver is left as it was.
            if (FiscalPrinterManager.Instance.openPrinTer(out result))
            {
                result = FiscalPrinterManager.Instance.FiscalPrinter.fcuAppVersions2(out appver);
                return  result;
            }
            else
                return result;         
        }

        public override void fill(List<ParamaterBase> parameters)
        {
          
        }
        /// <summary>
        /// Removes every occurrence of "BATTERY VOLTAGE:" but not a space after it, e.g. "BATTERY
        /// VOLTAGE: 3.1V" becomes " 3.1V". Null, empty or prefix-free input is returned unchanged.
        /// </summary>
        private string ReplaceBatteryVoltageMsg(string  batteryVoltage)
        {
            string returnVal = batteryVoltage;

            if (!string.IsNullOrEmpty(batteryVoltage))
            {
                if (batteryVoltage.Contains("BATTERY VOLTAGE:"))
                    returnVal = batteryVoltage.Replace("BATTERY VOLTAGE:", "");
            }
            return returnVal;

        }




    }
}
