/*
 * Loads the market and device type lists once, at construction, and maps a profile file name to a
 * device type icon. A failed load shows an error dialog, while an exception is only logged. Both
 * cases leave empty lists, so later lookups fall back instead of failing on null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Util;

namespace BribeRix.Provisioning.Windows.Shared.ViewModels
{
    public class MarketDataViewModel : ViewModelBase
    {
        public List<Market> Markets { get; set; }
        public List<DeviceType> DeviceTypes { get; set; }

        private readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public MarketDataViewModel()
        {
            try
            {
                var data = MarketDataUtility.LoadMarketData();

                if (data.Success)
                {
                    // Markets are sorted by name, but DeviceTypes keep their loaded order, which
                    // decides which entry LookUpProfileIcon matches.
                    Markets = data.Data.Markets.OrderBy(m => m.Name).ToList();
                    DeviceTypes = data.Data.DeviceTypes;
                }
                else
                {
                    ShowError("Couldn't get market data", data.ErrorMessage);
                    Markets = new List<Market>();
                    DeviceTypes = new List<DeviceType>();
                }
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception loading market data viewmodel: {0}", e);
                Markets = new List<Market>();
                DeviceTypes = new List<DeviceType>();
            }
        }

        public string LookUpProfileIcon(string filename)
        {
            try
            {
                // Takes the first device type whose Code occurs anywhere in the file name, so list
                // order settles overlaps: with codes "A" then "AB", "x_AB.xml" matches "A". No
                // match, a null file name or a null code all end in the fallback string.
                var deviceType = DeviceTypes.FirstOrDefault(dev => filename.Contains(dev.Code));
                return deviceType == null ? char.ConvertFromUtf32(0xF016) : deviceType.Icon;
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception looking up device type icon: {0}", e);
                return char.ConvertFromUtf32(0xF016);
            }
        }
    }
}
