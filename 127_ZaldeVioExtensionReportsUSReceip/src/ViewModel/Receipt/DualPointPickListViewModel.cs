/*
 * Fills a dual-point pick list from a compose context and turns failed input into a flag instead
 * of an exception. The view root is validated first. Then the config root gives the report
 * settings, the ALRIDEX view supplies the parking location for the Order, and the order's items
 * are flattened in receipt mode. Delivery type, customer info and check-in data come from the same
 * view root. The barcode switch comes from the node config.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using System.Collections.Generic;

namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt {
    public class DualPointPickListViewModel : IViewModel {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public Order Order { get; private set; }
        public IEnumerable<OrderItemViewModel> OrderItems { get; private set; }
        public bool HasErrors { get; private set; }

        public DeliveryType Delivery { get; private set; }
        public CustomerInfo CustomerInfo { get; private set; }
        public CheckinData CheckinData { get; private set; }
        public bool PlBarcode { get; set; }
        public void FillFrom(ComposeContext context) {
            try {
                XmlRootMapper rootMapper = new XmlRootMapper(context);
                (new OverringValidation(rootMapper.ViewRoot())).ThrowsIfIsNotValid();
                ReportConfig = new ReportConfig(rootMapper.ConfigRoot());
                // This assumes the ALRIDEX view root has an element; unlike PickListViewModel there is
                // no empty check here.
                var view = rootMapper.AlridexViewRoot().Reduce<AlridexViewReduce>().Value;
                // This must follow the ReportConfig assignment, because it reads
                // ReportConfig.StoreId.
                Order = new Order(rootMapper.ViewRoot(), ReportConfig.StoreId, context.NodeConfig, false, false, view.ParkingLocation);
                bool showAsSinglePrice = context.NodeConfig.ValueMealDisplay.ShowAsSinglePrice.Value;
                OrderItems = OrderItemViewModel.CreateFrom(Order.Items);
                DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
                Delivery = DeliveryType.GetDelivery(rootMapper.ViewRoot());
                CustomerInfo = CustomerInfo.GetCustomerInfo(rootMapper.ViewRoot());
                CheckinData = CheckinData.GetCheckinData(rootMapper.ViewRoot());
                PlBarcode = context.NodeConfig.Report.PLBarCode.Value;
            } catch (ApplicationException) {
                // Only ApplicationException is caught; other exception types reach the caller.
                // Properties assigned before the failing step keep their values, and the rest stay
                // at their defaults.
                HasErrors = true;
            }
        }
    }
}
