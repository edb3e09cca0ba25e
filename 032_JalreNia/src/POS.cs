/*
 * Talks to the remote agent over UDP. Each outgoing datagram is a 21-byte ASCII header, followed
 * for requests by a payload ending in a CRC. The expected order is setIPAddress and setPort, then
 * InitConnection, then SendAndACKPing. Only if that returns true comes SendAuthorization, which
 * waits for a reply and answers a receipt with SendACKReceipt. TransID is shared by every send and
 * grows after each one. Replies are filtered by source address, and their outcome is left in the
 * public receipt field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;

namespace JalreNia
{
    public class POS
    {
        /// <summary>
        /// Shared by all instances; the Helper log methods overwrite it, and the wrapper resets it
        /// after a completed request.
        /// </summary>
        public static String lastMsg = "WinEPTS Ready...";
        // Header and Init calls. 
        public static class HeaderCode
        {
            public static readonly String MSG_FROM_WINEPTS = "200";
            public static readonly String MSG_TO_WINEPTS = "201";
            public static readonly String PING_WINEPTS = "205";
            public static readonly String ACK_FROM_WINEPTS = "210";
            public static readonly String POS_ERROR_MSG = "2FF";
        }

        /// <summary>
        /// Goes into the last 5 header digits and is incremented after every ping, request and
        /// acknowledgement, whether or not anything was answered.
        /// </summary>
        public int TransID = 1;
        public String currHeaderCode = HeaderCode.PING_WINEPTS;
        
        /// <summary>
        /// PortID if many objects of this class is used, so all transactions
        /// do not use the same port ID, default is 1.
        /// NOTE: IT SEEMS THAT THIS MUST BE FIXED FOR SUCCESS.
        /// </summary>
        private int portID = 1;

        /// <summary>
        /// NodeID is used by the WE_Client to check intended store.
        /// (i.e. if two WE_Clients are conencted to the Same Pinpad)
        /// </summary>
        private int nodeID;

        /// <summary>
        /// Group ID is for billing purposes and would most probably havbe 
        /// been fixed in production, to represent a group of stores using 
        /// the same pinpad.
        /// </summary>
        private int groupID;

        /// <summary>
        /// IP Address of the machine running WE_Client.exe
        /// </summary>
        private string IP_Address;

        /// <summary>
        /// port of the udp protocol that talks To/From WinEpts Agent.
        /// The client configuration xml file holds the correct value.
        /// </summary>
        private int port;


        /// <summary>
        /// Set by InitConnection; IsFromAgent compares only its address, so replies from any port
        /// on that host are accepted.
        /// </summary>
        private IPEndPoint RemoteEndPoint;
        private Socket Client;

        /// <summary>
        /// Null until a receipt-class reply is parsed; SendAuthorization clears it at the start.
        /// </summary>
        public Receipt receipt;

        public POS()
        {
            // Fills the CRC table before pack or SendACKReceipt needs it.
            CRC.init_crc();
        }

        /// <summary>
        /// Creates array of bytes for the Pos Header which is to be sent to WinEpts Agent
        /// Header is: 21 bytes, where first 3 are the code, the next 5 are the NodeID, next 5 are the PortID,
        ///            next 3 are the GroupID, last 5 are the TransID as number of Transactions sent (used to parse out retransmissions
        ///            for ACKS (which has the same transaction ID as the message received (of MSGCODE 202)
        /// </summary>
        /// <param name="MSGCODE"> 3 Byte String of MSGCODE</param>
        /// <returns></returns>
        private byte[] ByteHeader(String MSGCODE)
        {
            // Example: code "201", nodeID 1234, portID 1, groupID 0 and TransID 7 give
            // "201012340000100000007". groupID is never assigned in this class, so it packs as
            // "000". A value wider than its slot lengthens the header and shifts every later
            // field.
            return (Encoding.ASCII.GetBytes(MSGCODE + nodeID.ToString().PadLeft(5,'0') + portID.ToString().PadLeft(5,'0') + 
                                            groupID.ToString().PadLeft(3,'0') + TransID.ToString().PadLeft(5,'0'))); 
        }

        /// <summary>
        /// After sending a Ping of MSG CODE 205 WinEpts Agent sends A Raw ACK with MSGCODE 210 
        /// This ACK is not within the specification, however is sent fow WEPOS Web Express. User is suposed to 
        /// Wait for MSGCODE 202 as a response to the sent Ping.
        /// </summary>
        private bool ACKPing()
        {
            Helper.debug("Waiting to receive ACK.....");
            byte[] Recv_data = new byte[256];
            // 500 ms per receive; a timeout throws SocketException, which the catch below turns
            // into false.
            Client.ReceiveTimeout = 500;
            try
            {
                EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                do
                {
                    // Datagrams from other hosts are read and dropped; the content of the agent's
                    // reply is not checked.
                    Client.ReceiveFrom(Recv_data, ref sender);
                } while (!IsFromAgent(sender));
                Helper.debug("ACK Received.");
                // 0 means no timeout, so the reply wait in SendAuthorization blocks until data
                // arrives.
                Client.ReceiveTimeout = 0;
                return true;
            }
            catch (SocketException)
            {
                currHeaderCode = HeaderCode.PING_WINEPTS;
                Helper.debug("No ACK Received, aborting...");
            }

            Client.ReceiveTimeout = 0;
            return false;
        }

        private bool IsFromAgent(EndPoint sender)
        {
            IPEndPoint source = sender as IPEndPoint;
            return source != null && source.Address.Equals(RemoteEndPoint.Address);
        }

        public void InitConnection()
        {
            Client = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // IPAddress.Parse throws FormatException on a malformed address; the address and port
            // must be set before this call.
            RemoteEndPoint = new IPEndPoint(IPAddress.Parse(IP_Address), port);
        }

        public void CloseConnection()
        {
            Client.Close();
        }

        /// <summary>
        /// Sends Ping and waits for Raw ACK.
        /// </summary>
        /// <returns> true if able to ping WEPOSWEB Express </returns>
        public bool SendAndACKPing()
        {
            Helper.debug("Pinging WinEpts Client...");
            byte[] LocalHeader = ByteHeader(HeaderCode.PING_WINEPTS);
            // A ping is the header alone, with no payload or CRC.
            Client.SendTo(LocalHeader, LocalHeader.Length, SocketFlags.None, RemoteEndPoint);

            bool res =  ACKPing();
            TransID++;
            return res;
        }

        public void SendAuthorization(Authorization auth)
        {
            // Cleared so that a receipt from an earlier call is never taken as this call's result.
            receipt = null;

            byte[] LocalHeader = ByteHeader(HeaderCode.MSG_TO_WINEPTS);
            byte[] auth_data = auth.pack();
            // Header then payload: 21 + 49 = 70 bytes for a packed Authorization.
            byte[] Buffer = new byte[LocalHeader.Length + auth_data.Length];
            LocalHeader.CopyTo(Buffer, 0);
            auth_data.CopyTo(Buffer, LocalHeader.Length);
            Helper.debug("Sending Authorization to WinEpts Client...");
            Client.SendTo(Buffer, Buffer.Length, SocketFlags.None, RemoteEndPoint);
            TransID++;

            // Wait to receive the receipt or an error.
            byte[] Recv_Data = new byte[4096];
            int recv = 0;
            EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            // The loop ends on a recognised reply, on a zero-length datagram, or through a socket
            // exception.
            while ((recv = Client.ReceiveFrom(Recv_Data, ref sender)) > 0)
            {
                if (!IsFromAgent(sender))
                {
                    continue;
                }
                // Trims to the received length so Receipt and GetTextFromArray see only this
                // datagram.
                Recv_Data = Helper.SubArray(Recv_Data, 0, recv);
                // Index 23 is the message-code byte, after 21 header bytes and the 2-byte length;
                // 0xB0, 0xB8, 0xB2 and 0xFF are all parsed as a receipt.
                if (Recv_Data.Length > 23 &&
                    (Recv_Data[23] == (byte)Authorization.MsgCode.RECEIPT ||
                     Recv_Data[23] == (byte)Authorization.OperationCode.PINPAD_INIT ||
                     Recv_Data[23] == (byte)Authorization.OperationCode.VOID ||
                     Recv_Data[23] == (byte)Authorization.OperationCode.ERROR_OR_DECLINE))
                {
                    receipt = new Receipt(Recv_Data);
                    SendACKReceipt();
                    return;
                }
                else if (Recv_Data.Length > 23 && 
                         (Recv_Data[23] == (byte)Authorization.MsgCode.EXTENDED_ERROR ||
                         Recv_Data[23] == (byte)Authorization.MsgCode.ERROR))
                {
                    // Error replies are only logged, and receipt stays null.
                    string ErrorString = Helper.GetTextFromArray(Recv_Data);
                    Helper.debug("Error Found::: " + ErrorString);
                    return;
                }
                    // Any other reply, such as a status notice, is logged and the wait continues.
                    string bufferstring = Helper.GetTextFromArray(Recv_Data);
                    Helper.debug(bufferstring);

                // The trim above replaced the 4096-byte buffer; without a new one the next receive
                // would be limited to the last datagram's size.
                Recv_Data = new byte[4096];
            }
        }
        /// <summary>
        /// send the confirmation of transmission for the receipt at the end of the transaction.
        /// </summary>
        public void SendACKReceipt()
        {
            byte[] LocalHeader = ByteHeader(HeaderCode.MSG_TO_WINEPTS);
            // Length 3 counts these three bytes only, the same way pack's length leaves out the
            // CRC.
            byte[] auth_data = { (byte)0x00, (byte)0x03,(byte)0xAC};
            byte[] auth_crc = CRC.calc_crc(auth_data);
            byte[] Buffer = new byte[LocalHeader.Length + auth_data.Length + auth_crc.Length];
            LocalHeader.CopyTo(Buffer, 0);
            auth_data.CopyTo(Buffer, LocalHeader.Length);
            auth_crc.CopyTo(Buffer, LocalHeader.Length + auth_data.Length);
            Client.SendTo(Buffer, Buffer.Length, SocketFlags.None, RemoteEndPoint);
            TransID++;
        }

        public void setIPAddress( String IP_Address )
        {
            this.IP_Address = IP_Address;
        }

        public String getIPAddress()
        {
            return IP_Address;
        }


        public void setPort( int port )
        {
            this.port = port;
        }

        public int getPort()
        {
            return port;
        }


        public void setPortID(int portID)
        {
            this.portID = portID;
        }

        public int getPortID()
        {
            return portID;
        }

        public void setNodeID(int nodeID)
        {
            this.nodeID = nodeID;
        }

        public int getNodeID()
        {
            return nodeID;
        }

    }
}
