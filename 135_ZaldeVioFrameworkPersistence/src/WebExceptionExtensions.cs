using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using ZaldeVio.Framework.Exceptions.Persistence;

namespace ZaldeVio.Framework.Persistence
{
	/// <summary>
	/// WebExceptions wrapping extensions.
	/// </summary>
	public static class WebExceptionExtensions
	{
		/// <summary>
		/// Gets the friendly message with details.
		/// </summary>
		/// <param name="ex">The exception which will be wrapped.</param>
		/// <param name="message">some additional message, that will be added to the WebException message.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "It is by design that any exception thrown in this method will be swallowed.")]
		public static DatabaseCannotBeReachedException WrapInDatabaseCannotBeReachedException(this WebException ex, string message)
		{
			string fullMessage;
			try
			{
				// This text stays in the message when there is no response or the response has no
				// stream.
				var content = "empty content";

				var webResponse = ex.Response;
				var httpResponse = webResponse as HttpWebResponse;
				if(webResponse != null)
				{
					using(var stream = webResponse.GetResponseStream())
					{
						if(stream != null)
						{
							using(var sr = new StreamReader(stream))
							{
								content = sr.ReadToEnd();
							}
						}
					}
				}

				// The extra message is joined with no separator, so it should end with its own
				// spacing.
				fullMessage = message + "WebException Status Code: {0}. HTTP status code: {1}. Response Content: {2}."
					.Fmt(ex.Status, httpResponse == null ? "unknown" : httpResponse.StatusCode.ToString(), content);
			}
			catch
			{
				// Any failure while reading the response falls back to this fixed text, so this
				// method never throws because of the response.
				fullMessage = "Database is not available.";
			}

			return new DatabaseCannotBeReachedException(fullMessage, ex);
		}
	}
}
