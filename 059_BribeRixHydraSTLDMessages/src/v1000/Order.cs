/*
 * Turns one Order XML element into an object graph. Attributes become strings or doubles, and
 * child elements go to the Item, Info, Tender, Deposit, Fee, TaxChain, UniqueCodeObj and
 * EventsDetail constructors, which parse their own parts. Repeating children always yield a list,
 * possibly empty. The optional children POSTimings, Reduction, UniqueCodes and EventsDetail yield
 * null when absent, so callers must null-check those four.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace BribeRix.Hydra.STLD.Messages.v1000
{
    public class Order : IOrder
    {
        public Order(XElement orderXml)
        {
            // String attributes read as null when missing. Lookups are case-sensitive, hence the
            // capital T in Timestamp here and the capital S in tabTimeStamp below.
            timestamp = (string)orderXml.Attribute("Timestamp");
            kind = (string)orderXml.Attribute("kind");
            key = (string)orderXml.Attribute("key");
            major = (string)orderXml.Attribute("major");
            minor = (string)orderXml.Attribute("minor");
            uniqueId = (string)orderXml.Attribute("uniqueId");
            side = (string)orderXml.Attribute("side");
            receiptNumber = (string)orderXml.Attribute("receiptNumber");
            booth = (string)orderXml.Attribute("booth");
            saleType = (string)orderXml.Attribute("saleType");
            // Missing amounts become 0. Parsing follows XML number rules, so 12.50 reads as 12.5
            // in any culture, while 12,50 throws and aborts the whole order.
            totalAmount = orderXml.Attribute("totalAmount") != null ? (double)orderXml.Attribute("totalAmount") : 0;
            nonProductAmount = orderXml.Attribute("nonProductAmount") != null ? (double)orderXml.Attribute("nonProductAmount") : 0;
            totalTax = orderXml.Attribute("totalTax") != null ? (double)orderXml.Attribute("totalTax") : 0;
            nonProductTax = orderXml.Attribute("nonProductTax") != null ? (double)orderXml.Attribute("nonProductTax") : 0;
            tabNumber = (string)orderXml.Attribute("tabNumber");
            tabTimestamp = (string)orderXml.Attribute("tabTimeStamp");
            roomNumber = (string)orderXml.Attribute("roomNumber");

            // Elements reads direct children only, so Item elements nested deeper are not
            // collected here.
            item = orderXml.Elements("Item").Select(element =>
                new Item(element)).ToList<IItem>();

            // The path goes through the CustomInfo wrapper. With no wrapper, or no Info inside it,
            // the list is empty; with several wrappers, Info children of all of them are gathered.
            customInfo = orderXml.XPathSelectElements("./CustomInfo/Info").Select(element =>
                new Info(element)).ToList<IInfo>();

            tender = orderXml.XPathSelectElements("./Tenders/Tender").Select(element =>
                new Tender(element)).ToList<ITender>();

            // Element returns the first matching child, so only the first POSTimings is parsed if
            // several exist.
            posTimings = orderXml.Element("POSTimings") != null ? new POSTimings(orderXml.Element("POSTimings")) : null;

            reduction = orderXml.Element("Reduction") != null ? new Reduction(orderXml.Element("Reduction")) : null;

            deposit = orderXml.Elements("Deposit").Select(element =>
                new Deposit(element)).ToList<IDeposit>();

            fee = orderXml.Elements("Fee").Select(element =>
                new Fee(element)).ToList<IFee>();

            taxChain = orderXml.Elements("TaxChain").Select(element =>
                new TaxChain(element)).ToList<ITaxChain>();

            // Unlike the other lists, this one is null when UniqueCodes is absent, and empty when
            // it is present without Code children. Only the first UniqueCodes wrapper is read.
            uniqueCodes = orderXml.Element("UniqueCodes") != null ? orderXml.XPathSelectElement("./UniqueCodes").Elements("Code").Select(element =>
                new UniqueCodeObj(element)).ToList<IUniqueCode>() : null;

            // Only the first EventsDetail child is passed on. Null here means the element was
            // absent, not that it held no events.
            eventsDetail = orderXml.Element("EventsDetail") != null ? new EventsDetail(orderXml.Element("EventsDetail")) : null;
        }

        public string timestamp { get; set; }
        public string kind { get; set; }
        public string key { get; set; }
        public string major { get; set; }
        public string minor { get; set; }
        public string uniqueId { get; set; }
        public string side { get; set; }
        public string receiptNumber { get; set; }
        public string booth { get; set; }
        public string saleType { get; set; }
        public double totalAmount { get; set; }
        public double nonProductAmount { get; set; }
        public double totalTax { get; set; }
        public double nonProductTax { get; set; }
        public string tabNumber { get; set; }
        public string tabTimestamp { get; set; }
        public string roomNumber { get; set; }
        public List<IItem> item { get; set; }
        public List<IInfo> customInfo { get; set; }
        public List<ITender> tender { get; set; }
        public IPOSTimings posTimings { get; set; }
        public IReduction reduction { get; set; }
        public IEventsDetail eventsDetail { get; set; }
        public List<IDeposit> deposit { get; set; }
        public List<IFee> fee { get; set; }
        public List<ITaxChain> taxChain { get; set; }
        public List<IUniqueCode> uniqueCodes { get; set; }
    }
}
