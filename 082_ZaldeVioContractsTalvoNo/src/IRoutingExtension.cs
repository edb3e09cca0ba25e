using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Linq;
using ZaldeVio.Contracts.TalvoNo.BeforeRoute;


namespace ZaldeVio.Contracts.TalvoNo
{
    /// <summary>
    /// This interface needs to be used in order to create an <c>ZaldeVio</c> routing extension
    /// </summary>
    [ServiceContract]
    public interface IRoutingExtension
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is running; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        bool IsRunning { get; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        [DataMember]
        int Priority { get; set; }

        /// <summary>
        /// Befores the route.
        /// </summary>
        /// <param name="beforeRouteRequest">The request.</param>
        /// <returns></returns>
        [OperationContract]
        string BeforeRoute(BeforeRouteHookRequest beforeRouteRequest);

        /// <summary>
        /// Production the ready.
        /// </summary>
        /// <param name="zaldeVioMessage">The zaldevio message.</param>
        /// <returns></returns>
        [OperationContract]
        string ProductionReady(XElement zaldeVioMessage);
    }
}
