/*
 * Declares the remote tag lookup as an HTTP GET on Tag/{id} that returns a JSON-deserialized
 * ServiceTagInfo.
 */
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ZaldeVio.Driver.TableLocatorUniversal
{
    [ServiceContract]
    public interface IUniversalService
    {
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "Tag/{id}")]
        ServiceTagInfo Tag(string id);
    }
}
