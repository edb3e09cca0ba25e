/*
 * Holds the JSON reply to a generic request after deserialization and turns it into the
 * GenericResponse that the provider returns, moving any error object into the parameters.
 */
namespace ZaldeVio.Extension.Multichannel.Vallero
{
    using System.Collections.Generic;
    using System.Linq;
    using Contracts.PosContracts.Multichannel;

    class GenericResponseWrapper
    {
        public bool Success { get; set; }
        public IEnumerable<KeyValuePair<string, string>> Parameters { get; set; }
        public string Payload { get; set; }
        public ErrorClass Error { get; set; }

        public GenericResponse ToGenericResponse()
        {
            var response = new GenericResponse
            {
                Success = Success,
                Payload = Payload,
                Parameters = Parameters?.ToDictionary(pair => pair.Key, pair => pair.Value) ?? new Dictionary<string, string>()
            };
            if (Error != null)
                response.Parameters.Add("ResultCode", Error.ResultCode);
            return response;
        }
    }

    public class ErrorClass
    {
        public string ResultCode { get; set; }
    }
}
