using System;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.NetworkInformation;
using System.Security;
using System.Security.Permissions;
using System.Net.Sockets;
using System.Net.Configuration;


namespace BellaRen
{
    [SuppressUnmanagedCodeSecurity]
    [SecurityPermissionAttribute(SecurityAction.Demand, UnmanagedCode = true)]
    public partial class ePosConnect : IePosConnect, IePosConnect1
    {
        public event EventHandler ThresholdReached;
        public String transactionType = "";
        string sendDate = "";
        string sendTime = "";

        public string cardNameAr = "";
        public string cardNameEn = "";
        public string AmountAr = "";

        /// <summary>
        /// Shared by all instances because it is static, so two ePosConnect objects use the same
        /// 7024-byte buffer.
        /// </summary>
        static byte[] buf = new byte[7024];
        public static string terminalInformation;

        public string FileNameECR = "";
        private string ShowMsg = "";
        //this string is to display the details of the customer and transactions messsages
        public string Amount;
        public string TraceNumber;
        public string DateTime1;
        public string CardExpirationDate;
        public string RRN;
        public string AuthResponse;
        public string ResponseCode;
        public string TerminalID;
        public string MerchantID;
        public string AdditinalAmount;
        public string ECRNumber;
        public string CardType;
        public string ResponseDescription;
        public bool PrinterEnabled;
        public bool MenuEnabled;
        public string Terminalspeed;
        public string[] BuffArr;
        public string SendIP;
        public string SendPort;
        public bool TcpConnectionStatus;
        public bool IsTerminalConnected;
        public string hexaFormat;//this had hex file that needs to be sent to the terminal that has been pulled from the DispWorkingKey
        //DisplayWorkingKey
        public string TerminalModel;

        

       Socket clientSock;
       IPEndPoint ipEnd;
       PingReply TerminalPingReply;
       TcpClient sendToTcpPort;
       StreamWriter sw1;

        /// <summary>
        /// dataI is not used; subscribers receive only the sender and the event args.
        /// </summary>
        protected virtual void onThresholdReached(EventArgs e, String dataI)
        {
            EventHandler handler = ThresholdReached;
            // Copying the delegate to a local first means an unsubscribe on another thread between
            // the check and the call cannot cause a null call.
            if (handler != null)
            {
                handler(this, e);
            }
        }

        // this function to check terminalStatus && host Status:
        public bool[] checkTerminalStatusTcp(string terminalIpAddress, int TerminalPortNumber)
        {
            // Index 0 is the ping result and index 1 is whether a TCP connection to the given port
            // opened.
            bool[] statuses = new bool[2];
            try
            {
                // Both flags start false; a failed ping leaves the port check skipped, so
                // statuses[1] can only be true when statuses[0] is.
                TerminalPingReply = sendPing.Send(terminalIpAddress);
                statuses[0] = TerminalPingReply.Status == IPStatus.Success;
                if (statuses[0])
                {
                    try
                    {
                   
                            // The TcpClient constructor connects at once and throws
                            // SocketException when the port refuses, which the catch below turns
                            // into false.
                            sendToTcpPort = new TcpClient(terminalIpAddress, TerminalPortNumber);

                           

                     

                        statuses[1] = sendToTcpPort.Connected;
                        // The probe connection is closed straight away; it only proves the port
                        // accepts connections and is not kept for later use.
                        sendToTcpPort.Close();
                    }
                    catch (SocketException)
                    {
                        statuses[1] = false;
                    }
                }

            }
            catch (PingException)
            {
                // A PingException (for example an unresolvable address) reports the terminal as
                // unreachable instead of throwing to the caller.
                statuses[0] = false;
            }


            return statuses;
        }

        public bool disConnectTcp()
        {
            try
            {
                // Any exception from Disconnect is swallowed; the result is read from the socket
                // state afterwards instead.
                clientSock.Disconnect(false);
  
            }
            catch
            {
            }


            // Returns true only when the socket reports it is no longer connected.
            return !clientSock.Connected;
        }

        public string cardname()
        {
            return "false";
        }


        public String getreconFullDataHost()
        {
            return reconFullDataHost;
        }

