/*
 * Reads the PosNGAlive custom data of the configuration and turns each entry into an NGPosItem. It
 * then splits those items into logged (online) and offline groups. NGPosItem changes the raw
 * service data into display strings: "Y" or "N" when a value is known, and "N/A" when it is
 * absent.
 */
using System.Collections.Generic;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Contracts.Reports.USReports.Operations.Model.Config.Reduce;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.Config
{

    public class NGAlivePos
    {
        public IEnumerable<NGPosItem> POSLogged { get; set; }
        public IEnumerable<NGPosItem> POSOffline { get; set; }
        public NGAlivePos(IConfigRootMap configMapper)
        {
            var posAlive = configMapper.CustomData().PosNGAlive().Reduce<NGPosReduce>().Value;

            // Where is deferred, so each enumeration of POSLogged or POSOffline filters posAlive
            // again. The two groups never overlap.
            POSLogged = posAlive.Where(c => c.Online);
            POSOffline = posAlive.Where(c => !c.Online);
        }

    }

    public class NGPosItem
    {
        public string Id { get; }
        public bool Online { get; }
        public string CodService { get; }
        public string SvcAlive { get; }
        public string IpPort { get; }
        public string AppAlive { get; }

        public NGPosItem(string id, bool online, string codService, bool? svcAlive, string ipPort, bool? appLive)
        {
            Id = id;
            Online = online;
            // A service counts as present ("Y") when its id is non-empty; for example, null or ""
            // gives "N".
            CodService = string.IsNullOrEmpty(codService) ? "N" : "Y";
            // The nullable is read in two stages. Null gives "N/A", true gives "Y" and false gives
            // "N". The same rule applies to AppAlive below.
            SvcAlive = svcAlive.HasValue ? svcAlive.Value ? "Y" : "N" : "N/A";
            IpPort = string.IsNullOrEmpty(ipPort) ? "N/A" : ipPort;
            AppAlive = appLive.HasValue ? appLive.Value ? "Y" : "N" : "N/A";

        }
    }
}
