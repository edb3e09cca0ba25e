using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TalvaBex
{
    /// <summary>
    /// Header of a slip document (invoice and the like) opened with fcuOpenDocument.
    /// </summary>
    [ComVisible(true)]
    public class Document
    {
        public int type;
        public int mode;
        public int totalLineCount;
        public int feedLineCount;
        public int options;
        public string serialNumber;
        public string taxNumber;
        public string slipHeader;
    }

    /// <summary>
    /// One payment: amount in kuruş, text, TenderType, cash-back flag and the authorization code
    /// of a pre-authorized card payment.
    /// </summary>
    [ComVisible(true)]
    public class Tender
    {
        public int nTenderAmount;
        public string strText;
        public int nTenderType;
        public int nCashBack;
        public string strAuthorizationCode;
    }

    /// <summary>
    /// yyyy, MM, dd of a report date; a value type, so an unset date (as in a Receipt) is zeros.
    /// </summary>
    [ComVisible(true)]
    public struct DateInfo
    {
        public int year;
        public int month;
        public int day;

        /// <summary>
        /// ddMMyyyy, the form the FCU reports use.
        /// </summary>
        public string getAsString()
        {
            return day.ToString().PadLeft(2, '0') + month.ToString().PadLeft(2, '0') + year.ToString().PadLeft(4, '0');
        }
    }

    /// <summary>
    /// Owner (store) info: store id 16, terminal id 8, tax id 10, altitude 12, longitude 12.
    /// </summary>
    struct LANNELIXInfo
    {
        public string storeId;
        public string terminalId;
        public string taxID;
        public string altitude;
        public string longtitude;

        internal byte[] getRawCmdInput()
        {
            return FieldReader.toBytes(FieldReader.field(storeId, 16) + FieldReader.field(terminalId, 8) + FieldReader.field(taxID, 10)
                + FieldReader.field(altitude, 12) + FieldReader.field(longtitude, 12));
        }

        internal bool parseFromRawData(byte[] data)
        {
            try
            {
                FieldReader r = new FieldReader(data);
                storeId = r.str(16).Trim();
                terminalId = r.str(8).Trim();
                taxID = r.str(10).Trim();
                altitude = r.str(12).Trim();
                longtitude = r.str(12).Trim();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Fiscal application, fiscal memory, event log, secure IC and kernel versions (10 characters
    /// each), system date 14 (yyyyMMddHHmmss), battery voltage 20 (as the unit prints it, e.g.
    /// "BATTERY VOLTAGE:3.0V"), event log and fiscal memory unique ids (16 each).
    /// </summary>
    [ComVisible(true)]
    public class AppVersion
    {
        public string fiscalAppVersion = "";
        public string fiscalMemory = "";
        public string eventLog = "";
        public string secureIC = "";
        public string kernelVersion = "";
        public string systemDate = "";
        public string batteryVoltage = "";
        public string eventLogUniqueId = "";
        public string FMUniqueId = "";

        public static AppVersion parseFromCmdBytes(byte[] data)
        {
            AppVersion v = new AppVersion();
            FieldReader r = new FieldReader(data);
            v.fiscalAppVersion = r.str(10).Trim();
            v.fiscalMemory = r.str(10).Trim();
            v.eventLog = r.str(10).Trim();
            v.secureIC = r.str(10).Trim();
            v.kernelVersion = r.str(10).Trim();
            v.systemDate = r.str(14).Trim();
            v.batteryVoltage = r.str(20).Trim();
            v.eventLogUniqueId = r.str(16).Trim();
            v.FMUniqueId = r.str(16).Trim();
            return v;
        }
    }

    /// <summary>
    /// TSM connection diagnostic.
    /// </summary>
    [ComVisible(true)]
    public class TSMInfo
    {
        public TSMEthernetConnectionStatus ethernetConnected;
        public TSMConfigType configuration;
        public string localIPAddress;
        public string localNetmask;
        public string localGatewayAddress;
        public string tsmPrimaryIP;
        public string tsmPrimaryPort;
        public IpReachableStatus tsmPrimaryIPReachable;
        public string tsmSecondaryIP;
        public string tsmSecondaryPort;
        public IpReachableStatus tsmSecondIPReachable;
        public string MACAddress;
        public string FiscalReportingTime;

        /// <summary>
        /// Layout: ethernet 1, configuration 1, local ip 15, netmask 15, gateway 15, TSM ip 15,
        /// TSM port 5, TSM reachable 1, secondary TSM ip 15, port 5, reachable 1, MAC address 17,
        /// fiscal reporting time 4 (HHmm; above 2400 the unit does not report).
        /// </summary>
        public static TSMInfo parseFromCmdBytes(byte[] data)
        {
            TSMInfo t = new TSMInfo();
            FieldReader r = new FieldReader(data);
            t.ethernetConnected = (TSMEthernetConnectionStatus)r.num(1);
            t.configuration = (TSMConfigType)r.num(1);
            t.localIPAddress = r.str(15).Trim();
            t.localNetmask = r.str(15).Trim();
            t.localGatewayAddress = r.str(15).Trim();
            t.tsmPrimaryIP = r.str(15).Trim();
            t.tsmPrimaryPort = r.str(5).Trim();
            t.tsmPrimaryIPReachable = (IpReachableStatus)r.num(1);
            t.tsmSecondaryIP = r.str(15).Trim();
            t.tsmSecondaryPort = r.str(5).Trim();
            t.tsmSecondIPReachable = (IpReachableStatus)r.num(1);
            t.MACAddress = r.str(17).Trim();
            t.FiscalReportingTime = r.str(4).Trim();
            return t;
        }
    }

    /// <summary>
    /// One event log record, 30 characters: date 6 (ddMMyy), time 4 (HHmm), source 2,
    /// criticality 1, event type 2, cashier 11, LANNELIX state 1, flag 1, repeat count 2.
    /// </summary>
    public struct EventLog
    {
        public string Date;
        public string Time;
        public uint EventSource;
        public uint CriticalityLevel;
        public int EventType;
        public string EventTypeText;
        public string CashierName;
        public uint LANNELIXState;
        public uint Flag;
        public int RepeatCount;

        internal void parseData(byte[] data)
        {
            FieldReader r = new FieldReader(data);
            Date = r.str(6);
            Time = r.str(4);
            EventSource = (uint)r.num(2);
            CriticalityLevel = (uint)r.num(1);
            EventType = r.num(2);
            EventTypeText = "";
            CashierName = r.str(11);
            LANNELIXState = (uint)r.num(1);
            Flag = (uint)r.num(1);
            RepeatCount = r.num(2);
        }

        public override string ToString()
        {
            return string.Format("{0} {1} source:{2} level:{3} type:{4} cashier:{5} state:{6} flag:{7} repeat:{8}\n",
                Date, Time, EventSource, CriticalityLevel, EventType, CashierName, LANNELIXState, Flag, RepeatCount);
        }
    }

    /// <summary>
    /// Records of the periodic (fiscal memory) receipt report: each 32 characters, date 8
    /// (ddMMyyyy), Z number 4, receipt number 6, total 14.
    /// </summary>
    [ComVisible(true)]
    public class FMReceiptReport
    {
        public struct FMReceipt
        {
            public string date;
            public int zNo;
            public int receiptNo;
            public long total;
        }

        public List<FMReceipt> receipts = new List<FMReceipt>();

        public void parseFMReportData(byte[] data)
        {
            receipts.Clear();
            FieldReader r = new FieldReader(data);
            while (!r.AtEnd)
            {
                FMReceipt rec;
                rec.date = r.str(8);
                rec.zNo = r.num(4);
                rec.receiptNo = r.num(6);
                rec.total = r.lng(14);
                receipts.Add(rec);
            }
        }
    }
}