        public String getreconFullDataTerminal()
        {
            return reconFullDataTerminal;
        }

        //this function to connect:

       

        public bool connect(String portNumber)

        {
            SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            // The assert lets serial port calls run when callers up the stack lack unmanaged code
            // permission, matching the Demand on the class.
            sp.Assert();
            TransType = "";

            LogsMaker("", "############################### Connection logs ###############################");
            bool TerminalConnectionStatus = true;
            // TerminalConnectionStatus is always true here, so the else branch returning false is
            // never taken.
            if (TerminalConnectionStatus)
            {
                try
                {
                    ComPort.PortName = "COM" + portNumber;
                    ComPort.BaudRate = 38400;
                    ComPort.Parity = Parity.None;
                    ComPort.DataBits = 8;

                    ComPort.Open();
                    LogsMaker("Connection Status", TerminalConnectionStatus.ToString());
                    // The handler is attached only after Open succeeds, so a failed open adds no
                    // subscription.
                    ComPort.DataReceived -= new SerialDataReceivedEventHandler(port_OnReceiveData);
                    ComPort.DataReceived += new SerialDataReceivedEventHandler(port_OnReceiveData);
                  
                }
                catch (Exception)
                {
                    try
                    {
                       
                            // Closing first clears a half-open state before the single retry with
                            // the same settings.
                            ComPort.Close();
                            ComPort.PortName = "COM" + portNumber;
                            ComPort.BaudRate = 38400;
                            ComPort.Parity = Parity.None;
                            ComPort.DataBits = 8;

                            ComPort.Open();
                            LogsMaker("Connection  Status 2", TerminalConnectionStatus.ToString());
                            // Any earlier DataReceived subscription is removed first, so calling
                            // connect again on the same object still makes port_OnReceiveData
                            // run once for every incoming chunk.
                            ComPort.DataReceived -= new SerialDataReceivedEventHandler(port_OnReceiveData);
                            ComPort.DataReceived += new SerialDataReceivedEventHandler(port_OnReceiveData);
                           
                       

                    }
                    catch { }

                }
            LogsMaker("Port Status", ComPort.IsOpen.ToString());
                LogsMaker("", "############################### End of Connection logs ###############################");




                // True only when one of the two open attempts succeeded.
                return ComPort.IsOpen;
            }
            else
                return false;

        }

        // this function to connect:
        public bool connect1(String portNumber)
        {
            // Same open and single retry as connect, fixed at 38400 baud, 8 data bits, no parity,
            // but without writing to the log.
            TransType = "";
            
                try
                {
                    ComPort.PortName = "COM" + portNumber;
                    ComPort.BaudRate = 38400;
                    ComPort.Parity = Parity.None;
                    ComPort.DataBits = 8;

                    ComPort.Open();
                    ComPort.DataReceived -= new SerialDataReceivedEventHandler(port_OnReceiveData);
                    ComPort.DataReceived += new SerialDataReceivedEventHandler(port_OnReceiveData);
                  
                }
                catch (Exception)
                {
                    try
                    {
                        
                            ComPort.Close();
                            ComPort.PortName = "COM" + portNumber;
                            ComPort.BaudRate = 38400;
                            ComPort.Parity = Parity.None;
                            ComPort.DataBits = 8;

                            ComPort.Open();
                            ComPort.DataReceived -= new SerialDataReceivedEventHandler(port_OnReceiveData);
                            ComPort.DataReceived += new SerialDataReceivedEventHandler(port_OnReceiveData);
                          

                        

                    }
                    catch { }
                }
            


            return ComPort.IsOpen;
            
        }

