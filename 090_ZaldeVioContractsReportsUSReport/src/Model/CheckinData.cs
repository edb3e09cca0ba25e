/*
 * Reads a fixed-width check-in value from the first view element's custom info and splits it into
 * a numeric pod and a location.
 */
using System.Linq;
using System.Xml.XPath;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.View;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public class CheckinData
    {
        public int Pod { get; }
        public string Location { get; }
        public bool IsCurbside => Pod == 4;

        private CheckinData(int pod, string location)
        {
            Pod = pod;
            Location = location;
        }

        public static CheckinData GetCheckinData(IViewRootMap mapper)
        {
            var checkinInfoXml = mapper.GetElements().First().XPathSelectElement("CustomInfo/Info[@name='checkInData']")?.Attribute("value")?.Value;
            // A missing value, or one that is not exactly 16 characters long, gives null instead
            // of a partial parse.
            if (string.IsNullOrEmpty(checkinInfoXml) || checkinInfoXml.Length != 16)
            {
                return null;
            }

            var podNumber = checkinInfoXml.Substring(10, 2);
            // Characters 10–11 form the pod; characters 13–14 go through int and back to text, so
            // "07" becomes location "7".
            var locationNumber = int.Parse(checkinInfoXml.Substring(13, 2));
            return new CheckinData(int.Parse(podNumber), locationNumber.ToString());
        }
    }
}
