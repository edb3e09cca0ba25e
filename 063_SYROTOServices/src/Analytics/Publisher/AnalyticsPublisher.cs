/*
 * Sends each message as JSON in an HTTP POST to a message-hub endpoint whose host is given at
 * construction. Every PublishData call builds a new request, writes the body, waits for the
 * response and reads it to the end, then discards it. A null message is ignored, and any exception
 * is logged rather than thrown.
 */
using System;
using System.IO;
using System.Net;
using SYROTO.Common;
using SYROTO.Common.Logging;

namespace SYROTO.Services.Analytics.Publisher
{
    public class AnalyticsPublisher : IPublisher
    {
        public AnalyticsPublisher(string uri)
        {
            Uri = new Uri(string.Format("http://{0}/zaldevio/messagehub/publish", uri));
        }


        public Uri Uri { get; private set; }

        public void PublishData(IMessage data)
        {
            if (data == null) return;

            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(Uri);
                httpWebRequest.ContentType = "application/json";
                httpWebRequest.Method = "POST";

                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(data.ToJSON());
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                // GetResponse blocks until the server answers, and reading the body to the end
                // lets the response stream be disposed.
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    streamReader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("Exception trying to publish analytics messages: {0}", 
                    ex.ToString(), LogEventID.ANALYTICS_PUBLISH_MESSAGE_ERROR);
            }
        }
    }
}
