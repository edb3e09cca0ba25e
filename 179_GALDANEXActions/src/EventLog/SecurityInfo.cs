/*
 * Reads the device's security status string and shows it decoded. _run fills securityString from
 * the printer. _getDisplayable then slices it into fixed-width fields and turns each of the four
 * two-character flag fields into translated descriptions of their set bits. It lists every field,
 * with the raw string highlighted first. Fields that differ from their all-zero no-error value get
 * the important display style. _getDisplayable needs a successful _run first, because
 * securityString starts null.
 */
using ActionLib;
using ActionLib.Controls;
using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace GALDANEXActions.EventLog
{
    class SecurityInfo : DisplayableCommand
    {
        /// <summary>
        /// Null until _run succeeds. _getDisplayable needs at least 44 characters, or Substring
        /// throws.
        /// </summary>
        string securityString;
        public override Control _getDisplayable()
        {
            int start = 0;
            // Layout by offset: 0 security flag (2), 2 events (2), 4 environment (2), 6 FM status
            // (2), 8 soft error (4), 12 pincode (8), 20 device serial (12), 32 certificate serial
            // (12), 44 characters in total.
            string securityFlagAll = securityString.Substring(start,2);
            start += 2;
            string eventsOccured = securityString.Substring(start, 2);
            start += 2;
            string curEnvironment = securityString.Substring(start, 2);
            start += 2;
            string fmStatus = securityString.Substring(start, 2);
            start += 2;
            string softError = securityString.Substring(start, 4);
            start += 4;
            string pincode = securityString.Substring(start, 8);
            start += 8;
            string deviceserial = securityString.Substring(start, 12);
            start += 12;
            string certSerial = securityString.Substring(start, 12);

            List<DataElement> datas = new List<DataElement>();
            datas.Add(new DataElement(StringGenerator.translateString(StringContainer.SECURITY_STRING), securityString, DISPLAY_STYLES.STYLE_VALUE_HIGHLIGHT));
            // Each flag row's style compares only with 00. So security flag 80 is decoded as no
            // error but still gets the important style.
            datas.Add(new DataElement(StringGenerator.translateString(StringContainer.SECURTY_FLAG), getSecurityFlag(securityFlagAll),getDisplayStyleForFlag(securityFlagAll,"00")));
            datas.Add(new DataElement(StringGenerator.translateString(StringContainer.EVENTS), getEventStr(eventsOccured), getDisplayStyleForFlag(eventsOccured, "00")));
            datas.Add(new DataElement(StringGenerator.translateString(StringContainer.CURRENT_ENVIRONMENT), getCurEnvironment(curEnvironment), getDisplayStyleForFlag(curEnvironment, "00")));
            datas.Add(new DataElement(StringGenerator.translateString(StringContainer.FM_STATUS), getFMStatus(fmStatus), getDisplayStyleForFlag(fmStatus, "00")));
            datas.Add(new DataElement(StringGenerator.translateString(StringContainer.SOFT_ERROR), getErorCodeString(softError), getDisplayStyleForFlag(softError, "0000")));
            // The pincode and both serials are shown exactly as sliced, with the default style.
            datas.Add(new DataElement(StringGenerator.translateString(StringContainer.PINCODE), pincode));
            datas.Add(new DataElement(StringGenerator.translateString(StringContainer.SERIALNO), deviceserial));
            datas.Add(new DataElement(StringGenerator.translateString(StringContainer.CERTIFICATE) + StringGenerator.translateString(StringContainer.SERIALNO), certSerial));
            return new DataDisplayer(datas);
        }

        /// <summary>
        /// Only an exact match with noerror gets the normal style; any other value gets the
        /// important style.
        /// </summary>
        private DISPLAY_STYLES getDisplayStyleForFlag(string flag, string noerror)
        {
            return (string.Compare(flag, noerror) == 0 ? DISPLAY_STYLES.STYLE_VALUE : DISPLAY_STYLES.STYLE_VALUE_IMPORTANT);
        }
        /// <summary>
        /// Returns the four soft error characters unchanged, with no lookup.
        /// </summary>
        private string getErorCodeString(string SoftError)
        {
            return SoftError;
        }

        /// <summary>
        /// Each hex digit is its own bit group: the second character maps bits 1, 2, 4 and 8 to
        /// flags, and the first maps bits 1 and 2 to flags2. Example: 21 gives first digit 2, the
        /// training-mode text, and second digit 1, the mesh-tampered FM text. Convert.ToInt32
        /// throws on a non-hex character.
        /// </summary>
        private string getFMStatus(string fiscalMemory)
        {
            if (fiscalMemory == "00") return StringGenerator.translateString(StringContainer.NO_ERROR);
            int flag1 = Convert.ToInt32(fiscalMemory[1].ToString(), 16);
            int flag0 = Convert.ToInt32(fiscalMemory[0].ToString(), 16);
            string[] flags = { StringGenerator.translateString(StringContainer.MESH_TAMPERED) + ":FM", StringGenerator.translateString(StringContainer.BATTERY_LOW) + ":FM", StringGenerator.translateString(StringContainer.INTEGRITY_ERROR) + ":section1", StringGenerator.translateString(StringContainer.INTEGRITY_ERROR) + ":section2" };
            string[] flags2 = { StringGenerator.translateString(StringContainer.FM_NOT_INITED), StringGenerator.translateString(StringContainer.DEVICE_IN_TRAINING_MODE) };
            string flag1Str = getFlagString(flag1, new int[] { 0x01, 0x02, 0x04, 0x08 }, flags);
            string flag2Str = getFlagString(flag0, new int[] { 0x01, 0x02 }, flags2);
            // The second-digit text comes first, and a newline separates the two groups only when
            // both are non-empty.
            if (!string.IsNullOrEmpty(flag2Str)) flag1Str += ((!string.IsNullOrEmpty(flag1Str)) ? "\n" + flag2Str : flag2Str);
            // Falls back to the unknown text when no listed bit is set. Example: 40 has
            // first-digit bit 4, which has no entry.
            return (string.IsNullOrEmpty(flag1Str) ? StringGenerator.translateString(StringContainer.UNKNOWN) : flag1Str);
        }

        /// <summary>
        /// Same scheme, but the first digit checks bits 2, 4 and 8, so a value such as 10 yields
        /// the unknown text.
        /// </summary>
        private string getCurEnvironment(string environment)
        {
            if (environment == "00") return StringGenerator.translateString(StringContainer.NO_ERROR);
            int flag1 = Convert.ToInt32(environment[1].ToString(), 16);
            int flag0 = Convert.ToInt32(environment[0].ToString(), 16);
            string[] flags = { StringGenerator.translateString(StringContainer.TAMPER_OPEN) + ":1", StringGenerator.translateString(StringContainer.TAMPER_OPEN) + ":2", StringGenerator.translateString(StringContainer.FM_MESH_ERROR_EL), StringGenerator.translateString(StringContainer.EVENT_MESH_TEMPERED) };
            string[] flags2 = { StringGenerator.translateString(StringContainer.FM_NOT_PRESENT), StringGenerator.translateString(StringContainer.SD_NOT_PRESENT), StringGenerator.translateString(StringContainer.SERVICE_MODE) };
            string flag1Str = getFlagString(flag1, new int[] { 0x01, 0x02, 0x04, 0x08 }, flags);
            string flag2Str = getFlagString(flag0, new int[] { 0x02, 0x04, 0x08 }, flags2);
            if (!string.IsNullOrEmpty(flag2Str)) flag1Str += ((!string.IsNullOrEmpty(flag1Str)) ? "\n" + flag2Str : flag2Str);
            return (string.IsNullOrEmpty(flag1Str) ? StringGenerator.translateString(StringContainer.UNKNOWN) : flag1Str);
        }

        /// <summary>
        /// Same scheme; the first digit checks only bits 2 and 4, for FM removed and SD removed.
        /// </summary>
        private string getEventStr(string eventsOccured)
        {
            if (eventsOccured == "00") return StringGenerator.translateString(StringContainer.NO_ERROR);
            int flag1 = Convert.ToInt32(eventsOccured[1].ToString(), 16);
            int flag0 = Convert.ToInt32(eventsOccured[0].ToString(), 16);
            string[] flags = { StringGenerator.translateString(StringContainer.TAMPER_OPENED) + ":1", StringGenerator.translateString(StringContainer.TAMPER_OPENED) + ":2", StringGenerator.translateString(StringContainer.FM_MESH_ERROR_EL), StringGenerator.translateString(StringContainer.EVENT_MESH_TEMPERED) };
            string[] flags2 = { StringGenerator.translateString(StringContainer.FM_REMOVED), StringGenerator.translateString(StringContainer.SD_REMOVED) };
            string flag1Str = getFlagString(flag1, new int[] { 0x01, 0x02, 0x04, 0x08 }, flags);
            string flag2Str = getFlagString(flag0, new int[] { 0x02, 0x04 }, flags2);
            if (!string.IsNullOrEmpty(flag2Str)) flag1Str += ((!string.IsNullOrEmpty(flag1Str)) ? "\n" + flag2Str : flag2Str);
            return (string.IsNullOrEmpty(flag1Str) ? StringGenerator.translateString(StringContainer.UNKNOWN) : flag1Str);
        }

        /// <summary>
        /// 80 also counts as no error here. Other values decode normally: for 81, the second digit
        /// 1 gives the sabotage text, and first-digit bit 8 has no entry.
        /// </summary>
        private string getSecurityFlag(string securityFlag)
        {
            if (securityFlag == "00" || securityFlag == "80") return StringGenerator.translateString(StringContainer.NO_ERROR);
            int flag1 = Convert.ToInt32(securityFlag[1].ToString(),16);
            int flag0 = Convert.ToInt32(securityFlag[0].ToString(),16);
            string []flags = { StringGenerator.translateString(StringContainer.SABOTAGE), StringGenerator.translateString(StringContainer.LOG_LOW_BATTERY), StringGenerator.translateString(StringContainer.NON_FISCAL_MODE), StringGenerator.translateString(StringContainer.DATE_TIME_ERROR) };
            string []flags2 = { StringGenerator.translateString(StringContainer.EVENT_LOG_NOT_INIT), StringGenerator.translateString(StringContainer.DM_INTEGRITY_ERROR), StringGenerator.translateString(StringContainer.EVENT_INTEGRITY_ERROR) };
            string flag1Str = getFlagString(flag1, new int[] { 0x01, 0x02, 0x04, 0x08 }, flags);
            string flag2Str = getFlagString(flag0, new int[] { 0x01, 0x02, 0x04 }, flags2);
            if (!string.IsNullOrEmpty(flag2Str)) flag1Str += ((!string.IsNullOrEmpty(flag1Str)) ? "\n" + flag2Str : flag2Str);
            return (string.IsNullOrEmpty(flag1Str) ? StringGenerator.translateString(StringContainer.UNKNOWN) : flag1Str);
        }

        /// <summary>
        /// Appends " - " plus the label of each mask fully set in flag, in mask order, then drops
        /// the leading separator. Example: flag 5 with masks 1, 2, 4, 8 gives the first and third
        /// labels joined by " - ". keys needs at least as many entries as values.
        /// </summary>
        private string getFlagString(int flag, int[] values, string[] keys)
        {
            string str = "";
            for(int i= 0;i < values.Length;i++)
            {
                if ((values[i] & flag) == values[i]) str += " - " + keys[i];
            }
            if (str.StartsWith(" - ")) str = str.Substring(3);
            return str;
        }

        /// <summary>
        /// Fills securityString for the next _getDisplayable call. If opening fails, the field
        /// keeps its previous value.
        /// </summary>
        public override int _run(List<ParameterInfo> actionParams)
        {
            int errorCode;
            if (FiscalPrinterManager.Instance.openPrinTer(out errorCode))
            {
                errorCode = FiscalPrinterManager.Instance.FiscalPrinter.fcuGetSecurityInfo(out securityString);
            }
            return errorCode;
        }

        public override void fill(List<ParamaterBase> parameters)
        {
        }
    }
}
