using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Newtonsoft.Json;
using Xunit;
using ZaldeVio.Contracts.ALRIDEX.Model.Orders;
using ZaldeVio.Contracts.CardReader.Models;
using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Contracts.ORB.Extensions;
using ZaldeVio.Contracts.Pos.Enumerations;
using ZaldeVio.Contracts.Pos.Models.Dialogs;
using ZaldeVio.Contracts.Pos.Models.Dialogs.TabView;
using ZaldeVio.Contracts.Pos.Models.Screens.DraviDex;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel;
using ZaldeVio.Contracts.PosContracts.TaxTable;
using ZaldeVio.Contracts.PosContracts.Stld;
using ZaldeVio.Contracts.Scanner.Messages;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Contracts.TalvoNo.Legacy;
using ZaldeVio.Plugin.StldDataProvider;
using PromotionSaleItem = ZaldeVio.Contracts.PosContracts.Promotion.SaleItem;
using RouteItem = ZaldeVio.Contracts.TalvoNo.BeforeRoute.Item;

namespace ZaldeVio.Contracts.Tests
{
    public class ContractRulesTests
    {
        // The legacy before-route hook gets sale and production status packed in one number.
        [Fact]
        public void LegacyOrderSplitsPackedStatusAndDefaultsSaleType()
        {
            var order = new OrderLegacy
            {
                SaleAndProductionOrderStatus = (int)SaleStatus.Paid | (int)ProductionOrderStatus.Served,
                SaleTypeLegacy = "Drive"
            };

            Assert.Equal(SaleStatus.Paid, order.SaleStatus);
            Assert.Equal(ProductionOrderStatus.Served, order.ProductionStatus);
            Assert.Equal(SaleType.EatIn, order.SaleType);
        }

        // The ORB filter keeps an order when the pod name of its configuration, mapped here, equals the
        // order's pod name: DRIVE_THRU, DT and DRIVE_THROUGH all name the drive-through pod.
        [Fact]
        public void PodFilterNamesMatchTheOrderPod()
        {
            var orderPod = PodType.DriveThrough.ToString();

            Assert.Equal(orderPod, PodTypeAlloweds.GetPodTypeName("DRIVE_THRU"));
            Assert.Equal(orderPod, PodTypeAlloweds.GetPodTypeName("DT"));
            Assert.NotEqual(orderPod, PodTypeAlloweds.GetPodTypeName("FRONT_COUNTER"));
            Assert.Equal("unknown", PodTypeAlloweds.GetPodTypeName("unknown"));
            Assert.Equal(PodType.DriveThrough, PodTypeAlloweds.GetPodType("DRIVE_THROUGH"));
        }

        // A missing configuration value gives the fallback's text, or empty text without one.
        [Fact]
        public void ConfigValueFallsBack()
        {
            var parameters = new Dictionary<string, string> { ["autoBumpTime"] = "5" };

            Assert.Equal("5", parameters.GetValueOrDefault("autoBumpTime", 10));
            Assert.Equal("10", parameters.GetValueOrDefault("missing", 10));
            Assert.Equal(string.Empty, parameters.GetValueOrDefault<string, string, string>("missing"));
        }

        // The scanner service sends its status as JSON; the driver hands DeviceData on as text.
        [Fact]
        public void ScannerStatusMessageReadsFromDeviceJson()
        {
            var json = "{\"NodeName\":\"pos1\",\"Status\":{\"Connected\":true,\"OperationSuccess\":true,\"DeviceData\":\"0123456789\"}}";

            var message = JsonConvert.DeserializeObject<ScannerStatusChangedMessage>(json);

            Assert.True(message.Status.Connected);
            Assert.Equal("0123456789", message.Status.DeviceData);
            Assert.Equal(ScannerStatusChangedMessage.Subtopic, message.SubTopic);
        }

        // Device status crosses WCF as a data contract; the base DeviceStatus members must travel too,
        // and enums keep their contract names on the wire.
        [Fact]
        public void DeviceStatusAndEnumsKeepTheirDataContract()
        {
            var status = RoundTrip(new CardReaderStatus { Connected = true, OperationSuccess = true, Track2Base64 = "MTIz" });
            Assert.True(status.Connected);
            Assert.True(status.OperationSuccess);
            Assert.Equal("MTIz", status.Track2Base64);

            Assert.Equal(PodType.DriveThrough, RoundTrip(PodType.DT));
            Assert.Equal(ProductionOrderStatus.Served | ProductionOrderStatus.NotRouted,
                RoundTrip(ProductionOrderStatus.SERVED | ProductionOrderStatus.NotRouted));
        }

        // The bun buffer shows an order on side 1 (buns), side 2 (meats) or both, from its sideCode.
        [Theory]
        [InlineData("1", true, false)]
        [InlineData("2", false, true)]
        [InlineData("3", true, true)]
        public void BunBufferOrderSides(string sideCode, bool side1, bool side2)
        {
            var order = new BunBufferOrder();
            order.Parse(new XElement("order", new XAttribute("key", "K1"), new XAttribute("sideCode", sideCode)));

            Assert.Equal(side1, order.IsSide1);
            Assert.Equal(side2, order.IsSide2);
        }

