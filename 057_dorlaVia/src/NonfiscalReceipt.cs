/*
 * XML-serialisable totals for non-fiscal receipts: store and register ids, Z number, counts and
 * amounts for sales, cancellations, discounts and each payment kind. Each rate in KdvData has one
 * KDV entry with its rate, amount and base. Properties marked XmlIgnore hold running values for
 * the current receipt and are not written out. A new instance starts with an empty VAT list and an
 * empty serial number.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace dorlaVia{
    public class KDV {

        public int KDVORAN { get; set; }
        public long KDVTUTAR { get;set; }
        public int KDVMATRAHI { get; set; }
    }

    public class NonFiscalReceipt
    {

        public NonFiscalReceipt() {
            KdvData = new List<KDV>();
            SERI_NO = "";
        
        }

        public string storeid { get; set; }
        public string registerNo { get; set; }
        public DateTime date { get; set; }
        public DateTime time { get; set; }

        /// <summary>
        /// The XmlIgnore properties below are not part of the saved XML.
        /// </summary>
        [XmlIgnore]
        public long CurrentReceiptTotal { get; set; }
        [XmlIgnore]
        public long CurrentReceiptVatTotal { get; set; }
        [XmlIgnore]
        public long CurrentReceiptTenderTotal { get; set; }

        [XmlIgnore]
        public long ReceiptNumber { get; set; }



        public long Z_TUTARI { get; set; }
        public long Z_KDV_TUTARI { get; set; }
        public int SATIS_FIS_SAYISI { get; set; }
        public int IPTAL_FIS_SAYISI { get; set; }
        public long IPTAL_FIS_TUTARI { get; set; }
        public long IPTAL_MAL_TUTARI { get; set; }
        public long INDIRIM_TUTARI { get; set; }
        public long NAKIT { get; set; }
        public long KREDI_KARTI { get; set; }
        public long TicketAmount { get; set; }
        public long TicketCount { get; set; }
        public long DIGER_ODEMELER { get; set; }
        public long EKIP_YEMEGI_TOPLAM { get; set; }
        public int EKIP_YEMEGI_ADEDI { get; set; }
        public int Z_NO { get; set; }
        public String SERI_NO { get; set; }
        public List<KDV> KdvData { get; set; }
    }
}
