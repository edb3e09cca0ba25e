/*
 * Fills a pick list from a compose context and records failure in HasErrors instead of throwing.
 * After the view root passes validation, the report settings come from the config root. The Order
 * takes a parking location only when the ALRIDEX view holds a non-null element. Items are
 * flattened in pick-list mode, so same-product items are merged at each depth and row levels come
 * from each item's Level.
 */
using System;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Reduce;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;
using System.Linq;
using System.Collections.Generic;

namespace ZaldeVio.Extension.Reports.USReceiptReports.ViewModel.Receipt {
    public class PickListViewModel : IViewModel {
        public DateTimeFormats DateTimeFormats { get; private set; }
        public ReportConfig ReportConfig { get; private set; }
        public Order Order { get; private set; }
        public Header Header {get; private set;}
        public IEnumerable<IOrderItemViewModel> OrderItems { get; private set; }
        public bool HasErrors { get; private set; }

        public void FillFrom(ComposeContext context) {
            try {
                XmlRootMapper rootMapper = new XmlRootMapper(context);
                (new OverringValidation(rootMapper.ViewRoot())).ThrowsIfIsNotValid();
                ReportConfig = new ReportConfig(rootMapper.ConfigRoot());
                IAlridexViewRootMap alridexViewMap = rootMapper.AlridexViewRoot();
                // The parking location is read only when the ALRIDEX view has a non-null element;
                // otherwise the shorter Order constructor is used.
                if (alridexViewMap.GetElements().ToList().Any(x => x != null))
                {
                    var view = alridexViewMap.Reduce<AlridexViewReduce>().Value;
                    Order = new Order(rootMapper.ViewRoot(), ReportConfig.StoreId, context.NodeConfig, false, false, view.ParkingLocation);
                }
                else
                {
                    Order = new Order(rootMapper.ViewRoot(), ReportConfig.StoreId, context.NodeConfig, false);
                }
                Header = new Header(rootMapper.ConfigRoot());

                OrderItems = OrderItemViewModel.CreateFrom(Order.Items, false);
                DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            } catch (ApplicationException) {
                // Only ApplicationException is caught. Properties assigned before the failing step
                // keep their values, and the later ones stay at their defaults.
                HasErrors = true;
            }
        }
    }
}
