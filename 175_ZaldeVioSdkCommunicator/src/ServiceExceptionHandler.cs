using System;
using System.Text;
using Newtonsoft.Json;

namespace ZaldeVio.Sdk.Communicator
{
    public static class ServiceExceptionHandler
    {
        private static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

        public static Exception HandleException(byte[] exceptionRawContent)
        {
            // The body is read as UTF-8 JSON; a body that does not parse to an object leaves
            // contract null and the exception is built without a remote type name or message.
            var contract = JsonConvert.DeserializeObject<ZaldeVioServiceErrorDataContract>(Utf8.GetString(exceptionRawContent ?? new byte[0]));

            // The remote type name and message travel as plain strings; no inner exception is
            // attached.
            return new ServiceException(contract?.ExceptionMessage, contract?.ExceptionType, null);
        }
    }
}
