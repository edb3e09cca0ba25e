using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZaldeVio.Sdk.Communicator
{
	/// <summary>
	/// Class to communicate with an NP# service via HTTP. It is initialized with a set of <see cref="ServiceCommunicatorOptions"/>,
	/// retrieves the list of operations on the service, and exposes a method to request their execution (see
	/// <see cref="ServiceCommunicator.Call"/>).
	/// 
	/// This class uses the common HTTP verbs underlying the REST model to issue the requests.
	/// <c><code>GET</code></c> is used to request operations labeled as <i>non-changing</i> and
	/// <c><code>POST</code></c> is used to request operations labeled as <i>potentially changing</i> the state of
	/// the service. 
	/// The correct labels are defined by the microservice developers within the NP# framework when the service is designed.
	/// </summary>	
	public class ServiceCommunicator : IServiceCommunicator
	{
		private readonly Uri _serviceUriBase;
		private readonly string _serviceName;

		//Metadata collection cache
		private IDictionary<string, ZaldeVioOperationMetadata> _serviceOperations;

		/// <summary>
		/// Http VERBS GET used to invoke non-changing NP# service operations.
		/// </summary>
		private const string HttpVerbGet = "GET";

		/// <summary>
		/// Passing false turns off the byte order mark, so encoded request bodies do not start with
		/// a BOM.
		/// </summary>
		private static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

		/// <summary>
		/// TypeNameHandling.Auto adds $type entries when a runtime type differs from the declared
		/// type, and these appear in the JSON sent to services.
		/// </summary>
		private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.Auto
		};


		public const string ZaldeVioOperationGetServiceMetadata = "GetZaldeVioServiceMetadata";

		/// <summary>
		/// Error message returned if the service metadata operation is not successful.
		/// </summary>
		public const string NotAbleToRetrieveOperationsError = @"It was not possible to retrieve the list of operations available on service '{0}'. Make sure the service name is correct and " +
		                                                       "it is running at '{1}'.";

		/// <summary>
		/// ServiceCommunicator constructor. Accepts only the service name as parameter, using the default <see cref="ServiceCommunicatorOptions"/>.
		/// </summary>
		/// <param name="serviceName">NP# service name<example>healthmon</example></param>
		public ServiceCommunicator(string serviceName) : this(serviceName, new ServiceCommunicatorOptions("http","127.0.0.1",8123,"zaldevio",null,null)) 
		{
		}

		/// <summary>
		/// ServiceCommunicator constructor. Accepts the service name and the <see cref="ServiceCommunicatorOptions"/> used to decide the endpoint to use for all
		/// further communications.
		/// </summary>
		/// <param name="serviceName">NP# service name<example>healthmon</example></param>
		/// <param name="options"><see cref="ServiceCommunicatorOptions"/> to define the endpoint to use for communications</param>
		public ServiceCommunicator(string serviceName, ServiceCommunicatorOptions options)
		{
			if(serviceName == null)
				throw new ArgumentNullException("serviceName");
			if (options == null)
				throw new ArgumentNullException("options");
			_serviceName = serviceName;
			// The base URI is fixed here, so every operation URI is the base followed by "/" and
			// the operation name.
			_serviceUriBase = options.BuildServiceUriBase(serviceName);
		}

		/// <summary>
		/// Method to request execution of an operation on an NP# service.
		/// </summary>
		/// <param name="operationName">string containing the operation name
		/// <example>"GetInstanceHealthStatus"</example></param>
		/// <param name="parameters">.NET object containing the parameters to be sent as part of the operation's execution</param>
		/// <returns>The parsed JSON result of the operation's execution, or null if the service returned no data.</returns>
		public dynamic Call(string operationName, dynamic parameters = null)
		{
			// The operation list is fetched lazily and fetched again while it is empty, so a
			// service whose metadata call failed or returned no operations is asked again on the
			// next call.
			if (_serviceOperations == null || !_serviceOperations.Any())
			{
				_serviceOperations = GetServiceOperations();
			}
			ZaldeVioOperationMetadata operationMetadata;
			// A missing name leaves operationMetadata null, which the next check turns into an
			// error that names both the operation and the service.
			_serviceOperations.TryGetValue(operationName, out operationMetadata);
			if (operationMetadata == null)
			{
				throw new Exception(string.Format("The operation '{0}' could not be found on service '{1}'. Make sure the operation name is correct.", operationName, _serviceName));
			}
			dynamic result;
			try
			{
				var resultByteArray = CallServiceOperation(operationMetadata, parameters);
				// An empty body yields null instead of a parse error; any other body must be valid
				// UTF-8 JSON or JToken.Parse throws.
				result = resultByteArray == null || resultByteArray.Length == 0 ? null : JToken.Parse(Utf8.GetString(resultByteArray));
			}
			catch (WebException webException)
			{
				// Only an HTTP error status that carries a response can hold a server-side
				// exception; timeouts, connection failures and similar errors are rethrown
				// unchanged.
				if (webException.Status != WebExceptionStatus.ProtocolError || webException.Response == null)
				{
					throw;
				}
				// A response without the X-ExceptionName header is an ordinary HTTP error rather
				// than a serialized service exception, so the original WebException is kept.
				if (webException.Response.Headers["X-ExceptionName"] == null)
				{
					throw;
				}
				using (var exceptionResponse = (HttpWebResponse)webException.Response)
				{
					// The response body is read before the using block disposes the response, and
					// the exception built from it replaces the WebException.
					throw ServiceExceptionHandler.HandleException(GetResponseBody(exceptionResponse));
				}
			}
			return result;
		}

		/// <summary>
		/// Internal method. Uses the metadata operation on the service to retrieve the list of operations available.
		/// </summary>
		/// <returns>A dictionary object containing the operations available on a service.</returns>
		public IDictionary<string, ZaldeVioOperationMetadata> GetServiceOperations() {
			var operationMetadata = new ZaldeVioOperationMetadata
			{
				Name = ZaldeVioOperationGetServiceMetadata,
				HttpVerb = HttpVerbGet
			};

			IDictionary<string, ZaldeVioOperationMetadata> serviceOperations = new Dictionary<string, ZaldeVioOperationMetadata>();
			try
			{
				var resultByteArray = CallServiceOperation(operationMetadata);
				var zaldeVioServiceMetadata = JsonConvert.DeserializeObject<ZaldeVioServiceMetadata>(Utf8.GetString(resultByteArray));
				if (zaldeVioServiceMetadata == null || zaldeVioServiceMetadata.Operations == null)
				{
					throw new Exception(string.Format(NotAbleToRetrieveOperationsError,_serviceName,_serviceUriBase));
				}
				foreach (var operation in zaldeVioServiceMetadata.Operations)
				{
					// Add throws on a duplicate operation name, so a service that lists the same
					// name twice fails discovery.
					serviceOperations.Add(operation.Name, operation);
				}
				return serviceOperations;
			}
			catch (WebException webException)
			{
				// Only an unreachable service or a 404 on the metadata operation becomes the
				// descriptive error; every other web failure reaches the caller unchanged.
				if (webException.Status == WebExceptionStatus.ConnectFailure)
				{
					throw new Exception(string.Format(NotAbleToRetrieveOperationsError, _serviceName, _serviceUriBase));
				}
				if (webException.Status == WebExceptionStatus.ProtocolError)
				{ 
					if (webException.Response != null)
					{
						using (var exceptionResponse = (HttpWebResponse) webException.Response)
				    		if (exceptionResponse.StatusCode == HttpStatusCode.NotFound)
							{
								throw new Exception(string.Format(NotAbleToRetrieveOperationsError, _serviceName, _serviceUriBase));
							}
					}
				}
				throw;
			}
		}

		/// <summary>
		/// Internal method. Uses .NET HttpWebRequest to request the execution of an operation on an NP# microservice.
		/// </summary>
		/// <param name="operationMetadata">ZaldeVioOperationMetadata object containing the metadata associated with an NP#service<example>{"Name":"GetInstanceHealthStatus","Description":"string containing the operation's description","HttpVerb":"GET","SupportedParameters":[]}</example></param>
		/// <param name="parameters">.NET object containing the parameters to be sent as part of the operation's execution</param>
		/// <returns>A byte array containing the raw data resulting of the operation's execution on the service.</returns>
		public byte[] CallServiceOperation(ZaldeVioOperationMetadata operationMetadata, dynamic parameters = null)
		{
			var uri = string.Format("{0}/{1}",_serviceUriBase, operationMetadata.Name);
			//This is useful only with GET method
			if (operationMetadata.HttpVerb == HttpVerbGet)
			{
				if(parameters != null)
				{
					uri += "?";
					uri += ExtractPropertiesAsValuePairs(parameters);
					// Clearing the parameters after they move into the query string keeps
					// CreateHttpRequest from also writing them as a body, so a GET request always
					// goes out with no content.
					parameters = null;
				}
			}
			var request = (HttpWebRequest)CreateHttpRequest(uri, operationMetadata, parameters);
			return ReadHttpResponse(request);
		}

		private static string ExtractPropertiesAsValuePairs(dynamic parameters)
		{
			var keyValuePair = new List<string>();

			foreach (var child in TypeDescriptor.GetProperties(parameters))
			{
				// Names are written unescaped while values are escaped; a property whose value is
				// null is left out, as a missing query value binds as null. For example,
				// new { id = 5, q = "a b" } becomes "id=5&q=a%20b".
				object value = child.GetValue(parameters);
				if (value != null)
					keyValuePair.Add(string.Format("{0}={1}", child.Name, Uri.EscapeDataString(value.ToString())));
			}
			return string.Join("&", keyValuePair);
		}

		/// <summary>
		/// Internal method. Used for backwards compatibility.
		/// </summary>
		private static dynamic UnwrapParameter(dynamic parameters, string operationName)
		{
			var props = TypeDescriptor.GetProperties(parameters);
			if (props.Count > 1)
			{
				throw new Exception($"The operation '{operationName}' expects a single parameter, but {props.Count} parameters were supplied. Review the operation parameters.");
			}
			// Only the first property is sent; with zero properties this index is out of range and
			// throws, because only a count above one is checked.
			return props[0].GetValue(parameters);
		}

		private static HttpWebRequest CreateHttpRequest(string uri, ZaldeVioOperationMetadata operationMetadata, dynamic parameters) {
			var requestMessage = (HttpWebRequest)WebRequest.Create(uri);
			requestMessage.Method = operationMetadata.HttpVerb;
			requestMessage.ContentType = "application/json";
			requestMessage.Date = DateTime.Now;
			requestMessage.UserAgent = "NP# ServiceCommunicator Client";
			// Zero is the default for requests without a body and is replaced below once the
			// payload length is known.
			requestMessage.ContentLength = 0;
			if(parameters == null)
			{
				return requestMessage;
			}
			byte[] requestByteArray;
			// Wrapped operations receive the whole parameter object as JSON; other operations
			// receive only the value of its single property.
			if (operationMetadata.WrappedRequest)
			{
				requestByteArray = Utf8.GetBytes(JsonConvert.SerializeObject(parameters,Formatting.None,Settings));
			}
			else
			{ 
				//legacy services don't want to support wrapped operation's parameters.
				dynamic unwrap = UnwrapParameter(parameters, operationMetadata.Name);
				requestByteArray = Utf8.GetBytes(JsonConvert.SerializeObject(unwrap, Formatting.None, Settings));
			}
			// ContentLength must be set before GetRequestStream, because the header cannot change
			// once the stream is open.
			requestMessage.ContentLength = requestByteArray.Length;
			using (var stream = requestMessage.GetRequestStream())
			{
				stream.Write(requestByteArray, 0, requestByteArray.Length);
				stream.Flush();
			}
			return requestMessage;
		}

		private static byte[] ReadHttpResponse(HttpWebRequest request)
		{
			using (var responseMessage = (HttpWebResponse)request.GetResponse())
			{
				// GetResponse already throws for error statuses, so this check catches other
				// non-200 successes, such as 204, that the caller does not accept.
				if (responseMessage.StatusCode != HttpStatusCode.OK)
				{
					throw new Exception(string.Format("Server error (HTTP {0} : {1}).",
						(int)responseMessage.StatusCode,
						responseMessage.StatusDescription));
				}
				return GetResponseBody(responseMessage);
			}
		}

		private static byte[] GetResponseBody(HttpWebResponse response)
		{
			// A response without a stream produces an empty array, which Call treats as a null
			// result.
			var stream = new MemoryStream();
			using (var responseStream = response.GetResponseStream())
			{
				if (responseStream != null)
				{
					responseStream.CopyTo(stream);
				}
			}
			return stream.ToArray();
		}
	}
}
