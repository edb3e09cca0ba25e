/*
 * Turns one transaction event XML element into four export records (order, payments, items and
 * components), filling each from the element's Order node and from product data looked up by
 * product code. The constructor must build the order record first. Payment parsing reads the
 * order's translated POD and the cashless payment details gathered while the order was parsed.
 * Item parsing reads the order's sale type, digital offers, rewards and promotions, and it raises
 * each promotion's quantity. A voided sale yields four null records. SetOrderRecordId links the
 * other three records to the order once its record id is known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using ZaldeVio.Framework;
using CookComputing.XmlRpc;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.SimplifiedStld.Model;

namespace ZaldeVio.Plugin.SimplifiedStld
{
    /// <summary>
    /// Each instance parses exactly one transaction, because it keeps per-transaction state (the
    /// item sequence counter and the cashless payment list) in fields.
    /// </summary>
    public class StldParser
    {
        /// <summary>
        /// The four parsed records are public and all stay null when the constructor returns early
        /// for a voided sale.
        /// </summary>
        public Record Order;
        public Record Payments;
        public Record Items;
        public Record Components;
        /// <summary>
        /// Product lookups by numeric code; a null result means the code is unknown, and every
        /// caller handles that case.
        /// </summary>
        IProductsDb _productsDB;
        /// <summary>
        /// Running item number shared by the whole item tree of this transaction; it starts at 0
        /// and only grows.
        /// </summary>
        private int _sequence;
        /// <summary>
        /// The Order node's EventsDetail element, or a new empty element when the order has none.
        /// </summary>
        private XElement _eventsDetailElement;
        /// <summary>
        /// Filled while the order is parsed (Ev_CashlessPaymentDetails events), then attached by
        /// reference to every payment, so every tender points at this same list.
        /// </summary>
        List<CashlessPayments> cashlessPayments = new List<CashlessPayments>();

        public StldParser(
            string posId,
            XElement TrxEvent,
            Config config,
            IProductsDb ProductsDB)
        {
            // The products DB is stored before any early return.
            _productsDB = ProductsDB;
            // we are processing a voided transaction
            if (TrxEvent.GetAttribute("Type", null) == "TRX_Sale" && TrxEvent.Element("TRX_Sale").GetAttribute("status", null) == "Voided")
            {
                // A voided sale is recognised only for TRX_Sale events whose status is exactly
                // "Voided"; other transaction types are parsed normally.
                this.Order = null;
                this.Payments = null;
                this.Items = null;
                this.Components = null;
                return;
            }

            // Every step below finds its node through the Type attribute; for example, Type
            // "TRX_Refund" selects the TRX_Refund child and then its Order child.
            this._eventsDetailElement = ProcessSaleEvents(TrxEvent);

            // The order must be parsed first: it fills cashlessPayments and the promotion, offer
            // and reward lists that the following steps read or update.
            this.Order = StldParseOrder(TrxEvent, config);
            // The order's POD is already translated to a short code (such as "CSO"), which is what
            // payment channel selection switches on.
            this.Payments = StldParsePayments(((Order)this.Order.Data).POD, TrxEvent, config);         //Payments
            this.Items = StldParseItems(TrxEvent, config);
            this.Components = StldParseComponents(TrxEvent, config);
        }


        /// <summary>
        /// Precondition: the order's Header.RecordId must already be set, and the parser must not
        /// be for a voided sale, where all four records are null and this would throw. CreateHeader
        /// leaves every OrderRecordId at 0 until this runs.
        /// </summary>
        public void SetOrderRecordId()
        {
            this.Payments.Header.OrderRecordId = this.Order.Header.RecordId;
            this.Items.Header.OrderRecordId = this.Order.Header.RecordId;
            this.Components.Header.OrderRecordId = this.Order.Header.RecordId;
        }


        /// <summary>
        /// If the transaction child or its Order node is missing, the chained Element calls throw;
        /// only a missing EventsDetail falls back to an empty element.
        /// </summary>
        private XElement ProcessSaleEvents(XElement TrxEvent)
        {
            string TransactionType = TrxEvent.GetAttribute("Type", "");
            return TrxEvent.Element(TransactionType).Element("Order").Element("EventsDetail") ?? new XElement("EventsDetail");
        }

        /// <summary>
        /// Builds the order record: common key, timestamp and type fields, day part, discount
        /// tenders, promotions, offers, rewards, customer, sales channel, POD, totals, suggested
        /// items, cashless payment details and table service attributes.
        /// </summary>
        private Record StldParseOrder(XElement TrxEvent, Config config)
        {
            Record newRecord;
            string TransactionType = TrxEvent.GetAttribute("Type", "");

            XElement trxNode = TrxEvent.Element(TransactionType);
            XElement OrderNode = trxNode.Element("Order");

            newRecord = new Record("Order");
            CreateHeader(newRecord.Header, config);

            var order = new Order();
            // The timestamp arrives from setCommomValues already reformatted as
            // "yyyy-MM-ddTHH:mm:ss.fff", which is why it is parsed back with that exact pattern.
            setCommomValues(OrderNode, TransactionType, ref order.OrderKey, ref order.OrderTimeStamp, ref order.TransactionType, ref order.VoidedRecordId);

            DateTime time = DateTime.ParseExact(order.OrderTimeStamp, "yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
            // Subtracting the date leaves only the time of day; for example, 13:45:10.250 becomes
            // a TimeSpan of 13h45m10.250s for the day part table.
            order.DayPart = config.DayPartTable.GetDayPart(time - time.Date);

            //Order => Order Discounts
            var tenders = OrderNode.Element("Tenders");
            // Without a Tenders node, OrderDiscounts and both discount totals are not assigned
            // here.
            if (tenders != null)
            {
                var orderDiscountTenders = tenders.Elements("Tender");
                decimal TotalOrderDiscounts = 0;
                order.OrderDiscounts = new List<OrderDiscounts>();
                foreach (var tender in orderDiscountTenders)
                {
                    // Only tenders of kind 1, 2, 3 or 8 count as order discounts; "continue" skips
                    // every other tender to the next loop pass. A tender without a TenderKind
                    // element throws here.
                    switch (tender.Element("TenderKind").Value)
                    {
                        case "1":       // filter global sales
                        case "2":
                        case "3":
                        case "8":
                            break;
                        default:
                            continue;
                    }
                    var orderDiscount = new OrderDiscounts();
                    orderDiscount.DiscountId = Convert.ToInt32(tender.Element("TenderId").Value);
                    orderDiscount.DiscountDescription = tender.Element("DiscountDescription").Value;
                    orderDiscount.DiscountAmount = Convert.ToDecimal(tender.Element("TenderAmount").Value, CultureInfo.InvariantCulture);
                    order.OrderDiscounts.Add(orderDiscount);


                    // Running sum of the kept tenders; for example, discounts of 1.50 and 0.75
                    // give 2.25.
                    TotalOrderDiscounts = TotalOrderDiscounts + orderDiscount.DiscountAmount;


                }
                // The same sum goes into both totals.
                order.TotalOrderDiscounts = TotalOrderDiscounts;
                order.TotalGlobalDiscounts = TotalOrderDiscounts;
            }


            //Order => Promotions
            order.Promotions = new List<Promotions>();            

            // Only the first Promotions element is read; promotions must be loaded before offers,
            // rewards and items, which look their names up by id.
            XElement Itempromos = OrderNode.Elements("Promotions").FirstOrDefault();

            if (Itempromos != null)
            {
                foreach (var Itempromotion in Itempromos.Elements("Promotion"))
                {
                    // A missing promotionId gives null, which Convert.ToInt32 turns into 0.
                    string PromotionItemId = Itempromotion.GetAttribute("promotionId", null);
                    var promotion = new Promotions();
                    promotion.PromotionID = Convert.ToInt32(PromotionItemId);                    
                    // The quantity starts at 0: item parsing later adds one for every
                    // PromotionApplied at any level, and promotionCounter names an application
                    // rather than counting them.
                    promotion.Quantity = 0;

                    promotion.PromotionName = Itempromotion.GetAttribute("promotionName", null);
                    promotion.PromotionAmount = Convert.ToDecimal(Itempromotion.GetAttribute("discountAmount", null), CultureInfo.InvariantCulture);
                   
                    order.Promotions.Add(promotion);
                }
            }


            //Order => DigitalOffers
            var DigitalOffers = OrderNode.Elements("Offers");
            order.DigitalOffers = new List<DigitalOffers>();
            foreach (var DigitalOffer in DigitalOffers)
            {
                var digitalOffers = new DigitalOffers();
                digitalOffers.DigitalOfferID = Convert.ToInt32(DigitalOffer.GetAttribute("offerId", null));
                digitalOffers.CustomerId = Convert.ToInt32(DigitalOffer.GetAttribute("customerId", null));
                digitalOffers.DigitalOfferName = DigitalOffer.GetAttribute("offerName", null);
                digitalOffers.Quantity = 1;
                digitalOffers.DigitalOffersAmount = Convert.ToDecimal(DigitalOffer.GetAttribute("discountAmount", null), CultureInfo.InvariantCulture);
                digitalOffers.PromotionID = Convert.ToInt32(DigitalOffer.GetAttribute("promotionId", null));
                int DigitaOfferPromotionId = Convert.ToInt32(DigitalOffer.GetAttribute("promotionId", null));
                // Takes the name of the first promotion with a matching id; with no match,
                // PromotionName stays unset.
                foreach (var promo in order.Promotions)
                {
                    if (promo.PromotionID == DigitaOfferPromotionId)
                    {
                        digitalOffers.PromotionName = promo.PromotionName;
                        break;
                    }
                }
                order.DigitalOffers.Add(digitalOffers);
            }


         

            //Order => Rewards
            var Rewards = OrderNode.Elements("Rewards");
            order.Rewards = new List<Rewards>();
            foreach (var Reward in Rewards)
            {
                var rewards = new Rewards();
                rewards.RewardId = Convert.ToInt32(Reward.GetAttribute("rewardId", null));
                rewards.RewardName = Reward.GetAttribute("rewardName", null);
                rewards.Quantity = 1;
                rewards.RewardAmount = Convert.ToDecimal(Reward.GetAttribute("discountAmount", null), CultureInfo.InvariantCulture);
                rewards.PromotionId = Convert.ToInt32(Reward.GetAttribute("promotionId", null));
                int PromotionId = Convert.ToInt32(Reward.GetAttribute("promotionId", null));
                foreach (var promo in order.Promotions)
                {
                    if (promo.PromotionID == PromotionId)
                    {
                        rewards.PromotionName = promo.PromotionName;
                        break;
                    }
                }
                order.Rewards.Add(rewards);
            }


           
            order.RegularPromoIndicator = false;

            //Order => Customer
            var customer = OrderNode.Element("Customer");
            if (customer != null)
            {
                // The customer id is replaced by "XXXXXX" unless exporting it is enabled, and
                // becomes "" when the id attribute is absent. The loyalty card type defaults to -1
                // when the attribute is absent.
                order.CustomerId = (config.exportCustomerId.Value ? customer.GetAttribute("id", null) : "XXXXXX") ?? "";
                order.LoyaltyCardId = customer.GetAttribute("loyaltyCardId", null) ?? "";
                order.LoyaltyCardType = customer.GetAttribute<int>("loyaltyCardType", -1);
            }
            else
            {
                // Without a Customer node, only CustomerId is set; the loyalty fields stay
                // unassigned.
                order.CustomerId = "";
            }

            string OrderSalesChannelService = OrderNode.GetAttribute("orderSrc", "");
            string OrderSalesChannelTransactionData = trxNode.GetAttribute("POD", "");
            string OrderSalesChannelRemoteTransactionData = trxNode.GetAttribute("RemPOD", "");
            // orderSrc takes precedence over POD: an order with orderSrc "1" is "Mobile" even if
            // its POD is the self-ordering kiosk. Only then do the full POD names decide between
            // HHOT, Kiosk and the "Register" fallback.
            if (OrderSalesChannelService == "1")
            {
                order.OrderSalesChannel = "Mobile";
            }
            else if (OrderSalesChannelService == "2")
            {
                order.OrderSalesChannel = "Delivery";
            }
            else if (OrderSalesChannelTransactionData == "HOT (Handheld Order Taker)")
            {
                order.OrderSalesChannel = "HHOT";
            }
            else if (OrderSalesChannelTransactionData == "CSO (Customer Self Ordering)")
            {
                order.OrderSalesChannel = "Kiosk";
            }
            else
            {
                order.OrderSalesChannel = "Register";
            }

            order.POD = TranslatePODString(OrderSalesChannelTransactionData);
            order.REMPOD = TranslatePODString(OrderSalesChannelRemoteTransactionData);

            // Only locally taken orders get an order taker node id.
            switch (order.OrderSalesChannel)
            {
                case "HHOT":
                case "Kiosk":
                case "Register":
                    // The node id is the key's text before the first colon; for example,
                    // "POS0003:1542" gives "POS0003". These channels need a key that contains ':',
                    // otherwise IndexOf returns -1 and Substring throws.
                    order.OrderTakerNodeId = order.OrderKey.Substring(0, order.OrderKey.IndexOf(":"));
                    break;
                default:
                    order.OrderTakerNodeId = null;
                    break;
            }
            order.SaleType = OrderNode.GetAttribute("saleType", "");
            order.TaxAmount = Convert.ToDecimal(OrderNode.GetAttribute("totalTax", ""), CultureInfo.InvariantCulture);
            order.TotalSaleAmountBeforeTax = Convert.ToDecimal(OrderNode.GetAttribute("totalAmount", ""), CultureInfo.InvariantCulture);
            // The order total adds tax to the pre-tax amount; for example, 10.00 plus 0.80 tax
            // gives 10.80.
            order.OrderTotalAmount = order.TotalSaleAmountBeforeTax + order.TaxAmount;
            order.NonProductSaleAmount = Convert.ToDecimal(OrderNode.GetAttribute("nonProductAmount", ""), CultureInfo.InvariantCulture);
            order.NonProductTaxAmount = Convert.ToDecimal(OrderNode.GetAttribute("nonProductTax", ""), CultureInfo.InvariantCulture);
            order.SuggestedItems = new List<SuggestedItems>();

            //Order => Suggest Item
            var sugItem = OrderNode.Element("EventsDetail");
            if (sugItem != null)
            {                
                // Sale events are read in document order, so an acceptance can only mark
                // suggestions that appear before it.
                foreach (var saleEvent in sugItem.Elements("SaleEvent"))
                {                    
                    string TypeSugItem = saleEvent.GetAttribute("Type", null);
                    // The event's payload is the child element named after its Type attribute.
                    var Events = saleEvent.Element(TypeSugItem);
                    switch (TypeSugItem)
                    {
                        case "Ev_SuggestedItem":
                            var suggestedItem = new SuggestedItems();
                            suggestedItem.ProductId = Convert.ToInt32(Events.Element("ProductCode").Value);     
                            suggestedItem.AcceptedIndicator = false; 
                            order.SuggestedItems.Add(suggestedItem);
                            break;

                        case "Ev_AcceptSuggestedItem":
                            // Walks backwards through every suggestion recorded so far and marks
                            // all of those with the accepted product code, not just the most
                            // recent one.
                            var size = order.SuggestedItems.Count - 1;
                            while (size >= 0)
                            {
                                if (order.SuggestedItems[size].ProductId ==Convert.ToInt32(Events.Element("ProductCode").Value))
                                {
                                    order.SuggestedItems[size].AcceptedIndicator = true;
                                }

                                size = size - 1;
                            }
                            break;
                        case "Ev_CashlessPaymentDetails":
                            var payment = new CashlessPayments();
                            // The details are a '|'-separated list of key=value pairs.
                            var arrayPayments = Events.Element("CashlessPaymentDetails").Value.Split('|');

                            for (var i = 0; i < arrayPayments.Length; ++i)
                            {
                                var datapayment = arrayPayments[i];
                                // The key is the text before the first '='; the value is
                                // everything after that first '=', so a value may itself contain
                                // '='. A part with no '=' gets the whole part as both key and
                                // value, and it matches no case.
                                var key = datapayment.Split('=')[0];
                                var value = datapayment.Substring(datapayment.IndexOf('=') + 1);
                                switch (key)
                                {
                                    case "CardType":
                                        payment.CardType = value;
                                        break;
                                    case "IssuingFinancialInstitution":
                                        payment.FinancialInstitution = value;
                                        break;
                                    case "NameOnCard":
                                        // Card holder name, card number, authorization code and
                                        // PCI hash are each masked as "XXXXXX" unless their own
                                        // export flag is enabled. Unknown keys are ignored.
                                        payment.NameOnCard = config.exportNameOnCard.Value ? value : "XXXXXX";
                                        break;
                                    case "CardNumber":
                                        payment.CardNumber = config.exportCardNumber.Value ? value : "XXXXXX";
                                        break;
                                    case "ExpirationDate":
                                        payment.ExpirationDate = value;
                                        break;
                                    case "AuthorizationCode":
                                        payment.AuthorizationCode = config.exportAuthorizationCode.Value ? value : "XXXXXX";
                                        break;
                                    case "PCIVendorGeneratedHashKey":
                                        payment.PciHashKey = config.exportPCIHashKey.Value ? value : "XXXXXX";
                                        break;
                                    case "CashlessPaymentAmount":
                                        payment.CashlessPaymentAmount = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                                        break;
                                }
                            }

                            // One CashlessPayments entry per event goes into the shared list that
                            // StldParsePayments attaches to each tender.
                            cashlessPayments.Add(payment);
                            break;
                        default:
                            // Every other sale event type is skipped.
                            continue;
                    }
                }
            }
            order.ForeignOrderCustomerId = OrderNode.GetAttribute("foreignOrderCustomerId", null);
            order.ForeignOrderId = OrderNode.GetAttribute("foreignOrderId", null);
            order.DeliveryChannel = OrderNode.GetAttribute("deliveryChannel", null);
            order.TableServiceMode = OrderNode.GetAttribute("tableServiceMode", "");
            // A missing table service id becomes the text "-1".
            order.TableServiceId = OrderNode.GetAttribute("tableServiceId", "-1");
            order.TableServiceRedirected = OrderNode.GetAttribute("tableServiceRedirected", null);
            newRecord.Data = order;
            return newRecord;
        }

        /// <summary>
        /// Maps full POD names to short codes; null stays null and any unlisted name is returned
        /// unchanged.
        /// </summary>
        String TranslatePODString(String POD)
        {
            if (POD == null)           
                return null;            
            switch (POD)
            {
                case "Front Counter":
                    return "FC";
                case "Drive Thru":
                    return "DT";
                case "Walk-Thru":
                    return "WT";
                case "Delivery":
                    return "DLV";
                case "GalveRel":
                    return "MCC";
                case "Cold Kiosk":
                    return "CK";
                case "ObviRio":
                    return "MCE";
                case "Cold Kiosk Drink":
                    return "CKD";
                case "CSO (Customer Self Ordering)":
                    return "CSO";
                case "Global HHOT":
                    return "HOT";
                default:
                    return POD;
            }
        }

        /// <summary>
        /// Builds the payments record. Unlike the order's discount list, every Tender becomes a
        /// payment here, whatever its kind.
        /// </summary>
        private Record StldParsePayments(string pod, XElement TrxEvent, Config config)
        {
            Record newRecord;
            string TransactionType = TrxEvent.GetAttribute("Type", "");
            XElement OrderNode = TrxEvent.Element(TransactionType).Element("Order");

            newRecord = new Record("Payments");
            CreateHeader(newRecord.Header, config);

            var Payments = new Payment();

            setCommomValues(OrderNode, TransactionType, ref Payments.OrderKey, ref Payments.OrderTimeStamp, ref Payments.TransactionType, ref Payments.VoidedRecordId);

            string PaymentType = OrderNode.GetAttribute("paymentType", null);
            // Values other than 0, 1 and 2, or a missing attribute, leave PaymentType unassigned;
            // a non-numeric value throws.
            if (PaymentType != null)
            {
                switch (Convert.ToInt32(PaymentType))
                {
                    case 0:
                        Payments.PaymentType = "In store";
                        break;
                    case 1:
                        Payments.PaymentType = "Through mobile";
                        break;
                    case 2:
                        Payments.PaymentType = "Both";
                        break;
                    default:
                        break;

                }
            }

            Payments.Payments = new List<ZaldeVio.Contracts.SimplifiedStld.Model.Payments>();
            var tenders = OrderNode.Element("Tenders");
            if (tenders != null)
            {
                var paymentnodes = tenders.Elements("Tender");
                foreach (var tender in paymentnodes)
                {
                    var payment = new ZaldeVio.Contracts.SimplifiedStld.Model.Payments();
                    payment.TenderId = Convert.ToInt32(tender.Element("TenderId").Value);
                    payment.TenderDescription = tender.Element("TenderName").Value;
                    decimal TenderAmount = Convert.ToDecimal(tender.Element("TenderAmount").Value, CultureInfo.InvariantCulture);
                    // A missing ForeignCurrencyIndicator element means false; a present one must
                    // read "true" or "false" (any case), or Convert.ToBoolean throws.
                    payment.ForeignCurrencyIndicator = tender.Element("ForeignCurrencyIndicator") != null && tender.Element("ForeignCurrencyIndicator").Value != null ? Convert.ToBoolean(tender.Element("ForeignCurrencyIndicator").Value) : false;
                    payment.TenderAmount = TenderAmount;
                    // A tender with no PaymentChannel element is treated as "Restaurant".
                    payment.PaymentChannel = tender.Element("PaymentChannel") != null ? tender.Element("PaymentChannel").Value : "Restaurant";                    

                    // "Restaurant" becomes "Register" unless the order's short POD code names a
                    // kiosk, handheld or delivery channel; explicit other channels are kept as
                    // given.
                    if ((payment.PaymentChannel != null) && (payment.PaymentChannel.Equals("Restaurant")))
                    {
                        payment.PaymentChannel = "Register";
                        switch (pod)
                        {
                            case "CSO": payment.PaymentChannel = "Kiosk"; break;
                            case "HOT": payment.PaymentChannel = "HHOT"; break;
                            case "DLV": payment.PaymentChannel = "Call Center"; break;
                        }
                    }

                    // Each tender receives the same list reference, holding every cashless detail
                    // of the order rather than only its own.
                    payment.CashlessPayments = cashlessPayments;
                    Payments.Payments.Add(payment);
                }
            }

            newRecord.Data = Payments;
            return newRecord;
        }

        /// <summary>
        /// Builds the items record: common fields, the customer id with the same masking as the
        /// order, and the item tree read from the Order node's Item children.
        /// </summary>
        private Record StldParseItems(XElement TrxEvent, Config config)
        {
            Record newRecord;
            string TransactionType = TrxEvent.GetAttribute("Type", "");
            XElement OrderNode = TrxEvent.Element(TransactionType).Element("Order");

            newRecord = new Record("Items");
            CreateHeader(newRecord.Header, config);

            var Items = new Items();
            setCommomValues(OrderNode, TransactionType, ref Items.OrderKey, ref Items.OrderTimeStamp, ref Items.TransactionType, ref Items.VoidedRecordId);
            var customer = OrderNode.Element("Customer");
            if (customer != null)
            {
                Items.CustomerId = (config.exportCustomerId.Value ? customer.GetAttribute("id", null) : "XXXXXX") ?? "";
            }
            else
            {
                Items.CustomerId = "";
            }

            // "PARENT_ITEM" marks the top level, so those items get no parent menu item id and are
            // never value meal components.
            Items.OrderItems = RecursiveGetItemAndChildren(OrderNode, "PARENT_ITEM");

            newRecord.Data = Items;
            return newRecord;
        }

        /// <summary>
        /// Builds one OrderItems per Item child of parentItem and recurses into each item with the
        /// item's own type attribute as parent_type. Product data fills only the fields inside the
        /// product check; an unknown code leaves description, quantity, sequence, level and prices
        /// at their defaults.
        /// </summary>
        private List<OrderItems> RecursiveGetItemAndChildren(XElement parentItem, string parent_type)
        {
            var orderItems = new List<OrderItems>();
            foreach (var item in parentItem.Elements("Item"))
            {
                var orderItem = new OrderItems();
                
                orderItem.ProductId = Convert.ToInt32(item.GetAttribute("code", null));                
                var product = _productsDB.LoadProductByCode(orderItem.ProductId);
                if (product != null)
                {
                    orderItem.ProductDescription = product.LongName;
                    orderItem.QuantitySold = Convert.ToInt32(item.GetAttribute("qty", null));
                    Int32.TryParse(item.GetAttribute("deliveryLaterQty", null), out orderItem.DeliveryLaterQty);
                    Int32.TryParse(item.GetAttribute("deliveryEarlyQty", null), out orderItem.DeliveryEarlyQty);
                    // The sequence is assigned before the children are parsed, so numbers follow
                    // depth-first order: a parent, then all its descendants, then its next
                    // sibling.
                    orderItem.Sequence = _sequence++;
                    orderItem.Level = Convert.ToInt32(item.GetAttribute("level", null));
                    orderItem.SalePrice = Convert.ToDecimal(item.GetAttribute("totalPrice", null), CultureInfo.InvariantCulture);

                    if (product.PriceList.Pricing.Any())
                    {
                        decimal listPrice = 0;
                        var pricing = product.PriceList.Pricing;
                        // The order record must already exist because its sale type selects the
                        // price list: "TakeOut" uses TAKEOUT, "Other" uses OTHER, anything else
                        // uses EATIN. A missing price key leaves the list price at 0.
                        switch (((Order)Order.Data).SaleType)
                        {
                            case "TakeOut":
                                pricing.TryGetValue("TAKEOUT", out listPrice);
                                break;
                            case "Other":
                                pricing.TryGetValue("OTHER", out listPrice);
                                break;
                            default:
                                pricing.TryGetValue("EATIN", out listPrice);
                                break;
                        }
                        orderItem.ListPrice = listPrice;
                        orderItem.SecondaryProductIndicator = product.Secondary;
                    }

                    orderItem.SecondaryProductIndicator = product.Secondary;
                    if (orderItem.SecondaryProductIndicator)
                    {
                        orderItem.PrimaryProductId = product.PrimaryProductCode;
                        var primaryProduct = _productsDB.LoadProductByCode(product.PrimaryProductCode);
                        if (primaryProduct != null)
                        {
                            orderItem.PrimaryProductDescription = primaryProduct.LongName;
                        }
                    }
                    else
                    {
                        orderItem.PrimaryProductId = 0;
                    }
                }

                // Turns the unit list price into a line price; for example, 3.49 with quantity 2
                // gives 6.98. For unknown products both are 0.
                orderItem.ListPrice = orderItem.ListPrice * orderItem.QuantitySold;
                orderItem.ValueMealComponentIndicator = parent_type == "VALUE_MEAL";


                orderItem.Discounts = new List<Discounts>();
                // Elements over the sequence collects Discount children from every Discounts
                // element; with none, the list simply stays empty.
                var Discounts = item.Elements("Discounts");
                if (Discounts != null)
                {
                    foreach (var Discount in Discounts.Elements("Discount"))
                    {
                        var discount = new Discounts();
                        discount.Id = Convert.ToInt32(Discount.GetAttribute("id", ""));
                        discount.Description = Discount.GetAttribute("description", "");
                        discount.Amount = Convert.ToDecimal(Discount.GetAttribute("amount", ""), CultureInfo.InvariantCulture);
                        orderItem.Discounts.Add(discount);
                    }
                }

                var itemDiscounts = item.Elements("PromotionApplied");
                bool promoViaOffersOrPromotionIndicator = itemDiscounts.Any();
                if (promoViaOffersOrPromotionIndicator)
                {
                    foreach (var itemDiscount in itemDiscounts)
                    {
                        var discount = new Discounts();
                        // An offerId or rewardId of -1 (the default when absent) means the
                        // application has no offer or reward. When several entries share an id,
                        // the name comes from the last one.
                        if (itemDiscount.GetAttribute<int>("offerId", -1) >= 0)
                        {
                            discount.DigitalOfferId = Convert.ToInt32(itemDiscount.GetAttribute("offerId", ""));
                            foreach (var Offer in ((Order)Order.Data).DigitalOffers)
                            {
                                if (Offer.DigitalOfferID == discount.DigitalOfferId)
                                {
                                    discount.DigitalOfferName = Offer.DigitalOfferName;
                                }
                            }
                        }

                        if (itemDiscount.GetAttribute<int>("rewardId", -1) >= 0)
                        {
                            discount.RewardId = Convert.ToInt32(itemDiscount.GetAttribute("rewardId", ""));
                            foreach (var Reward in ((Order)Order.Data).Rewards)
                            {
                                if (Reward.RewardId == discount.RewardId)
                                {
                                    discount.RewardName = Reward.RewardName;
                                }
                            }
                        }

                        discount.PromotionId = Convert.ToInt32(itemDiscount.GetAttribute("promotionId", ""));
                        // The first promotion with a matching id gives the name and has its
                        // quantity raised by one. For example, a promotion applied to two items
                        // ends with quantity 2.
                        foreach (var Promo in ((Order)Order.Data).Promotions)
                        {
                            if (Promo.PromotionID == discount.PromotionId)
                            {
                                discount.PromotionName = Promo.PromotionName;
                                ++Promo.Quantity;
                                break;
                            }
                        }

                        discount.PromotionAmount = Convert.ToDecimal(itemDiscount.GetAttribute("discountAmount", ""), CultureInfo.InvariantCulture);
                        // Promotion discounts reuse the generic Description and Amount fields, so
                        // they read like ordinary discounts.
                        discount.Description = discount.PromotionName;
                        discount.Amount = discount.PromotionAmount;
                        
                        orderItem.Discounts.Add(discount);
                    }
                }

                orderItem.PromoViaOffersOrPromotionIndicator = promoViaOffersOrPromotionIndicator;
                // The item counts as a regular promotion when its qtyPromo is above zero.
                orderItem.RegularPromoIndicator = Convert.ToInt32(item.GetAttribute("qtyPromo", "")) > 0;
                if (parent_type != "PARENT_ITEM")
                {
                    // Below the top level, parentItem is the enclosing Item, so its code is the
                    // parent menu item id.
                    orderItem.ParentMenuItemID = Convert.ToInt32(parentItem.GetAttribute("code", ""));
                }
                orderItem.ItemSelectedForChoiceIndicator = (item.GetAttribute("action", "") == "CHOICE");
                orderItem.ModifiedItem = item.GetAttribute("grillQty", "") != "0";

                string isUpcharge = item.GetAttribute("isUpcharge", null);
                if (isUpcharge != null)
                {
                    // UpchargeIndicator is set only when the attribute exists, and then it must
                    // read "true" or "false".
                    orderItem.UpchargeIndicator = Convert.ToBoolean(isUpcharge);
                }

                orderItem.CustomParameters = new List<CustomParameters>();
                if (product != null)
                {
                    // Every entry of the product's custom data is copied as a name and value
                    // string.
                    foreach (KeyValuePair<string, object> dictionaryItem in product.CustomData)
                    {
                        var customParameter = new CustomParameters();
                        customParameter.Name = dictionaryItem.Key;
                        customParameter.Value = Convert.ToString(dictionaryItem.Value);
                        orderItem.CustomParameters.Add(customParameter);
                    }
                }

                // Children must be parsed before the substitution step below, which rewrites their
                // product ids.
                orderItem.ChildItems = RecursiveGetItemAndChildren(item, item.GetAttribute("type", ""));

                #region Substitution item handling

                // Substitution needs a known product that has comments, child items and production
                // data with a target item and at least one source item.
                if (product != null &&
                    product.CommentsList.Any() &&
                    orderItem.ChildItems.Any() &&
                    product.ProductionData != null &&
                    product.ProductionData.TargetSubstitutionItem != 0 &&
                    product.ProductionData.SourceSubstitutionItems.Any() &&
                    product.ProductionData.TargetSubstitutionItem != 0)

                {
                    // some comments for certain items needs to be substituted
                    for (int c = 0; c < product.CommentsList.Count(); ++c)
                    {
                        // A direct child whose code equals a comment code and appears among the
                        // source items gets the target id; for example, with comment 8001, sources
                        // {8001} and target 8500, a child 8001 becomes 8500. Only the id changes;
                        // grandchildren are not touched.
                        var comment = product.CommentsList.ElementAt(c);
                        for (int ex = 0; ex < orderItem.ChildItems.Count(); ++ex)
                        {
                            var modification = orderItem.ChildItems.ElementAt(ex);
                            if (modification.ProductId == comment.Code && product.ProductionData.SourceSubstitutionItems.Contains(modification.ProductId))
                            {
                                modification.ProductId = product.ProductionData.TargetSubstitutionItem;
                            }
                        }
                    }
                }

                #endregion Substitution item handling

                orderItems.Add(orderItem);
            }

            return orderItems;
        }

        /// <summary>
        /// Builds the components record: common fields plus a flat list of every item at any depth,
        /// each carrying its direct child items as components.
        /// </summary>
        private Record StldParseComponents(XElement TrxEvent, Config config)
        {
            var record = new Record("Components");

            string TransactionType = TrxEvent.GetAttribute("Type", "");
            XElement OrderNode = TrxEvent.Element(TransactionType).Element("Order");

            CreateHeader(record.Header, config);

            var components = new Components();
            setCommomValues(OrderNode, TransactionType, ref components.OrderKey, ref components.OrderTimeStamp, ref components.TransactionType, ref components.VoidedRecordId);

            //Loop from Items --> Item, Item/Components --> Component
            components.OrderItems = RecursiveGetOrderItems(OrderNode);

            record.Data = components;
            return record;
        }

        /// <summary>
        /// Flattens the item tree depth-first: each item is added, then all of its descendants
        /// directly after it. For example, Meal &gt; Burger &gt; Pickle gives [Meal, Burger,
        /// Pickle], and each of those items is also listed as a component of its parent.
        /// </summary>
        private List<OrderItem> RecursiveGetOrderItems(XElement parentItem)
        {
            var _orderItems = new List<OrderItem>();

            foreach (var orderItem in parentItem.Elements("Item"))
            {
                var orderItemParameter = new OrderItem();

                orderItemParameter.ProductId = Convert.ToInt32(orderItem.GetAttribute("code", ""));                
                var product = _productsDB.LoadProductByCode(orderItemParameter.ProductId);                
                if (product != null)
                {
                    orderItemParameter.Description = product.LongName;                    
                }

                orderItemParameter.QuantitySold = Convert.ToInt32(orderItem.GetAttribute("qty", ""));
                orderItemParameter.ItemSelectedForChoiceIndicator = (orderItem.GetAttribute("action", "") == "CHOICE");

                // Components are the item's direct child Item elements.
                orderItemParameter.Components = RecursiveGetItemComponents(orderItem);
                _orderItems.Add(orderItemParameter);

                //Child Items
                _orderItems.AddRange(RecursiveGetOrderItems(orderItem));
            }
            return _orderItems;
        }

        /// <summary>
        /// Reads only the direct Item children of parentItem and does not descend further. Each
        /// child must carry a grillModifier attribute, and under modifier "0" also grillQty and
        /// action, because Attribute(...).Value throws when an attribute is missing.
        /// </summary>
        private List<ItemComponents> RecursiveGetItemComponents(XElement parentItem)
        {
            var _ItemComponents = new List<ItemComponents>();
            foreach (var Components in parentItem.Elements("Item"))
            {
                var ItemComponents = new ItemComponents();

                int ComponentId = Convert.ToInt32(Components.GetAttribute("code", ""));
                var productComponents = _productsDB.LoadProductByCode(ComponentId);                

                int parentId;
                // The parent product is looked up again for each child; an unparsable code gives
                // 0.
                Int32.TryParse(parentItem.GetAttribute("code", ""), out parentId);
                var parentProduct = _productsDB.LoadProductByCode(parentId);
                ProductDbComponent Composition = null;      //representa a composicao do produto (Alface, tomate, etc)
                if (parentProduct != null)
                {
                    if (parentProduct.CompositionList != null)
                    {
                        // Finds the composition entry for this component in the parent's recipe;
                        // if several entries share the code, the last one wins.
                        foreach (var item in parentProduct.CompositionList)
                        {
                            if (item.Code == ComponentId)
                            {
                                Composition = item;
                            }
                        }
                    }                    
                }
                ItemComponents.ComponentId = Convert.ToInt32(Components.GetAttribute("code", ""));
                ItemComponents.Description = Components.GetAttribute("description", "");

                var grillModifier = Components.Attribute("grillModifier").Value;
                switch (grillModifier)
                {
                    case "0":
                        int GrillQuantity;
                        Int32.TryParse(Components.Attribute("grillQty").Value, out GrillQuantity);
                        // A positive grill quantity is an addition, named by the action: ADD gives
                        // Add, RECIPE gives Extra, COMMENT gives Plain and anything else gives
                        // Sub. A grill quantity of zero means no grill command.
                        if (GrillQuantity > 0)
                        {
                            switch (Components.Attribute("action").Value)
                            {
                                case "ADD":
                                    ItemComponents.GrillCommand = "Add";
                                    break;
                                case "RECIPE":
                                    ItemComponents.GrillCommand = "Extra";
                                    break;
                                case "COMMENT":
                                    ItemComponents.GrillCommand = "Plain";
                                    break;
                                default:
                                    ItemComponents.GrillCommand = "Sub";
                                    break;
                            }
                        }
                        else if (GrillQuantity == 0)
                        {
                            ItemComponents.GrillCommand = null;
                        }
                        else
                        {
                            // A negative quantity is a removal: "Rem" when the remaining amount
                            // still reaches the recipe minimum, otherwise "No". For example, with
                            // default 2 and minimum 0, grillQty -1 leaves 1, so the command is
                            // Rem; with default 1 and minimum 1, it leaves 0, so the command is
                            // No.
                            ItemComponents.GrillCommand = "No";
                            if (Composition != null && Composition.MinQuantity <= (GrillQuantity + Composition.DefaultQuantity))
                            {
                                ItemComponents.GrillCommand = "Rem";
                            }
                        }
                        break;
                    case "1":
                        // Modifiers "1" and "2" ignore the quantity; any other modifier leaves
                        // GrillCommand unassigned.
                        ItemComponents.GrillCommand = "Light";
                        break;
                    case "2":
                        ItemComponents.GrillCommand = "Only";
                        break;
                }

                var isPlainComment = false;
                if (productComponents != null && productComponents.Tags!=null)
                {
                    foreach (var item in productComponents.Tags)
                    {
                        if (item == "PLAIN_COMMENT")
                        {
                            isPlainComment = true;
                        }
                    }
                }
                // The checks run in order, so a product tagged PLAIN_COMMENT is a comment even if
                // its action is RECIPE.
                if (isPlainComment==true) 
                {
                    ItemComponents.Type = "Comment";
                }
                else if (Components.GetAttribute("type", null) == "COMMENT")
                {
                    ItemComponents.Type = "Comment"; //Comentario    
                }
                else if (Components.GetAttribute("action", null) == "RECIPE")
                {
                    ItemComponents.Type = "Recipe"; // Removivel    
                }
                else
                {
                    ItemComponents.Type = "CanAdd"; //Adicioneal    
                }
                ItemComponents.QuantitySold = Convert.ToInt32(Components.GetAttribute("qty", ""));
                if (Composition != null)
                {
                    // DefaultQuantity is set only when the parent's recipe lists this component.
                    ItemComponents.DefaultQuantity = Composition.DefaultQuantity;
                }
                ItemComponents.PriceAdjustment = 0.0m;
                _ItemComponents.Add(ItemComponents);
            }

            return _ItemComponents;
        }

        /// <summary>
        /// Header timestamps come from the local clock when the record is built, not from the
        /// order.
        /// </summary>
        private void CreateHeader(ZaldeVio.Contracts.SimplifiedStld.Model.Header h, Config config)
        {
            // The round-trip "O" format carries seven fractional digits and possibly an offset;
            // keeping 23 characters leaves exactly the milliseconds.
            h.RecordTimestamp = DateTime.Now.ToString("O").Substring(0, 23); // format yyyy-MM-ddTHH:mm:ss.fff
            h.StoreId = config.StoreId.Value;
            h.OrderRecordId = 0;
        }

        /// <summary>
        /// All four records call this with the same Order node, so they share one key, timestamp
        /// and transaction type.
        /// </summary>
        private void setCommomValues(XElement orderElement, string eventType, ref string OrderKey, ref string OrderTimeStamp, ref string TransactionType, ref string VoidedRecordId)
        {
            OrderKey = orderElement.GetAttribute("key", "");
            // convert Timestamp
            string strOrderTimeStamp = orderElement.GetAttribute("Timestamp", "").PadRight(17, '0');
            OrderTimeStamp = DateTime.ParseExact(strOrderTimeStamp, "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture)
                .ToString("yyyy-MM-ddTHH:mm:ss.fff");

            switch (eventType)
            {
                case "TRX_Sale":
                    TransactionType = "Sale";
                    VoidedRecordId = "";
                    break;
                case "TRX_Refund":
                    TransactionType = "Refund";
                    VoidedRecordId = "";
                    break;
                case "TRX_Waste":
                    TransactionType = "Waste";
                    VoidedRecordId = "";
                    break;
                case "TRX_Overring":
                    // An overring is exported as "Void", and its own order key goes into
                    // VoidedRecordId; every other type gets an empty VoidedRecordId, and unknown
                    // types also get an empty TransactionType.
                    TransactionType = "Void";
                    VoidedRecordId = orderElement.GetAttribute("key", "");
                    break;
                default:
                    TransactionType = "";
                    VoidedRecordId = "";
                    break;
            }
        }
    }
}
