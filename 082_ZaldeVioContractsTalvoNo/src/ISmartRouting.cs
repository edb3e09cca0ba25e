using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.ServiceContracts;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Contracts.TalvoNo.DraviDex;
using ZaldeVio.Contracts.TalvoNo.Notification;


namespace ZaldeVio.Contracts.TalvoNo
{
    /// <summary>
    /// Contract for smart routing
    /// </summary>
    [ServiceContract]
    public interface ISmartRouting : IService
    {
        /// <summary>
        /// Befores the route.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "BeforeRoute")]  // the request as the body, for Mono's WCF client
        BeforeRouteHookResponse BeforeRoute(BeforeRouteHookRequest request);

        /// <summary>
        /// Used to notify that the lanrarel receipt is taken off the printer.
        /// </summary>
        /// <returns>nothing</returns>
        [OperationContract]
        NotificationResponse ProcessNotification();

        /// <summary>
        /// Processes the dravidex command.
        /// </summary>
        /// <param name="message"> The message. </param>
        /// <param name="monitorSide"> The LEFT or RIGHT monitor.</param>
        [OperationContract]
        [WebInvoke(UriTemplate = "ProcessDraviDexCommand?monitorSide={monitorSide}")]  // one body parameter, for Mono's WCF client
        void ProcessDraviDexCommand(DraviDexCommandMessage message, string monitorSide);

        /// <summary>
        /// Sets the lanrarel monitor config.
        /// </summary>
        /// <param name="config">The config.</param>
        /// <param name="side"> The LEFT or RIGHT monitor.</param>
        [OperationContract]
        void SetLanrarelMonitorConfig(ChangedFoodSafetyConfig config, string side);

        /// <summary>
        /// Sets the changed food safety by the monitor of the certain platen.
        /// </summary>
        /// <param name="config"> The food safety config. Nullable </param>
        /// <param name="side">  The LEFT or RIGHT monitor.</param>
        /// <param name="platenKey">The platen key.</param>
        [OperationContract]
        void SetChangedFoodSafetyByMonitor(ChangedFoodSafetyConfig config, String side, int platenKey);

        /// <summary>
        /// Gets the lanrarel monitor segment config.
        /// </summary>
        /// <param name="side"> The LEFT or RIGHT monitor.</param>
        /// <returns>lanrarel monitor segment config</returns>
        [OperationContract]
        [Obsolete("This method is obsolete from 28.0.0")]
        IEnumerable<SegmentConfig> GetLanrarelMonitorSegmentConfig(string side);

        /// <summary>
        /// Gets the lanrarel monitor config.
        /// </summary>
        /// <param name="side"> The LEFT or RIGHT monitor.</param>
        /// <returns>lanrarel monitor config</returns>
        [OperationContract]
        IEnumerable<ProteinConfig> GetLanrarelMonitorConfig(string side);

        /// <summary>
        /// Gets the lanrarel monitor protein config list.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="platenKey">The platen key.</param>
        /// <returns>lanrarel monitor config</returns>
        [OperationContract]
        IEnumerable<ProteinConfig> GetLanrarelMonitorProteinConfig(string side, int platenKey);

        /// <summary>
        /// Gets the protein configs of the monitor.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <returns>all protein configs of the monitor key is platen key</returns>
        [OperationContract]
        Dictionary<int, List<ProteinConfig>> GetAllProteinConfigsByMonitor(string side);

        /// <summary>
        /// Gets the lanrarel monitor platen configuration.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <returns>lanrarel monitor platen config</returns>
        [OperationContract]
        [WebInvoke(UriTemplate = "GetLanrarelMonitorPlatenConfig")]  // the side as the body, for Mono's WCF client
        IEnumerable<PlatenConfig> GetLanrarelMonitorPlatenConfig(string side);

        /// <summary>
        /// Sets the changed food safety of the monitor to EE.
        /// Key is platen key.
        /// </summary>
        /// <param name="config"> The changed food safety config dictionary.</param>
        /// <param name="side"> The LEFT or RIGHT monitor.</param>
        [OperationContract]
        void SetChangedFoodSafetiesByMonitor(Dictionary<int, ChangedFoodSafetyConfig> config, string side);

        /// <summary>
        /// Sets the protien config platen key dictionary.
        /// Key is platen key.
        /// </summary>
        /// <param name="proteinPlatenKeyDictionary">The protein platen key dictionary.</param>
        [OperationContract]
        void SetPlatenKeysOfPlacedProteins(Dictionary<string, int> proteinPlatenKeyDictionary);

        /// <summary>
        /// Gets the protien type and method dictionary.
        /// Key is protein type and clamshell is true, traditional is false
        /// </summary>
        /// <returns>proteinTypeAndMethodDictionary</returns>
        [OperationContract]
        Dictionary<string, bool> GetProteinTypeAndMethodDictionary();

        /// <summary>
        /// Change the protin assignment of the platen.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="platenKey">The platen key.</param>
        /// <param name="isClamshellMode">if set to <c>true</c> [is clamshell mode].</param>
        /// <param name="newAssignment">The new assignment.</param>
        [OperationContract]
        void ChangeProteinAssignmentOfPlaten(string side, int platenKey, bool isClamshellMode,
            List<string> newAssignment);
    }
}
