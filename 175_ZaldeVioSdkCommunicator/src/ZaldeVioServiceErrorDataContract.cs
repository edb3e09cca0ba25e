/*
 * Error body from a service; ServiceExceptionHandler reads the type name and message from it.
 */
namespace ZaldeVio.Sdk.Communicator
{
    public class ZaldeVioServiceErrorDataContract
    {
        public string ExceptionType { get; set; }

        public string ExceptionMessage { get; set; }

        public string SerializedException { get; set; }
    }
}
