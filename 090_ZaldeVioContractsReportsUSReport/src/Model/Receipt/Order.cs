/*
 * Builds a receipt model for one sale from an IViewRootMap. The constructor reduces the mapped
 * view, promotions, tenders, taxes, items, offers and savings once, and stores the values derived
 * from them: the POS, order, ORB and KS numbers, the table tag, the date text, totals and
 * donations. An order-type object from OrderService.Create, chosen from the view and its tenders,
 * answers most header, footer and visibility questions. The methods here add rules for promo
 * banners, kiosk, mobile and delivery orders. Several methods repeat the same split on OrderSrc
 * and CustomerNickName, and the constructor fills in the nickname first so that split sees it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Configurations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;

#endregion

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    /// <summary>
    /// Receipt-facing wrapper over a reduced View and the OrderType chosen for it. All of its state
    /// is computed in the constructor, and the later methods only read that state.
    /// </summary>
    public class Order
    {
        /// <summary>
        /// Left-padded to five digits in GetSurveyCode, where it forms the first group of the
        /// survey code.
        /// </summary>
        private readonly int _storeId;

        /// <summary>
        /// Reduced sale view. Most properties and methods read it directly, so it is assigned
        /// before any other work in the constructor.
        /// </summary>
        private readonly View _view;

        /// <summary>
        /// Strategy object that supplies sale-type text, header and footer messages, and show/hide
        /// decisions. Its runtime class name is also used to set IsOverring and IsBillableSale.
        /// </summary>
        private readonly OrderType _orderType;

        /// <summary>
        /// Store configuration used for currency, the donation product code, value-meal display,
        /// print-slip and drive-thru dual-point settings.
        /// </summary>
        private readonly ReportsNodeConfig _nodeConfig;

        /// <summary>
        ///     The const tender type
        /// </summary>
        public readonly string _constTenderType = "US$";

        private readonly AlridexView _kvsview;
        /// <summary>
        /// True on the second print pass. In that case GetAfterChangeMessage returns the order
        /// type's text for billable sales instead of an empty string.
        /// </summary>
        private readonly bool _isSecondPass;

        private readonly bool _isRefund;
        /// <summary>
        /// Parking location given by the caller. It decides the drive-thru labels and stall numbers
        /// in GetOrderNumberJS and GetOrderTypePodName, and may be null.
        /// </summary>
        private readonly String parkLocation;     

        public Order(
            IViewRootMap mapper,
            int storeId,
            ReportsNodeConfig nodeConfig,
            bool orderIncludePromotion = true,
            bool isSecondPass = false, string ParkingLocation = null)
        {
            // The view is reduced before anything else because every later step, including
            // UpdateCustomerNickName, reads this._view.
            this._nodeConfig = nodeConfig;
            this._storeId = storeId;
            this._view = mapper.Reduce<ViewReduce>().Value;
            this.parkLocation = ParkingLocation;
            this._isSecondPass = isSecondPass;

            // Promotions are attached to items only when orderIncludePromotion is true. Otherwise
            // the item reduction gets an empty sequence.
            var itemPromotions = orderIncludePromotion
                                     ? mapper.Promotions().Promotion().Reduce<PromotionReduce>().Value
                                     : Enumerable.Empty<Promotion>();

            // A sale whose status is current-sale-voided takes its tenders from
            // TenderKindInProgress. Every other status uses TenderKindCompleted.
            var tendersView = this._view.SaleStatus == SaleStatus.SALE_STATUS_CURRENT_SALE_VOIDED
                                  ? new TenderKindInProgress(mapper).Get(this._nodeConfig)
                                  : new TenderKindCompleted(mapper).Get(this._nodeConfig);

            this._orderType = OrderService.Create(this._view, tendersView);
            // IsOverring is set by comparing the order type's class name, so it depends on
            // OrderService.Create returning a class named exactly Overring.
            this.IsOverring = this._orderType.GetType().Name == "Overring";

            // A kiosk overring drops all item promotions before the items are reduced, so that no
            // promo quantities reach Items or the PROMO banner.
            if (this.IsKiosk && this.IsOverring)
            {
                itemPromotions = Enumerable.Empty<Promotion>();
            }

            var tenderViews = new TenderView(mapper, this._nodeConfig);
            var taxView = new TaxView(mapper, nodeConfig);
            this.TaxItems = taxView.Values;

            // Discount is summed over the TenderView values, not the filtered Tenders. Allowance,
            // manager-meal and crew-meal amounts all count. With no such tenders the sum is 0.
            this.Discount = tenderViews.Values.Where(c => c.Type == TenderKinds.ALLOWANCE
                                                          || c.Type == TenderKinds.MANAGER_MEAL
                                                          || c.Type == TenderKinds.CREW_MEAL)
                .Sum(c => c.GetAmount());

            var promos = mapper.Offers().Reduce<ViewOffersReduce>().Value;
            // Items come from the item view reduced with the promotions, the donation product code
            // and the offers, so donation lines and promo quantities are already marked on them.
            this.Items = mapper.ItemView().Reduce<OrderItemReduce>(itemPromotions, nodeConfig.DonationProductCode.Value, promos).Value;
          
            // Donations are top-level items or item details whose product code equals the
            // configured donation code. Union removes an entry that matches on both sides, so the
            // sum below does not count it twice.
            this.Donations =
                Items.Where(c => c.ProductCode == nodeConfig.DonationProductCode.Value)
                    .Union(
                        Items.SelectMany(x => x.Details)
                            .Where(x => x.ProductCode == nodeConfig.DonationProductCode.Value));

            // Fills a missing nickname from the custom info before any method runs the nickname
            // test in IsUberEatsOrder, GetOrderNumber or GetPodName.
            this._view.CustomerNickName = UpdateCustomerNickName(mapper);
            // For overrings, tenders in the TENDER_NATIVE category are removed before the order
            // type turns them into receipt tender items.
            if (this.IsOverring)
                tendersView = tendersView.Where(c => c.Category != "TENDER_NATIVE");

            this.Tenders = this._orderType.GetTenderItems(tendersView, this._nodeConfig.SelectedCurrency.Value);

            // TenderType is the matching description when any tender's original description equals
            // _constTenderType. Otherwise it is null.
            this.TenderType = tenderViews.Values.Where(c => c.OriginalDescription == _constTenderType)
                .Select(c => c.OriginalDescription)
                .FirstOrDefault();

            this.Savings = mapper.Savings().Reduce<SavingsReduce>().Value;

            // Side keeps the first word when ProductionSide starts with "Side" or has one word,
            // and the second word in every other case. For example, "Side A" gives "Side", "Front
            // 2" gives "2", and "Counter" gives "Counter".
            if (this._view.ProductionSide != null)
            {
                var itemView = this._view.ProductionSide.Split(' ');

                this.Side = this._view.ProductionSide.StartsWith("Side") || itemView.Length == 1
                                ? itemView[0]
                                : itemView[1];
            }

            // When the tender POS id formats to "300" or "301", the POS id from the order key is
            // used instead. For every other value the tender POS is kept.
            this.PosNumber = this._view.TenderPos.GetPosIdFormated() == "300"
                              || this._view.TenderPos.GetPosIdFormated() == "301"
                                 ? this._view.OrderKey.GetPosIdFormated()
                                 : this._view.TenderPos.GetPosIdFormated();

            this.Number = OrderEx.CreateId(
                this._view.OrderKey,
                this._view.Major,
                this._view.Minor,
                this._view.TenderPos);

            // The ORB number is the POS number followed by the order number, formatted by
            // GetOrbNumberFormatted.
            this.OrbNumber = (this.PosNumber + this.Number).GetOrbNumberFormatted();

            var posKs = "KS# " + this._view.OrderKey.GetPosIdFormated();

            var posKs4Main = "KS# " + this.PosNumber;

            // The two KS strings differ only when PosNumber is not the POS id of the order key,
            // that is, when the tender POS differs from the order key and is not "300" or "301".
            var isReadjustKs = posKs4Main != posKs;

            var isFastLane = CheckIsMobileOrder(this._view);
            // Kiosk, readjusted-KS and OrderSrc-tagged orders print the KS label built from
            // PosNumber. All other orders print the one built from the order key.
            var ifMobile = this.IsKiosk || isReadjustKs || isFastLane;
            this.MobileOrderStatus = this._view.MobileOrderStatus;

            // A null or empty tag counts as 0 and prints as an empty string. Numeric text loses
            // its leading zeros: "007" becomes "7". A value of "-1" is kept as is, and
            // ShowTableTagID hides it.
            var tgidConvert = string.IsNullOrEmpty(this._view.TableTagId)
                                 ? Convert.ToInt16("0")
                                 : Convert.ToInt16(this._view.TableTagId);

            this.TableTagId = tgidConvert == 0 ? "" : tgidConvert.ToString();

            this.KsNumber = ifMobile ? posKs4Main : posKs;

            // The date is formatted with the invariant culture in a 12-hour clock with an AM/PM
            // designator, so the output does not change with the machine's locale.
            this.DateAndTime = this._view.SaleDate.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture);

            var donationAmount = this.Donations.Sum(c => c.TotalPrice);

            // The donation total is passed to Total together with the view's total, tax and gross
            // amounts.
            this.Total = new Total(
                this._view.TotalAmount,
                this._view.TotalTax,
                this._view.GrossAmount,
                donationAmount);

            this.PodType = Model.PodType.Create(this._view);
            this.CurbsideStallNumber = this._view.CurbsideStallNumber;

            // Uses the same OrderSrc test that isFastLane used above.
            this.IsMobileReceipt = CheckIsMobileOrder(this._view);

            this.IsRefund = _view.TransactionKind == TransactionKind.TRANS_KIND_REFUND;
        }

        /// <summary>
        ///     Gets a value indicating whether show single price.
        /// </summary>
        public bool ShowSinglePrice
        {
            // Read from configuration on each access. It is not cached.
            get
            {
                return this._nodeConfig.ValueMealDisplay.ShowAsSinglePrice.Value;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether is Kiosk
        /// </summary>
        public virtual bool IsKiosk
        {
            // An order counts as kiosk when the view's pod equals the CSO pod type's pod value.
            get
            {
                return this._view.Pod == PodType.CSO.Pod;
            }
        }

        /// <summary>
        ///     Gets the order'Orb number
        /// </summary>
        public string OrbNumber { get; }

        /// <summary>
        ///     Gets order items.
        /// </summary>
        public IEnumerable<OrderItem> Items { get; set; }

        /// <summary>
        ///     Gets order items.
        /// </summary>
        public IEnumerable<OrderItem> Donations { get; }

        /// <summary>
        ///     Gets the user's Operator Id
        /// </summary>
        public string OperatorId
        {
            get
            {
                return this._view.OperatorId;
            }
        }

        /// <summary>
        ///     Gets the order side.
        /// </summary>
        public string Side { get; }

        /// <summary>
        ///     Gets the Ks number of the order.
        /// </summary>
        public string KsNumber { get; }

        /// <summary>
        ///     Gets the POS number.
        /// </summary>
        public string PosNumber { get; }

        /// <summary>
        ///     Gets the order number
        /// </summary>
        public string Number { get; }

        /// <summary>
        ///     Gets the date and time.
        /// </summary>
        public string DateAndTime { get; }

        /// <summary>
        ///     Gets the Table Tag Id.
        /// </summary>
        public string TableTagId { get; }

        /// <summary>
        ///     Gets or sets Discount
        /// </summary>
        public decimal Discount { get; }

        /// <summary>
        ///     Gets the mobile order status
        /// </summary>
        public int MobileOrderStatus { get; }

        /// <summary>
        ///     Gets a value indicating whether IsMobileReceipt
        /// </summary>
        public bool IsMobileReceipt { get; }

        /// <summary>
        ///     Gets a value indicating whether IsRefund
        /// </summary>
        public bool IsRefund { get; }

        /// <summary>
        ///     Gets a value indicating whether is overring order
        /// </summary>
        public bool IsOverring { get; }

        /// <summary>
        ///     Gets a value indicating whether is billable sales order
        /// </summary>
        public bool IsBillableSale
        {
            get
            {
                // Compares the runtime class name of the order type, like IsOverring does.
                return this._orderType.GetType().Name == "BillableSales";
            }
        }

        /// <summary>
        ///     Gets the order total data.
        /// </summary>
        public Total Total { get; }

        /// <summary>
        ///     Gets the TenderViews
        /// </summary>
        public IEnumerable<ItemTenderView> Tenders { get; }

        /// <summary>
        ///     Gets the TenderType
        /// </summary>
        public string TenderType { get; }


        /// <summary>
        ///     Gets the TaxitemViews
        /// </summary>
        public IEnumerable<TaxItemView> TaxItems { get; }

        /// <summary>
        ///     Gets the savings.
        /// </summary>
        public Savings Savings { get; }

        /// <summary>
        ///     Gets the view.
        /// </summary>
        public View View
        {
            get { return this._view; }
        }


        /// <summary>
        ///     Gets POD type
        /// </summary>
        public PodType PodType { get; }


        public string CurbsideStallNumber { get; }
        /// <summary>
        ///     Gets the sale type.
        /// </summary>
        /// <returns> The <see cref="string" />. </returns>
        public string GetSaleType()
        {
            #region Uber Eats new label
            // For an OrderSrc-tagged order with the matching nickname, the sale type is always
            // "Take-Out", whatever the order type says. That string also sets the width returned
            // by GetSpaceForSaleType.
            if(IsUberEatsOrder())
            {
                return "Take-Out";
            }
            
            #endregion
            return this._orderType.GetSaleType(this._view.Type);
        }


        /// <summary>
        ///     Gets a value indicating the space for sale type
        /// </summary>
        /// <returns>The <see cref="int" />.</returns>
        public int SpaceForSaleType
        {
            get
            {
                return this.GetSpaceForSaleType();
            }
        }

        /// <summary>
        ///     Gets a value indicating whether to show order'Orb number or not
        /// </summary>
        public bool ShowOrbNumber
        {
            get
            {
                // Drive-thru orders show the ORB number only when DTDualPoint is enabled. Every
                // other pod depends only on the order type's ShowOrbNumber.
                return (this._view.Pod != PodType.DRIVE_THRU.Pod
                        || this._nodeConfig.Report.DTDualPoint.Value) && this._orderType.ShowOrbNumber();
            }
        }

        /// <summary>
        ///     Gets the before header message.
        /// </summary>
        /// <returns> The <see cref="string" />. </returns>
        public string GetBeforeHeaderMessage()
        {
            string promoValueProductMessage = $"{Environment.NewLine}<@ReverseOn><@BoldOn><@DoubleCharOn>  **** PROMO **** <@DoubleCharOff><@BoldOff><@ReverseOff>";
            // The PROMO banner is used when any item, or any detail of an item, has a positive
            // promo quantity.
            var isValidPromoValueProduct = Items.Any(c => c.QuantityPromo > 0 || c.Details.Any(e => e.QuantityPromo > 0));
            // Overrings print the type message first and then the banner. Billable sales print the
            // banner first and then the type message. Any other type prints the banner and a
            // newline in place of the type message.
            if (this._orderType == OrderTypes.OVERRING)
            {
                if (!isValidPromoValueProduct)
                    return _orderType.GetBeforeHeaderMessage();
                else
                    return _orderType.GetBeforeHeaderMessage() + promoValueProductMessage + $"{Environment.NewLine}";
            }
            else if (this._orderType == OrderTypes.BILLABLE_SALES)
            {
                if (!isValidPromoValueProduct)
                    return _orderType.GetBeforeHeaderMessage();
                else
                    return promoValueProductMessage + _orderType.GetBeforeHeaderMessage();
            }

            else
            {
                if (!isValidPromoValueProduct)
                    return _orderType.GetBeforeHeaderMessage();
                else
                    return promoValueProductMessage + $"{Environment.NewLine}";
            }
        }

        /// <summary>
        ///     Gets the message display after the change.
        /// </summary>
        /// <returns>
        ///     The <see cref="string" />.
        /// </returns>
        public string GetAfterChangeMessage()
        {
            if (this._orderType.Equals(OrderTypes.BILLABLE_SALES) && !this._isSecondPass)
            {
                //second pass has the change so I don't have to repeat it by the first pass
                return "";
            }

            return this._orderType.GetAfterChangeMessage(this.Number);
        }

        /// <summary>
        ///     Gets the overring message.
        /// </summary>
        /// <returns> The <see cref="string" />. </returns>
        public string GetOverringMessage()
        {
            return this._orderType.GetOverringMessage(this.Number);
        }

        /// <summary>
        ///     Gets a value indicating whether is ShowOrder
        /// </summary>
        public virtual bool ShowOrder()
        {
            // Orders whose Number is empty are never shown, whatever the order type decides.
            return this.Number != string.Empty && this._orderType.ShowOrder();
        }

        /// <summary>
        ///     Gets a value indicating whether is ShowSide
        /// </summary>
        public virtual bool ShowSide()
        {
            return this._orderType.ShowSide();
        }

        /// <summary>
        ///     Gets the total label.
        /// </summary>
        /// <returns> The <see cref="string" />. </returns>
        public virtual string GetTotalLabel()
        {
            return this._orderType.GetTotalLabel(this._view.Type);
        }

        /// <summary>
        ///     Gets the after header message.
        /// </summary>
        /// <returns> The <see cref="string" />. </returns>
        public string GetAfterHeaderMessage()
        {
            return this._orderType.GetAfterHeaderMessage();
        }

        /// <summary>
        ///     Gets the store warning copy message.
        /// </summary>
        /// <returns> The <see cref="string" />. </returns>
        public string GetStoreCopyMessage()
        {
            return this._orderType.GetStoreCopyMessage(string.Empty);
        }

        /// <summary>
        /// Builds a dash-separated survey code from the store id, register, staff, sale date, time
        /// and gross amount, with a check digit inserted before the amount groups. For example,
        /// TenderPos "POS0012" becomes "12", Major "3" becomes "03", and a gross of 12.5 becomes
        /// "0012.50", giving the amount groups "00125" and "0".
        /// </summary>
        public string GetSurveyCode()
        {
            var sitenum = this._storeId.ToString().PadLeft(5, '0');
            var dateCode = this._view.SaleDate.ToString("MMddyyyy");
            var timecode = this._view.SaleDate.ToString("HHmmss");

            var orderTotalAmount = this._view.GrossAmount.ToString("F2").PadLeft(7, '0');

            // "POS" is removed without regard to case and leading zeros are trimmed. The value is
            // then padded back to two digits, so "POS0012" gives "12" and "POS0" gives "00".
            var orderRegister =
                Regex.Replace(this._view.TenderPos, "(?i)POS", string.Empty).TrimStart('0').PadLeft(2, '0');
            var orderRegisterStaff = this._view.Major.PadLeft(2, '0');

            // The date digits are split across groups. The first month digit ends the second
            // group. The second month digit and both day digits are followed by the last two year
            // digits in the third group. The fourth group is the hour and minute of the 24-hour
            // time.
            var generateCodeBase = sitenum + $"-{orderRegister}{orderRegisterStaff}{dateCode.Substring(0, 1)}" +
                                   $"-{dateCode.Substring(1, 3)}{dateCode.Substring(6, 2)}" +
                                   $"-{timecode.Substring(0, 4)}";

            // The check digit is computed over the whole base string, dashes included, and goes
            // right after the time group. The amount groups skip character 4, which is the decimal
            // point of the padded "0000.00" form.
            return generateCodeBase + generateCodeBase.CalculateLuhnDigit() + $"-{orderTotalAmount.Substring(0, 4)}{orderTotalAmount.Substring(5, 1)}" +
                   $"-{orderTotalAmount.Substring(6, 1)}";
        }

        /// <summary>
        /// Any non-empty OrderSrc other than "0" counts as a mobile order. The same test also
        /// covers the nickname-matched delivery orders.
        /// </summary>
        public bool CheckIsMobileOrder(View view)
        {
            var orderSrc = view.OrderSrc;
            if (!string.IsNullOrEmpty(orderSrc) && orderSrc != "0")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for an OrderSrc-tagged order whose nickname, compared in upper case, is
        /// "UBEREATS". It depends on the constructor having filled in the nickname.
        /// </summary>
        public bool IsUberEatsOrder()
        {
            var orderSrc = this._view.OrderSrc;
            var isUberEatsOrder = false;
            if (string.IsNullOrEmpty(orderSrc) || orderSrc == "0")
            {
                return false;
            }

            if (!string.IsNullOrEmpty(this._view.CustomerNickName))
            {
                if (this._view.CustomerNickName.ToUpper() == "UBEREATS")
                {
                    isUberEatsOrder = true;
                }
            }

            return isUberEatsOrder;
        }

        /// <summary>
        /// Picks the order number by source. Mobile orders use characters 3 to 6 of the order key
        /// followed by OrderId, parsed as Int16, so "0012" with id "5" gives "125".
        /// Nickname-matched delivery orders use ShortCode plus LongCode. All other orders use
        /// PosNumber plus Number. The result is upper-cased and trimmed, and null stays null.
        /// </summary>
        public string GetOrderNumber()
        {
            string orderNumber = null;
            var isMobileOrder = false;
            var isUberEatsOrder = false;

            if (!string.IsNullOrEmpty(this._view.OrderSrc) && this._view.OrderSrc != "0")
            {
                if (!string.IsNullOrEmpty(this._view.CustomerNickName)
                    && this._view.CustomerNickName.ToUpper() == "UBEREATS")
                {
                    isUberEatsOrder = true;
                }
                else
                {
                    isMobileOrder = true;
                }
            }

            /* mobile order */
            if (isMobileOrder)
            {
                orderNumber = Convert.ToInt16(this._view.OrderKey.Substring(3, 4) + this._view.OrderId).ToString();
            }
            else
                /* uber eats order */
            if (isUberEatsOrder)
            {
                orderNumber = this._view.ShortCode + this._view.LongCode;
            }

            /* kiosk order */
            else
            {
                orderNumber = this.PosNumber + Number;
            }

            if (!string.IsNullOrEmpty(orderNumber))
            {
                orderNumber = orderNumber.ToUpper().Trim();
            }

            return orderNumber;
        }

        /// <summary>
        /// Like GetOrderNumber, except that later overrides replace the base number. For mobile
        /// orders a positive table tag, then a positive curbside stall, takes its place, and the
        /// stall wins if both are set. Delivery codes are upper-cased but never trimmed.
        /// </summary>
        public string GetOrderNumberJS()
        {
            string orderNumber = null;
            var isMobileOrder = false;
            var isUberEatsOrder = false;

            if (!string.IsNullOrEmpty(this._view.OrderSrc) && this._view.OrderSrc != "0")
            {
                if (!string.IsNullOrEmpty(this._view.CustomerNickName)
                    && this._view.CustomerNickName.ToUpper() == "UBEREATS")
                {
                    isUberEatsOrder = true;
                }
                else
                {
                    isMobileOrder = true;
                }
            }

            /* mobile order */
            if (isMobileOrder)
            {
                orderNumber = Convert.ToInt16(this._view.OrderKey.Substring(3, 4) + this._view.OrderId).ToString();

                // Here TableTagId is parsed from the raw view value. A null or empty value counts as
                // 0, but non-numeric text throws.
                if (!string.IsNullOrEmpty(this._view.TableTagId) && Convert.ToInt16(this._view.TableTagId) > 0)
                {
                    orderNumber = Convert.ToInt16(this._view.TableTagId).ToString();
                }

                // Convert.ToInt16 turns a null stall into 0, so a mobile order without a stall
                // keeps the earlier number.
                if (Convert.ToInt16(this.View.CurbsideStallNumber) > 0)
                {
                    orderNumber = Convert.ToInt16(this.View.CurbsideStallNumber).ToString();
                }
            }
            else
                /* uber eats order */
            if (isUberEatsOrder)
            {
                orderNumber = (this._view.ShortCode + this._view.LongCode).ToUpper();
            }

            /* kiosk order */
            else
            {
                orderNumber = this.PosNumber + Number;

                if (!string.IsNullOrEmpty(this._view.TableTagId) && Convert.ToInt16(this._view.TableTagId) > 0)
                {
                    orderNumber = Convert.ToInt16(this._view.TableTagId).ToString();
                }

                // For a drive-thru order whose parking location starts with "STALL", the text
                // after those five characters replaces the number, so "STALL12" gives "12". This
                // also replaces a table tag.
                if (this.PodType == PodType.DRIVE_THRU)
                {
                    if (!string.IsNullOrEmpty(parkLocation) && parkLocation.Substring(0, 5) == "STALL")
                    {
                        orderNumber = parkLocation.Substring(5);
                    }
                }
            }

            return orderNumber;
        }

        /// <summary>
        /// Returns a display pod name that is right-aligned in 22 characters. Mobile orders get
        /// "Lobby" for pod 0 or a curbside label for pod 4, and any other pod leaves the result
        /// null. Delivery orders get "Delivery", and all other orders get the pod type's display
        /// name.
        /// </summary>
        public string GetPodName()
        {
            var isMobileOrder = false;
            var isUberEatsOrder = false;
            string podName = null;
            if (!string.IsNullOrEmpty(this._view.OrderSrc) && this._view.OrderSrc != "0")
            {
                if (!string.IsNullOrEmpty(this._view.CustomerNickName)
                    && this._view.CustomerNickName.ToUpper() == "UBEREATS")
                {
                    isUberEatsOrder = true;
                }
                else
                {
                    isMobileOrder = true;
                }
            }

            /* mobile order */
            if (isMobileOrder)
            {
                switch (this._view.Pod)
                {
                    case 0: // lobby
                        podName = "Lobby";
                        break;
                    case 4: //curbside
                        // A stall of "007" prints as "Curbside - Stall #7". An empty stall prints
                        // plain "Curbside".
                        var Stall = string.IsNullOrEmpty(this.View.CurbsideStallNumber)
                                        ? 0
                                        : Convert.ToInt16(this.View.CurbsideStallNumber);
                        podName = string.IsNullOrEmpty(this.View.CurbsideStallNumber)
                                      ? "Curbside"
                                      : "Curbside - Stall #" + Stall.ToString();
                        break;
                }
            }

                /* uber eats order */
            else
            if (isUberEatsOrder)
            {
                podName = "Delivery";
            }
            else
            /* kiosk order */
            {
                podName = this.PodType.DisplayName;
            }
                

            if (!string.IsNullOrEmpty(podName))
            {
                podName = podName.Trim();
                // For example, "Lobby" becomes 17 spaces followed by "Lobby". Names longer than 22
                // characters are left as they are.
                podName = podName.PadLeft(22);
            }

            return podName;
        }
        /// <summary>
        /// The checks run in a fixed order. Mobile orders resolve to curbside, table or pick-up.
        /// Next comes any visible table tag, then delivery, front-counter, CSO and delivery pods as
        /// "PICK UP", then the drive-thru parking labels. Any remaining case falls to "DT".
        /// </summary>
        public string GetOrderTypePodName()
        {
            var isMobileOrder = false;
            var isUberEatsOrder = false;
            string podName = null;
          
            if (!string.IsNullOrEmpty(this._view.OrderSrc) && this._view.OrderSrc != "0")
            {
                if (!string.IsNullOrEmpty(this._view.CustomerNickName)
                    && this._view.CustomerNickName.ToUpper() == "UBEREATS")
                {
                    isUberEatsOrder = true;
                }
                else
                {
                    isMobileOrder = true;
                }
            }

            /* mobile order */
            if (isMobileOrder)
            {
                if (this._view.Pod == 4) // curbside
                    podName = "CURBSIDE";
                else if (this.ShowTableTagID())
                    podName = "TABLE";
                else
                    podName = "PICK UP";
            }
            else if (this.ShowTableTagID())
            {
                podName = "TABLE";
            }
            else if (isUberEatsOrder
                || this.PodType.Name == PodType.FRONT_COUNTER.Name
                || this.PodType.Name == PodType.CSO.Name
                || this.PodType.Name == PodType.DELIVERY.Name)
            {
                podName = "PICK UP";
            }
            else if (this.PodType == PodType.DRIVE_THRU && !string.IsNullOrEmpty(parkLocation))
            {
                if (parkLocation == "FORWARD1")
                {
                    podName = "DT FORWARD";
                }
                else if (parkLocation == "PARKINGLOT")
                {
                    podName = "DT PARKING LOT";
                }
                else if (parkLocation.Substring(0, 5) == "STALL")
                {
                    podName = "DT STALL#";
                }
            }
            else
            {
                podName = "DT";
            }

            
            return podName;
        }

        /// <summary>
        /// Non-mobile orders get null. Delivery orders get a fixed label. Other mobile orders get
        /// the customer's first name cut to at most 12 characters.
        /// </summary>
        public string GetMobileOrderFirstName()
        {
            string firstName = null;
            if (this.CheckIsMobileOrder(this._view))
            {
                if (this.IsUberEatsOrder())
                {
                    firstName = "UberEATS";
                }
                else
                {
                    firstName = this._view.CustomerFirstName;
                    if (firstName.Length > 12)
                        firstName = firstName.Substring(0, 12);
                }
            }
            return firstName;
        }
        public int GetSpaceForSaleType()
        {
            var saleType = this.GetSaleType();
            // Integer division runs twice, so "Take-Out" (length 8) gives (39 - 8) / 2 / 2 = 15 /
            // 2 = 7.
            return (39 - saleType.Length) / 2 / 2;
        }

        /// <summary>
        /// Mobile-tagged orders are "Delivery" or "Mobile" depending on the nickname test. CSO pods
        /// are "Kiosk", and every other order is "Register".
        /// </summary>
        public string GetOrderOrigination()
        {
            string orderOrigination = null;

            if (this.CheckIsMobileOrder(this._view))
            {
                orderOrigination = this.IsUberEatsOrder() ? "Delivery" : "Mobile";
            }
            else if (this.PodType.Name == PodType.CSO.Name)
            {
                orderOrigination = "Kiosk";
            }
            else
            {
                orderOrigination = "Register";
            }

            return orderOrigination;
        }

        /// <summary>
        /// Keeps a nickname that is already set. Otherwise it returns the value attribute of the
        /// first custom-info Info element whose name contains "customerNickname", or null when
        /// there is no such element.
        /// </summary>
        public string UpdateCustomerNickName(IViewRootMap mapper)
        {
            if (!string.IsNullOrEmpty(this._view.CustomerNickName))
            {
                return this._view.CustomerNickName;
            }

            var nickNameXele = mapper.CustomInfo().GetElements()
                .Elements("Info")
                .FirstOrDefault(c => c.GetAttribute("name").Contains("customerNickname"));

            return nickNameXele?.GetAttribute("value");
        }

        public bool ShowPrintSlipForKiosk()
        {
            return this._orderType.ShowPrintSlipForKiosk(this._nodeConfig.PrintSlip.Value, this.IsKiosk);
        }

        public bool ShowTableTagID()
        {
            // Hidden when the tag is empty, which happens when it parsed to 0, and when it is
            // "-1".
            return !string.IsNullOrEmpty(this.TableTagId) & this.TableTagId != "-1"; // -1 is NoQsrId
        }

        public string GetPaidMessageFromKiosk()
        {
            // The PAID line prints only for kiosk orders with nothing left due, that is, TotalDue
            // of zero or less.
            if (this._view.TotalDue > decimal.Zero || !this.IsKiosk)
            {
                return string.Empty;
            }

            return "        PAID";
        }

        /// <summary>
        /// Show What the customer saved at this restaurant.
        /// </summary>
        /// <returns>System.Boolean.</returns>
        public bool HasManagerOrCrewDiscount()
        {
            return Tenders.Any(c => c.Type == TenderKinds.MANAGER_MEAL || c.Type == TenderKinds.CREW_MEAL);
        }

        public bool ShouldDisplayTotalSavings()
        {
            // Savings are hidden when a manager or crew meal tender is present, for refunds, and
            // for kiosk overrings. Otherwise they show only when the savings total is above zero.
            // The && binds tighter than ||, so the kiosk test needs both conditions.
            return !(this.HasManagerOrCrewDiscount() || this.IsRefund || this.IsKiosk && IsOverring) && this.Savings.Total > decimal.Zero;
        }


        /// <summary>
        ///     Get a suited tenders that fits for easy columns based on a format standard of reduced POS footprint area.
        /// </summary>
        /// <returns>The <see cref="IEnumerable{T}" />.</returns>
        public IEnumerable<ItemTenderView> GetSuitedTenters()
        {
            // Manager-meal, crew-meal and discount-coupon tenders are dropped. Every other tender
            // in Tenders is returned in its original order.
            return this.Tenders.Where(
                c => c.Type != TenderKinds.MANAGER_MEAL && c.Type != TenderKinds.CREW_MEAL
                                                        && c.Type != TenderKinds.DISCOUNT_COUPON);
        }
    }
}
