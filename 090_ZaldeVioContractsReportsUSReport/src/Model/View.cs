/*
 * Holds one sale record for reports, filled by a single constructor that converts raw strings. It
 * merges and parses the sale date and time, parses the timestamp, and decrypts customer first and
 * last names; the other values are stored as given. DriveThru reads TableTagId, TenderPos,
 * OrderKey, Major and Minor from it to build its pod fields.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using ZaldeVio.Localization.SecurityLibrary;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public struct View
    {
        /// <summary>
        /// Arguments map to same-named properties by position; many share the type string, so
        /// swapping two still compiles.
        /// </summary>
        public View (
            decimal totalAmount,
            string operatorId,
            decimal grossAmount,
            decimal totalTax,
            string saleDate,
            string saleTime,
            string tenderPos,
            string orderKey,
            string productionSide,
            string orderId,
            string major,
            string minor,
            string orbNumber,
            int pod,
            string orderSrc,
            int type,
            TransactionKind transactionKind,
            SaleStatus saleStatus,
            string tableTagId,
            decimal totalDue,
            string preparationArea,
            string timeStamp,
            int kind,
            int mobileOrderStatus,
            string customerFirstName,
            string customerLastName,
            string customerNickName,
            string shortCode,
            string longCode,
            string curbsideStallNumber,
            TaxMode taxMode)
        {
            TotalAmount = totalAmount;
            OperatorId = operatorId;
            GrossAmount = grossAmount;
            TotalTax = totalTax;
            // Date and time are joined with a space before parsing; the time part is six digits
            // without colons, e.g. 093005, unlike TimeStamp.
            SaleDate = string.Format ("{0} {1}", saleDate, saleTime).ParseExactDateTime ("yyyyMMdd HHmmss");
            TenderPos = tenderPos;
            OrderKey = orderKey;
            ProductionSide = productionSide;
            OrderId = orderId;
            Major = major;
            Minor = minor;
            OrbNumber = orbNumber;
            Pod = pod;
            OrderSrc = orderSrc;
            Type = type;
            TransactionKind = transactionKind;
            SaleStatus = saleStatus;
            TableTagId = tableTagId;
            TotalDue = totalDue;
            PreparationArea = preparationArea;
            // string.Format turns a null timeStamp into an empty string before parsing; this
            // format expects colons in the time part.
            TimeStamp = string.Format ("{0}", timeStamp).ParseExactDateTime ("yyyyMMdd HH:mm:ss");
            Kind = kind;
            MobileOrderStatus = mobileOrderStatus;
            // Null or empty names stay null and skip decryption; only first and last names are
            // decrypted, while the nickname is stored as given.
            CustomerFirstName = string.IsNullOrEmpty(customerFirstName) ? null : customerFirstName.DecryptText ();
            CustomerLastName = string.IsNullOrEmpty(customerLastName) ? null : customerLastName.DecryptText ();
            CustomerNickName = customerNickName;
            ShortCode = shortCode;
            LongCode = longCode;
            CurbsideStallNumber = curbsideStallNumber;
            TaxMode = taxMode;
        }

        public string OrbNumber { get; }

        public decimal TotalAmount { get; }

        public decimal GrossAmount { get; }

        public decimal TotalTax { get; }

        public System.DateTime SaleDate { get; }

        public string TenderPos { get; }

        public string OrderKey { get; }

        public string ProductionSide { get; }
        
        public string OrderId { get; }
       
        public string Major { get; }

        public string Minor { get; }

        public int Pod { get; }

        public string OrderSrc { get; }
       
        public int Type { get; }
       
        public TransactionKind TransactionKind { get; }

        public SaleStatus SaleStatus { get; }
       
        public string TableTagId { get; }

        public decimal TotalDue { get; }
        
        public int MobileOrderStatus { get; }

        public string OperatorId { get; private set; }

        public string PreparationArea { get; private set; }

        public System.DateTime TimeStamp { get; private set; }

        public int Kind { get; }

        public string CustomerFirstName { get; }

        public string CustomerLastName { get; }

        /// <summary>
        /// This is the one property with a public setter; since View is a struct, setting it on a
        /// copy leaves other copies unchanged.
        /// </summary>
        public string CustomerNickName { get; set; }      
        
        public string ShortCode { get; }
        
        public string LongCode { get; }
       
        public string CurbsideStallNumber { get; }
        
        public TaxMode TaxMode { get;  } 

    }
}
