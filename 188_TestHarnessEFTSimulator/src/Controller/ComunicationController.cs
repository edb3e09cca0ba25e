using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Configuration;

namespace TestHarness.EFTSimulator.Controller
{
    public enum MessageType
    {
        /// <summary>
        /// The numeric values are written as the first character of each frame, so changing them
        /// changes the protocol.
        /// </summary>
        InsertCard = 3,
        RemoveCard = 2,
        GeneralMessage = 1,
        EndComunication = 0
    }
    #region Here will declared the singleton
    public class ComunicationController
    {
        #region Members
        public static ComunicationController Comunication = new ComunicationController();
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ComunicationController()
        {
            int number;
            // Ports and IP keep their defaults when the setting is absent or not a whole number.
            if (ConfigurationManager.AppSettings["MessagingReceivePort"] != null && int.TryParse(ConfigurationManager.AppSettings["MessagingReceivePort"].ToString(), out number)) 
            {
                ReceivePort = number;
            }
            if (ConfigurationManager.AppSettings["MessagingSendPort"] != null && int.TryParse(ConfigurationManager.AppSettings["MessagingSendPort"].ToString(), out number)) 
            {
                SendPort = number;
            }
            if (ConfigurationManager.AppSettings["MessagingIp"] != null) 
            {
                IP = ConfigurationManager.AppSettings["MessagingIp"].ToString();
            }
        }

        /// <summary>
        /// This is the ip number
        /// </summary>
        public String IP;

        /// <summary>
        /// This is the port number
        /// </summary>
        public int ReceivePort;

        public int SendPort;

        /// <summary>
        /// This is the Thread Handler used to sinalize when there has some message to be handle
        /// </summary>
        public ManualResetEvent connected = new ManualResetEvent(false);


        /// <summary>
        /// Thread Handler used to read the messages
        /// </summary>
        /// <param name="sender"></param>
        public void StartListening(object sender)
        {
       
            try
            {
                TcpListener listener = new TcpListener(IPAddress.Parse(IP), ReceivePort);
                listener.Start();

                while (true)
                {
                    // The event is reset before each accept and set by the callback, so only one
                    // client is accepted and handled at a time.
                    connected.Reset();

                    listener.BeginAcceptTcpClient(new AsyncCallback(RecivedMessages), listener);
                    connected.WaitOne();

                }
            }
            catch(Exception e)
            {
                Trace.TraceError("Could not load the sockect server due to: {0}", e.Message);
            }
        }


        /// <summary>
        /// This is the handler to recived message notification
        /// </summary>
        /// <param name="result"></param>
        public void RecivedMessages(IAsyncResult result)
        {
            TcpListener listener = (TcpListener)result.AsyncState;
            TcpClient socket = null;
            NetworkStream stream = null;
            try
            {
            socket = listener.EndAcceptTcpClient(result);

            Byte[] bytes = new Byte[2048];
            stream = socket.GetStream();

            if (stream.CanRead)
            {
                // Only a single read of up to 2048 bytes is made; anything the sender writes after
                // that is not read.
                int i = stream.Read(bytes, 0, bytes.Length);
                if (i > 0)
                {
                    var length = 0;
                    // The payload ends at the first zero byte or the buffer end, since the buffer
                    // starts zero-filled.
                    foreach (Byte b in bytes)
                    {
                        if (b == 0)
                            break;
                        length++;
                    }
                    new EFTSimXmlController().ReceiveMessage(Encoding.ASCII.GetString(bytes, 0, length));
                }   
            }
            }
            catch (Exception e)
            {
                Trace.TraceError("Could not handle the received message due to: {0}", e.Message);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
                if (socket != null)
                    socket.Close();
                connected.Set();
            }
        }

        /// <summary>
        /// This Method is used to send the EFT aplication messages
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(string message, MessageType type)
        {
            Socket sendSocket = null;
            try
            {
                Trace.TraceInformation("Send message [{0}]", message);
                sendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                Byte[] sendBytes = new Byte[2048];

                sendBytes = CreateMessage(message, type);

                // A new connection is opened for every message; any failure to connect or send is
                // logged and swallowed.
                sendSocket.Connect(IP, SendPort);
                if (sendSocket.Connected)
                    sendSocket.Send(sendBytes);
            }
            catch(Exception e)
            {
                Trace.TraceError("Could not send a message due to: {0}", e.Message);
            }
            finally
            {
                if (sendSocket != null)
                    sendSocket.Close();
            }
        }

        /// <summary>
        /// This Method is used to construct a send message with the EFT standard: the message type,
        /// the message size in four digits and the message itself.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private byte[] CreateMessage(string message, MessageType type)
        {
            /// This is the message type (only remove and insert is working...)
            var messageType = ((int)type).ToString();
            // Size is the character count padded to four digits, so Card inserted becomes 3 + 0013
            // + Card inserted; lengths over 9999 produce more digits.
            var messageSize = message.Length.ToString("0000");

            return Encoding.ASCII.GetBytes(messageType + messageSize + message); 
        }
    }
    #endregion
}
