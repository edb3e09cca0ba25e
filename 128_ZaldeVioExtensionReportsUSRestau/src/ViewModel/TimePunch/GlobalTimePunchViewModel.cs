/*
 * Builds the view model for a time punch report. FillFrom reads the configuration and date formats
 * first, then the time punch root, which supplies the print date, the request date and the user
 * data.
 */
using ZaldeVio.Contracts.Reports.USReports.Operations;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.TimePunch;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model;
using ZaldeVio.Framework.Configuration;
using TimePunchUser = ZaldeVio.Contracts.Reports.USReports.Operations.Model.TimePunch.User;

namespace ZaldeVio.Extension.Reports.USRestaurantOpsReports.ViewModel.TimePunch
{
    /// <inheritdoc />
    public class GlobalTimePunchViewModel : IViewModel
    {
        public DateTimeFormats DateTimeFormats { get; private set; }
        /// <summary>
        /// PrintDate and RequestDate have public setters, so callers can overwrite the values
        /// FillFrom read from the time punch root.
        /// </summary>
        public PrintDate PrintDate { get; set; }
        public RequestDate RequestDate { get; set; }

        public ReportConfig ReportConfig { get; private set; }
        /// <summary>
        /// Holds one TimePunchUser object built from the User() node of the time punch root.
        /// </summary>
        public TimePunchUser Users { get; private set; }

        /// <inheritdoc />
        public void FillFrom(ComposeContext context)
        {
            // Declared as the concrete XmlRootMapper rather than IMapperFactory, unlike the other
            // view models.
            XmlRootMapper mapperFactory = new XmlRootMapper(context);
            ReportConfig = new ReportConfig(mapperFactory.ConfigRoot());
            DateTimeFormats = new DateTimeFormats(context.CommomConfig.DateFormat.Value, context.CommomConfig.TimeFormat.Value);
            ITimePunchRootMap timePunchRoot = mapperFactory.TimePunchRoot();
            PrintDate = new PrintDate(timePunchRoot);
            RequestDate = new RequestDate(timePunchRoot);
            Users = new TimePunchUser(timePunchRoot.User());
        }
    }
}
