namespace ZaldeVio.Extension.Multichannel.Vallero
{
    using Contracts.PosContracts.Multichannel;

    /// <summary>
    /// The log ids of the customer service calls: 151's log table (088 Logs) holds them under these numbers.
    /// </summary>
    internal static class LogMessage
    {
        public const int ValleroGetCustomerInfoFailureCanNotConnectToServer = Logs.WcfError;
        public const int ValleroGetFavoritesFailureCanNotConnectToServer = Logs.WcfError;
    }

    /// <summary>
    /// The log ids of the generic restaurant requests, in 151's log table (088 Logs).
    /// </summary>
    internal static class ProviderErrorCode
    {
        public const int Vallero_GenericRequestNotSuccessfulWithBody = Logs.GenericValleroRequestFailed;
    }
}
