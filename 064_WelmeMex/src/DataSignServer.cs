/*
 * Runs a local TCP server that relays sign-device requests to the rapidsign2 library and writes
 * each result back as a pipe-separated ASCII reply. Main takes a named mutex so only one instance
 * per server id runs, then starts a thread that picks a free port, publishes it in a port file and
 * calls AcceptOneSocket until it returns -1. Each accepted connection carries one '~'-separated
 * message. Field 1 picks the handler, field 3 is the device (or "Exit"), and fields 4–6 feed
 * FSL_Command. The static port, port file, server id and start time are shared by all methods, and
 * Logger appends every step to a daily log.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace WelmeMex
{
    internal class DataSignServer
    {
        /// <summary>
        /// First port tried. WaitClientOneRequest overwrites it with the port it actually chose,
        /// which is also the value written to the port file.
        /// </summary>
        private static int _mPort = 35687;
        /// <summary>
        /// Base name of the port file. Main appends the server id and ".dat" once at startup,
        /// before any thread reads it.
        /// </summary>
        private static string _mPortFile = "npDataSignServer";
        /// <summary>
        /// Server id from the first command-line argument. When set, it is also part of the log
        /// file name and the mutex name, so instances with different ids run side by side.
        /// </summary>
        private static string _mSrvId = null;        
        /// <summary>
        /// Reference time for the one-second guard in AcceptOneSocket. It is set when the server
        /// object is built and again each time AcceptOneSocket finishes.
        /// </summary>
        private static DateTime _mStartTime;

        /// <summary>
        /// Being static, the start time is shared by every instance, so constructing a server
        /// resets the guard for all of them.
        /// </summary>
        public DataSignServer()
        {
            _mStartTime = DateTime.Now;
        }

        /// <summary>
        /// Opens, appends one timestamped line to and closes the log on every call, so entries are
        /// on disk even if the process stops. The path is relative to the working directory, and
        /// the folder must already exist or the StreamWriter throws.
        /// </summary>
        public static void Logger(string lines)
        {
            DateTime dt = DateTime.Now;
            string eff_date = dt.Date.ToString("yyyyMMdd");
            string logFileName;
            // With an id the name is the base name, then the id, "_" and the yyyyMMdd date, for
            // one file per server id per day. Without one, an underscore follows the base name
            // directly.
            if (!String.IsNullOrEmpty(_mSrvId))
                logFileName = "..\\out\\npDataSignServer" + _mSrvId + "_" + eff_date + ".log";
            else
                logFileName = "..\\out\\npDataSignServer_" + eff_date + ".log";
            var sw = new StreamWriter(logFileName, true);
            string fl_date = dt.ToString("yyyyMMdd hhmmss");
            sw.WriteLine(fl_date + " " + lines);
            sw.Close();
        }
        /* 
         * It read the socket only 
         */
        public int AcceptOneSocket(IPAddress ip, int port)
        {
            // Returns -1 only when a client asked to exit; any other return, including after an
            // exception, makes WaitClientOneRequest call this again on the same port.
            int result = 0;
            int hashCode = 0;
            Socket listener = null;
            Socket handler = null;
            listener = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // Creates a Socket for communicating with clients. 

            try
            {
                // Bind the socket to the local endpoint and  
                // listen for incoming connections. 
                listener.Bind(new IPEndPoint(ip, port));
                // Allows up to 10 pending connections in the queue while one request is being
                // served.
                listener.Listen(10);
                Logger("Started to use npDataSginServer2.exe ...");

                // Start listening for connections.
                do
                {
                    result = 0;//must reset result to zero
                    // Program is suspended while waiting for an incoming connection. 
                    Logger("Waiting for connection...");
                    // The connection from the previous pass is shut down only here, after its
                    // reply was sent, so each connection serves exactly one request.
                    if (handler != null)
                    {
                        handler.Shutdown(SocketShutdown.Both);
                        handler.Close();
                        handler = null;
                    }
                    handler = listener.Accept();
                    string data = null;

                    hashCode = handler.GetHashCode();
                    Logger("Connection " + hashCode + " accepted.");
                    // An incoming connection needs to be processed.  
                    byte[] bytes;
                    int bytesRec;
                    // Collects 1024-byte chunks until the accumulated text contains "<EOF>". A
                    // zero-byte receive means the peer closed, and the loop stops with whatever
                    // text arrived.
                    do
                    {
                        bytes = new byte[1024];
                        bytesRec = handler.Receive(bytes);
                        if (bytesRec == 0)
                            break;
                        data += Encoding.ASCII.GetString(bytes, 0, bytesRec);
                    } while (data.IndexOf("<EOF>", StringComparison.Ordinal) <= -1);

                    // For example "a~FSL_Status~b~COM1~<EOF>" splits into five fields, giving cmd
                    // "FSL_Status" and device "COM1". Fields 0 and 2 are never read. A message
                    // with fewer than four fields throws here or below, and the outer catch ends
                    // this call with result 0.
                    var sData = data.Split(new[] { '~' });
                    var cmd = sData[1];
                    double cms;
                    DateTime dt = DateTime.Now;
                    TimeSpan tes = dt.TimeOfDay;
                    // Elapsed time since the start time. If under 1000 ms, for example 400 ms
                    // after the server object was built, the request is logged and the loop is
                    // left with result 0 and no reply, and the finally block closes the
                    // connection.
                    cms = (dt - _mStartTime).TotalMilliseconds;
                    if (cms < 1000)
                    {
                        Logger("*** elapse: " + (int)cms + " milliseconds ***, beforing " + cmd);
                        break;
                    }
                    // Exit can be requested either by field 3 or by the command name. Both set -1,
                    // which stops this loop and the outer loop, and reply with the current time.
                    if ("Exit" == sData[3])
                    {
                        result = -1;
                        handler.Send(Encoding.ASCII.GetBytes(DateTime.Now.ToString(CultureInfo.InvariantCulture)));
                    }
                    else
                    {
                        switch (cmd)
                        {
                            case "FSL_Status":
                                InvokeStatus(handler, sData[3]);
                                break;
                            case "FSL_Command":
                                // Needs at least seven fields: device, command code, directory and
                                // file, in that order.
                                InvokeCommand(handler, sData[3], sData[4], sData[5], sData[6]);
                                break;
                            case "FSL_GetMachineNo":
                                InvokeGetMachineNo(handler, sData[3]);
                                break;
                            case "Exit":
                                result = -1;
                                handler.Send(Encoding.ASCII.GetBytes(DateTime.Now.ToString(CultureInfo.InvariantCulture)));
                                break;
                            default:
                                handler.Send(Encoding.ASCII.GetBytes(DateTime.Now.ToString(CultureInfo.InvariantCulture)));
                                break;
                        }
                    }
                    // Logged even when a handler caught its own exception and sent nothing,
                    // because handlers never rethrow.
                    Logger("Responded " + cmd + " from " + sData[3] + " successfully");
                } while (result != -1);
            }
            catch (Exception ex)
            {
                // Any socket or parsing error lands here, leaving result as 0 unless an exit was
                // already being handled.
                Logger("Exeption: " + ex + " at " + ex.Source);
            }
            finally
            {
                Logger("Closing connection " + hashCode);
                if (listener != null)
                    listener.Close();
                // cleanup
                if (handler != null)
                {
                    handler.Shutdown(SocketShutdown.Both);
                    handler.Close();
                }
                // Resetting the start time here means the next AcceptOneSocket call again refuses
                // requests during its first second.
                _mStartTime = DateTime.Now;
                Logger("Connection closed");
            }
            return result;
        }

        /// <summary>
        /// Replies "result|machineNo". If the library call or the send throws, the error is logged
        /// and the client gets no reply.
        /// </summary>
        private static void InvokeGetMachineNo(Socket handler, string v)
        {
            int iResult = 0;
            try
            {
                string r_no = "";
                rapidsign2.rapidsign rapidSign = new rapidsign2.rapidsign();
                iResult = rapidSign.FSL_GetMachineNo(v, ref r_no);
                var toSend = Encoding.ASCII.GetBytes(iResult + "|" + r_no);
                handler.Send(toSend);
            }
            catch (Exception ex)
            {
                Logger("Exeption: " + ex + "iResult=" + iResult + "=>" + ex.Source);
            }
        }

        /// <summary>
        /// Replies "result|n_no|n_err|fileName". fileName2 is filled by the call but not sent.
        /// Exceptions are logged and produce no reply.
        /// </summary>
        private static void InvokeCommand(Socket handler, string v, string cmd, string abcDir, string pFile)
        {
            int iResult = 0;
            try
            {
                string n_no = null;
                string n_err = null;
                string fileName = null;
                string fileName2 = null;
                rapidsign2.rapidsign rapidSign = new rapidsign2.rapidsign();
                //Carry Forward 
                if (cmd == "Z")
                {
                    // For command "Z" the caller's file is ignored, and the library gets a null
                    // file and an n_no seeded with "0".
                    pFile = null;
                    n_no = "0";
                }
                Logger("Sending to rapidsign2 cmd=" + cmd + ", abc_dir=" + abcDir + ", dev=" + v + ", file=" + pFile + ", s=" + n_no);
                iResult = rapidSign.FSL_Command(abcDir, cmd, v, pFile, ref n_no, ref n_err, ref fileName, ref fileName2);
                Logger("cmd response = " + iResult);
                var toSend = Encoding.ASCII.GetBytes(iResult + "|" + n_no + "|" + n_err + "|" + fileName);
                handler.Send(toSend);
            }
            catch (Exception ex)
            {
                Logger("Exeption: " + ex + "iResult=" + iResult + "=>" + ex.Source);
            }
        }

        /// <summary>
        /// Replies "result|status|optionList" using the two integers that FSL_Status fills in.
        /// </summary>
        private static void InvokeStatus(Socket handler, string v)
        {
            int iResult = 0;
            try
            {
                int m_status = 0;
                int m_opt_list = 0;
                rapidsign2.rapidsign rapidSign = new rapidsign2.rapidsign();
                iResult = rapidSign.FSL_Status(v, ref m_status, ref m_opt_list);
                var toSend = Encoding.ASCII.GetBytes(iResult + "|" + m_status + "|" + m_opt_list);
                handler.Send(toSend);
            }
            catch (Exception ex)
            {
                Logger("Exeption: " + ex + "iResult=" + iResult + "=>" + ex.Source);
            }
        }

        /*
        * It reads the stream into one buffer
        */
        public int AcceptOne(IPAddress ip, int port)
        {
            // Same dispatch as AcceptOneSocket but over a TcpListener stream, with no "<EOF>"
            // framing and no one-second guard.
            int result = 0;
            int hashCode = 0;
            TcpClient client = null;
            NetworkStream ns = null;
            TcpListener acceptor = new TcpListener(ip, port);
            try
            {
                acceptor.Start();
                Logger("Started to use localhost of npDataSginServer.exe ...");

                // Start listening for connections.
                do
                {
                    result = 0;//must reset result to zero
                    // Program is suspended while waiting for an incoming connection. 
                    Logger("Waiting for connection...");
                    client = acceptor.AcceptTcpClient();
                    hashCode = client.GetHashCode();
                    Logger("Connection " + hashCode + " accepted.");
                    ns = client.GetStream();
                    // An incoming connection needs to be processed.  
                    if (ns.CanRead)
                    {
                        // Takes whatever one Read returns. Unused buffer bytes stay zero and
                        // decode as NUL characters, which end up in the last split field.
                        var bytes = new byte[client.ReceiveBufferSize];
                        ns.Read(bytes, 0, client.ReceiveBufferSize);
                        string data = Encoding.UTF8.GetString(bytes);
                        var sData = data.Split(new[] { '~' });
                        var cmd = sData[1];
                        // The exit and dispatch rules match AcceptOneSocket, with stream-based
                        // overloads writing the replies.
                        if ("Exit" == sData[3])
                        {
                            DefaultResponse(ns);
                            result = -1;
                        }
                        else
                        {
                            switch (cmd)
                            {
                                case "FSL_Status":
                                    InvokeStatus(ns, sData[3]);
                                    break;
                                case "FSL_Command":
                                    InvokeCommand(ns, sData[3], sData[4], sData[5], sData[6]);
                                    break;
                                case "FSL_GetMachineNo":
                                    InvokeGetMachineNo(ns, sData[3]);
                                    break;
                                case "Exit":
                                    result = -1;
                                    DefaultResponse(ns);
                                    break;
                                default:
                                    DefaultResponse(ns);
                                    break;
                            }
                        }
                        Logger("Responded " + cmd + " from " + sData[3] + " successfully");
                    }
                    else
                        DefaultResponse(ns);
                } while (-1 != result);
            }
            catch (Exception ex)
            {
                Logger("Exeption: " + ex + " at " + ex.Source);
            }
            finally
            {
                Logger("Closing connection " + hashCode);
                if (acceptor != null)
                    acceptor.Stop();
                if (ns != null)
                    ns.Close();
                if (client != null)
                    client.Close();
                Logger("Connection closed");
            }
            return result;
        }

        /// <summary>
        /// Stream variant of the status handler. It keeps the same reply format and writes the
        /// reply with Stream.Write instead of Socket.Send.
        /// </summary>
        private static void InvokeStatus(Stream ns, string dev)
        {
            int iResult = 0;
            try
            {
                int m_status = 0;
                int m_opt_list = 0;
                rapidsign2.rapidsign rapidSign = new rapidsign2.rapidsign();
                iResult = rapidSign.FSL_Status(dev, ref m_status, ref m_opt_list);
                var toSend = Encoding.ASCII.GetBytes(iResult + "|" + m_status + "|" + m_opt_list);
                ns.Write(toSend, 0, toSend.Length);
            }
            catch (Exception ex)
            {
                Logger("Exeption: " + ex + "iResult=" + iResult + "=>" + ex.Source);
            }
        }
        /// <summary>
        /// Stream variant of the command handler. It applies the same "Z" handling and uses the
        /// same four-field reply.
        /// </summary>
        private static void InvokeCommand(Stream ns, string dev, string cmd, string abcDir, string pFile)
        {
            int iResult = 0;
            try
            {
                string n_no = null;
                string n_err = null;
                string fileName = null;
                string fileName2 = null;
                rapidsign2.rapidsign rapidSign = new rapidsign2.rapidsign();
                //Carry Forward 
                if (cmd == "Z")
                {
                    pFile = null;
                    n_no = "0";
                }
                Logger("Sending to rapidsign2 CMD=" + cmd + ", abc_dir=" + abcDir + ", dev=" + dev + ", file=" + pFile + ", s=" + n_no);
                iResult = rapidSign.FSL_Command(abcDir, cmd, dev, pFile, ref n_no, ref n_err, ref fileName, ref fileName2);
                Logger("CMD response = " + iResult);
                var toSend = Encoding.ASCII.GetBytes(iResult + "|" + n_no + "|" + n_err + "|" + fileName);
                ns.Write(toSend, 0, toSend.Length);
            }
            catch (Exception ex)
            {
                Logger("Exeption: " + ex + "iResult=" + iResult + "=>" + ex.Source);
            }
        }

        private static void InvokeGetMachineNo(Stream ns, string dev)
        {
            int iResult = 0;
            try
            {
                string r_no = "";
                rapidsign2.rapidsign rapidSign = new rapidsign2.rapidsign();
                iResult = rapidSign.FSL_GetMachineNo(dev, ref r_no);
                var toSend = Encoding.ASCII.GetBytes(iResult + "|" + r_no);
                ns.Write(toSend, 0, toSend.Length);
            }
            catch (Exception ex)
            {
                Logger("Exeption: " + ex + "iResult=" + iResult + "=>" + ex.Source);
            }
        }

        /// <summary>
        /// Replies with the current time formatted in the current culture, unlike the socket path,
        /// which uses the invariant culture.
        /// </summary>
        private static void DefaultResponse(Stream ns)
        {
            try
            {
                var toSend = Encoding.ASCII.GetBytes(DateTime.Now.ToString());
                ns.Write(toSend, 0, toSend.Length);
            }
            catch (Exception ex)
            {
                Logger("Exeption: " + ex + " at " + ex.Source);
            }
        }

        /// <summary>
        /// Returns 0 in every path, including when another instance already holds the mutex.
        /// </summary>
        public static int Main(String[] args)
        {
            // Base of the mutex name. The server id is appended so each id gets its own
            // single-instance lock.
            string appUuid = "2D175AA4-8C81-4491-88F7-8224847E5EDE";
            if (args.Length > 0)
            {
                var parm = args[0];
                if (!String.IsNullOrEmpty(parm))
                {
                    _mSrvId = parm;
                    // With id "2" the port file becomes "npDataSignServer2.dat". An empty first
                    // argument matches neither branch, so ".dat" is not appended.
                    _mPortFile = _mPortFile + parm + ".dat";
                    appUuid = appUuid + "-" + parm;
                }
            }
            else
            {
                _mPortFile = _mPortFile + ".dat";
            }
            Logger("*** build version:" + Assembly.GetEntryAssembly().GetName().Version);
            // The "Global\" prefix makes the lock visible across all sessions on the machine.
            using (var mutex = new Mutex(false, "Global\\" + appUuid))
            {
                // A zero timeout returns at once. False means another process with the same id
                // owns the mutex, so this one exits without serving.
                if (!mutex.WaitOne(0, false))
                {
                    return 0;
                }
                // Join keeps Main inside the using block, so the mutex stays held for as long as
                // the server thread runs.
                var t1 = new Thread(WaitClientOneRequest)
                {
                    Priority = ThreadPriority.Normal
                };
                t1.Start();
                t1.Join();
            }
            return 0;
        }

        /// <summary>
        /// Scans upward from the starting port, then serves on the first port it finds, on the
        /// loopback address only.
        /// </summary>
        private static void WaitClientOneRequest()
        {
            bool bPortIsAvailable = true;
            int wPort = _mPort;
            Logger("check available from port " + wPort);
            // First pass skips ports used as the local end of any active TCP connection. Example:
            // if 35687 has a connection, the search moves on to 35688.
            while (true)
            {
                bPortIsAvailable = true;
                IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();
                if (tcpConnInfoArray.Any(tcpi => tcpi.LocalEndPoint.Port == wPort))
                {
                    bPortIsAvailable = false;
                    Logger("port " + wPort + " in use");
                }
                if (bPortIsAvailable == true)
                    break;
                else
                    ++wPort;
            }
            // Second pass continues from where the first stopped and skips listening ports. If
            // 35688 is listened on, the result is 35689. Connections are not rechecked in this
            // pass.
            while (true)
            {
                bPortIsAvailable = true;
                IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                IPEndPoint[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpListeners();
                if (tcpConnInfoArray.Any(tcpi => tcpi.Port == wPort))
                {
                    bPortIsAvailable = false;
                    Logger("port " + wPort + " in use");
                }
                if (bPortIsAvailable == true)
                    break;
                else
                    ++wPort;
            }
            _mPort = wPort;
            // Forced, so a file left by an earlier run is replaced with the port chosen now.
            WritePortFile(true);
            Logger("using available port " + _mPort);
            var srv = new DataSignServer();
            // Restarts the listener after every non-exit return, including after an exception or
            // the one-second guard.
            do
            {
            } while (-1 != srv.AcceptOneSocket(IPAddress.Loopback, _mPort));
            Logger("Exiting...");
        }

        /// <summary>
        /// When forced, deletes and rewrites the file. Otherwise it writes only when the file is
        /// missing and leaves an existing one untouched. The path is relative to the working
        /// directory.
        /// </summary>
        private static void WritePortFile(Boolean forced)
        {
            if (forced)
            {
                File.Delete(_mPortFile);
                File.WriteAllText(_mPortFile, _mPort.ToString());
            }
            else if (!File.Exists(_mPortFile))
            {
                File.WriteAllText(_mPortFile, _mPort.ToString());
            }
        }

        /// <summary>
        /// Performs the same FSL_Command call and "Z" handling as the command handlers and logs the
        /// result, but has no connection to reply on.
        /// </summary>
        public static void TestZ(string cmd, string dev, string abcDir, string pFile)
        {
            int iResult = 0;
            try
            {
                string n_no = null;
                string n_err = null;
                string fileName = null;
                string fileName2 = null;
                rapidsign2.rapidsign rapidSign = new rapidsign2.rapidsign();
                //Carry Forward 
                if (cmd == "Z")
                {
                    pFile = null;
                    n_no = "0";
                }
                Logger("Sending to rapidsign2 cmd=" + cmd + ", abc_dir=" + abcDir + ", dev=" + dev + ", file=" + pFile + ", s=" + n_no);
                iResult = rapidSign.FSL_Command(abcDir, cmd, dev, pFile, ref n_no, ref n_err, ref fileName, ref fileName2);
                Logger("cmd response = " + iResult);
                var toSend = Encoding.ASCII.GetBytes(iResult + "|" + n_no + "|" + n_err + "|" + fileName);
            }
            catch (Exception ex)
            {
                Logger("Exeption: " + ex + "iResult=" + iResult + "=>" + ex.Source);
            }
        }

    }
}
