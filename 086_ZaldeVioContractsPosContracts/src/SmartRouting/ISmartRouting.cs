/*
 * WCF contract for the smart-routing service. It takes production commands and answers with a
 * CommandResponse, handles notifications and DraviDex commands, and reports info and filters. It
 * also reads or writes Lanrarel monitor protein and segment settings for a given side. Only
 * GetInfo is exposed for HTTP GET.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using ZaldeVio.Contracts.PosContracts.SmartRouting.GalleDor;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.SmartRouting
{
    [ServiceContract]
    public interface ISmartRouting : IService
    {
        [OperationContract]
        [WebGet]
        string GetInfo();

        [OperationContract]
        CommandResponse ProcessCommand(CommandRequest command);

        [OperationContract]
        void ProcessDraviDexCommand(DraviDexCommandMessage message, string monitorSide);

        [OperationContract]
        string GetFilters();

        [OperationContract]
        NotificationResponse ProcessNotification(NotificationRequest request);

        [OperationContract]
        IEnumerable<ProteinConfig> GetLanrarelMonitorConfig(string side);

        [OperationContract]
        void SetLanrarelMonitorConfig(FoodSafetyConfig config, string side);

        [OperationContract]
        IEnumerable<SegmentConfig> GetLanrarelMonitorSegmentConfig(string side);

    }
}
