using ZaldeVio.Plugin.Np6Integrator;

namespace ZaldeVio.Contracts.Events
{
    /// <summary>
    /// NP6 event return codes of the mobile ordering commands; the numbers are those of ErrorCode.
    /// </summary>
    public enum EvcNp6
    {
        MSG_RET_SUCCESS = ErrorCode.NoError,
        MSG_ERR_ZALDEVIOCOMMAND = ErrorCode.InvalidPayload,
        MSG_ERR_KEYCODE = ErrorCode.InvalidParam,
        MSG_ERR_PARAMETERS = ErrorCode.InvalidParam,
        MSG_ERR_ORDER_ALREADY_RECALLED = ErrorCode.MobileOrderAlreadyRecalled,
        MSG_ERR_ORDER_NOT_AVAILABLE_TO_RECALL = ErrorCode.MobileOrderNotAvailableToRecall
    }
}
