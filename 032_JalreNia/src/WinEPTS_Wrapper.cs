/*
 * Offers the public entry points Payment, Void, PinPadInit and getReceipt. The constructor reads
 * host, port, node and debug settings from an XML file in the working directory. It stores them in
 * a single static POS shared by all instances, then opens its socket. Each operation pings the
 * agent first and builds an Authorization only when the ping is answered. After sending, it leaves
 * the outcome in the shared receipt, which is null after a failure or an error reply.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Xml;


namespace JalreNia
{
    public class WinEPTS_Wrapper
    {
        /// <summary>
        /// Static, so every wrapper instance shares one connection, one TransID counter and one
        /// receipt; each new wrapper reconfigures it and replaces its socket.
        /// </summary>
        private static POS POSClient = new POS();
        /// <summary>
        /// Constructor ot the Wrapper class defined to read config xml and
        /// initialize POSClient with the network settings for the WE_Client.exe to
        /// establish communication (configurable via xml).
        /// </summary>
        public WinEPTS_Wrapper()
        {
            /* read the Config Xml 
             <WE_Client_Config>
             <WE_Client_IPAddress>127.0.0.1</WE_Client_IPAddress>
             <WE_Client_Port>6001</WE_Client_Port>
             <NodeID>1234</NodeID>
             </WE_Client_Config>
             */
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load("SYLEDOR_API_Config.xml");
                // A missing element makes SelectSingleNode return null and .Value throw, which
                // lands in the outer catch.
                string ip = doc.SelectSingleNode("//WE_Client_IPAddress/text()").Value;
                POSClient.setIPAddress(ip);
                string port = doc.SelectSingleNode("//WE_Client_Port/text()").Value;
                POSClient.setPort(Int32.Parse(port));
                string node = doc.SelectSingleNode("//NodeID/text()").Value;
                POSClient.setNodeID(Int32.Parse(node));
                try
                {
                    string debugMode = doc.SelectSingleNode("//DebugMode/text()").Value;
                    // Boolean.Parse accepts "true" or "false" in any letter case; any other text,
                    // or a missing element, turns logging off.
                    Helper.DebugLog = Boolean.Parse(debugMode);
                }
                catch (System.Exception)
                {
                    Helper.DebugLog = false;
                }
            }
            catch   ( Exception )
            {
                // The defaults replace all three settings, even ones read before the failure, and
                // DebugLog keeps its prior value, true unless set earlier.
                Helper.error("Could not read the config file properly. Please fix before continuing.");
                POSClient.setIPAddress("127.0.0.1");
                POSClient.setPort(6001);
                POSClient.setNodeID(0);
            }
            // Always 1, whatever the file contains.
            POSClient.setPortID(1);
            // Runs after the settings so the endpoint uses them; a malformed address from the file
            // throws FormatException here, outside the try.
            POSClient.InitConnection();
            Helper.debug( "******************************** Starting Session ********************************" );
        }
        public Receipt getReceipt()
        {
            // Null until a receipt-class reply has been parsed for the latest operation.
            return POSClient.receipt;
        }
        private static bool Ping()
        {
            return POSClient.SendAndACKPing();
        }
        public void Payment(int amount, string cashier, string receipt)
        {
            try
            {
                if (Ping()) // wait for epts to ping the client, which buffers until ACK is then sent.
                {
                    Authorization MyAuth = new Authorization();
                    MyAuth.setMsgCode(Authorization.MsgCode.INIT_AUTH);
                    MyAuth.setPurchaseAmount(amount);
                    MyAuth.setOperationType(Authorization.OperationCode.PAYMENT);
                    MyAuth.CashierNumber = cashier;
                    MyAuth.setReceiptNumber(receipt);
                    POSClient.SendAuthorization(MyAuth);
                    // Overwrites whatever the send logged, and is reached even when an error reply
                    // left receipt null.
                    POS.lastMsg = "WinEPTS Ready...";
                }
                else
                {
                    // Turns an unanswered ping into the same failure path as a socket error while
                    // sending or receiving.
                    throw new SocketException();
                }
            }
            catch (SocketException)
            {
                Helper.error("WinEPTS Client Service is not started!");
                // Clears the result so getReceipt never reports an earlier transaction; exceptions
                // other than SocketException, such as a null cashier, reach the caller.
                POSClient.receipt = null;
            }
        }
        
        public void Void()
        {
            try
            {
                if (Ping()) // wait for epts to ping the client, which buffers until ACK is then sent.
                {
                    Authorization MyAuthVoid = new Authorization();
                    MyAuthVoid.setMsgCode(Authorization.MsgCode.INIT_AUTH);
                    // No amount, cashier or receipt number is set, so the request carries zero
                    // amounts and space-filled numbers.
                    MyAuthVoid.setOperationType(Authorization.OperationCode.VOID);
                    POSClient.SendAuthorization(MyAuthVoid);
                    POS.lastMsg = "WinEPTS Ready...";
                }
                else
                {
                    throw new SocketException();
                }
            }
            catch (SocketException)
            {
                Helper.error("WinEPTS Client Service is not started!");
                POSClient.receipt = null;
            }
        }

        public void PinPadInit()
        {
            try
            {
                if (Ping()) // wait for epts to ping the client, which buffers until ACK is then sent.
                {
                    Authorization MyAuthVoid = new Authorization();
                    MyAuthVoid.setMsgCode(Authorization.MsgCode.INIT_AUTH);
                    // Same as Void apart from the operation code.
                    MyAuthVoid.setOperationType(Authorization.OperationCode.PINPAD_INIT);
                    POSClient.SendAuthorization(MyAuthVoid);
                    POS.lastMsg = "WinEPTS Ready...";
                }
                else
                {
                    throw new SocketException();
                }
            }
            catch (SocketException)
            {
                Helper.error("WinEPTS Client Service is not started!");
                POSClient.receipt = null;
            }
        }

    }
}
