/*
 * Reads the header message and store identity from configuration once, in the constructor, and
 * exposes them as read-only properties that nothing can change afterwards.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Framework;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Receipt
{
    public sealed class Header
    {
        public Header(IConfigRootMap mapper)
        {
            // Each configuration element is projected into a tuple and only the first is kept;
            // First throws if the sequence is empty, so a configuration with no element makes
            // construction fail. StoreId is read as an int, every other field as text.
            var header = mapper.Reduce(elements => elements
                .Select(c => (Message: c.GetElement("Header"),
                        StoreID: c.GetElement<int>("StoreId"),
                        StoreAddress: c.GetElement("StoreAddress"),
                        StorePhoneNumber: c.GetElement("StorePhoneNumber"),
                        StoreZipCode: c.GetElement("StoreZipCode"),
                        City: c.GetElement("City"),
                        State: c.GetElement("State"))).First());

            Message = header.Message;
            StoreID = header.StoreID;
            StoreAddress = header.StoreAddress;
            StorePhoneNumber = header.StorePhoneNumber;
            StoreZipCode = header.StoreZipCode;
            City = header.City;
            State = header.State;
        }

        public string Message { get; }

        public int StoreID { get; }

        public string StoreAddress { get; }

        public string StorePhoneNumber { get; }

        public string StoreZipCode { get; }

        public string City { get; }

        public string State { get; }
    }
}
