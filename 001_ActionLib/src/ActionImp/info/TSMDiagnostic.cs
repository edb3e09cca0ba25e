/*
 * Queries TSM diagnostic status from the fiscal printer and shows it as a list of labelled values.
 * fill loads one combo choosing between print-and-display and display only. _run maps that choice
 * to a TSMReportType, calls fcuTSMDiagnostic and keeps the result in tsmInfo. _getDisplayable then
 * turns tsmInfo into DataElements for a DataDisplayer, so it depends on _run having stored a
 * result first. Each element pairs a translated label with a value and a display style, and
 * connection and reachability rows are styled OK or ERROR.
 */
using ActionLib.Controls;
using ActionLib.Paramaters;
using TalvaBex;
using JaltaNex;
using JaltaNex.Action;
using System;
using System.Collections.Generic;

namespace ActionLib.ActionImp.info {

    public class TSMDiagnostic : DisplayableCommand {

        private const int TypePrintReportIndex = 0;
        private bool ComboFilled = false;

        /// <summary>
        /// Written only through the out argument of fcuTSMDiagnostic in _run.
        /// </summary>
        private TSMInfo tsmInfo;
        private List<ParamaterBase> parameterList;
        public List<ParamaterBase> parameters { get => parameterList; set => parameterList = value; }

        /// <summary>
        /// Builds the rows in a fixed order. displayStyle is one variable reset before each status
        /// row, and plain rows use NORMAL.
        /// </summary>
        public override System.Windows.Controls.Control _getDisplayable() {
            // fill data elements
            DISPLAY_STYLES displayStyle;
            string reportingTimeText;
            List<DataElement> myDataElements = new List<DataElement>();

            // Picks a StringContainer key here; it is translated when the element is built just
            // below.
            string myStrEthernetStatus = tsmInfo.ethernetConnected ==
                TSMEthernetConnectionStatus.TSM_ETHERNET_CONNECTED ?
                StringContainer.ETHERNET_CONNECTED :
                StringContainer.ETHERNET_NOT_CONNECTED;
            displayStyle = tsmInfo.ethernetConnected ==
                TSMEthernetConnectionStatus.TSM_ETHERNET_CONNECTED
                ? DISPLAY_STYLES.OK : DISPLAY_STYLES.ERROR;
            DataElement eEthernetStatus = new DataElement(
                StringGenerator.translateString(
                    StringContainer.ETHERNET_STATUS),
                    StringGenerator.translateString(myStrEthernetStatus), displayStyle);
            myDataElements.Add(eEthernetStatus);

            // Any configuration other than DHCP is shown as STATIC.
            string myStrConfiguration = tsmInfo.configuration ==
                TSMConfigType.TSM_CONF_DHCP ?
                StringContainer.DHCP : StringContainer.STATIC;

            DataElement eConfiguration = new DataElement(
                StringGenerator.translateString(StringContainer.CONFIGURATION),
                StringGenerator.translateString(myStrConfiguration),
                DISPLAY_STYLES.NORMAL);

            myDataElements.Add(eConfiguration);

            // Address and port values are shown raw and untranslated, and a null value becomes an
            // empty string.
            DataElement eLocalIp = new DataElement(StringGenerator.translateString(StringContainer.LOCAL_IP),
                tsmInfo.localIPAddress ?? "", DISPLAY_STYLES.NORMAL);
            myDataElements.Add(eLocalIp);

            DataElement eLocalNetmask = new DataElement(StringGenerator.translateString(StringContainer.LOCAL_NETMASK),
                tsmInfo.localNetmask ?? "", DISPLAY_STYLES.NORMAL);
            myDataElements.Add(eLocalNetmask);

            DataElement eLocalGateway = new DataElement(StringGenerator.translateString(StringContainer.LOCAL_GATEWAY),
                tsmInfo.localGatewayAddress ?? "", DISPLAY_STYLES.NORMAL);
            myDataElements.Add(eLocalGateway);

            DataElement eTsmPrimaryIp = new DataElement(StringGenerator.translateString(StringContainer.TSM_PRIMARY_IP),
                tsmInfo.tsmPrimaryIP ?? "", DISPLAY_STYLES.NORMAL);
            myDataElements.Add(eTsmPrimaryIp);

            DataElement eTsmPrimaryPort = new DataElement(
                StringGenerator.translateString(StringContainer.TSM_PRIMARY_PORT),
                tsmInfo.tsmPrimaryPort ?? "", DISPLAY_STYLES.NORMAL);
            myDataElements.Add(eTsmPrimaryPort);

            // The same reachable test chooses both the text key and the style, so the text and the
            // colour always agree.
            string myStrTsmPrimaryReachable = tsmInfo.tsmPrimaryIPReachable == IpReachableStatus.IP_REACHABLE ? StringContainer.REACHABLE : StringContainer.NOT_REACHABLE;
            displayStyle = tsmInfo.tsmPrimaryIPReachable == IpReachableStatus.IP_REACHABLE ? DISPLAY_STYLES.OK : DISPLAY_STYLES.ERROR;
            DataElement eTsmPrimaryReachable = new DataElement(
                StringGenerator.translateString(StringContainer.TSM_PRIMARY_REACHABLE),
                StringGenerator.translateString(myStrTsmPrimaryReachable), displayStyle);
            myDataElements.Add(eTsmPrimaryReachable);

            DataElement TsmSecondIp = new DataElement(StringGenerator.translateString(StringContainer.TSM_SECONDARY_IP),
                tsmInfo.tsmSecondaryIP ?? "", DISPLAY_STYLES.NORMAL);
            myDataElements.Add(TsmSecondIp);

            DataElement eTsmSecondPort = new DataElement(
                StringGenerator.translateString(StringContainer.TSM_SECONDARY_PORT),
                tsmInfo.tsmSecondaryPort ?? "", DISPLAY_STYLES.NORMAL);
            myDataElements.Add(eTsmSecondPort);

            string myStrTsmSecondReachable = tsmInfo.tsmSecondIPReachable == IpReachableStatus.IP_REACHABLE ? StringContainer.REACHABLE : StringContainer.NOT_REACHABLE;
            displayStyle = tsmInfo.tsmSecondIPReachable == IpReachableStatus.IP_REACHABLE ? DISPLAY_STYLES.OK : DISPLAY_STYLES.ERROR;
            DataElement eTsmSecondReachable = new DataElement(
                StringGenerator.translateString(StringContainer.TSM_SECONDARY_REACHABLE),
                StringGenerator.translateString(myStrTsmSecondReachable), displayStyle);
            myDataElements.Add(eTsmSecondReachable);

            // The MAC address is passed through as it is, without a null substitute.
            DataElement eMacAddress = new DataElement(StringGenerator.translateString(
                StringContainer.MAC_ADDRESS), tsmInfo.MACAddress, DISPLAY_STYLES.NORMAL);
            myDataElements.Add(eMacAddress);

            // int.Parse throws on null or non-numeric text. Example: "0930" parses to 930.
            int n = int.Parse(tsmInfo.FiscalReportingTime);
            // Values above 2400 get ERROR style and a fixed message instead of the time. Example:
            // 2500 gives the message, while 2400 itself is shown normally.
            if (n > 2400) {
                displayStyle = DISPLAY_STYLES.ERROR;
                reportingTimeText = "Gönderim Yapilmayacak";
            } else {
                displayStyle = DISPLAY_STYLES.NORMAL;
                // The original string is shown rather than n, so "0930" keeps its leading zero.
                reportingTimeText = tsmInfo.FiscalReportingTime;
            }
            DataElement eFisRepTime = new DataElement(StringGenerator.translateString(StringContainer.FISCAL_REPORTING_TIME),
                reportingTimeText, displayStyle);
            myDataElements.Add(eFisRepTime);

            return new DataDisplayer(myDataElements);
        }

