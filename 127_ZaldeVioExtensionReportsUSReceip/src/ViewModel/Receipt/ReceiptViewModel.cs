/*
 * Builds the receipt view model from a compose context. An XML root mapper supplies a config root
 * and a view root, from which the report config, header, order, item view models, date/time
 * formats and value-meal settings are read. Cashless payment lines come from the view, unless it
 * has none or the order is a refund; then the custom info's card data is used. FillFrom must run
 * before any property is read.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using Cashless = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Cashless;
using CashlessModel = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.CashlessModel;
using Order = ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt.Order;

namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt
{
    public class ReceiptViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public Header Header { get; private set; }
        public Order Order { get; private set; }
        public bool ShowUpCharge { get; private set; }
        public string UpChargeText { get; private set; }
        public bool ShowDiscount { get; private set; }
        public virtual bool IsKiosk { get; private set; }
        public virtual bool ShowSubtotalAfterEachTax { get; private set; }
        public IEnumerable<OrderItemViewModel> OrderItems { get; private set; }
        public List<CashlessModel> Cashless { get; private set; }
        public CashlessCustomInfo CashlessCustomInfo { get; set; }
        
        /// <summary>
        /// Read from the config root in FillFrom, and the same flag is passed to the Order
        /// constructor.
        /// </summary>
        public bool IsSecondPass { get; private set; }

        public void FillFrom(ComposeContext context)
        {
            // One mapper serves every read below, and ConfigRoot is called on it again for each
            // step that needs config data.
            var rootMapper = new XmlRootMapper(context);
            ReportConfig = new ReportConfig(rootMapper.ConfigRoot());
            Header = new Header(rootMapper.ConfigRoot());
            IViewRootMap viewSource = rootMapper.ViewRoot();

            var IsSecond = new IsSecondPass(rootMapper.ConfigRoot());
            IsSecondPass = IsSecond.isSecondPass;

            // Order must be built first, because the items, the discount flag and the refund
            // branches all read from it.
            Order = new Order(viewSource, ReportConfig.StoreId, context.NodeConfig, true, IsSecond.isSecondPass, null);
            
            OrderItems = OrderItemViewModel.CreateFrom(
                Order.Items,
                (context.NodeConfig.ValueMealDisplay.ShowAsSinglePrice.Value || true));

            ShowDiscount = Order.Discount != System.Decimal.Zero;

            this.DateTimeFormats = new DateTimeFormats(
                context.CommomConfig.DateFormat.Value,
                context.CommomConfig.TimeFormat.Value);

            ShowUpCharge = context.NodeConfig.ValueMealDisplay.ShowUpCharge.Value;
            // Wraps the configured text in angle brackets, so "UP" becomes "<UP>".
            UpChargeText = string.Format("<{0}>", context.NodeConfig.ValueMealDisplay.UpchargeText.Value);
            
            Cashless = new Cashless(viewSource.Cashless()).CashlessItems.ToList();

            // For sales, custom info comes from the view; for refunds, it comes from the config
            // root's custom data.
            if (Order.IsRefund == false)
            {
                CashlessCustomInfo = new CashlessCustomInfo(viewSource.CustomInfo());
            }
            else if (Order.IsRefund == true)
            {
                CashlessCustomInfo = new CashlessCustomInfo(rootMapper.ConfigRoot().CustomData());
            }

            // On refunds, card information is overwritten with cashless items parsed from the same
            // custom data, and the branch below then copies them into Cashless.
            if (Order.IsRefund == true)
            {
                var cashless = new Cashless(rootMapper.ConfigRoot().CustomData());
                CashlessCustomInfo.CardInformation = cashless.CashlessItems.ToList();
            }

            // When the view has no cashless lines, or the order is a refund, the card information
            // list replaces Cashless. Otherwise the view's list is kept and passed, together with
            // the card information, to ReplaceAmountValue on a new Cashless.
            if (!Cashless.Any() || Order.IsRefund == true)
            {
                Cashless = CashlessCustomInfo.CardInformation.ToList();
            }
            else
            {
                var cashless = new Cashless();
                cashless.ReplaceAmountValue(Cashless, CashlessCustomInfo.CardInformation.ToList());
            }

            ShowSubtotalAfterEachTax = context.NodeConfig.Report.SalesReceiptSEQFormat.Value;
        }

    }
}