        // The display gets an order's colour-change time (epoch milliseconds), a fresh hash once the
        // order is parsed again, and each summary item's grill type.
        [Fact]
        public void AlridexOrderAndSummaryItemFollowTheirXml()
        {
            var order = new Order();
            order.Parse(new XElement("Order", new XAttribute("key", "K1"), new XAttribute("LANRARELTimeToChangeColor", "1736467200000")));
            Assert.Equal(new DateTime(2025, 1, 10, 0, 0, 0, DateTimeKind.Utc), order.LanrarelDetails.TimeToChangeColor);

            var md5 = order.Md5;
            order.Parse(new XElement("Order", new XAttribute("key", "K2")));
            Assert.NotEqual(md5, order.Md5);

            var summaryItem = new SummaryItem();
            summaryItem.Parse(new XElement("Item", new XAttribute("name", "Patty"), new XAttribute("grillType", "Beef")), "img/");
            Assert.Equal("Beef", summaryItem.GrillType);
        }

        // Configs, before-route items, enums, dialog replies, screens and tax tables cross WCF as data contracts.
        [Fact]
        public void ServiceDataContractsCrossTheWire()
        {
            Assert.Equal(85, RoundTrip(new FoodSafetyProteinConfig { CookingTime = 90, Adjustment = -5 }).CurrentCookingTime);
            Assert.Equal(105, RoundTrip(new FoodSafetyAlertConfig { Time = 120, Adjustment = -15 }).CurrentTime);
            Assert.Equal(2, RoundTrip(new RouteItem { Code = 1, Children = new[] { new RouteItem { Code = 2 } } }).Children.Single().Code);
            Assert.Equal(ProductionQueueType.ExpeditionArea, RoundTrip(ProductionQueueType.ExpeditionArea));
            Assert.Equal(AlridexDestination.Regular, RoundTrip(AlridexDestination.Regular));
            Assert.Equal(DialogResponseTrigger.ResolveDialog, RoundTrip(new DialogResponse { Trigger = DialogResponseTrigger.ResolveDialog }).Trigger);
            Assert.Equal("K1", RoundTrip(new TabWaveDialogResponse { OrderKey = "K1" }).OrderKey);
            var screen = new LanrarelScreen();
            screen.LanrarelGroupButtons.Add(new LanrarelGroupButtons { Category = "Drinks" });
            Assert.Equal("Drinks", RoundTrip(screen).LanrarelGroupButtons.Single().Category);
            Assert.Equal(8.25, ((TaxType)RoundTrip(new TaxItemsCollection { new TaxType { Id = 1, TaxRate = 8.25 } }).Single()).TaxRate);
        }

        // Reference prices and tax rates are written with a point; a machine with a comma culture reads them the same.
        [Fact]
        public void PricesAndTaxRatesIgnoreTheMachineCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5m, new PromotionSaleItem { ReferencePrice = "1.50" }.ReferencePriceDecimal);
                var taxType = TaxType.Parse(XElement.Parse("<TaxType statusCode='Active'><TaxId>1</TaxId><TaxRate>8.25</TaxRate>"
                    + "<TaxBasis>GrossAmount</TaxBasis><TaxCalcType>FromHundred</TaxCalcType><Rounding>RoundUp</Rounding><Precision>2</Precision></TaxType>"));
                Assert.Equal(8.25, taxType.TaxRate);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // Sale, product and pod types are uploaded and looked up by their names (e.g. the price list
        // keyed "EatIn"); names that other versions' callers use for the same value must not replace them.
        [Fact]
        public void EnumValuesKeepTheirContractNames()
        {
            var enums = typeof(SaleType).Assembly.GetTypes().Where(t => t.IsEnum && t.IsDefined(typeof(DataContractAttribute), false));

            foreach (var type in enums)
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsDefined(typeof(EnumMemberAttribute), false)))
                    Assert.Equal(type.Name + "." + field.Name, type.Name + "." + field.GetValue(null));

            Assert.Equal("Enabled", ZaldeVio.Contracts.TalvoNo.DraviDex.PlatenState.Enabled.ToString());
            Assert.Equal("Closed", ZaldeVio.Contracts.ORB.Np6SaleStatus.Closed.ToString());
        }

        // Reports ask the STLD data provider for a day's STLD; it hands the query on to the STLD db.
        [Fact]
        public void StldDataProviderQueriesTheStldDb()
        {
            var stldDb = new StldDbRecorder();
            var provider = new StldDataProviderPlugin { StldDb = stldDb };
            var info = new StldQueryInfo();

            Assert.Equal("<TLD />", provider.Generate("StldDataProvider", new Dictionary<string, object> { ["info"] = info }));
            Assert.Same(info, stldDb.Queried);
            Assert.Throws<System.ArgumentOutOfRangeException>(() => provider.Generate("Other", new Dictionary<string, object>()));
        }

        private class StldDbRecorder : StldDbBase
        {
            public StldQueryInfo Queried;
            public override void Store(string xml) { }
            public override string Query(StldQueryInfo info = null) { Queried = info; return "<TLD />"; }
        }

        // An offers-server request that breaks its rules reaches the client as a fault with the ModelValidation code.
        [Fact]
        public void InvalidOffersRequestBecomesAModelValidationFault()
        {
            var error = Assert.Throws<OffersServer.ServiceModel.Exceptions.ModelValidationException>(
                () => OffersServer.ServiceModel.Utils.ValidateWithFault(new OffersServer.ServiceModel.Data.RegisterUserArguments()));
            var fault = RoundTrip((OffersServer.ServiceModel.Exceptions.ModelValidationFault)error.ToFault());
            Assert.Equal(OffersServer.ServiceModel.Exceptions.ErrorCode.ModelValidation, fault.ErrorCode);
        }

        private static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
