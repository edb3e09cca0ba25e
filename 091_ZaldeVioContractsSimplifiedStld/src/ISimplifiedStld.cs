/*
 * Defines the web-callable service contract that generates simplified STLD views for a business
 * date. Its single operation is bound to a URI template whose query placeholders WCF fills by name
 * from the request. It returns a SimplifiedStldResponse holding view records and totals.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.SimplifiedStld
{
    [ServiceContract()]
    public interface ISimplifiedStld : IService
    {
        /// <summary>
        /// Each {placeholder} must match a parameter name exactly for WCF to bind it, and with no
        /// Method set, WebInvoke answers POST. The default of 400 for maximumNumberOfRecords is a
        /// C# optional-parameter value, seen only by code that calls through this interface.
        /// </summary>
        [OperationContract()]
        [WebInvoke(UriTemplate = "GenerateSimplifiedStldViews?businessDate={businessDate}&eventType={eventType}&checkpoint={checkpoint}&piiHandlingCustomerId={piiHandlingCustomerId}" +
            "&piiHandlingCustomerName={piiHandlingCustomerName}&piiHandlingCardNumber={piiHandlingCardNumber}&piiHandlingAuthorizationCode={piiHandlingAuthorizationCode}" +
            "&piiHandlingPciHashKey={piiHandlingPciHashKey}&maximumNumberOfRecords={maximumNumberOfRecords}")]
        SimplifiedStldResponse GenerateSimplifiedStldViews(DateTime businessDate, string eventType, int checkpoint, 
            string piiHandlingCustomerId, string piiHandlingCustomerName, string piiHandlingCardNumber, 
            string piiHandlingAuthorizationCode, string piiHandlingPciHashKey, int maximumNumberOfRecords = 400);
    }
} 
