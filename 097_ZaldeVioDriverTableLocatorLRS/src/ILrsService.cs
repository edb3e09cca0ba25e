/*
 * Declares the one remote call, an HTTP GET of api/v1/activeorders whose JSON reply becomes
 * ActiveOrdersData; extending IContextChannel lets LrsDriver wrap a channel in an
 * OperationContextScope.
 */
namespace ZaldeVio.Driver.TableLocatorLRS
{
	using System;
	using System.ServiceModel;
	using System.ServiceModel.Description;

	using System.ServiceModel.Web;

	#region Contracts

	[ServiceContract]
	public interface ILrsService : IContextChannel
	{
		[OperationContract]
        [WebGet(UriTemplate = "api/v1/activeorders", ResponseFormat = WebMessageFormat.Json)]
		ActiveOrdersData GetActiveOrders();
	}
	#endregion
}
