/*
 * An exception that carries a CustomerData object. The constructors that take no CustomerData set
 * a new empty instance instead. The value survives serialization through the matching pair of
 * GetObjectData and the protected serialization constructor.
 */
using System;
using ZaldeVio.Contracts.PosContracts.Offers;
using System.Runtime.Serialization;

namespace ZaldeVio.Framework.Exceptions
{
    [Serializable]
    public class OfferExpiredException:Exception
    {
        public CustomerData CustomerData { get; set; }

        public OfferExpiredException(CustomerData customerData)
        {
            CustomerData = customerData;
        }

        public OfferExpiredException()
        {
            CustomerData = new CustomerData();
        }

        public OfferExpiredException(string message) : base(message)
        {
            CustomerData = new CustomerData();
        }

        public OfferExpiredException(string message, Exception inner) : base(message, inner)
        {
            CustomerData = new CustomerData();
        }

        protected OfferExpiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the entry that GetObjectData writes under the same "CustomerData" key, so both
            // keys must stay identical.
            CustomerData = ((CustomerData) info.GetValue("CustomerData", typeof (CustomerData)));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call comes first so the standard exception fields are stored next to
            // CustomerData.
            base.GetObjectData(info, context);
            info.AddValue("CustomerData", CustomerData);
        }
    }
}
