/*
 * Builds the view model for an active-products report from a ComposeContext: FillFrom reads the
 * config and cash roots through one XmlRootMapper to set the header values, then appends the taxes
 * and products mapped by TaxModel and ProductModel.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Cash;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.ActiveProducts;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Extensions;

namespace ZaldeVio.Extension.Reports.USProductsReports.ViewModel.ActiveProducts
{    
    public class ActiveProductsModel :
        IViewModel
    {
        /// <summary>
        /// Both lists are created here because FillFrom only appends to them with AddRange, and
        /// their private setters mean these are the only list instances.
        /// </summary>
        public ActiveProductsModel()
        {
            Taxes = new List<TaxModel>();
            Products = new List<ProductModel>();
        }

        #region Model Properties
        public DateTimeFormats DateTimeFormats { get; private set; }

        public ReportConfig ReportConfig { get; private set; }

        public PrintDate PrintDate { get; private set; }

        public List<TaxModel> Taxes { get; private set; }

        public List<ProductModel> Products { get; private set; }
        #endregion        

        public void FillFrom(ComposeContext context)
        {
            var xmlRootMapper = new XmlRootMapper(context);
            var cashRootMap = xmlRootMapper.CashRoot();

            this.ReportConfig = new ReportConfig(
                xmlRootMapper.ConfigRoot(),
                cashRootMap.Pos());
            this.PrintDate = new PrintDate(
                cashRootMap);
            this.DateTimeFormats = new DateTimeFormats(
                context.CommomConfig.DateFormat.Value,
                context.CommomConfig.TimeFormat.Value);

            // AddRange appends rather than replaces, so calling FillFrom twice on one instance
            // lists each tax and product twice, while the other properties are simply overwritten.
            this.Taxes.AddRange(TaxModel.MapFrom(context));
            this.Products.AddRange(ProductModel.MapFrom(context));
        }
    }
}
