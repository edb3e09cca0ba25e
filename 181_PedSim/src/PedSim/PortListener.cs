/*
 * Runs an abstract TCP server that answers point-of-sale requests on a background thread. The
 * constructor picks the host's first IPv4 address, then starts a thread that polls for pending
 * connections every 25 ms and gives each accepted socket its own thread. Each client thread
 * repeatedly asks the derived class to read a request (ReceiveMessage) and to build a reply
 * (GetResult), then sends the reply back as ASCII. Setting KeepListening to false stops accepting
 * and stops the listener, but client threads keep running until their own loop throws.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PedSim
{
    /// <summary>
    /// This class creates a TCP Listener to respond to POS Simulator requests.
    /// </summary>
    public abstract class PortListener
    {
        #region Local Variables

        /// <summary>
        /// Prebuilt XML replies that derived listeners can return; result codes -2, 0 and 59002
        /// separate malformed XML, an unknown command and a busy device.
        /// </summary>
        protected string badXmlReceived = "<RESPONSE><TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><RESULT_CODE>-2</RESULT_CODE><RESULT>XML Format Incorrect</RESULT><RESPONSE_TEXT/></RESPONSE>";
        protected string unknownError = "<RESPONSE><TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><RESULT_CODE>0</RESULT_CODE><RESULT>Unknown Command or error</RESULT><RESPONSE_TEXT/></RESPONSE>";
        protected string deviceIsBusy = "<RESPONSE><RESPONSE_TEXT>DEVICE IS BUSY</RESPONSE_TEXT><RESULT>BUSY</RESULT><RESULT_CODE>59002</RESULT_CODE><TERMINATION_STATUS>FAILURE</TERMINATION_STATUS><COUNTER>13169</COUNTER></RESPONSE>";
   
        #endregion Local Variables

        #region Class Properties

        // Properties
        public string LocalIPAddress
        {
            get { return localIpAddress; }
            set { localIpAddress = value; }
        }

        /// <summary>
        /// The accept loop checks this on every 25 ms pass, so setting it to false ends listening
        /// within about one pass.
        /// </summary>
        public bool KeepListening
        {
            get { return keepListening; }
            set { keepListening = value; }
        }

        #endregion Class Properties

        #region Local Variables

        // Members
        Thread _listenerThread;
        int PortNumber;
        TcpListener _listener;

        private string localIpAddress;
        private bool keepListening;

        #endregion Local Variables

        #region Constructors
 
        /// <summary>
        /// The thread starts before any derived constructor body runs, so a fast client can reach
        /// the abstract methods before the subclass has finished initializing.
        /// </summary>
        protected PortListener(int portNumber)
        {
            PortNumber = portNumber;
            // Throws when the host has no IPv4 address, so construction fails before any thread
            // starts.
            LocalIPAddress = GetLocalIPAddress();
            KeepListening = true;
            _listenerThread = new Thread(new ThreadStart(ListenerLoop));
            _listenerThread.Start();
        }
        #endregion Constructors

        #region Local Method Declarations

        /// <summary>
        /// Start listening for incoming xml over Tcp port     
        /// </summary>
        private void ListenerLoop()
        {
            // Binds only to that one address, so clients must connect to it rather than to
            // loopback.
            _listener = new TcpListener(IPAddress.Parse(LocalIPAddress), PortNumber);
            _listener.Start();

            while (KeepListening)
            {
                Thread.Sleep(25);
                Socket listenSocket;
                try
                {
                    // Polling Pending() keeps AcceptSocket from blocking, so KeepListening is
                    // rechecked between connections.
                    if (_listener.Pending())
                    {
                        listenSocket = _listener.AcceptSocket();
                        Thread clientThread = new Thread(new ParameterizedThreadStart(ClientComm));
                        clientThread.Name = "Client Listener";
                        clientThread.Start(listenSocket);
                    }
                }
                catch (Exception)
                {
                }
            }
            // Reached only after KeepListening becomes false.
            _listener.Stop();
        }

        /// <summary>
        /// Handles the requests of one connected client
        /// </summary>
        /// <param name="Client"></param>
        private void ClientComm(Object Client)
        {
            Socket listenSocket = (Socket)Client;
           
            // A connection stays open across many requests, one request and reply per pass, until
            // an exception such as a closed peer breaks out.
            while (true)
            {
                Thread.Sleep(25);
                try
                {
                    // receive the POS Command
                    XDocument request = ReceiveMessage(listenSocket);

                    //Determine the response
                    string response = GetResult(request);

                    //Send the response
                    byte[] _buf = System.Text.Encoding.ASCII.GetBytes(response);
                    // A NetworkStream built this way does not own the socket, so the socket stays
                    // open for the next request.
                    NetworkStream _ns = new NetworkStream(listenSocket);
                    _ns.Write(_buf, 0, _buf.Length);
 
                }
                catch (Exception)
                {
                    // Do nothing
                    break;
                }
            }
            listenSocket.Dispose();
        }

        /// <summary>
        /// Returns the first IPv4 address of the local host.
        /// </summary>
        /// <returns></returns>
        public string GetLocalIPAddress()
        {
            string localIP = string.Empty;
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                //If it's an ipv4 IP, return it.
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                    break;
                }
            }

            // An empty string means no IPv4 entry was found.
            if (localIP == string.Empty)
            {
                throw new Exception("Local IP Address not found");
            }

            return localIP;
        }

        /// <summary>
        /// Receives a message from the POS and packages it into XML
        /// </summary>
        /// <param name="listenSocket"></param>
        /// <returns></returns>
        public abstract XDocument ReceiveMessage(Socket listenSocket);

        /// <summary>
        /// Determines the response to a POS request
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public abstract string GetResult(XDocument request);
            
        #endregion Local Method Declarations
   }
}
