using ZaldeVio.Plugin.Np6Integrator;

namespace ZaldeVio.Framework.GenericContracts
{
    /// <summary>
    /// Status codes of the offers commands returned to NP6; the numbers are those of ErrorCode.
    /// </summary>
    public enum OffersOperationExecutionStatus
    {
        OffersOperationExecutionStatusOk = ErrorCode.NoError,
        OffersOperationExecutionStatusErrorNotExecuted = ErrorCode.CommandNotExecuted,
        OffersOperationExecutionStatusErrorOffersUnavailable = ErrorCode.ServerNotFound,
        OffersOperationExecutionStatusAccessDenied = ErrorCode.AccessDenied,
        OffersOperationExecutionStatusInvalidTagId = ErrorCode.InvalidTagId,
        OffersOperationExecutionStatusErroGenericError = ErrorCode.GenericError,
        OffersOperationExecutionStatusErgo = ErrorCode.PromotionEngineError,
        OffersOperationExecutionStatusInvalidSessionId = ErrorCode.InvalidSessionId,
        OffersOperationExecutionStatusExpiredOrAlreadyRedeemed = ErrorCode.OffersAlreadyRedeemed,
        OffersOperationExecutionStatusInvalidPeriod = ErrorCode.OffersInvalidPeriod,
        OffersOperationExecutionStatusSignatureMismatch = ErrorCode.OffersSignatureMismatch,
        OffersOperationExecutionStatusExpired = ErrorCode.OffersExpired,
        OffersOperationExecutionStatusInvalidInput = ErrorCode.InvalidParam,
        OffersOperationExecutionStatusInvalidLoyaltyCard = ErrorCode.InvalidLoyaltyCard,
        OffersOperationExecutionStatusInactiveLoyaltyCard = ErrorCode.InactiveLoyaltyCard,
        OffersOperationExecutionStatusInvalidRewardId = ErrorCode.InvalidReward
    }
}
