namespace ZaldeVio.Plugin.Np6Integrator
{
    /// <summary>
    /// Numeric result codes; the values are fixed numbers shared with callers, so existing ones
    /// must not be renumbered.
    /// </summary>
    public class ErrorCode
    {
        public const int NoError = 0;
        public const int CommandNotExecuted = 1;
        public const int ServerNotFound = 2;
        public const int EmptyPayload = 3;
        public const int AccessDenied = 4;
        public const int InvalidTagId = 5;
        public const int GenericError = 6;
        public const int ServerTimeout = 7;
        public const int PromotionEngineError = 8;
        public const int OffersReportError = 9;
        public const int InvalidSessionId = 10;
        public const int StoreSaleError = 11;
        public const int DataTypeNotFound = 12;
        public const int OffersAlreadyRedeemed = 13;
        public const int OffersInvalidPeriod = 14;
        public const int OffersSignatureMismatch = 15;
        public const int OffersExpired = 16;
        public const int InvalidBusinessDate = 17;
        public const int InvalidPayload = 18;
        public const int InvalidParam = 19;
        /// <summary>
        /// Spelling kept as is; renaming breaks code referring to this constant.
        /// </summary>
        public const int UnkownCommand = 20;
        public const int InvalidLoyaltyCard = 21;
        public const int InactiveLoyaltyCard = 22;
        public const int InvalidReward = 23;
        public const int MobileOrderAlreadyRecalled = 24;
        public const int MobileOrderNotAvailableToRecall = 25;
    }
}
