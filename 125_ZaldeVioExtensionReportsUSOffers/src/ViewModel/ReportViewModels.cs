/*
 * These view models each turn a ComposeContext into ready-made model objects through FillFrom.
 * Each call wraps the context in a new XmlRootMapper, reads its cash root, config root and custom
 * data, and passes those maps into the model constructors. The four offer models divide offers and
 * promotions into item/order discounts and promo. The store-wide models also build POD and POS
 * status from the cash root's POS map. Setters are private, so the properties stay at their
 * defaults until FillFrom has run, and another call replaces them all.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.GrillSlip;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Offers;
using ZaldeVio.Extension.Reports.USOffers.ViewModel.Offers;

namespace ZaldeVio.Extension.Reports.USOffers.ViewModel
{
    /// <summary>
    /// GrillSlipViewModel builds only ReportConfig and Grill, and it reads the config and view
    /// roots but no cash data.
    /// </summary>
    public class GrillSlipViewModel : IViewModel
    {
        #region Public

        public DateTimeFormats DateTimeFormats { get; }

        public ReportConfig ReportConfig { get; private set; }

        public Grill Grill { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            var mapper = new XmlRootMapper(context);
            // ReportConfig is built here from the config root alone, while the offer models also
            // pass in the cash POS map.
            ReportConfig = new ReportConfig(mapper.ConfigRoot());
            IViewRootMap view = mapper.ViewRoot();
            // Grill is the only model that is built from the view root rather than from the cash
            // or config data.
            Grill = new Grill(view);
        }

        #endregion
    }
}

namespace ZaldeVio.Extension.Reports.USOffers.ViewModel.Offers
{
     /// <summary>
     /// The store-wide current-day model fills the same offer, promotion and total data as
     /// CurrentDayOffersViewModel, and adds Pod, PosOffline and PosLogged.
     /// </summary>
     public class CurrentDayOffersStoreWideViewModel : IViewModel
    {
        #region Public

        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        /// <summary>
        /// OfferDiscount is built with the item and order discount types, and OfferPromo with the
        /// promo type only.
        /// </summary>
        public Offer OfferDiscount { get; private set; }

        public Offer OfferPromo { get; private set; }
        public Promotion PromotionDiscount { get; private set; }

        public Promotion PromotionPromo { get; private set; }
        public TotalOffersRedeemed TotalOffersRedeemed { get; private set; }

        public TotalPromotionsRedeemed TotalPromotionsRedeemed { get; private set; }
        public Pod Pod { get; private set; }

        public PosOffline PosOffline { get; private set; }

        public PosLogged PosLogged { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            // A new mapper is made on each call and nothing is kept between calls, so each
            // FillFrom reads the context afresh.
            IMapperFactory mapper = new XmlRootMapper(context);

            #region Source

            ICashRootMap cashSource = mapper.CashRoot();
            IConfigRootMap configSource = mapper.ConfigRoot();
            // The custom data comes from the config root, not the cash root, and it feeds every
            // offer, promotion and total below.
            ICustomDataMap customData = configSource.CustomData();

            #endregion Source

            #region Transform

            // ReportConfig takes both the config root and the cash POS map, so it joins
            // configuration with POS data.
            ReportConfig = new ReportConfig(configSource, cashSource.Pos());
            PrintDate = new PrintDate((cashSource));
            // The formats are read from the .Value of the date and time settings in the context's
            // common config.
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

            // The two type arrays split the same custom data into two groups: ITEM_DISCOUNT plus
            // ORDER_DISCOUNT in one, and PROMO alone in the other. The Promotion pair below uses
            // the same split.
            OfferDiscount = new Offer(customData,
                new[] { DiscountType.ITEM_DISCOUNT, DiscountType.ORDER_DISCOUNT });

            OfferPromo = new Offer(customData, new[] { DiscountType.PROMO });

            PromotionDiscount = new Promotion(customData,
                new[] { DiscountType.ITEM_DISCOUNT, DiscountType.ORDER_DISCOUNT });

            PromotionPromo = new Promotion(customData, new[] { DiscountType.PROMO });

            // The redeemed totals take the whole custom data with no discount-type filter.
            TotalOffersRedeemed = new TotalOffersRedeemed(customData);
            TotalPromotionsRedeemed = new TotalPromotionsRedeemed(customData);

            // Pod takes its cash root from a new CashRoot() call on the same mapper rather than
            // from cashSource.
            Pod = new Pod(mapper.CashRoot());

            // One POS map instance is passed to both PosOffline and PosLogged.
            ICashPosMap pos = mapper.CashRoot().Pos();
            PosOffline = new PosOffline(pos);

            PosLogged = new PosLogged(pos);
           

            #endregion Transform
        }

        #endregion
    }

    /// <summary>
    /// This model uses the same sources and transforms as the store-wide model but has no POD or
    /// POS status properties.
    /// </summary>
    public class CurrentDayOffersViewModel : IViewModel
    {
        #region Public

        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public Offer OfferDiscount { get; private set; }

        public Offer OfferPromo { get; private set; }

        public Promotion PromotionDiscount { get; private set; }

        public Promotion PromotionPromo { get; private set; }

        public TotalOffersRedeemed TotalOffersRedeemed { get; private set; }

        public TotalPromotionsRedeemed TotalPromotionsRedeemed { get; private set; }

        /// <summary>
        /// ReportConfig and PrintDate take cash data, and all the offer, promotion and total
        /// objects take only the config custom data.
        /// </summary>
        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapper = new XmlRootMapper(context);

            #region Source

            ICashRootMap cashSource = mapper.CashRoot();
            IConfigRootMap configSource = mapper.ConfigRoot();
            ICustomDataMap customData = configSource.CustomData();

            #endregion Source

            #region Transform

            ReportConfig = new ReportConfig(configSource, cashSource.Pos());
            PrintDate = new PrintDate((cashSource));
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

            OfferDiscount = new Offer(customData,
                new[] { DiscountType.ITEM_DISCOUNT, DiscountType.ORDER_DISCOUNT });

            OfferPromo = new Offer(customData, new[] { DiscountType.PROMO });

            PromotionDiscount = new Promotion(customData,
                new[] { DiscountType.ITEM_DISCOUNT, DiscountType.ORDER_DISCOUNT });

            PromotionPromo = new Promotion(customData, new[] { DiscountType.PROMO });

            TotalOffersRedeemed = new TotalOffersRedeemed(customData);
            TotalPromotionsRedeemed = new TotalPromotionsRedeemed(customData);       

            #endregion Transform
        }

        #endregion
    }

    /// <summary>
    /// The FillFrom here repeats the CurrentDayOffersViewModel steps line for line. The classes
    /// share no code, so a change to the mapping has to be made in both to keep them in step.
    /// </summary>
    public class OffersByDateViewModel : IViewModel
    {
        #region Public

        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public Offer OfferDiscount { get; private set; }

        public Offer OfferPromo { get; private set; }

        public Promotion PromotionDiscount { get; private set; }

        public Promotion PromotionPromo { get; private set; }

        public TotalOffersRedeemed TotalOffersRedeemed { get; private set; }

        public TotalPromotionsRedeemed TotalPromotionsRedeemed { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapper = new XmlRootMapper(context);

            #region Source

            ICashRootMap cashSource = mapper.CashRoot();
            IConfigRootMap configSource = mapper.ConfigRoot();
            ICustomDataMap customData = configSource.CustomData();

            #endregion Source

            #region Transform

            // The ReportConfig here comes from the config root together with the cash POS map, as
            // in the other offer models.
            ReportConfig = new ReportConfig(configSource, cashSource.Pos());
            PrintDate = new PrintDate((cashSource));
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

            OfferDiscount = new Offer(customData,
                new[] { DiscountType.ITEM_DISCOUNT, DiscountType.ORDER_DISCOUNT });

            OfferPromo = new Offer(customData, new[] { DiscountType.PROMO });

            PromotionDiscount = new Promotion(customData,
                new[] { DiscountType.ITEM_DISCOUNT, DiscountType.ORDER_DISCOUNT });

            PromotionPromo = new Promotion(customData, new[] { DiscountType.PROMO });

            TotalOffersRedeemed = new TotalOffersRedeemed(customData);
            // The redeemed totals read the same custom data as the offers and promotions above.
            TotalPromotionsRedeemed = new TotalPromotionsRedeemed(customData);
            #endregion Transform
        }

        #endregion
    }

    /// <summary>
    /// This store-wide by-date model repeats the CurrentDayOffersStoreWideViewModel mapping,
    /// including Pod and the POS status models built from the cash root.
    /// </summary>
    public class OffersByDateSWViewModel : IViewModel
    {
        #region Public

        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public Offer OfferDiscount { get; private set; }

        public Offer OfferPromo { get; private set; }
        public Promotion PromotionDiscount { get; private set; }

        public Promotion PromotionPromo { get; private set; }
        public TotalOffersRedeemed TotalOffersRedeemed { get; private set; }

        public TotalPromotionsRedeemed TotalPromotionsRedeemed { get; private set; }
        public Pod Pod { get; private set; }

        public PosOffline PosOffline { get; private set; }

        public PosLogged PosLogged { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            IMapperFactory mapper = new XmlRootMapper(context);

            #region Source

            ICashRootMap cashSource = mapper.CashRoot();
            IConfigRootMap configSource = mapper.ConfigRoot();
            ICustomDataMap customData = configSource.CustomData();

            #endregion Source

            #region Transform

            // ReportConfig and PrintDate are both taken from cashSource, which was read once at
            // the top of the method.
            ReportConfig = new ReportConfig(configSource, cashSource.Pos());
            PrintDate = new PrintDate((cashSource));
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);

            // The discount and promo groups are split here in the same way as in the other three
            // offer models.
            OfferDiscount = new Offer(customData,
                new[] { DiscountType.ITEM_DISCOUNT, DiscountType.ORDER_DISCOUNT });

            OfferPromo = new Offer(customData, new[] { DiscountType.PROMO });

            PromotionDiscount = new Promotion(customData,
                new[] { DiscountType.ITEM_DISCOUNT, DiscountType.ORDER_DISCOUNT });

            PromotionPromo = new Promotion(customData, new[] { DiscountType.PROMO });

            TotalOffersRedeemed = new TotalOffersRedeemed(customData);
            TotalPromotionsRedeemed = new TotalPromotionsRedeemed(customData);

            // Pod calls CashRoot() again on the mapper, as the current-day store-wide model does.
            Pod = new Pod(mapper.CashRoot());

            // The shared pos map feeds both POS status models, so they read the same POS data.
            ICashPosMap pos = mapper.CashRoot().Pos();
            PosOffline = new PosOffline(pos);

            PosLogged = new PosLogged(pos);


            #endregion Transform
        }

        #endregion
    }

    /// <summary>
    /// OffersDetailsViewModel fills only OfferLanguage, from the config custom data and the
    /// context's language and country settings.
    /// </summary>
    public class OffersDetailsViewModel : IViewModel
    {
        #region Public

        public DateTimeFormats DateTimeFormats { get; private set; }

        public OfferLanguage OfferLanguage { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            // The config root is wrapped in a CustomDataMapper here, whereas the other models call
            // CustomData() on it directly.
            var source = new CustomDataMapper(new XmlRootMapper(context).ConfigRoot());

            // OfferLanguage gets the custom data mapper along with the .Value of the language and
            // country id settings from the common config.
            OfferLanguage = new OfferLanguage(source, context.CommomConfig.Language.Value, context.CommomConfig.CountryId.Value);
        }

        #endregion
    }

}
