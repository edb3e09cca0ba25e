/*
 * Carry terminal results to event subscribers: a transaction result with its reply fields and a
 * PaymentInfo, a card-reader result with CardInfo and a cardRemoved flag, merchant details, and
 * reconciliation text split into terminal and host parts. The classes hold data only. Reference
 * properties start as null, including the ResultList dictionaries, so consumers must check them
 * before use.
 */
using System;
using System.Collections.Generic;
namespace BellaRen
{
    public class AlrezaTransactionResultArgs : EventArgs
    {
        public Dictionary<string, string> ResultList { get; set; }

        public PaymentInfo PaymentInfo { get; set; }
    }

    public class AlrezaCardReaderResultArgs : EventArgs
    {
        public Dictionary<string, string> ResultList { get; set; }

        public CardInfo CardInfo { get; set; }
        /// <summary>
        /// A public field rather than a property; it stays false unless the publisher sets it.
        /// </summary>
        public bool cardRemoved=false;
    }

    public class CardInfo 
    {
        public string CardNumber { get; set; }
        public string CardExpiration { get; set; }
        public string CardHolderName { get; set; }
     
    }

    public class AlrezaMerchantInfoResultArgs : EventArgs
    {
        public MerchantInfo MerchantInfo { get; set; }
    }

    public class MerchantInfo 
    {
         public string MerchantNameEn { get; set; }
         public string MerchantNameAR { get; set; }
         public string MerchantAddressEn { get; set; }
         public string MerchantAddressAR { get; set; }
         public string MerchantCityEn { get; set; }
         public string MerchantCityAR { get; set; }
         public string TerminalVersion { get; set; }

      
    }

    public class GeideareconciliationResultArgs : EventArgs
    {
        public reconciliation reconciliation { get; set; }

    }
    public class reconciliation
    {
        public string TerminalData { get; set; }
        public string HostData { get; set; }

    }
}
