/*
 * Declares the members a terminal connection must offer: connecting and disconnecting by port
 * name, sending payment, cash-back, refund, subscription and TCP requests with amounts and
 * counters as strings, and querying status, merchant and reconciliation data. Single reply fields
 * are read back through parameterless getters that return strings. Events carry text or plain
 * EventArgs to subscribers. The interface holds no implementation, so each implementer decides
 * which calls need an open connection and in what order.
 */
using System;

namespace BellaRen
{
    public interface IePosConnect
    {

        event Action<string> OnDataReceived;
        event Action<string> OnStatusChanged;
        /// <summary>
        /// ThresholdReached uses EventHandler, so handlers receive a sender and plain EventArgs
        /// with no payload.
        /// </summary>
        event EventHandler ThresholdReached;
        string Cancel_Request();
        string cardname();
        string CheckStatus();
        string CommunicationTest();
        /// <summary>
        /// Both overloads must be implemented. The one-argument form passes no baud rate, which
        /// leaves that value to the implementation.
        /// </summary>
        bool connect(string portNumber);
        bool connect(string portNumber, int BaudRate);
        bool connect1(string portNumber);
        void CreatePass();
        /// <summary>
        /// DataReceived is a method returning an array and is separate from the OnDataReceived
        /// event above; implementing one does not provide the other.
        /// </summary>
        string[] DataReceived();
        bool DisConnect();
        bool AlrezaDevice(string Com);
        string getAdditinalAmount();
        string getAmount();
        string getAuthResponse();
        string getCardExpirationDate();
        string GetCardINFO();
        string getCardNumber();
        string getCardType();
        string getCard_Holder_Name();
        string getData();
        string getDateTime1();
        string getECRNumber();
        string getMerchantID();
        string GetMerchantINFO();
        string GetMerchantINFOTCP(string IPTCP, string PortTCP);
        string getreconFullDataHost();
        string getreconFullDataTerminal();
        string GetRecons();
        string getResponseCode();
        string getRRN();
        string getSerialPort();
        string getSetting();
        /// <summary>
        /// C# names are case-sensitive, so getTerminalID and GetTerminalID are two separate members
        /// and both must be implemented.
        /// </summary>
        string getTerminalID();
        string GetTerminalID();
        string getTraceNumber();
        string magneticData();
        string MerInfo(string AMB);
        string printR();
        string refund(string amount, string ECR_Counter);
        string refundRRN(string amount, string ECR_Counter, string RNN);
        string SendAgain();
        string sendData(string amount, string ECR_Counter, string AppID);
        string sendDataCashBack(string amount, string cashBack, string ECR_Counter, string AppID);
        string sendDataTCP(string amount, string ECR_Counter, string AppID, string IPTCP, string PortTCP);
        string setSetting(string menu, string printer, string speed);
        string SubscriptionNumber(string amount, string SubNumber, string ECR_Counter);
    }
}

/// <summary>
/// Declared in the global namespace, outside BellaRen, with the same members as
/// BellaRen.IePosConnect. The two are separate types, and neither can be cast to the other.
/// </summary>
public interface IePosConnect1
{

    /// <summary>
    /// The member list matches BellaRen.IePosConnect, so one class can implement both interfaces
    /// with a single set of public members, each satisfying both.
    /// </summary>
    event Action<string> OnDataReceived;
    event Action<string> OnStatusChanged;
    event EventHandler ThresholdReached;
    string Cancel_Request();
    string cardname();
    string CheckStatus();
    string CommunicationTest();
    bool connect(string portNumber);
    bool connect(string portNumber, int BaudRate);
    bool connect1(string portNumber);
    void CreatePass();
    string[] DataReceived();
    bool DisConnect();
    bool AlrezaDevice(string Com);
    string getAdditinalAmount();
    string getAmount();
    string getAuthResponse();
    string getCardExpirationDate();
    string GetCardINFO();
    string getCardNumber();
    string getCardType();
    string getCard_Holder_Name();
    string getData();
    string getDateTime1();
    string getECRNumber();
    string getMerchantID();
    string GetMerchantINFO();
    string GetMerchantINFOTCP(string IPTCP, string PortTCP);
    string getreconFullDataHost();
    string getreconFullDataTerminal();
    string GetRecons();
    string getResponseCode();
    string getRRN();
    string getSerialPort();
    string getSetting();
    string getTerminalID();
    string GetTerminalID();
    string getTraceNumber();
    string magneticData();
    string MerInfo(string AMB);
    string printR();
    string refund(string amount, string ECR_Counter);
    string refundRRN(string amount, string ECR_Counter, string RNN);
    string SendAgain();
    string sendData(string amount, string ECR_Counter, string AppID);
    string sendDataCashBack(string amount, string cashBack, string ECR_Counter, string AppID);
    string sendDataTCP(string amount, string ECR_Counter, string AppID, string IPTCP, string PortTCP);
    string setSetting(string menu, string printer, string speed);
    string SubscriptionNumber(string amount, string SubNumber, string ECR_Counter);
}
