using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Contracts.PosContracts.Multichannel
{
    /// <summary>
    /// Log ids for the multichannel routing and valleRo calls. Each id must have exactly one matching
    /// entry in LogTable.
    /// </summary>
    public static class Logs
    {
        /// <summary>
        /// Log available when no channel provider factories is installed.
        /// </summary>
        public const int NoChannelProviderFactory = 1;

        /// <summary>
        /// Log available for invalid channel provider factories.
        /// </summary>
        public const int InvalidChannelProviderFactories = 2;

        /// <summary>
        /// Log available for invalid channel provider configurations.
        /// </summary>
        public const int InvalidChannelProviderConfigurations = 3;

        /// <summary>
        /// Log available for channel provider configurations without a respective channel provider factory.
        /// </summary>
        public const int NoChannelProviderFactoryForConfigurations = 4;

        /// <summary>
        /// Log available when one or more channel provider factories thrown an exception while creating new channel providers
        /// </summary>
        public const int ChannelProviderFactoriesThrownExceptionWhileCreatingProvider = 5;

        /// <summary>
        /// Log available when one or more channel provider factories returns a null instance on CreateNew
        /// </summary>
        public const int ChannelProviderFactoriesReturnedNull = 6;

        /// <summary>
        /// Log available for validating whether any channel provider was created and what were them.
        /// </summary>
        public const int CreatedChannelProviders = 7;

        /// <summary>
        /// Log if NO channel providers were created
        /// </summary>
        public const int NoChannelProvidersCreated = 8;

        /// <summary>
        /// Log available when there is a WCF error response form valleRo.
        /// </summary>
        public const int WcfError = 9;

        /// <summary>
        /// Log available when there is a connection error with valleRo.
        /// </summary>
        public const int ConnectionError = 10;

		/// <summary>
		/// Log available when valleRo doesn't support the Generic Vallero Request functionality.
		/// </summary>
		public const int GenericValleroRequestFailed = 11;
		
        /// <summary>
        /// Each entry's {n} placeholders fix the number and order of the arguments callers must
        /// pass. For example, InvalidChannelProviderFactories expects a count first and then the
        /// type list.
        /// </summary>
        public static readonly LogDescriptor[] LogTable = new[]
        {
            new LogDescriptor(NoChannelProviderFactory, "There is no channel provider factory currently installed.", LogType.Critical),
            new LogDescriptor(InvalidChannelProviderFactories, "There are {0} invalid channel provider factories (they do not expose any provider type). Types: [{1}]", LogType.Error),
            new LogDescriptor(InvalidChannelProviderConfigurations, "There are {0} invalid channel provider configurations (they do not specify any provider type).", LogType.Error),
            new LogDescriptor(NoChannelProviderFactoryForConfigurations, "There are {0} channel provider configurations without a respective channel provider factory. Channel Provider Types: [{1}]", LogType.Error),
            new LogDescriptor(ChannelProviderFactoriesThrownExceptionWhileCreatingProvider, "{0} exceptions were thrown while creating channel providers with the following channel provider factories: [{1}]", LogType.Error),
            new LogDescriptor(ChannelProviderFactoriesReturnedNull, "{0} channel provider factories returned no channel provider while trying to create it. Channel Provider Factory Types: [{1}]", LogType.Error),
            new LogDescriptor(CreatedChannelProviders, "{0} channel providers were created: [{1}]", LogType.Trace),
            new LogDescriptor(NoChannelProvidersCreated, "No channel provider was created.", LogType.Critical),
            new LogDescriptor(WcfError, "Error while trying to retrieve data from valleRo server. Endpoint url: {0}", LogType.Error, EventIdWcfError, EventLogLevel.Critical, "Connectivity problem with valleRo.", "Please check connectivity with valleRo."),
            new LogDescriptor(ConnectionError, "Eror connecting to valleRo server: Attempt number {0} - Error Message: {1}", LogType.Error, EventIdConnectionError, EventLogLevel.Critical, "Connectivity problem with valleRo.", "Please check connectivity with valleRo."),
            new LogDescriptor(GenericValleroRequestFailed, "valleRo server returned an error from GenericValleroRequest: {0}\n\tRequest: {1}\n\tResponse: {2}", LogType.Critical, EventIdGenericValleroRequestFailed, EventLogLevel.Warning, "Application error.", "More details are available on DEBUG logs."),
        };

        /// <summary>
        /// These event ids are referenced from LogTable above. They are constants, so declaring
        /// them after the table is fine.
        /// </summary>
        public const int EventIdWcfError = 4007;
        public const int EventIdConnectionError = 4008;
        public const int EventIdGenericValleroRequestFailed = 4009;
	}
}
