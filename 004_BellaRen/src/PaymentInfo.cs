/*
 * A plain record of one payment's outcome: reply fields such as card number, RRN and response
 * codes are held as strings, with CardType and Result as enums. A new instance has null strings,
 * CardType SPAN and Result Approved, which are the zero values of those enums.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BellaRen
{
    public  class PaymentInfo
    {
        public string CardNumber { get; set; }

        public string RRN { get; set; }

        public CardScheme CardType { get; set; }

        public string TransactionNumber { get; set; }

        public string Date { get; set; }

        public string Time { get; set; }

        public string AuthCode { get; set; }
        public PaymentResult Result { get; set; }

        public string Description { get; set; }

        public string CardExpiration { get; set; }

        public string ResponseCode { get; set; }

        public string Bank { get; set; }

        public string MerchantID { get; set; }

        public string MCC { get; set; }

        /// <summary>
        /// Card_Scheme is free text next to the CardType enum; nothing here keeps the two in step.
        /// </summary>
        public string Card_Scheme { get; set; }

        public string POS_Entry_Mode { get; set; }

        public string AID { get; set; }

        public string TVR { get; set; }

        public string TSI { get; set; }

        public string CVR { get; set; }

        public string ACI { get; set; }

        public string AC { get; set; }
        public string TerminalID { get; set; }
        public string Amount { get; set; }


    }
}
