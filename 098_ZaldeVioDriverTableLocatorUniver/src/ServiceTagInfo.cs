/*
 * Holds one tag lookup reply from the remote service; the driver copies these fields into a
 * TagInfo and treats a non-empty ErrorCode as an error.
 */
using System;

namespace ZaldeVio.Driver.TableLocatorUniversal
{
    public class ServiceTagInfo
    {
        public string TagId { get; set; }

        public string LocatorInformation { get; set; }

        public string CustomerReadinessStatus { get; set; }

        public DateTime LocatorStartDate { get; set; }

        public DateTime LocatorEndDate { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorDescription { get; set; }
    }
}
