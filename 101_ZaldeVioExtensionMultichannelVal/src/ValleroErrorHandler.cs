using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZaldeVio.Framework;
using System.Reflection;

namespace ZaldeVio.Extension.Multichannel.Vallero
{
    [AttributeUsage(AttributeTargets.All)]
    internal class ErrorDetails : Attribute
    {
        public string Details { get; set; }
        public string Topic { get; set; }

        public ErrorDetails(string errorDetail, string topic)
        {
            this.Details = errorDetail;
            this.Topic = topic;
        }
    }

    /// <summary>
    /// Handler for error codes from the valleRo server
    /// </summary>
    internal class ValleroErrorHandler
    {
        /// <summary>
        /// Processes the Http headers of an valleRo response, to check for error codes
        /// </summary>
        /// <param name="responseHeaders">The response headers.</param>
        public static void ProcessHttpHeader(System.Net.WebHeaderCollection responseHeaders, string requestPayload)
        {
            // A missing header is treated as code "0", so it cannot be told apart from an explicit
            // zero.
            string resultCode = responseHeaders["ValleroResultCode"] ?? "0";
            // This line is logged for every call, even when no error code is present.
            LoggerHelper.Log.WriteDebug("valleRo returned an internal error for the request: " + requestPayload);
            if (resultCode != "0")
            {
                // A non-numeric header value makes int.Parse throw, and that exception propagates
                // to the caller.
                ValleroErrorCode code = (ValleroErrorCode)int.Parse(resultCode);
                string errorDetailForCode = "No details for this error code";
                MemberInfo[] memberInfos = typeof(ValleroErrorCode).GetMember(code.ToString());
                if (memberInfos.Length > 0)
                {
                    // An enum value with no ErrorDetails attribute would make the [0] index throw.
                    errorDetailForCode = ((ErrorDetails)memberInfos[0].GetCustomAttributes(typeof(ErrorDetails), false)[0]).Details;
                }
                LoggerHelper.Log.WriteDebug("Header ValleroResultCode: " + resultCode + ". Details: " + errorDetailForCode);
            }
            else
            {
                LoggerHelper.Log.WriteDebug("Error details cannot be provided: header did not contain the field 'ValleroResultCode'");
            }
        }

        /// <summary>
        /// Processes an valleRo response payload JSon, to check for error codes
        /// </summary>
        /// <param name="responsePayload">The response payload.</param>
        /// <param name="requestPayload">The request payload.</param>
        public static void ProcessHttpResponse(string responsePayload, string requestPayload)
        {
            string resultCode="0";
            ValleroErrorCode code = ValleroErrorCode.Undefined;

            try 
            {
                //Trying to extract the ResultCode field from the served object (not part of the RECP contract,
                //but implemented by all responses)
                var response = JObject.Parse(responsePayload);
                resultCode = response.Value<string>("ResultCode");
                code = (ValleroErrorCode)int.Parse(resultCode);
            }
            catch (Exception)
            {
                // An unparsable payload or a missing or non-numeric ResultCode means nothing is
                // logged and the method returns silently.
                return;
            }

            string errorDetailForCode = "No details for this error code";
            // For an undefined number, such as 999, code.ToString() gives "999", GetMember finds
            // nothing, and the default text stays.
            MemberInfo[] memberInfos = typeof(ValleroErrorCode).GetMember(code.ToString());
            if (memberInfos.Length > 0)
            {
                errorDetailForCode = ((ErrorDetails)memberInfos[0].GetCustomAttributes(typeof(ErrorDetails), false)[0]).Details;
            }
            // Logging happens for any parsed code, including success codes.
            LoggerHelper.Log.WriteDebug("valleRo returned an error code as response for the request: " + requestPayload);
            LoggerHelper.Log.WriteDebug("Json ResultCode: " + resultCode + ". Details: " + errorDetailForCode);
        }
    }
}
