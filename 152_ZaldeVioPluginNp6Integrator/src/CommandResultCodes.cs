namespace ZaldeVio.Plugin.Np6Integrator
{
    // The result codes that the NP# command handlers return to NP6, under the names their
    // callers use; the numbers are those of ErrorCode.

    public static class CommandResults
    {
        public const int Success = ErrorCode.NoError;
        public const int InternalError = ErrorCode.GenericError;
        public const int IncorrectParameter = ErrorCode.InvalidParam;
    }

    public enum ResultCode
    {
        Ok = ErrorCode.NoError,
        NoRequiredParameters = ErrorCode.EmptyPayload,
        UnableToConnectToNp6 = ErrorCode.StoreSaleError,
        InvalidParameter = ErrorCode.InvalidParam
    }

    public enum ZaldeVioProcessingResult
    {
        Processed = ErrorCode.NoError
    }

    public enum ExecValleroCommandResult
    {
        VALLERO_COMMAND_EXECUTION_ERROR = ErrorCode.CommandNotExecuted,
        SERVICE_NOT_FOUND = ErrorCode.ServerNotFound,
        INNER_EXCEPTION = ErrorCode.GenericError,
        INVALID_VALLERO_COMMAND = ErrorCode.UnkownCommand
    }

    /// <summary>
    /// NP6 message codes: the commands NP6 sends to the NP# resource (NPSnnnn) and the JSON
    /// request sent to NP6's web resource (25001, as StldConsumerExtension sends it).
    /// </summary>
    public enum msg_code : short
    {
        EXEC_VALLERO_COMMAND = 25002,
        ZALDEVIO_COMMAND = 25003
    }

    public enum DefaultJsonMessageType : short
    {
        Default = 25001
    }
}
