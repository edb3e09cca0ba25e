/*
 * Reports a POS configuration error when any element returned by the given maps is null.
 */
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Sos;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Sos
{
    public class InvalidSosConfigurationValidation: ValidationBase
    {
        public override string Message
        {
            get
            {
                return "ERROR: POS configuration error.\nCall support, error code = SSCSR-S";
            }
        }

        public InvalidSosConfigurationValidation(params ISosRootMap[] mapper)
        {
            // With no maps or no elements, All over an empty sequence leaves the check valid.
            IsValid = mapper.SelectMany(c => c.GetElements())
                .All(x => x != null);
        }
    }
}
