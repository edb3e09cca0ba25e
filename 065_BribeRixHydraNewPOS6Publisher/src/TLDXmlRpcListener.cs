/*
 * Fetches TLD data over XML-RPC in a repeating two-step exchange and queues one message per Event.
 * DoRequest posts "datarequest" with the current business date and checkpoint and returns the
 * asynchronous id from the reply, or 0. WaitResponse then posts "Query" with that id until it gets
 * a payload, a fault, an error or a timeout. ParseData splits the returned TLD document into
 * messages, one per Event, and passes back the business date, checkpoint and end flag. Main feeds
 * those values into the next request. mBusinessDate is shared between Main and DoRequest, while
 * the checkpoint lives only in Main.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Xml.Linq;

namespace BribeRix.Hydra.NewPOS6Publisher
{
	/// <summary>
	/// The TLDXmlRpcListener class
	/// </summary>
	class TLDXmlRpcListener : TLDListener
	{
		private const int kReadTimeout = 30000;
		private const int kWriteTimeout = 30000;
		/// <summary>
		/// These timeouts are in milliseconds: 30 s for each socket read or write, and 120 s in
		/// total for WaitResponse to poll for one id.
		/// </summary>
		private const int kWaitTimeout = 120000;

		private string mName;

		private string mIPAddress;

		private int mPort;

		/// <summary>
		/// The business date sent with each datarequest is empty until a parse succeeds and is
		/// emptied again after an end response.
		/// </summary>
		private string mBusinessDate = "";

		/// <summary>
		/// Initializes a new instance of the TLDXmlRpcListener class
		/// </summary>
		/// <param name="messageQueue"></param>
		/// <param name="name"></param>
		/// <param name="ipAddress"></param>
		/// <param name="port"></param>
		public TLDXmlRpcListener(string name, string ipAddress, int port, TLDMessageQueue messageQueue)
			: base(messageQueue)
		{
			mName = name;
			mIPAddress = ipAddress;
			mPort = port;
		}

		protected override void Main()
		{
			bool end = false;
			int checkpoint = 0;
			string businessDate = "";
			LoggerUtil.LogMessage(0, string.Format("TLD XMLRPC Client on {0} started.", mIPAddress));
			try
			{
				if (mMessageQueue != null)
				{
					while (!mStopping)
					{
						int id = 0;
						// An id of 0 covers connection errors, faults and unparsable replies; in
						// every such case this cycle is skipped.
						if ((id = DoRequest(checkpoint)) > 0)// we have received an asynchronous id, wait for response
						{
							string response;
							if ((response = WaitResponse(id)) != null)
							{
								if (ParseData(response, ref businessDate, ref checkpoint, ref end))
								{
									mBusinessDate = businessDate;
									// After an end response the date and checkpoint are reset, so
									// the next request carries an empty date and checkpoint 0. The
									// locals businessDate and end keep their values, and ParseData
									// uses them to reject a repeat of the finished date.
									if (end)
									{
										mBusinessDate = "";
										checkpoint = 0;
									}
									else if (mBusinessDate.Length == 0)
									{
										mBusinessDate = businessDate;
									}
								}
							}
						}
						// This pause is in addition to the five-second sleeps inside WaitResponse.
						System.Threading.Thread.Sleep(5000);
					}
				}
			}
			catch (Exception x)
			{
				LoggerUtil.LogMessage(0, string.Format("An exception occurred in the main client loop", ToString()), x);
			}
			LoggerUtil.LogMessage(0, string.Format("TLD XMLRPC Client on {0} stopped.", mIPAddress));
		}

		private int DoRequest(int checkpoint)
		{
			int id = 0;
			try
			{
				// Each request opens its own connection and, over HTTP/1.0, reads until the server
				// closes it.
				TcpClient socket = new TcpClient(mIPAddress, mPort);
				NetworkStream stream = socket.GetStream();

				// create methodCall body
				string tldXMLRequest = "<?xml version=\"1.0\"?>\n" +
					"<methodCall>\n" +
					"  <methodName>datarequest</methodName>\n" +
					"  <params>\n" +
					"    <param>\n" +
					"      <value><string>STLD</string></value>\n" +
					"    </param>\n" +
					"    <param>\n" +
					"      <value><string>" + mBusinessDate + "</string></value>\n" +
					"    </param>\n" +
					"    <param>\n" +
					"      <value><string></string></value>\n" +
					"    </param>\n" +
					"    <param>\n" +
					"      <value><string>" + string.Format("{0:D}", checkpoint) + "</string></value>\n" +
					"    </param>\n" +
					"  </params>\n" +
					"</methodCall>\n";

				// create header
				string req = "POST /goform/RPC2 HTTP/1.0\nContent-Type: text/xml\nContent-length: " + tldXMLRequest.Length +
				  "\n\n" + tldXMLRequest;

				LoggerUtil.LogMessage(0, string.Format("Sending XMLRPC request:\n{0}", req));
				Byte[] data = Encoding.UTF8.GetBytes(req);
				stream.WriteTimeout = kWriteTimeout;
				stream.Write(data, 0, data.Length);

				StringBuilder sb = new StringBuilder();
				byte[] buf = new byte[512];
				stream.ReadTimeout = kReadTimeout;
				int count = 0;
				// Read returns 0 only when the server closes the connection, which ends the loop;
				// a silent server instead hits the 30 s read timeout and lands in the catch.
				do
				{
					count = stream.Read(buf, 0, buf.Length);
					sb.Append(Encoding.UTF8.GetString(buf, 0, count));
				} while (count > 0);

				stream.Close();
				socket.Close();

				LoggerUtil.LogMessage(0, string.Format("Received XMLRPC response:\n{0}", sb.ToString()));
				string payload = sb.ToString();
				// The reply is trimmed from "<?xml" through the end of "</methodResponse>", which
				// is 17 characters long. When either marker is missing, the payload becomes empty
				// and the parse below throws, so the catch returns 0.
				if(payload.IndexOf("<?xml")!=-1)
				{
					payload = payload.Substring(payload.IndexOf("<?xml"));}
				else
				{payload = "";}
				if(payload.IndexOf("</methodResponse>")!=-1)
				{
					payload = payload.Substring(0, payload.IndexOf("</methodResponse>")+17);
				}
				else {payload="";}
				XDocument xml = XDocument.Parse(payload);
				XElement root = xml.Root;
				// A reply without the methodResponse/params/param/value/struct chain raises a null
				// dereference here, which is caught and leaves id at 0.
				XElement structure = root.Element("params").Element("param").Element("value").Element("struct");
				foreach (XElement member in structure.Elements("member"))
				{
					// A faultCode of 99 stops the scan with id still 0; any other code lets the
					// scan go on to later members.
					if (member.Element("name").Value.Equals("faultCode"))
					{
						int code = int.Parse(member.Element("value").Element("i4").Value);
						if (code == 99)
						{
							break;
						}
					}
					if (member.Element("name").Value.Equals("faultString"))
					{
						string msg = member.Element("value").Element("string").Value;
						LoggerUtil.LogMessage(0, string.Format("Received XMLRPC fault: {0}", msg));
						break;
					}
					// The first id member found ends the scan and becomes the return value.
					if (member.Element("name").Value.Equals("id"))
					{
						id = int.Parse(member.Element("value").Element("i4").Value);
						break;
					}
				}
			}
			catch (Exception x)
			{
				LoggerUtil.LogMessage(0, string.Format("An exception occurred while requesting XMLRPC TLD data", ToString()), x);
			}
			return id;
		}

		private string WaitResponse(int id)
		{
			string result = null;
			string tldXMLRequest = "<?xml version=\"1.0\"?>\n" +
			  "<methodCall>\n" +
			  "<methodName>Query</methodName>\n" +
			  "  <params>\n" +
			  "    <param>\n" +
			  "      <value><i4>" + string.Format("{0:D}", id) + "</i4></value>\n" +
			  "    </param>\n" +
			  "  </params>\n" +
			  "</methodCall>\n";

			// create header
			string req = "POST /goform/RPC2 HTTP/1.0\nContent-Type: text/xml\nContent-length: " + tldXMLRequest.Length +
				"\n\n" + tldXMLRequest;

			bool finished = false;
			DateTime startTime = DateTime.Now;
			do
			{
				try
				{
					// The sleep comes before every query, including the first, so the endpoint
					// gets time to prepare the data.
					Thread.Sleep(5000);
					TcpClient socket = new TcpClient(mIPAddress, mPort);
					NetworkStream stream = socket.GetStream();

					LoggerUtil.LogMessage(0, string.Format("Sending XMLRPC request:\n{0}", req));
					// The response is decoded as ASCII here, while DoRequest uses UTF-8; base64
					// payloads are ASCII text in either case.
					Byte[] data = Encoding.ASCII.GetBytes(req);
					stream.WriteTimeout = kWriteTimeout;
					stream.Write(data, 0, data.Length);

					StringBuilder sb = new StringBuilder();
					byte[] buf = new byte[4096];
					stream.ReadTimeout = kReadTimeout;
					int count = 0;
					do
					{
						count = stream.Read(buf, 0, buf.Length);
						sb.Append(Encoding.ASCII.GetString(buf, 0, count));
					} while (count > 0);
					stream.Close();
					socket.Close();

					LoggerUtil.LogMessage(0, string.Format("Received XMLRPC response:\n{0}", sb.ToString()));
					string payload = sb.ToString();
					if (payload.IndexOf("<?xml") != -1)
					{
						payload = payload.Substring(payload.IndexOf("<?xml"));
					}
					else { payload = ""; }
					if (payload.IndexOf("</methodResponse>") != -1)
					{
						payload = payload.Substring(0, payload.IndexOf("</methodResponse>") + 17);
					}
					else { payload = ""; }
					XDocument xml = XDocument.Parse(payload);
					XElement root = xml.Root;
					XElement structure = root.Element("params").Element("param").Element("value").Element("struct");
					foreach (XElement member in structure.Elements("member"))
					{
						if (member.Element("name").Value.Equals("faultCode"))
						{
							int code = int.Parse(member.Element("value").Element("i4").Value);
							// A faultCode of 99 ends this scan without setting finished or result,
							// so the outer loop sleeps and queries again.
							if (code == 99)
							{
								break;
							}
						}
						if (member.Element("name").Value.Equals("faultString"))
						{
							string msg = member.Element("value").Element("string").Value;
							LoggerUtil.LogMessage(0, string.Format("Received XMLRPC fault: {0}", msg));
							// A fault string ends the polling and returns null.
							finished = true;
							break;
						}
						if (member.Element("name").Value.Equals("payload"))
						{
							if (member.Element("value").Element("base64") != null)
							{
								// A base64 payload is decoded to bytes and read as UTF-8; a plain
								// string payload is used as is.
								result = Encoding.UTF8.GetString(Convert.FromBase64String(member.Element("value").Element("base64").Value));
								break;
							}
							else if (member.Element("value").Element("string") != null)
							{
								result = member.Element("value").Element("string").Value;
								break;
							}
						}
					}
				}
				catch (Exception x)
				{
					LoggerUtil.LogMessage(0, string.Format("An exception occurred while waiting XMLRPC TLD data", ToString()), x);
					// Any exception, including a failed connect or a reply that does not parse,
					// ends the polling for this id.
					finished = true;
				}
				if (finished || result != null)
				{
					break;
				}
				TimeSpan wait = DateTime.Now - startTime;
				// The limit is checked only after a full query, so five seconds of sleep plus
				// reads of up to 30 s can carry the total past 120 s.
				if (wait.TotalMilliseconds >= kWaitTimeout)
				{
					break;
				}
			} while (true);
			return result;
		}

		private bool ParseData(string xml, ref string businessDate, ref int checkpoint, ref bool end)
		{
			try
			{
				XElement tldData = XElement.Parse(xml);
				string logVersion = tldData.Attribute("logVersion").Value;
				string storeId = tldData.Attribute("storeId").Value;
				string swVersion = tldData.Attribute("swVersion").Value;
				string productionStatus = tldData.Attribute("productionStatus").Value;
				string responseBusinessDate = tldData.Attribute("businessDate").Value;
				// While end is still true from the previous cycle, a response whose business date
				// does not compare greater than the stored one is rejected and nothing is queued.
				if (end && string.Compare(responseBusinessDate, businessDate) <= 0)
				{
					return false;
				}
				businessDate = responseBusinessDate;
				// The checkpoint and end flag are written back through the ref parameters for Main
				// to use in the next request.
				checkpoint = int.Parse(tldData.Attribute("checkPoint").Value);
				end = bool.Parse(tldData.Attribute("end").Value);
				// The TLD attributes are reinserted as raw text, so every queued message carries
				// its own copy of the header.
				string tldDataStart = "<TLD logVersion=\"" + logVersion +
					"\" storeId=\"" + storeId +
					"\" businessDate=\"" + businessDate +
					"\" swVersion=\"" + swVersion +
					"\" productionStatus=\"" + productionStatus + "\">";
				string tldDataEnd = "</TLD>";
				foreach (XElement node in tldData.Elements("Node"))
				{
					string nodeId = node.Attribute("id").Value;
					string nodeStatus = node.Attribute("nodeStatus").Value;
					string nodeDataStart = "<Node id=\"" + nodeId + "\" nodeStatus=\"" + nodeStatus + "\">";
					string nodeDataEnd = "</Node>";
					foreach (XElement xmlEvent in node.Elements("Event"))
					{
						// Each message is a complete document holding exactly one Event: a TLD
						// with 2 nodes of 3 events each yields 6 messages.
						string message = tldDataStart + nodeDataStart + xmlEvent.ToString() + nodeDataEnd + tldDataEnd;
						// The source is the endpoint's "address:port", not the listener's name.
						TLDMessage tldMessage = new TLDMessage(string.Format("{0}:{1:D}", mIPAddress, mPort), message);
						EnqueueMessage(tldMessage);
					}
				}
			}
			catch (Exception x)
			{
				// A missing attribute or bad number throws and returns false; events already
				// queued by then stay queued.
				LoggerUtil.LogMessage(0, string.Format("An exception occurred while parsing XMLRPC TLD data", ToString()), x);
				return false;
			}
			return true;
		}

		public override string ToString()
		{
			return string.Format("TLDXmlRpcListener({0},{1}:{2:D})", mName, mIPAddress, mPort);
		}
	}
}