        /// <summary>
        /// Same as connect but with the caller's baud rate instead of the fixed 38400.
        /// </summary>
        public bool connect(String portNumber, int BaudRate)
        {
            // TransType is cleared so a new session does not carry over the previous transaction
            // type.
            TransType = "";

            LogsMaker("", "############################### Connection logs ###############################");

                try
                {
                    ComPort.PortName = "COM" + portNumber;
                    ComPort.BaudRate = BaudRate;
                    ComPort.Parity = Parity.None;
                    ComPort.DataBits = 8;

                    ComPort.Open();
                    // Logs the real port state, unlike the fixed-rate connect which logs a flag
                    // that is always true.
                    LogsMaker("Connection Status", ComPort.IsOpen.ToString());
                    ComPort.DataReceived -= new SerialDataReceivedEventHandler(port_OnReceiveData);
                    ComPort.DataReceived += new SerialDataReceivedEventHandler(port_OnReceiveData);
                  

                }
                catch (Exception)
                {
                    try
                    {
                        
                            ComPort.Close();
                            ComPort.PortName = "COM" + portNumber;
                            ComPort.BaudRate = BaudRate;
                            ComPort.Parity = Parity.None;
                            ComPort.DataBits = 8;

                            ComPort.Open();
                            LogsMaker("Connection Status", ComPort.IsOpen.ToString());
                            ComPort.DataReceived -= new SerialDataReceivedEventHandler(port_OnReceiveData);
                            ComPort.DataReceived += new SerialDataReceivedEventHandler(port_OnReceiveData);
                          


                       
                    }
                    catch { }
                }
                LogsMaker("Port Status", ComPort.IsOpen.ToString());
                LogsMaker("", "############################### End of Connection logs ###############################");



                return ComPort.IsOpen;
        }

        //this function to read the UserCard number
        public String getCardNumber()
        {
            return CardNumber;
        }


        /// <summary>
        /// this function to read the Amount that has been pulled from the Ecr
        /// </summary>
        /// <returns></returns>
        public String getAmount()
        {
            return Amount;
        }

        ///<summary>
        ///this function to get the traceNumber that has been pulled from the Ecr
        ///</summary>
        ///<returns></returns>
        public String getTraceNumber()
        {
            return TraceNumber;
        }

        ///<summary>
        ///this function to get the Date and Time that has been pulled from the Ecr
        ///</summary>
        ///<returns></returns>
        public String getDateTime1()
        {
            return DateTime1;
        }

        ///<summary>
        ///this function to get the card expiration date that has been pulled from the ECR
        ///</summary>
        ///<returns></returns>
        public String getCardExpirationDate()
        {
            return CardExpirationDate;
        }



        ///<summary>
        ///this function to get the RRN that has been pulled from the ECR
        ///</summary>
        ///<returns></returns>
        public String getRRN()
        {
            return RRN;
        }

        ///<summary>
        ///this function to get the Auth-respond that has been pulled from the ECR
        ///</summary>
        ///<returns></returns>
        public String getAuthResponse()
        {
            return AuthResponse;
        }
        ///<summary>
        ///this function return the response code
        ///</summary>
        ///<returns></returns>
        public String getResponseCode()
        {
            return ResponseCode;
        }

        ///<summary>
        ///this function to return the Terminal-ID that has been pulled from the ECR
        ///</summary>
        ///<returns></returns>
        public String getTerminalID()
        {
            return TerminalID;
        }
        ///<summary>
        ///this function to return the Merchant-ID that has been pulled from the ECR
        ///</summary>
        ///<returns></returns>
        public String getMerchantID()
        {
            return MerchantID;
        }

        ///<summary>
        ///this function to return the ECR number
        ///</summary>
        ///<returns></returns>
        public String getECRNumber()
        {
            return ECRNumber;
        }

        ///<summary>
        ///this function to return the additinal-amount
        ///</summary>
        ///<returns></returns>
        public String getAdditinalAmount()
        {
            return AdditinalAmount;
        }

        ///<summary>
        ///this function to return the Card-Type
        ///</summary>
        ///<returns></returns>
        public String getCardType()
        {
            return CardType;
        }

        public String getCard_Holder_Name()
        {
            return Card_Holder_Name;
        }

        /// <summary>
        /// Alternative serial handler; it is not attached by any of the connect methods shown here.
        /// </summary>
        private void sp_DataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            // The half-second wait gives the terminal time to send a full line before ReadLine,
            // which blocks until the port's NewLine arrives or the read times out.
            System.Threading.Thread.Sleep(500);
            data = ComPort.ReadLine();
            // The received line is left in data for si_DataReceived to process.
            si_DataReceived();
        }
    }
}
