/*
 * Plain data describing a service's operations, each with a name, URI template, HTTP verb string
 * and wrapped-request flag.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;


namespace ZaldeVio.Sdk.Communicator
{
    public class ZaldeVioOperationMetadata
    {
        public String Name { get; set; }
        public String UriTemplate { get; set; }
        public String HttpVerb { get; set; }
        public Boolean WrappedRequest { get; set; }
    }

    public class ZaldeVioServiceMetadata
    {
        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public IEnumerable<ZaldeVioOperationMetadata> Operations { get; set; }
    }
}