        /// <summary>
        /// Any text other than the two translated entries throws.
        /// </summary>
        private int getReportType(string sReportType) {
            if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.PRINT_SHOW_INFO)) == 0)
                return (int)TSMReportType.PRINT_AND_DISPLAY_REPORT;
            else if (string.Compare(sReportType, StringGenerator.translateString(StringContainer.ONLY_SHOW_INFO)) == 0)
                return (int)TSMReportType.DISPLAY_REPORT;
            else
                throw new Exception("Report type was not valid");
        }

        public override int _run(List<ParameterInfo> actionParams) {
            string selectedIndex = ActionBase.GetValueByID(TypePrintReportIndex, actionParams);
            int reportType = getReportType(selectedIndex);
            int errorResult = 0;

            // If opening fails, tsmInfo keeps whatever it held before.
            if (FiscalPrinterManager.Instance.openPrinTer(out errorResult) == true) {
                errorResult = FiscalPrinterManager.Instance.FiscalPrinter.fcuTSMDiagnostic(reportType, out tsmInfo);
            }
            return errorResult;
        }

        public override void fill(List<ParamaterBase> parameters) {
            this.parameters = parameters;
            foreach (ParamaterBase param in parameters) {
                if (param.ID == TypePrintReportIndex) {
                    // The flag stops a repeated fill from adding the two items again.
                    if (ComboFilled)
                        continue;
                    IParamComboBox comboBox = param as IParamComboBox;
                    comboBox.setDefaultText(StringGenerator.translateString("#select"));
                    List<String> items = new List<string>();
                    items.Add(StringGenerator.translateString(StringContainer.PRINT_SHOW_INFO));
                    items.Add(StringGenerator.translateString(StringContainer.ONLY_SHOW_INFO));
                    comboBox.setItemSource(items, true);
                    ComboFilled = true;
                }

            }
        }
    }
}
