using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TalvaBex
{
    /// <summary>
    /// An item of a restaurant order; its record is 92 characters: entry id 12, code 20,
    /// text 40, quantity 4, price 8, discount 8.
    /// </summary>
    [ComVisible(true)]
    public class Item
    {
        internal const int RECORD_SIZE = 92;
        public int nEntryId;
        public string strItemCode;
        public string strItemText;
        public int nQuantity;
        public int nUnitPrice;
        public int nDiscount;
        public int nDepartmentIndex;

        internal static Item read(FieldReader r)
        {
            return new Item
            {
                nEntryId = r.num(12),
                strItemCode = r.str(20).Trim(),
                strItemText = r.str(40).Trim(),
                nQuantity = r.num(4),
                nUnitPrice = r.num(8),
                nDiscount = r.num(8)
            };
        }
    }

    /// <summary>
    /// The items of an order, filled page by page.
    /// </summary>
    [ComVisible(true)]
    public class ItemList
    {
        public Item[] items = new Item[0];
        public int itemCount;

        public ItemList()
        {
        }

        public ItemList(int totalCount)
        {
            items = new Item[totalCount];
        }

        /// <summary>
        /// A page: item count 4, then that many records, placed from startIndex on.
        /// </summary>
        public bool tryParse(byte[] data, int startIndex, ref int pageCount)
        {
            try
            {
                FieldReader r = new FieldReader(data);
                pageCount = r.num(4);
                for (int i = 0; i < pageCount; i++)
                    items[startIndex + i] = Item.read(r);
                itemCount += pageCount;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// An open order: id 4, item count 4, total 12.
    /// </summary>
    [ComVisible(true)]
    public class Order
    {
        public int nOrderId;
        public int nItemCount;
        public long nTotal;
    }

    [ComVisible(true)]
    public class OrderList
    {
        public Order[] orders = new Order[0];

        /// <summary>
        /// Order count 4, then the orders.
        /// </summary>
        public bool tryParse(byte[] data)
        {
            try
            {
                FieldReader r = new FieldReader(data);
                int count = r.num(4);
                Order[] read = new Order[count];
                for (int i = 0; i < count; i++)
                    read[i] = new Order { nOrderId = r.num(4), nItemCount = r.num(4), nTotal = r.lng(12) };
                orders = read;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A card payment authorized but not yet used by an order: amount 12, acquirer 4,
    /// authorization code 12.
    /// </summary>
    [ComVisible(true)]
    public class AuthorizedPayment
    {
        public long amount;
        public int acquirerID;
        public string authorizationCode;
    }

    [ComVisible(true)]
    public class AuthorizedPaymentList
    {
        public AuthorizedPayment[] payments = new AuthorizedPayment[0];

        public bool tryParse(byte[] data)
        {
            try
            {
                FieldReader r = new FieldReader(data);
                int count = r.num(4);
                AuthorizedPayment[] read = new AuthorizedPayment[count];
                for (int i = 0; i < count; i++)
                    read[i] = new AuthorizedPayment { amount = r.lng(12), acquirerID = r.num(4), authorizationCode = r.str(12).Trim() };
                payments = read;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// What closes a completed order: the receipt it was printed on and its tenders.
    /// </summary>
    [ComVisible(true)]
    public class CompletedOrderInfo
    {
        public int nOrderId;
        public string strDate;
        public string strSerialNumber;
        public int Zno;
        public int nReceiptNo;
        public int nTenderCount;
        public Tender[] tenders = new Tender[0];
    }

    /// <summary>
    /// A state the FCU observers are told about.
    /// </summary>
    public interface IState
    {
    }
}
