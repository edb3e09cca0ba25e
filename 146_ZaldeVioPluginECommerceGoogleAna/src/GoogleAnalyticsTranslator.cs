/*
 * Turns one e-commerce message into the url-encoded form body posted to Google Analytics.
 * Translate appends a key=value pair for each non-empty message field and always adds queue time
 * and the fatal-exception flag. It then maps custom metric indexes through the configured
 * dictionaries. The caller sets the dictionaries and tracking id before use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ZaldeVio.Contracts.ECommerceGoogleAnalytics.Messages;

namespace ZaldeVio.Plugin.ECommerceGoogleAnalytics
{
	public class GoogleAnalyticsTranslator
	{
		/// <summary>
		/// Map from message index names to the numeric suffix used in cmN/cdN keys; either map may
		/// be null, which skips that kind.
		/// </summary>
		public Dictionary<string, string> CustomMetrics { get; set; }
		public Dictionary<string, string> CustomDimensions { get; set; }
		public string IdGoogle { get; set; }
		
		/// <summary>
		/// Field order in the output follows the append order below; every value is percent-encoded
		/// with Uri.EscapeDataString, so an '&amp;' or '=' inside a value cannot split a pair.
		/// </summary>
		public string Translate(ECommerceMessage message)
		{
			// Called before any field is read, so whatever it sets on the message is reflected in
			// the output.
			message.BeforeTranslating();

			var analyticsStr = new StringBuilder();
			// Timestamp must match this exact pattern, with a literal T and three millisecond
			// digits; any other form makes ParseExact throw FormatException, and Translate returns
			// nothing.
			var beginTime = DateTime.ParseExact(message.Timestamp,
			                                    "yyyy-MM-ddTHH:mm:ss.fff",
			                                    CultureInfo.InvariantCulture);

			if (!string.IsNullOrEmpty(message.ProtocolVersion))
				analyticsStr.Append("v="+Uri.EscapeDataString(message.ProtocolVersion)).Append("&");

			if (!string.IsNullOrEmpty(IdGoogle))
				analyticsStr.Append("tid="+Uri.EscapeDataString(IdGoogle)).Append("&");

			if (!string.IsNullOrEmpty(message.Source))
				analyticsStr.Append("ds="+Uri.EscapeDataString(message.Source)).Append("&");

			// Queue time in whole milliseconds between the message timestamp and the local clock
			// now; a message stamped 1.5 s ago gives qt=1500. It is always written, so the result
			// is never empty.
			analyticsStr.Append("qt="+Uri.EscapeDataString(((int)(DateTime.Now
			                                                      .Subtract(beginTime)
			                                                      .TotalMilliseconds))
			                                                .ToString())).Append("&");

			if (!string.IsNullOrEmpty(message.ClientId))
				analyticsStr.Append("cid="+Uri.EscapeDataString(message.ClientId)).Append("&");

			if (!string.IsNullOrEmpty(message.Session))
				analyticsStr.Append("sc="+Uri.EscapeDataString(message.Session)).Append("&");

			if (!string.IsNullOrEmpty(message.Language))
				analyticsStr.Append("ul="+Uri.EscapeDataString(message.Language)).Append("&");

			if (!string.IsNullOrEmpty(message.HitType))
				analyticsStr.Append("t="+Uri.EscapeDataString(message.HitType)).Append("&");

			if (!string.IsNullOrEmpty(message.ScreenName))
				analyticsStr.Append("cd="+Uri.EscapeDataString(message.ScreenName)).Append("&");

			if (!string.IsNullOrEmpty(message.ApplicationName))
				analyticsStr.Append("an="+Uri.EscapeDataString(message.ApplicationName)).Append("&");

			if (!string.IsNullOrEmpty(message.ApplicationId))
				analyticsStr.Append("aid="+Uri.EscapeDataString(message.ApplicationId)).Append("&");

			if (!string.IsNullOrEmpty(message.ApplicationVersion))
				analyticsStr.Append("av="+Uri.EscapeDataString(message.ApplicationVersion)).Append("&");

			if (!string.IsNullOrEmpty(message.EventCategory))
				analyticsStr.Append("ec="+Uri.EscapeDataString(message.EventCategory)).Append("&");

			if (!string.IsNullOrEmpty(message.EventAction))
				analyticsStr.Append("ea="+Uri.EscapeDataString(message.EventAction)).Append("&");

			if (!string.IsNullOrEmpty(message.EventLabel))
				analyticsStr.Append("el="+Uri.EscapeDataString(message.EventLabel)).Append("&");

			if (!string.IsNullOrEmpty(message.EventValue))
				analyticsStr.Append("ev="+Uri.EscapeDataString(message.EventValue)).Append("&");

			if (!string.IsNullOrEmpty(message.TransactionId))
				analyticsStr.Append("ti="+Uri.EscapeDataString(message.TransactionId)).Append("&");

			if (!string.IsNullOrEmpty(message.StoreId))
				analyticsStr.Append("ta="+Uri.EscapeDataString(message.StoreId)).Append("&");

			if (!string.IsNullOrEmpty(message.TransactionAmount))
				analyticsStr.Append("tr="+Uri.EscapeDataString(message.TransactionAmount)).Append("&");

			if (!string.IsNullOrEmpty(message.TransactionTax))
				analyticsStr.Append("tt="+Uri.EscapeDataString(message.TransactionTax)).Append("&");

			if (!string.IsNullOrEmpty(message.ItemName))
				analyticsStr.Append("in="+Uri.EscapeDataString(message.ItemName)).Append("&");

			if (!string.IsNullOrEmpty(message.ItemPrice))
				analyticsStr.Append("ip="+Uri.EscapeDataString(message.ItemPrice)).Append("&");

			if (!string.IsNullOrEmpty(message.ItemQuantity))
				analyticsStr.Append("iq="+Uri.EscapeDataString(message.ItemQuantity)).Append("&");

			if (!string.IsNullOrEmpty(message.ItemCode))
				analyticsStr.Append("ic="+Uri.EscapeDataString(message.ItemCode)).Append("&");

			if (!string.IsNullOrEmpty(message.ItemCategory))
				analyticsStr.Append("iv="+Uri.EscapeDataString(message.ItemCategory)).Append("&");

			if (!string.IsNullOrEmpty(message.CurrencyCode))
				analyticsStr.Append("cu="+Uri.EscapeDataString(message.CurrencyCode)).Append("&");

			if (!string.IsNullOrEmpty(message.TimingCategory))
				analyticsStr.Append("utc="+Uri.EscapeDataString(message.TimingCategory)).Append("&");

			if (!string.IsNullOrEmpty(message.TimingVariable))
				analyticsStr.Append("utv="+Uri.EscapeDataString(message.TimingVariable)).Append("&");

			if (!string.IsNullOrEmpty(message.TimingTime))
				analyticsStr.Append("utt="+Uri.EscapeDataString(message.TimingTime)).Append("&");

			if (!string.IsNullOrEmpty(message.TimingLabel))
				analyticsStr.Append("utl="+Uri.EscapeDataString(message.TimingLabel)).Append("&");

			if (!string.IsNullOrEmpty(message.Exception))
				analyticsStr.Append("exd="+Uri.EscapeDataString(message.Exception)).Append("&");

			// Always written as the lower-cased text of FatalException, for instance exf=false.
			analyticsStr.Append("exf="+Uri.EscapeDataString(message.FatalException.ToString().ToLower())).Append("&");

			// A null CustomMetric list is treated as empty. With CustomMetrics {"revenue":"1"}, an
			// entry with Index "revenue" and Value "9.5" yields cm1=9.5. If CustomDimensions also
			// maps "revenue"→"3", the same value is added as cd3=9.5. Entries whose index is in
			// neither map are dropped.
			foreach (var customMetric in (message.CustomMetric ?? Enumerable.Empty<CustomMetric>()))
			{
				if (CustomMetrics != null && CustomMetrics.ContainsKey(customMetric.Index))
				{
					analyticsStr.Append("cm"+CustomMetrics[customMetric.Index]+"="+Uri.EscapeDataString(customMetric.Value)).Append("&");
				}
				
				if (CustomDimensions != null && CustomDimensions.ContainsKey(customMetric.Index))
				{
					analyticsStr.Append("cd"+CustomDimensions[customMetric.Index]+"="+Uri.EscapeDataString(customMetric.Value)).Append("&");
				}
			}
			
			// Each pair ends with '&', so the final one is trimmed; v=1&qt=1500&exf=false& becomes
			// v=1&qt=1500&exf=false.
			if (analyticsStr.Length > 0 && analyticsStr[analyticsStr.Length-1] == '&')
			{
				analyticsStr.Remove(analyticsStr.Length-1, 1);
			}

			return analyticsStr.ToString();
		}
	}
}
