/*
 * Fails when the store-totals map returns no elements, and exposes NoDataForRequestedException, an
 * ApplicationException built from a message, through ExceptionType for this failure.
 */
using System;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos
{
    public class NoDataForRequestedValidation : ValidationBase
    {
        public override string Message
        {
            get
            {
                return "No Data for the date requested";
            }
        }

        public override Type ExceptionType
        {
            get
            {
                return typeof(NoDataForRequestedException);
            }
        }

        public NoDataForRequestedValidation(IStoreTotalsMap mapper)
        {
            // Any element at all counts as data; the content of the elements is not inspected.
            IsValid = mapper.GetElements().Any();
        }
    }

    public class NoDataForRequestedException: ApplicationException
    {
        public NoDataForRequestedException(string message)
            : base(message)
        {
        }
    }
}
