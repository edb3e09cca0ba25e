using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TalvaBex.Serializable
{
    /// <summary>
    /// Sales and VAT total of one department in a Z report.
    /// </summary>
    public class DepartmentTotal
    {
        public int Index;
        public int Total;
        public int Vat;
    }

    /// <summary>
    /// Totals of one group (fiscal document kind) of a Z report.
    /// </summary>
    public class ZReportGroup
    {
        public long TotalSales;
        public long TotalVat;
        public long Count;
        public long AbordCount;
        public long AbortTotal;
        public long AbortItemTotal;
        public long DiscountTotal;
        public long CashTotal;
        public long CreditTotal;
        public long TicketTotal;
        public long TicketCount;
        public long CumulativeSales;
        public long CumulativeVat;
        public long FiscalCount;
        public long EJ_FREE_LINE;
        public List<DepartmentTotal> departmentTotals = new List<DepartmentTotal>();
    }

    /// <summary>
    /// Z number, fiscal receipt count, date (dd/MM/yyyy), time (HH:mm) and whether the FCU closed
    /// the day by itself.
    /// </summary>
    public class ZReportMetaData
    {
        public int No;
        public int FisNo;
        public string Date = "";
        public string Time = "";
        public int Auto;
    }

    /// <summary>
    /// The Z report file the FCU writes for fcuZFile (XML).
    /// </summary>
    public class ZReportData
    {
        public ZReportMetaData MetaData = new ZReportMetaData();
        public List<ZReportGroup> GroupFields = new List<ZReportGroup>();

        public static ZReportData deserialize(string fileName)
        {
            using (FileStream fs = File.OpenRead(fileName))
                return (ZReportData)new XmlSerializer(typeof(ZReportData)).Deserialize(fs);
        }

        public void serialize(string fileName)
        {
            using (FileStream fs = File.Create(fileName))
                new XmlSerializer(typeof(ZReportData)).Serialize(fs, this);
        }
    }
}
