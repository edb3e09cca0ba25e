/*
 * Sends one form-encoded hit to a url by HTTP POST and reports the response status, logging the
 * request, the response body and any exception at debug level.
 */
using System;
using System.IO;
using System.ComponentModel.Composition;
using System.Net;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Plugin.ECommerceGoogleAnalytics
{
	[Export(typeof(IGoogleAnalyticsPost))]
	public class GoogleAnalyticsPost : IGoogleAnalyticsPost
	{
		[Import]
		public ILogger Logger;

		public HttpStatusCode PostAnalyticsEvent(string url, string strPost)
		{
			Logger.WriteDebug("ECommerceGoogleAnalytics: [Request] " + url + " " + strPost);

			var webrequest = (HttpWebRequest)WebRequest.Create(url);
			webrequest.Method = "POST";
			webrequest.ContentLength = strPost.Length;
			webrequest.ContentType = "application/x-www-form-urlencoded";
			webrequest.KeepAlive = false;
			webrequest.UserAgent = "ECommerceGoogleAnalytics";

			// Errors while opening or writing the request stream occur outside the try below and
			// reach the caller.
			using (var streamOut = new StreamWriter(webrequest.GetRequestStream())) {
				streamOut.Write(strPost);
			}

			// GetResponse throws a WebException for error statuses, so the result is either a
			// success status from the server or InternalServerError, which the caller treats as
			// not sent.
			try
			{
				var webresponse = (HttpWebResponse)webrequest.GetResponse();

				using (var streamIn = new StreamReader(webresponse.GetResponseStream()))
				{
					Logger.WriteDebug("ECommerceGoogleAnalytics: [Response] " + streamIn.ReadToEnd());
				}

				return webresponse.StatusCode;
			}
			catch (Exception ex)
			{
				Logger.WriteDebug("ECommerceGoogleAnalytics: [Exception] " + ex.Message);
				return HttpStatusCode.InternalServerError;
			}
		}
	}
}
