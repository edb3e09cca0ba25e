using ZaldeVio.Framework.Microkernel.Logging;

namespace ZaldeVio.Framework.Microkernel
{
    /// <summary>
    /// Names that the start-up code uses for log ids of <see cref="MicrokernelLogs"/>; each is the
    /// id of the table entry with that meaning.
    /// </summary>
    public static class LogEntryIds
    {
        public const int MicrokernelStarting = MicrokernelLogs.Starting;
        public const int MicrokernelStarted = MicrokernelLogs.Started;
        public const int MicrokernelStartFailed = MicrokernelLogs.FatalStartupError;
        public const int ApplicationAlreadyRunning = MicrokernelLogs.FatalDuplicateInstance;
        public const int CatchAllExceptionHandler = MicrokernelLogs.UnhandledExceptionInAppDomain;
        public const int ApplicationTerminatedByCatchAll = MicrokernelLogs.TerminatingApplicationDueToUnhandledExceptionInAppDomain;
        public const int UnresolvedRouteReceived = MicrokernelLogs.InvalidRouteDestination;
    }

    /// <summary>Names that the failover manager uses for log ids of <see cref="MicrokernelLogs"/>.</summary>
    public static class LogTypes
    {
        public const int PromotingInstance = MicrokernelLogs.InstancePromoting;
        public const int InstancePromoted = MicrokernelLogs.InstancePromoted;
        public const int DemotingInstance = MicrokernelLogs.InstanceDemoting;
        public const int InstanceDemoted = MicrokernelLogs.InstanceDemoted;
        public const int DemotingRemoteInstance = MicrokernelLogs.RemoteInstanceDemoting;
        public const int RemoteInstanceDemoted = MicrokernelLogs.RemoteInstanceDemoted;
        public const int DemotingForManuallyPromotedInstance = MicrokernelLogs.DemotingLocalBecauseIsNotManuallyPromoted;
        public const int DemotingForMoreRecentlyPromotedInstance = MicrokernelLogs.DemotingLocalBecauseIsPromotedEarlier;
        public const int PromotingFailed = MicrokernelLogs.ErrorWhilePromotingLocalInstance;
        public const int DemotingFailed = MicrokernelLogs.ErrorWhileDemotingLocalInstance;
    }

    /// <summary>Names that the driver finder and resolver use for log ids of <see cref="MicrokernelLogs"/>.</summary>
    public static class MsgCode
    {
        public const int DriverResolved = MicrokernelLogs.DriverResolvedForPlugin;
        public const int DriverIsNotInterface = MicrokernelLogs.IncorrectDriverTypeName;
        public const int DriverNotFound = MicrokernelLogs.DriverAssemblyNotFound;
        public const int DriverImplementationNotFound = MicrokernelLogs.DriverTypeNotFound;
        public const int DriverNullImplementationNotFound = MicrokernelLogs.NullDriverTypeNotFound;
        public const int DriverNullImplementationConstructionFail = MicrokernelLogs.FailedToCreateNullDriver;
        public const int PeripheralNotFound = MicrokernelLogs.PeripheralNotFound;
        public const int DriverPluginLocationNotFound = MicrokernelLogs.PeripheralAssemblyNotFound;
        public const int UnauthorizedPlugin = MicrokernelLogs.UnauthorizedDriver;
    }
}

namespace ZaldeVio.Framework.Microkernel.Logging
{
    /// <summary>Names that the message hub subscriptions use for log ids of <see cref="MicrokernelLogs"/>.</summary>
    public static class LogId
    {
        public const int TimeoutReachedForCallbackOnSubscription = MicrokernelLogs.MessageHubCallbackTakingLongerThanExpected;
        public const int ErrorWhileProcessingMessageOnTopic = MicrokernelLogs.ErrorCallingSubscriptionCallback;
    }
}
