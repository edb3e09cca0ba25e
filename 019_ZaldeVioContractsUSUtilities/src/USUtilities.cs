using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.USUtilities {

    /// <summary>
    /// Both attributes let the same type pass through WCF's data contract serializer and through
    /// binary or remoting serialization; dropping either breaks the matching channel.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UtilityData {
        [DataMember]
        public string Topic { get; set; }

        [DataMember]
        public string Message { get; set; }

    }//UtilityData

    public abstract class UtilityBase : ServiceBase, IUtility {

        /// <summary>
        /// Abstract so each derived service supplies the operation that IUtility exposes.
        /// </summary>
        public abstract UtilityData UtilityMessenger ( UtilityData commandInstruction );
    }//UtilityBase

    [ServiceContract]
    public interface IUtility : IService {
        // The template is the default one, written out because Mono's formatter reads only the
        // method's own attribute and would otherwise put the request in the query string.
        [OperationContract, WebInvoke(UriTemplate = "UtilityMessenger")]
        UtilityData UtilityMessenger ( UtilityData commandInstructions );

    }//IUtility

}//ZaldeVio.Contracts.USUtilities
