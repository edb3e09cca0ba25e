/*
 * Abstract base that joins the framework ServiceBase with the ISimplifiedStld contract and leaves
 * GenerateSimplifiedStldViews for subclasses to implement.
 */
using System;

namespace ZaldeVio.Contracts.SimplifiedStld
{
    public abstract class SimplifiedStldBase : ZaldeVio.Framework.ServiceContracts.ServiceBase, ISimplifiedStld
    {
        /// <summary>
        /// The default of 400 repeats the interface's. C# takes an optional value from the type a
        /// call goes through, so the two must change together.
        /// </summary>
        public abstract SimplifiedStldResponse GenerateSimplifiedStldViews(
            DateTime businessDate, string eventType, int checkpoint, 
            string piiHandlingCustomerId, string piiHandlingCustomerName, 
            string piiHandlingCardNumber, string piiHandlingAuthorizationCode, 
            string piiHandlingPciHashKey, int maximumNumberOfRecords = 400);
    }
}
