/*
 * Declares the integrator service contract. It offers a command entry point that takes XML text,
 * raw messaging with a command number, receiver, parameter bytes and payload bytes, an overload
 * that adds a timeout, and a GET listing of request type names.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.Np6Messaging;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
    [ServiceContract]
    public interface INp6Integrator : IService
    {
        /// <summary>
        /// With a wrapped JSON request, the body is a JSON object whose commandXml member holds the
        /// XML text, and the string result comes back as JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        string ExecuteZaldeVioCommand(string commandXml);

        [OperationContract]
        NpMessage Np6MessagingSendReceive(short command, string receiver, byte[] param, byte[] payload);

        [OperationContract]
        NpMessage Np6MessagingSendReceiveWithTimeout(short command, string receiver, byte[] param, byte[] payload,
                                                     System.TimeSpan timeout);
        [OperationContract, WebGet]
        IEnumerable<string> GetDataRequestTypes();
    }
}
