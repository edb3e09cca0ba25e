/*
 * Plain data for one service operation: its name, URI template, HTTP verb and whether its request
 * body is wrapped.
 */
namespace ZaldeVio.Framework.ServiceContracts
{
    public class ZaldeVioOperationMetadata
    {
        public string Name { get; set; }

        public string UriTemplate { get; set; }

        public string HttpVerb { get; set; }

        public bool WrappedRequest { get; set; }
    }
}
