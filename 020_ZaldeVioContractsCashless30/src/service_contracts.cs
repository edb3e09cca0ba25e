using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.Cashless30
{
  /// <summary>
  /// Carries both the request and the reply of PedMessenger; DataContract is for the WCF wire
  /// format, Serializable for binary or remoting paths.
  /// </summary>
  [DataContract, Serializable]
  public class CashlessData
  {
    [DataMember] public string Topic { get; set; }
    [DataMember] public string Message { get; set; }
  }

  public abstract class CashlessBase : ServiceBase, ICashless
  {
    public abstract CashlessData PedMessenger(CashlessData commandInstruction);
  }

  [ServiceContract]
  public interface ICashless : IService
  {
    /// <summary>
    /// Request and reply are the same type, so the reply also comes back as a topic and text pair.
    /// </summary>
    // The template is the default one, written out because Mono's formatter reads only the method's own
    // attribute and would otherwise put the request in the query string.
    [OperationContract, WebInvoke(UriTemplate = "PedMessenger")] CashlessData PedMessenger(CashlessData commandInstructions);
  }
}
