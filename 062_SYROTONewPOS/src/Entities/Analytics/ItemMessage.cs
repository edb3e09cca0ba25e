
/*
 * Describes one line item for analytics: its name, code, category and currency as strings, price
 * and quantity as decimals, and a transaction id string of the same kind TransactionMessage
 * exposes. Each property is a plain pass-through to its field, so nothing is validated or computed
 * here.
 */
namespace SYROTO.NewPOS.Entities.Analytics
{
    using System.Runtime.Serialization;

    public class ItemMessage : GenericMessage
    {

        private string _itemName;
        /// <summary>
        /// Price and quantity are kept apart and no line total is derived; decimal holds fractional
        /// quantities such as 0.5 exactly.
        /// </summary>
        private decimal _itemprice;
        private decimal _itemquantity;
        private string _itemCode;
        private string _itemCategory;
        private string _currencyCode;
        private string _transactionId;

        [DataMember]
        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; }
        }

        [DataMember]
        public decimal ItemPrice
        {
            get { return _itemprice; }
            set { _itemprice = value; }
        }

        [DataMember]
        public decimal ItemQuantity
        {
            get { return _itemquantity; }
            set { _itemquantity = value; }
        }

        [DataMember]
        public string ItemCode
        {
            get { return _itemCode; }
            set { _itemCode = value; }
        }
        [DataMember]
        public string ItemCategory
        {
            get { return _itemCategory; }
            set { _itemCategory = value; }
        }

        [DataMember]
        public string CurrencyCode
        {
            get { return _currencyCode; }
            set { _currencyCode = value; }
        }

        [DataMember]
        public string TransactionId
        {
            get { return _transactionId; }
            set { _transactionId = value; }
        }
    }
}
