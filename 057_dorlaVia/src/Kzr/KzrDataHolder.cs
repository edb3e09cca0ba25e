/*
 * Turns a ZReportData into one flat record of Z-report totals and writes it as NEWPOSZLOG XML.
 * from fills the fields through ZReportDataValueParser, reorders the date and time and derives a
 * whole-number rate for each department VAT row; storeid and registerNo are left for the caller.
 * XmlSerializer drives WriteXml, which writes a single ZDETAIL element. When VatDataHolder is not
 * null, the VAT part is always eight KDVORANI/KDVTUTARI/KDVMATRAHI triplets: four fixed rates,
 * then four zero rows. Writing also replaces VatDataHolder with that padded list and hands the
 * same list to Definitions.dh, so the instance's VAT rows change once it has been serialized.
 */
using TalvaBex;
using TalvaBex.Serializable;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace dorlaVia.Kzr
{
    /// <summary>
    /// With IXmlSerializable the serializer writes this root element itself and calls WriteXml for
    /// its content, so ZDETAIL always ends up inside NEWPOSZLOG.
    /// </summary>
    [XmlRoot("NEWPOSZLOG")]
    public class KzrDataHolder : IXmlSerializable
    {
        public KzrDataHolder()
        {
            this.VatDataHolder = new List<VatDataHolder>(8);
        }

        /// <summary>
        /// Equals the number of VAT triplets that writeVatElements pads the output up to.
        /// </summary>
        public const int VAT_LEN = 8;

        /// <summary>
        /// from does not fill storeid or registerNo. They go into both ZDETAIL and the file name,
        /// so they appear as 0 unless a caller sets them before saving.
        /// </summary>
        public int storeid;
        public int registerNo;
        public int FisNo;

        /// <summary>
        /// setDateFrom fills these as digit strings; WriteXml writes the empty defaults when from
        /// was not used.
        /// </summary>
        public string date = "";
        public string time = "";
        public int Z_TUTARI;
        public int Z_KDV_TUTARI;

        public int SATIS_FIS_SAYISI;
        /// <summary>
        /// After from this holds one row per department total. WriteXml replaces it with the
        /// four-rate list padded to eight rows, and Definitions.dh then holds this same list
        /// object.
        /// </summary>
        public List<VatDataHolder> VatDataHolder = new List<VatDataHolder>();

        public long CumulativeSales;
        public long CumulativeVat;
       
        public int IPTAL_FIS_SAYISI;
        public int IPTAL_FIS_TUTARI;
        public int IPTAL_MAL_TUTARI;
        public int INDIRIM_TUTARI;

        public int NAKIT;
        public int KREDI_KARTI;
        public int TICKET;
        public int TICKET_COUNT;
        public int DIGER_ODEMELER;
        public int Z_NO;
        public string SERI_NO = "";

        private List<VAT> VatList = new List<VAT>();

        /// <summary>
        /// Fills every field except storeid and registerNo: totals and counts come from
        /// ZReportDataValueParser, FisNo and Z_NO from the report's MetaData, and SERI_NO from the
        /// non-fiscal receipt instance in Definitions.
        /// </summary>
        internal static KzrDataHolder from(ZReportData zrd)
        {
            KzrDataHolder holder = new KzrDataHolder();
            ZReportDataValueParser reportParser = new ZReportDataValueParser(zrd);
            holder.setDateFrom(zrd);
            holder.Z_TUTARI = reportParser.getTotal();
            holder.Z_KDV_TUTARI = reportParser.getVatTotal();
            holder.SATIS_FIS_SAYISI = reportParser.getReceiptCount();
            holder.setVatData(reportParser.getDeptTotals());
            holder.IPTAL_FIS_SAYISI = reportParser.getCanceledReceiptCount();
            holder.IPTAL_FIS_TUTARI = reportParser.getCanceledReceiptAmount();
            holder.IPTAL_MAL_TUTARI = reportParser.getCanceledProductTotal();
            holder.INDIRIM_TUTARI = reportParser.getDiscountTotal();
            holder.NAKIT = reportParser.getCashAmount();
            holder.KREDI_KARTI = reportParser.getCreditCardTotal();
            holder.TICKET = reportParser.getTicketAmount();
            holder.TICKET_COUNT = reportParser.getTicketCount();
            holder.FisNo = zrd.MetaData.FisNo;
            holder.CumulativeSales =  reportParser.getCumulativeSales();
            holder.CumulativeVat = reportParser.getCumulativeVat();
            holder.DIGER_ODEMELER = reportParser.getPaymentTotalsOtherThanCreditAndCash();
            holder.Z_NO = zrd.MetaData.No;
            holder.SERI_NO = Definitions.getNonFiscalReceiptInst().SERI_NO;
            
            return holder;
        }

        /// <summary>
        /// The rate is derived from the amounts: percent = round(100 × Vat / (Total − Vat)). For
        /// Total 118 and Vat 18 the net is 100 and the rate is 18. A net of zero or less gives 0
        /// instead of dividing by it. Math.Round on a decimal rounds halves to the even neighbour,
        /// so 8.5 becomes 8.
        /// </summary>
        private void setVatData(List<DepartmentTotal> list)
        {
            VatDataHolder = list.Select(o => new VatDataHolder()
                                                 {
                                                     percent = (o.Total - o.Vat) > 0 ? (int)System.Math.Round((new decimal(100) * o.Vat) / (o.Total - o.Vat)) : 0,
                                                     vatInclusiveTotal = o.Total,
                                                     vatOnlyTotal = o.Vat
                                                 }).ToList();
        }

        /// <summary>
        /// Reverses the three '/'-separated date parts, so the third part leads, and drops the
        /// separators. The time keeps its first two ':' parts and always ends in 00, so 14:05 gives
        /// 140500. A date with fewer than three parts, or a time with fewer than two, throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void setDateFrom(ZReportData zrd)
        {
            string[] splittedString = zrd.MetaData.Date.Split(new[] { '/' });
            date = splittedString[2] + splittedString[1] + splittedString[0];
            splittedString = zrd.MetaData.Time.Split(new[] { ':' });
            time = string.Format("{0}{1}00", splittedString[0], splittedString[1]);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reading back is not supported, so XmlSerializer.Deserialize on this type throws.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Element order here is the output order. The VAT triplets sit between SATIS_FIS_SAYISI
        /// and IPTAL_FIS_SAYISI, and TICKET and TICKET_COUNT are written under the YEMEK_FIS names.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            LogManager logManager = new LogManager();
            writer.WriteStartElement("ZDETAIL");
            writer.WriteElementString("storeid", storeid.ToString());
            writer.WriteElementString("registerNo", registerNo.ToString());
            writer.WriteElementString("date", date);
            writer.WriteElementString("time", time);
            writer.WriteElementString("Z_TUTARI", Z_TUTARI.ToString());
            writer.WriteElementString("Z_KDV_TUTARI", Z_KDV_TUTARI.ToString());
            writer.WriteElementString("SATIS_FIS_SAYISI", SATIS_FIS_SAYISI.ToString());
            writeVatElements(writer,VatDataHolder);
            writer.WriteElementString("IPTAL_FIS_SAYISI", IPTAL_FIS_SAYISI.ToString());
            writer.WriteElementString("IPTAL_FIS_TUTARI", IPTAL_FIS_TUTARI.ToString());
            writer.WriteElementString("IPTAL_MAL_TUTARI", IPTAL_MAL_TUTARI.ToString());
            writer.WriteElementString("INDIRIM_TUTARI", INDIRIM_TUTARI.ToString());
            writer.WriteElementString("NAKIT", NAKIT.ToString());
            writer.WriteElementString("KREDI_KARTI", KREDI_KARTI.ToString());
            writer.WriteElementString("DIGER_ODEMELER", DIGER_ODEMELER.ToString());
            writer.WriteElementString("YEMEK_FIS_TUTARI", TICKET.ToString());
            writer.WriteElementString("YEMEK_FIS_SAYISI", TICKET_COUNT.ToString());
            writer.WriteElementString("Z_NO", Z_NO.ToString());
            writer.WriteElementString("SERI_NO",SERI_NO.ToString());
            writer.WriteElementString("KUMULATIF_SATIS", CumulativeSales.ToString());
            writer.WriteElementString("KUMULATIF_KDV", CumulativeVat.ToString());
            writer.WriteEndElement();
            
         
        }
        
        /// <summary>
        /// Rows match on the exact integer percent. For input rows with rates 18, 18 and 8, the
        /// result is rows 0 and 1 with zeros, row 8 with the third row's sums and row 18 with the
        /// first two rows' sums.
        /// </summary>
        private List<VatDataHolder> fillMissingValues(List<VatDataHolder> _list)
        {
           
            List<VatDataHolder> returnList = new List<VatDataHolder>();
            // Output always holds exactly these four rates in this order; rates not listed are
            // dropped, the rows of one rate are summed and a missing rate sums to zeros.
            int[] arrKdv = {0, 1, 8, 18};
            for (int i = 0; i < arrKdv.Length; i++)
            {
                List<VatDataHolder> items = _list.FindAll(o => o.percent == arrKdv[i]);
                returnList.Add(new VatDataHolder() { percent = arrKdv[i], vatInclusiveTotal = items.Sum(o => o.vatInclusiveTotal), vatOnlyTotal = items.Sum(o => o.vatOnlyTotal) });
            }
            return returnList;
        }

        /// <summary>
        /// A null list writes no VAT elements and leaves Definitions.dh untouched. Otherwise the
        /// four-rate list becomes indices 1 to 4 and zero rows fill indices 5 to 8.
        /// </summary>
        private void writeVatElements(XmlWriter writer, List<VatDataHolder> VatDataHolder)
        {
            if (VatDataHolder == null)
            {
                return;
            }

            // Fill unknown VAT's with zeros.
             VatDataHolder = this.VatDataHolder = fillMissingValues(VatDataHolder);
            
            for (int i = 0; i < VatDataHolder.Count; i++)
            {
                writeVatElement(writer, (i + 1), VatDataHolder[i]);
            }

            // Definitions.dh gets a fresh holder whose VatDataHolder is this same list. The zero
            // rows added below therefore also grow this.VatDataHolder, leaving both with eight
            // rows.
            Definitions.dh = new KzrDataHolder();
            Definitions.dh.VatDataHolder = VatDataHolder;

            // i starts at the current count, which is 4 here, so four zero rows follow with
            // indices 5 to 8. The list growing inside the loop does not move i, because the bound
            // is the literal 8.
            for (int i = VatDataHolder.Count; i < 8;i++)
            {
                Definitions.dh.VatDataHolder.Add(new Kzr.VatDataHolder());
                writeVatElement(writer, (i + 1), new Kzr.VatDataHolder());
            }
            
        }

        /// <summary>
        /// index is 1-based and becomes the suffix of all three element names. KDVMATRAHI takes
        /// vatInclusiveTotal.
        /// </summary>
        private void writeVatElement(XmlWriter writer, int index, VatDataHolder vatDataHolder)
        {
            writer.WriteElementString("KDVORANI_" + index.ToString(), vatDataHolder.percent.ToString()); //KDV ORANI
            writer.WriteElementString("KDVTUTARI_" + index.ToString(), vatDataHolder.vatOnlyTotal.ToString());//KDV
            writer.WriteElementString("KDVMATRAHI_" + index.ToString(), vatDataHolder.vatInclusiveTotal.ToString());//KDV MATRAHI
        }

        /// <summary>
        /// Writes this object to fileName through XmlSerializer with the serializer's default
        /// settings rather than save's. FileMode.Create replaces any existing file.
        /// </summary>
        internal void deserialize(string fileName)
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
            {
                XmlSerializer xmlS = new XmlSerializer(this.GetType());
                xmlS.Serialize(fs, this);
            }
        }

        /// <summary>
        /// Writes the same XML without indentation and without an XML declaration. The single empty
        /// XmlQualifiedName in ns stops the serializer from adding its default namespace
        /// attributes.
        /// </summary>
        internal void save()
        {

            using (System.IO.FileStream fs = new System.IO.FileStream(getFileName(), System.IO.FileMode.OpenOrCreate))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = false;
                settings.OmitXmlDeclaration = true;

                using (System.Xml.XmlWriter xmlWriter = XmlWriter.Create(fs, settings))
                {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces(new[] { System.Xml.XmlQualifiedName.Empty });
                    XmlSerializer serializer = new XmlSerializer(this.GetType(), "");
                    serializer.Serialize(xmlWriter, this, ns);
                }
            }
        }

        /// <summary>
        /// Builds /FisManTR/KZR/Z{storeid}_{time}{registerNo}_{Z_NO}.xml. The current time is
        /// formatted as yyMMddhhmmss and followed directly by registerNo, and Z_NO goes through
        /// RALMETEC.EditAndGet with width 4. Since the name carries the current second, saves made
        /// in different seconds go to separate files.
        /// </summary>
        private string getFileName()
        {
            return System.IO.Path.Combine("/FisManTR/KZR/", string.Format("Z{0}_{1}{2}_{3}.xml", 
                storeid, 
                System.DateTime.Now.ToString("yyMMddhhmmss"),
                registerNo,
                RALMETEC.EditAndGet(Z_NO, 4)));
        }
    }

    public class VAT
    {
        public VAT()
        {
        }

        public 	int index;
        public int rate;
    }
}

namespace dorlaVia.Kzr
{
    /// <summary>
    /// One VAT row: percent is a whole-number rate, vatOnlyTotal is the tax and vatInclusiveTotal
    /// is the total including it. A default instance is the zero row used for padding.
    /// </summary>
    public class VatDataHolder
    {
           public VatDataHolder() { }

           public int percent;
           public int vatOnlyTotal;
           public int vatInclusiveTotal;
    }
}
