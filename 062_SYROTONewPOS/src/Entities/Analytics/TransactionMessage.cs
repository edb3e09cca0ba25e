/*
 * Describes a transaction for analytics: id, store, amount and tax are plain data members, while
 * Status and Discount are marked IgnoreDataMember and instead read and write string entries in
 * CustomMetricDictionary, so their values travel only through that dictionary.
 */
using SYROTO.NewPOS.Common;
using SYROTO.NewPOS.Entities.Analytics.CustomMetrics;
using System.Runtime.Serialization;

namespace SYROTO.NewPOS.Entities.Analytics
{
    public class TransactionMessage : GenericMessage
    {
        private string _transactionId;
        private string storeId;
        private decimal _transactionAmount;
        private decimal _transactionTax;

        [DataMember]
        public string TransactionId
        {
            get { return _transactionId; }
            set { _transactionId = value; }
        }

        [DataMember]
        public string StoreId
        {
            get { return storeId; }
            set { storeId = value; }
        }


        [DataMember]
        public decimal TransactionAmount
        {
            get { return _transactionAmount; }
            set { _transactionAmount = value; }
        }
        [DataMember]
        public decimal TransactionTax
        {
            get { return _transactionTax; }
            set { _transactionTax = value; }
        }


        /// <summary>
        /// gets Transaction Status
        /// </summary>
        [IgnoreDataMember]
        public OrderPaymentStatus Status
        {
            // Without a "Status" key the result is Undefined; otherwise the stored text is parsed
            // as an int, so non-numeric text makes int.Parse throw, while a number matching no
            // enum member is still converted without error.
            get
            {
                if (CustomMetricDictionary.ContainsKey("Status"))
                {
                    return
                        (OrderPaymentStatus)System.Enum.ToObject(typeof(OrderPaymentStatus), int.Parse(CustomMetricDictionary["Status"]));
                }
                return OrderPaymentStatus.Undefined;

            }

            set
            {
                // Stores the enum's integer value as text, so a member with value 2 becomes "2",
                // which the getter parses back.
                CustomMetricDictionary["Status"] = ((int)value).ToString();
            }
        }

        [IgnoreDataMember]
        public decimal Discount
        {
            get
            {
                if (CustomMetricDictionary.ContainsKey("Discount"))
                {
                    return decimal.Parse(CustomMetricDictionary["Discount"], FormatHelper.NFI_DEFAULT);
                }
                return 0;
            }

            set
            {
                // Writes with the same NFI_DEFAULT format the getter parses with, so the decimal
                // separator matches in both directions.
                CustomMetricDictionary["Discount"] = value.ToString(FormatHelper.NFI_DEFAULT);
            }
        }
    }
}
