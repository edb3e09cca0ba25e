/*
 * Catalogues the Microkernel's log messages as integer constants and turns them into a table of
 * LogDescriptor values. The file holds two separate number spaces: log ids, passed as the first
 * argument of a descriptor, and event ids, passed as the fourth argument of descriptors that carry
 * one. GetTable is the only method. It pairs each log id with a message format and a LogType, and
 * for some entries also with an event id, an EventLogLevel and two extra texts. The class holds no
 * state, so calls to GetTable need no particular order. LogType is aliased explicitly to the type
 * in ZaldeVio.Framework.Logging.
 */
using System.Collections.Generic;
using ZaldeVio.Framework.Logging;
using LogType = ZaldeVio.Framework.Logging.LogType;

namespace ZaldeVio.Framework.Microkernel.Logging
{
    /// <summary>
    /// Static, with only const fields and one method; C# inlines const values into every assembly
    /// that reads them, so renumbering an id means recompiling the code that uses it, not just this
    /// assembly.
    /// </summary>
    public static class MicrokernelLogs
    {
        /// <summary>
        /// Log ids 1 to 67 run in declaration order, except InstanceNotFound, which sits among them
        /// with a value from the larger numbering. Starting's entry is an InformationalLog paired
        /// with EventIdStarting at Information level; its format takes three positional arguments:
        /// Microkernel version, instance name and product version.
        /// </summary>
        public const int Starting = 1;
        /// <summary>
        /// Identifier spelled as it stands. Its entry uses the short three-argument form (id,
        /// format, LogType) with no event id, and its format consumes {0}, {1} and {2}.
        /// </summary>
        public const int LogginPerformace = 2;
        /// <summary>
        /// Paired with EventIdStarted at Information level and two empty texts. Its format has no
        /// placeholders, so String.Format-style formatting would ignore any arguments a caller
        /// passes.
        /// </summary>
        public const int Started = 3;
        /// <summary>
        /// Plain InformationalLog with fixed text, no placeholders and no event id.
        /// </summary>
        public const int SystemTimeModified = 4;
        /// <summary>
        /// ErrorLog whose text promises a retry. ErrorCreatingPlugin, ErrorResolvingPlugin and
        /// ErrorPreparingPlugin use the same wording with a different verb, so only the id tells
        /// which stage failed; {0} is the plugin name in single quotes.
        /// </summary>
        public const int ErrorLoadingPlugin = 5;
        /// <summary>
        /// UserVisibleErrorLog, not ErrorLog, and its text makes no retry promise. It is built from
        /// two literals joined with +, the first ending in a space so the sentences don't run
        /// together.
        /// </summary>
        public const int ErrorUnloadingPlugin = 6;
        /// <summary>
        /// Two placeholders: {0} the plugin name and {1} the failure count. Arguments ('A', 5)
        /// render "The plugin 'A' has failed to start more than 5 times and is now frozen."
        /// followed by the degraded-functionality sentence.
        /// </summary>
        public const int TooManyErrorsLoadingPlugin = 7;
        /// <summary>
        /// UserVisibleErrorLog without an event id; {0}, the error message, comes last, after the
        /// sentence that warns remote service location may not work.
        /// </summary>
        public const int ErrorBindingMulticast = 8;
        /// <summary>
        /// A FatalErrorLog paired with EventIdErrorBindingHttpAddress at Error level. Both extra
        /// texts are filled: one describes the port being disabled or in use, the other names the
        /// Windows httpcfg and netsh tools. {0} is the address in brackets and {1} the error
        /// message.
        /// </summary>
        public const int ErrorBindingHttp = 9;
        /// <summary>
        /// ErrorLog with no event id; {0} is the repository and {1} the error message.
        /// </summary>
        public const int ErrorLoadingMediaRepository = 10;
        /// <summary>
        /// {0} (media file) and {1} (locale) sit inside square brackets in the text, so an empty
        /// argument still shows as [] and stays visible in the log.
        /// </summary>
        public const int MediaNameConflict = 11;
        /// <summary>
        /// ErrorLog; {0}, the plugin, is neither quoted nor bracketed here, unlike the other
        /// plugin-error texts above.
        /// </summary>
        public const int PluginPrivateFolderViolation = 12;
        /// <summary>
        /// InformationalLog with one placeholder for the subscription.
        /// </summary>
        public const int NewDurableSubscription = 13;
        /// <summary>
        /// Typed InformationalLog; its three placeholders are topic, subscriber id and error
        /// message, in that order.
        /// </summary>
        public const int ErrorCallingDurableSubscriptionCallback = 14;
        /// <summary>
        /// FatalErrorLog paired with EventIdFatalStartupError at Error level, with both extra texts
        /// empty. {0} is the error message, and the text points readers to the debug log for
        /// details.
        /// </summary>
        public const int FatalStartupError = 15;
        /// <summary>
        /// Ids 16 to 23 read as one sequence of database-check messages: checking, corrupted,
        /// recovery failed or succeeded, repair-and-recover, repair failed or succeeded, and OK.
        /// This first one is informational with {0} the database.
        /// </summary>
        public const int CheckingDbIntegrity = 16;
        /// <summary>
        /// ErrorLog with no event id; its text announces the recovery attempt that UnableToRecover
        /// or SuccessfulRecovery then reports on.
        /// </summary>
        public const int DatabaseCorrupted = 17;
        /// <summary>
        /// UserVisibleErrorLog paired with EventIdUnableToRecoverDatabase at Error level. Only the
        /// first extra text is set; {0} is the database and {1} the error code.
        /// </summary>
        public const int UnableToRecover = 18;
        /// <summary>
        /// InformationalLog closing a successful recovery; {0} is the database.
        /// </summary>
        public const int SuccessfulRecovery = 19;
        /// <summary>
        /// ErrorLog; {0} is the database and {1} an error code, followed by the text announcing a
        /// repair-and-recover attempt.
        /// </summary>
        public const int RepairAndRecover = 20;
        /// <summary>
        /// Same shape as UnableToRecover, but paired with EventIdUnableToRepairDatabase and with
        /// the error code {1} placed at the very end of the text.
        /// </summary>
        public const int UnableToRepair = 21;
        /// <summary>
        /// Identifier spelled as it stands. Its text says recovery is tried next, so this message
        /// is followed by another recovery outcome rather than ending the sequence.
        /// </summary>
        public const int SucessfulRepair = 22;
        /// <summary>
        /// InformationalLog; {0} is the database that passed the check.
        /// </summary>
        public const int DatabaseOk = 23;
        /// <summary>
        /// InformationalLog; the whole payload goes into {0}.
        /// </summary>
        public const int DatabaseServerInfo = 24;
        /// <summary>
        /// Same single-placeholder shape as DatabaseServerInfo, but a UserVisibleErrorLog.
        /// </summary>
        public const int DatabaseServerError = 25;
        /// <summary>
        /// UserVisibleErrorLog; {0} is the process and {1} its exit code.
        /// </summary>
        public const int DatabaseServerExited = 26;
        /// <summary>
        /// Four placeholders: process, remaining retries, exception and message. The escaped \"
        /// wrap {2} and {3} in literal double quotes, so arguments (7, 2, "E", "M") render
        /// "...Retrying 2 more time(s). Exception: "E". Message: "M"."
        /// </summary>
        public const int DatabaseServerCouldNotBeRestarted = 27;
        /// <summary>
        /// FatalErrorLog with no placeholders and no event id; its text says the application will
        /// be shut down.
        /// </summary>
        public const int DatabaseServerCouldNotBeRestartedAfterRetrying = 28;
        /// <summary>
        /// FatalErrorLog paired with EventIdDuplicateInstanceFatalError at Error level, with both
        /// extra texts filled; {0} is the instance name in brackets.
        /// </summary>
        public const int FatalDuplicateInstance = 29;
        /// <summary>
        /// Ids 30 to 35 come in begin/end pairs: promote local, demote local, demote remote. All
        /// are InformationalLog, and only the remote pair takes a placeholder.
        /// </summary>
        public const int InstancePromoting = 30;
        /// <summary>
        /// Closing message of the local promotion pair; no placeholders.
        /// </summary>
        public const int InstancePromoted = 31;
        /// <summary>
        /// Opening message of the local demotion pair; no placeholders.
        /// </summary>
        public const int InstanceDemoting = 32;
        /// <summary>
        /// Closing message of the local demotion pair; no placeholders.
        /// </summary>
        public const int InstanceDemoted = 33;
        /// <summary>
        /// {0} is the remote instance being demoted.
        /// </summary>
        public const int RemoteInstanceDemoting = 34;
        /// <summary>
        /// {0} is the remote instance, matching RemoteInstanceDemoting's argument.
        /// </summary>
        public const int RemoteInstanceDemoted = 35;
        /// <summary>
        /// ErrorLog with fixed text: another instance is manually promoted while the local one was
        /// promoted automatically, so the local one is demoted.
        /// </summary>
        public const int DemotingLocalBecauseIsNotManuallyPromoted = 36;
        /// <summary>
        /// ErrorLog whose logged text speaks of a remote instance promoted after the local one; go
        /// by that text rather than the identifier.
        /// </summary>
        public const int DemotingLocalBecauseIsPromotedEarlier = 37;
        /// <summary>
        /// UserVisibleErrorLog with no placeholders; the text sends readers to the debug log.
        /// </summary>
        public const int ErrorWhilePromotingLocalInstance = 38;
        /// <summary>
        /// Mirror of ErrorWhilePromotingLocalInstance for demotion, with the same log type.
        /// </summary>
        public const int ErrorWhileDemotingLocalInstance = 39;
        /// <summary>
        /// Declared here with value 40, but its table entry sits right after SystemTimeModified;
        /// the table order does not follow the numbers.
        /// </summary>
        public const int ErrorCreatingPlugin = 40;
        /// <summary>
        /// ErrorLog; {0} is the database and {1} the error code.
        /// </summary>
        public const int UnableToDefrag = 41;
        /// <summary>
        /// InformationalLog; {0} is the database.
        /// </summary>
        public const int SuccessfulDefrag = 42;
        /// <summary>
        /// UserVisibleErrorLog paired with EventIdUnableToLoadPluginDatabase at Error level. Its
        /// extra texts say the database is moved to backup and a new one is created; {0} is the
        /// database.
        /// </summary>
        public const int UnableToLoadPluginDatabase = 43;
        /// <summary>
        /// Its logged text is "Checking '{0}' database integrity." as an ErrorLog; only the
        /// identifier speaks of a bad shutdown.
        /// </summary>
        public const int DatabaseServerDidntShutdownCorrectly = 44;
        /// <summary>
        /// Same retry wording as ErrorLoadingPlugin, using the verb "resolving".
        /// </summary>
        public const int ErrorResolvingPlugin = 45;
        /// <summary>
        /// ErrorLog; {0} is the service type and {1} its logical name.
        /// </summary>
        public const int DuplicatedTopologicalServiceDetected = 46;
        /// <summary>
        /// Value from the larger numbering, declared between ids 46 and 47. Its entry is an
        /// ErrorLog paired with EventIdInstanceNotFound at Warning level, and the text says a
        /// default instance is created.
        /// </summary>
        public const int InstanceNotFound = 2412001;
        /// <summary>
        /// In composite-format syntax the doubled braces are the escape for a literal brace, so the
        /// text prints 'I{NameOfTheDriver}Driver'; a single brace there would break formatting. {0}
        /// is the offending type name.
        /// </summary>
        public const int IncorrectDriverTypeName = 47;
        /// <summary>
        /// Ids 48 to 50 all say the code continues with a null object; this one is an ErrorLog with
        /// {0} the driver type.
        /// </summary>
        public const int DriverAssemblyNotFound = 48;
        /// <summary>
        /// ErrorLog; {0} is the driver contract for which no concrete type was found.
        /// </summary>
        public const int DriverTypeNotFound = 49;
        /// <summary>
        /// Unlike ids 48 and 49 this is a UserVisibleErrorLog, and its text points to the debug
        /// log; {0} is the type.
        /// </summary>
        public const int DriverInstanceCreationFailed = 50;
        /// <summary>
        /// ErrorLog; {0} is the null driver's name and {1} the driver type.
        /// </summary>
        public const int NullDriverTypeNotFound = 51;
        /// <summary>
        /// UserVisibleErrorLog; {0} is the null type whose instance could not be created.
        /// </summary>
        public const int FailedToCreateNullDriver = 52;
        /// <summary>
        /// ErrorLog; {0} is the driver type and {1} the logical name.
        /// </summary>
        public const int PeripheralNotFound = 53;
        /// <summary>
        /// Order differs from PeripheralNotFound: here {0} is the assembly and {1} the driver type.
        /// </summary>
        public const int PeripheralAssemblyNotFound = 54;
        public const int InvalidRouteDestination = 55;
        /// <summary>
        /// UserVisibleErrorLog paired with EventIdUnauthorizedPlugin at Error level. The text is
        /// five joined literals, each but the last ending in a space; {0} is the plugin.
        /// </summary>
        public const int UnauthorizedPlugin = 56;
        /// <summary>
        /// UserVisibleErrorLog paired with EventIdUnauthorizedContractForPlugin; {0} is the plugin
        /// and {1} the global-only contract.
        /// </summary>
        public const int UnauthorizedContractForPlugin = 57;
        /// <summary>
        /// InformationalLog; {0} is the plugin, {1} the pending operation and {2} the extra time
        /// granted.
        /// </summary>
        public const int PluginRequestedAdditionalTime = 58;
        /// <summary>
        /// Ids 59 to 64 use {0} for the acting plugin and {1} for the target. The ById variants
        /// take two arguments.
        /// </summary>
        public const int PluginControllerStartingById = 59;
        /// <summary>
        /// ByName variant taking four arguments: acting plugin, target plugin, node and logical
        /// name.
        /// </summary>
        public const int PluginControllerStartingByName = 60;
        /// <summary>
        /// Stopping counterpart of PluginControllerStartingById, with two arguments.
        /// </summary>
        public const int PluginControllerStoppingById = 61;
        /// <summary>
        /// Stopping counterpart of PluginControllerStartingByName; its text has no closing period.
        /// </summary>
        public const int PluginControllerStoppingByName = 62;
        /// <summary>
        /// Two arguments: acting plugin and target plugin.
        /// </summary>
        public const int PluginControllerMovingToQuarantine = 63;
        /// <summary>
        /// Reverse of PluginControllerMovingToQuarantine, with the same two arguments.
        /// </summary>
        public const int PluginControllerRemovingFromQuarantine = 64;
        /// <summary>
        /// ErrorLog; {0} is the subscriber, {1} the topic and {2} the expected duration.
        /// </summary>
        public const int MessageHubCallbackTakingLongerThanExpected = 65;
        /// <summary>
        /// ErrorLog with three placeholders: topic, subscriber id and error message.
        /// </summary>
        public const int ErrorCallingSubscriptionCallback = 66;
        /// <summary>
        /// InformationalLog; {0} is the driver type, {1} the plugin id, and {2} follows the word
        /// "in".
        /// </summary>
        public const int DriverResolvedForPlugin = 67;
        /// <summary>
        /// First of the 237001 to 237009 values, which are declared in two separate runs. Its entry
        /// is an ErrorLog paired with EventIdSubscriptionExpired at Warning level, with empty extra
        /// texts.
        /// </summary>
        public const int SubscriptionExpired = 237001;
        /// <summary>
        /// UserVisibleErrorLog paired with EventIdErrorConsumingDurableMessages at Error level; {0}
        /// is the subscription and {1} the error message.
        /// </summary>
        public const int ErrorConsumingDurableMessages = 237002;
        /// <summary>
        /// InformationalLog paired with EventIdStartingConsumerThread; {0} is the subscriber id,
        /// {1} the topic, and {2} a word placed after "is".
        /// </summary>
        public const int StartingConsumerThread = 237003;
        /// <summary>
        /// The \n in the text puts {1} on its own line after the quoted sender {0}. Paired with
        /// EventIdUnhandledExceptionInAppDomain at Error level.
        /// </summary>
        public const int UnhandledExceptionInAppDomain = 237004;
        /// <summary>
        /// FatalErrorLog paired with its event id at Error level; {0} is the exit code. It shares
        /// both extra texts with UnhandledExceptionInAppDomain.
        /// </summary>
        public const int TerminatingApplicationDueToUnhandledExceptionInAppDomain = 237005;
        /// <summary>
        /// First of the 247001 to 247012 values. Paired with
        /// EventIdErrorSynchronizingDatabasesOnFailover at Error level; {0} is the error message in
        /// brackets.
        /// </summary>
        public const int ErrorSynchronizingDatabasesOnFailover = 247001;
        /// <summary>
        /// InformationalLog paired with EventIdNotADatabaseFolder at Information level; {0} is the
        /// folder and {1} the backup folder it is moved to.
        /// </summary>
        public const int NotADatabaseFolder = 247002;
        /// <summary>
        /// FatalErrorLog paired with EventIdFatalDatabasePortFailure; {0} is the port, and it
        /// shares the remedy text of ErrorBindingHttp.
        /// </summary>
        public const int FatalDatabasePortFailure = 247003;
        /// <summary>
        /// Ids 247004 to 247007 cover hot repair: started (Warning), succeeded (Information),
        /// failed (Error) and interrupted (Error). All take {0} as the database.
        /// </summary>
        public const int OnlineDatabaseRepair = 247004;
        /// <summary>
        /// Paired with EventIdOnlineDatabaseRepairSucceeded at Information level; InformationalLog.
        /// </summary>
        public const int OnlineDatabaseRepairSucceeded = 247005;
        /// <summary>
        /// UserVisibleErrorLog paired with EventIdOnlineDatabaseRepairFailed at Error level; its
        /// text says the data is lost after the move to backup.
        /// </summary>
        public const int OnlineDatabaseRepairFailed = 247006;
        /// <summary>
        /// Its text puts the exception {1} after a newline; paired with
        /// EventIdOnlineDatabaseRepairInterrupted at Error level.
        /// </summary>
        public const int OnlineDatabaseRepairInterrupted = 247007;
        /// <summary>
        /// UserVisibleErrorLog paired with EventIdFailedToRegisterSubscription; {0} is the
        /// subscriber, {1} the topic and {2} the exception.
        /// </summary>
        public const int FailedToRegisterSubscription = 247008;
        /// <summary>
        /// The only 248xxx value. UserVisibleErrorLog with no event id; the whole payload goes into
        /// {0}.
        /// </summary>
        public const int PluginProcessError = 248002;
        /// <summary>
        /// Continues the 237xxx run after other blocks. Paired with
        /// EventIdPluginDatabaseMovedToBackup at Error level; {0} is the database and {1} the
        /// backup folder.
        /// </summary>
        public const int CorruptedDatabaseMovedToBackup = 237006;
        /// <summary>
        /// Paired with EventIdUnableToBackupPluginDatabase; same two placeholders as
        /// CorruptedDatabaseMovedToBackup.
        /// </summary>
        public const int UnableToMoveCorruptedDatabaseToBackup = 237007;
        /// <summary>
        /// Paired with EventIdBackupDatabaseZipped at Information level; {0} is the database, {1}
        /// the zip file and {2} the duration in milliseconds.
        /// </summary>
        public const int BackupDatabaseZipped = 237008;
        /// <summary>
        /// ErrorLog with no event id; {0} is the database, in brackets.
        /// </summary>
        public const int PluginDatabaseOk = 237009;
        /// <summary>
        /// Paired with EventIdSchedulingDatabaseLogsDisablement at Information level; {0} is a
        /// count of minutes.
        /// </summary>
        public const int SchedulingDatabaseLogsDisablement = 247009;
        /// <summary>
        /// ErrorLog paired with EventIdCouldNotEnableDatabaseLogs at Warning level; {0} is the
        /// reason.
        /// </summary>
        public const int CouldNotEnableDatabaseLogs = 247010;
        /// <summary>
        /// Value 247012 is declared before 247011, so declaration order is not numeric here. Its
        /// entry uses the event-id constant named
        /// EventLogIdRestartingZaldevioDueToDatabaseCorruption.
        /// </summary>
        public const int RestartingZaldevioDueToDatabaseCorruption = 247012;
        /// <summary>
        /// Paired with EventIdEnablingDatabaseLogs at Information level; {0} is the minimum log
        /// level written into the log configuration file.
        /// </summary>
        public const int EnablingDatabaseLogs = 247011;
        /// <summary>
        /// First of the 2410001 to 2410016 values. {1} comes before {0} in the text, so arguments
        /// (A, B) render "Creating B database named as 'A'."
        /// </summary>
        public const int CreatingDatabaseForPlugin = 2410001;
        /// <summary>
        /// InformationalLog; {0} is the database name and {1} fills the word after "already".
        /// </summary>
        public const int NoDatabaseMigrationNeeded = 2410002;
        /// <summary>
        /// The text begins with {1}: arguments (A, B) render "B database named as 'A'.", so the
        /// second argument supplies the opening word.
        /// </summary>
        public const int MigratingDatabase = 2410003;
        /// <summary>
        /// Ids 2410004 to 2410010 pair, in order, with event ids 1082 to 1088, all at Information
        /// level with empty extra texts.
        /// </summary>
        public const int CreatingMigrationDatabase = 2410004;
        /// <summary>
        /// {0} is the source and {1} the target of the document copy.
        /// </summary>
        public const int CopyingDocumentsToMigrationDatabase = 2410005;
        /// <summary>
        /// {0} is the migration database.
        /// </summary>
        public const int DisablingMigrationDatabase = 2410006;
        /// <summary>
        /// {0} is the original database.
        /// </summary>
        public const int HardDeletingOriginalDatabase = 2410007;
        /// <summary>
        /// {0} is the source folder and {1} the new name.
        /// </summary>
        public const int RenamingMigrationToOriginal = 2410008;
        /// <summary>
        /// {0} is the document and {1} its destination.
        /// </summary>
        public const int RestoringDatabaseDocument = 2410009;
        /// <summary>
        /// {0} is the document being deleted.
        /// </summary>
        public const int DeletingMigrationDatabaseDocument = 2410010;
        /// <summary>
        /// Ids 2410011 to 2410015 pair, in order, with event ids 1089 to 1093; each text takes {0}
        /// as the database. This one's text says the current migration is lost.
        /// </summary>
        public const int ResumingFromEnabledMigrationDatabase = 2410011;
        /// <summary>
        /// {0} is the database whose folder rename is resumed.
        /// </summary>
        public const int ResumingFromRenamingMigrationDatabase = 2410012;
        /// <summary>
        /// {0} is the database whose document restore is resumed.
        /// </summary>
        public const int ResumingFromRestoringDatabaseDocument = 2410013;
        /// <summary>
        /// {0} is the database whose original-database deletion is resumed.
        /// </summary>
        public const int ResumingFromHardDeletingOriginalDatabase = 2410014;
        /// <summary>
        /// {0} is the database whose migration-document deletion is resumed.
        /// </summary>
        public const int ResumingFromDeletingMigrationDocument = 2410015;
        /// <summary>
        /// Counterpart of PluginRequestedAdditionalTime without a duration argument: {0} is the
        /// plugin and {1} the operation. No event id.
        /// </summary>
        public const int PluginRequestedEndlessTime = 2410016;
        /// <summary>
        /// Alone in the 2411xxx value. It uses the same retry wording as ErrorLoadingPlugin, with
        /// the verb "preparing".
        /// </summary>
        public const int ErrorPreparingPlugin = 2411001;
        /// <summary>
        /// UserVisibleErrorLog paired with EventIdUnauthorizedDriver at Error level; {0} is the
        /// driver assembly.
        /// </summary>
        public const int UnauthorizedDriver = 2413001;
        /// <summary>
        /// ErrorLog paired with EventIdUnauthorizedReferencedAssemblies at Warning level; {0} is
        /// the plugin and {1} the list of assemblies left out.
        /// </summary>
        public const int UnauthorizedReferencedAssemblies = 2413002;
        /// <summary>
        /// Ids 2414001 to 2414004 pair, in order, with event ids 5095 to 5098, all
        /// UserVisibleErrorLog at Error level. {0} is the file.
        /// </summary>
        public const int ProductSpecificationFileMissing = 2414001;
        /// <summary>
        /// {0} is the file that failed to load.
        /// </summary>
        public const int ProductSpecificationFileInvalid = 2414002;
        /// <summary>
        /// {0} holds the reasons for the mismatch.
        /// </summary>
        public const int EnvironmentDoesNotMatchProductSpecification = 2414003;
        /// <summary>
        /// {0} is the folder that is ignored.
        /// </summary>
        public const int ItemCouldNotBeFoundInProductSpecification = 2414004;
        /// <summary>
        /// InformationalLog paired with EventIdDbBackupPurged at Information level; {0} is the
        /// backup.
        /// </summary>
        public const int DbBackupPurged = 2414005;
        
        /* Event Log Ids */

        public const int EventIdStarting = 1000;
        /// <summary>
        /// Event ids are a number space separate from the log ids and are passed as a descriptor's
        /// fourth argument. In this table, ids in the 1000s go with Information and the 4000s with
        /// Warning. The 5000s go with Error, except 5005, which is paired with Warning.
        /// </summary>
        public const int EventIdStarted = 1001;
        /// <summary>
        /// Used by BackupDatabaseZipped.
        /// </summary>
        public const int EventIdBackupDatabaseZipped = 1076;
        /// <summary>
        /// Used by UnableToRecover at Error level.
        /// </summary>
        public const int EventIdUnableToRecoverDatabase = 5032;
        /// <summary>
        /// Used by UnableToRepair at Error level.
        /// </summary>
        public const int EventIdUnableToRepairDatabase = 5033;
        /// <summary>
        /// Used by FatalStartupError.
        /// </summary>
        public const int EventIdFatalStartupError = 5001;
        /// <summary>
        /// Used by FatalDuplicateInstance.
        /// </summary>
        public const int EventIdDuplicateInstanceFatalError = 5002;
        /// <summary>
        /// Used by UnauthorizedPlugin.
        /// </summary>
        public const int EventIdUnauthorizedPlugin = 5003;
        /// <summary>
        /// Used by UnauthorizedContractForPlugin.
        /// </summary>
        public const int EventIdUnauthorizedContractForPlugin = 5004;
        /// <summary>
        /// This constant and the next also serve as the log ids of their own entries, so each value
        /// appears as both the first and the fourth argument there; renumbering one changes both
        /// ids. This one is paired with Warning and ErrorLog.
        /// </summary>
        public const int EventIdMisbehavingPluginCouldBeUnloaded = 5005;
        /// <summary>
        /// Paired with Error and UserVisibleErrorLog in its own entry; the text is the same as
        /// 5005's except "couldn't be unloaded".
        /// </summary>
        public const int EventIdMisbehavingPluginCouldNotBeUnloaded = 5006;
        /// <summary>
        /// Used by CorruptedDatabaseMovedToBackup.
        /// </summary>
        public const int EventIdPluginDatabaseMovedToBackup = 5060;
        /// <summary>
        /// Used by UnableToMoveCorruptedDatabaseToBackup.
        /// </summary>
        public const int EventIdUnableToBackupPluginDatabase = 5061;
        /// <summary>
        /// Used by UnableToLoadPluginDatabase.
        /// </summary>
        public const int EventIdUnableToLoadPluginDatabase = 5062;
        /// <summary>
        /// Used by ErrorSynchronizingDatabasesOnFailover.
        /// </summary>
        public const int EventIdErrorSynchronizingDatabasesOnFailover = 5063;
        /// <summary>
        /// Used by NotADatabaseFolder at Information level.
        /// </summary>
        public const int EventIdNotADatabaseFolder = 1077;
        /// <summary>
        /// Used by SubscriptionExpired at Warning level.
        /// </summary>
        public const int EventIdSubscriptionExpired = 4015;
        /// <summary>
        /// Used by ErrorConsumingDurableMessages.
        /// </summary>
        public const int EventIdErrorConsumingDurableMessages = 5047;
        /// <summary>
        /// Used by StartingConsumerThread.
        /// </summary>
        public const int EventIdStartingConsumerThread = 1057;
        /// <summary>
        /// Used by UnhandledExceptionInAppDomain.
        /// </summary>
        public const int EventIdUnhandledExceptionInAppDomain = 5051;
        /// <summary>
        /// Used by TerminatingApplicationDueToUnhandledExceptionInAppDomain.
        /// </summary>
        public const int EventIdTerminatingApplicationDueToUnhandledExceptionInAppDomain = 5052;
        public const int EventIdUnauthorizedAccessToCreateOutputFolder = 5066;
        /// <summary>
        /// Used by ErrorBindingHttp, whose log id is 9; the names of the two constants differ.
        /// </summary>
        public const int EventIdErrorBindingHttpAddress = 5067;
        /// <summary>
        /// Used by FatalDatabasePortFailure.
        /// </summary>
        public const int EventIdFatalDatabasePortFailure = 5068;
        /// <summary>
        /// Ids 1082 to 1093 follow the migration and resume log ids in the same order. This one is
        /// used by CreatingMigrationDatabase.
        /// </summary>
        public const int EventIdCreatingMigrationDatabase = 1082;
        /// <summary>
        /// Used by CopyingDocumentsToMigrationDatabase.
        /// </summary>
        public const int EventIdCopyingDocumentsToMigrationDatabase = 1083;
        /// <summary>
        /// Used by DisablingMigrationDatabase.
        /// </summary>
        public const int EventIdDisablingMigrationDatabase = 1084;
        /// <summary>
        /// Used by HardDeletingOriginalDatabase.
        /// </summary>
        public const int EventIdHardDeletingOriginalDatabase = 1085;
        /// <summary>
        /// Used by RenamingMigrationToOriginal.
        /// </summary>
        public const int EventIdRenamingMigrationToOriginal = 1086;
        /// <summary>
        /// Used by RestoringDatabaseDocument.
        /// </summary>
        public const int EventIdRestoringDatabaseDocument = 1087;
        /// <summary>
        /// Used by DeletingMigrationDatabaseDocument.
        /// </summary>
        public const int EventIdDeletingMigrationDatabaseDocument = 1088;
        /// <summary>
        /// Used by ResumingFromEnabledMigrationDatabase.
        /// </summary>
        public const int EventIdResumingFromEnabledMigrationDatabase = 1089;
        /// <summary>
        /// Used by ResumingFromRenamingMigrationDatabase.
        /// </summary>
        public const int EventIdResumingFromRenamingMigrationDatabase = 1090;
        /// <summary>
        /// Used by ResumingFromRestoringDatabaseDocument.
        /// </summary>
        public const int EventIdResumingFromRestoringDatabaseDocument = 1091;
        /// <summary>
        /// Used by ResumingFromHardDeletingOriginalDatabase.
        /// </summary>
        public const int EventIdResumingFromHardDeletingOriginalDatabase = 1092;
        /// <summary>
        /// Used by ResumingFromDeletingMigrationDocument.
        /// </summary>
        public const int EventIdResumingFromDeletingMigrationDocument = 1093;
        /// <summary>
        /// Used by OnlineDatabaseRepair at Warning level, in the 4000s like the other Warning
        /// pairings.
        /// </summary>
        public const int EventIdOnlineDatabaseRepair = 4017;
        /// <summary>
        /// Used by OnlineDatabaseRepairSucceeded.
        /// </summary>
        public const int EventIdOnlineDatabaseRepairSucceeded = 1100;
        /// <summary>
        /// Used by OnlineDatabaseRepairFailed.
        /// </summary>
        public const int EventIdOnlineDatabaseRepairFailed = 5077;
        /// <summary>
        /// Used by OnlineDatabaseRepairInterrupted.
        /// </summary>
        public const int EventIdOnlineDatabaseRepairInterrupted = 5078;
        /// <summary>
        /// Used by FailedToRegisterSubscription.
        /// </summary>
        public const int EventIdFailedToRegisterSubscription = 5080;
        /// <summary>
        /// Used by InstanceNotFound at Warning level.
        /// </summary>
        public const int EventIdInstanceNotFound = 4020;
        /// <summary>
        /// Used by CouldNotEnableDatabaseLogs at Warning level.
        /// </summary>
        public const int EventIdCouldNotEnableDatabaseLogs = 4019;
        /// <summary>
        /// Used by EnablingDatabaseLogs.
        /// </summary>
        public const int EventIdEnablingDatabaseLogs = 1101;
        /// <summary>
        /// Prefixed EventLogId rather than EventId, and referenced under this name by
        /// RestartingZaldevioDueToDatabaseCorruption's entry at Warning level.
        /// </summary>
        public const int EventLogIdRestartingZaldevioDueToDatabaseCorruption = 4022;
        /// <summary>
        /// Used by SchedulingDatabaseLogsDisablement.
        /// </summary>
        public const int EventIdSchedulingDatabaseLogsDisablement = 1102;
        /// <summary>
        /// Used by UnauthorizedDriver.
        /// </summary>
        public const int EventIdUnauthorizedDriver = 5094;
        /// <summary>
        /// Used by UnauthorizedReferencedAssemblies at Warning level.
        /// </summary>
        public const int EventIdUnauthorizedReferencedAssemblies = 4025;
        /// <summary>
        /// Used by ProductSpecificationFileMissing.
        /// </summary>
        public const int EventIdProductSpecificationFileMissing = 5095;
        /// <summary>
        /// Used by ProductSpecificationFileInvalid.
        /// </summary>
        public const int EventIdProductSpecificationFileInvalid = 5096;
        /// <summary>
        /// Used by EnvironmentDoesNotMatchProductSpecification.
        /// </summary>
        public const int EventIdEnvironmentDoesNotMatchProductSpecification = 5097;
        /// <summary>
        /// Used by ItemCouldNotBeFoundInProductSpecification.
        /// </summary>
        public const int EventIdItemCouldNotBeFoundInProductSpecification = 5098;
        /// <summary>
        /// Used by DbBackupPurged.
        /// </summary>
        public const int EventIdDbBackupPurged = 1103;

        /// <summary>
        /// Builds a new array of new descriptors on each call, so results from separate calls share
        /// no array. The return type exposes the array only as a sequence. Every log-id constant
        /// above appears in exactly one entry, but entries follow their own order, not numeric or
        /// declaration order. Nothing here checks that ids are unique, so a repeated value would
        /// produce two descriptors with the same id.
        /// </summary>
        public static IEnumerable<LogDescriptor> GetTable()
        {
            // Entries that carry an event id pass seven arguments: log id, format, LogType, event
            // id, EventLogLevel and two texts, which are empty for many entries. The others pass
            // only the first three. Formats use positional placeholders, so callers supply
            // arguments by index rather than by where a placeholder appears in the text, as
            // MigratingDatabase shows. Literals joined with + are combined at compile time. Adding
            // a message means adding a constant above and an entry here.
            return new[]
                       {
                           new LogDescriptor(
                               Starting, 
                               "Starting Microkernel version {0}. Instance Name: [{1}]. Product version: [{2}]", 
                               LogType.InformationalLog, 
                               EventIdStarting, 
                               EventLogLevel.Information, 
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               LogginPerformace, 
                               "Just to try logging performance... {0} {1} {2}",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               Started,
                               "Microkernel has started with success",
                               LogType.InformationalLog,
                               EventIdStarted,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               SystemTimeModified, 
                               "Detected that the system (windows) time was modified",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               ErrorCreatingPlugin, 
                               "Error while creating plugin '{0}'. Will try again in a few seconds",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               ErrorResolvingPlugin, 
                               "Error while resolving plugin '{0}'. Will try again in a few seconds",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               ErrorLoadingPlugin, 
                               "Error while loading plugin '{0}'. Will try again in a few seconds",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               ErrorUnloadingPlugin, 
                               "Unrecoverable error while unloading plugin '{0}'. " +
                               "The system may be operating with degraded functionality.",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               TooManyErrorsLoadingPlugin, 
                               "The plugin '{0}' has failed to start more than {1} times and is now frozen. " +
                               "The system may be operating with degraded functionality.",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               ErrorBindingMulticast, 
                               "Error binding the multicast socket. " +
                               "Remote service location may not work. Error message: {0}",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               ErrorBindingHttp,
                               "Fatal error binding the HTTP address: [{0}]. Remote access will not work. " +
                               "Error message: {1}",
                               LogType.FatalErrorLog,
                               EventIdErrorBindingHttpAddress,
                               EventLogLevel.Error,
                               "The port is not enabled or it is being used by another process",
                               "The port can be enabled using httpcfg.exe (Windows XPe / Windows Server 2003) or netsh.exe (Windows Vista, 7, Windows server 2008 and up). See NP# Installation And Support Manual for more details."),
               
                           new LogDescriptor(
                               ErrorLoadingMediaRepository,
                               "Could not load media repository: {0}. Error message: {1}",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               MediaNameConflict, 
                               "There is a conflict in the following media file: [{0}] for locale: [{1}]. " +
                               "It has been found in more than one repository",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               PluginPrivateFolderViolation, 
                               "Could not load plugin {0} because ZaldeVio.Framework DLLs were found in " +
                               "the plugin's private folder.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               NewDurableSubscription, 
                               "Created a new durable subscription: {0}",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               ErrorCallingDurableSubscriptionCallback, 
                               "Error trying to call durable subscription callback. Topic = {0}, Subscriber ID = {1}. Error Message: {2}.",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               FatalStartupError, 
                               "Fatal error while starting the Microkernel (more details in debug log). " +
                               "Error message: {0}",
                               LogType.FatalErrorLog, 
                               EventIdFatalStartupError, 
                               EventLogLevel.Error, 
                               "", 
                               ""),
                           new LogDescriptor(
                               FatalDatabasePortFailure, 
                               "Fatal error creating database. Database port {0} is disabled or already in use.",
                               LogType.FatalErrorLog, 
                               EventIdFatalDatabasePortFailure, 
                               EventLogLevel.Error, 
                               "Database port is in use by another process or it is not enabled.", 
                               "The port can be enabled using httpcfg.exe (Windows XPe / Windows Server 2003) or netsh.exe (Windows Vista, 7, Windows server 2008 and up). See NP# Installation And Support Manual for more details."),
                           new LogDescriptor(
                               CheckingDbIntegrity, 
                               "Checking integrity on database [{0}]...",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               DatabaseCorrupted, 
                               "Database [{0}] is corrupted! Attempting to safely RECOVER...",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               UnableToRecover, 
                               "Could not RECOVER database [{0}]. Error code: [{1}]. DATA WILL BE LOST!",
                               LogType.UserVisibleErrorLog, 
                               EventIdUnableToRecoverDatabase, 
                               EventLogLevel.Error, 
                               "ZaldeVio application was not finalized correctly.", 
                               ""),
                           new LogDescriptor(
                               SuccessfulRecovery, 
                               "Database [{0}] successfully recovered.",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               RepairAndRecover, 
                               "Database [{0}] is still corrupted. Error code: [{1}] Attempting to REPAIR and RECOVER...",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               UnableToRepair, 
                               "Could not REPAIR database [{0}]. DATA WILL BE LOST! Error code: [{1}]",
                               LogType.UserVisibleErrorLog, 
                               EventIdUnableToRepairDatabase, 
                               EventLogLevel.Error, 
                               "ZaldeVio application was not finalized correctly.", 
                               ""),
                           new LogDescriptor(
                               SucessfulRepair, 
                               "Successfully repaired database [{0}]. Trying to RECOVER...",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               DatabaseOk, 
                               "Database [{0}] is OK",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               UnableToDefrag, 
                               "Could not DEFRAGMENT database [{0}]. Error code: [{1}] DATA WILL BE LOST!",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               SuccessfulDefrag, 
                               "Successfully defragmented Database [{0}]",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               UnableToLoadPluginDatabase, 
                               "Unable to load plugin database [{0}]", 
                               LogType.UserVisibleErrorLog,
                               EventIdUnableToLoadPluginDatabase,
                               EventLogLevel.Error,
                               "The plugin database is corrupted and NP# was not able to repair/recover it.",
                               "The database will be moved to backup and a new one will be created."
                               ),
                           new LogDescriptor(PluginDatabaseOk, 
                               "[{0}] database could be recovered.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               CorruptedDatabaseMovedToBackup, 
                               "Plugin database [{0}] was corrupted and was moved to backup folder [{1}]. " +
                               "Its data will not be available!",
                               LogType.UserVisibleErrorLog,
                               EventIdPluginDatabaseMovedToBackup,
                               EventLogLevel.Error,
                               "A plugin database was corrupted and could not be recovered. ZaldeVio moved it to backup folder. Its data will not be available!", "Please contact support immediately"),
                           new LogDescriptor(
                               UnableToMoveCorruptedDatabaseToBackup, 
                               "Unable to move plugin database [{0}] to backup folder [{1}]. Plugin may not load!",
                               LogType.UserVisibleErrorLog,
                               EventIdUnableToBackupPluginDatabase,
                               EventLogLevel.Error,
                               "A plugin database is corrupted and could not be recovered. ZaldeVio could not move it to backup folder. Plugin will not be available!", "Please contact support immediately"),
                           new LogDescriptor(
                               BackupDatabaseZipped,
                               "Corrupted database [{0}] has been zipped to file [{1}]. The zip process took {2} miliseconds",
                               LogType.InformationalLog,
                               EventIdBackupDatabaseZipped,
                               EventLogLevel.Information, "", ""),
                           new LogDescriptor(
                               NotADatabaseFolder,
                               "Esent error code [-1811]. Folder [{0}] is not a valid database folder or it may be corrupted. In order to prevent the system from loading it will be moved to backup folder [{1}].",
                               LogType.InformationalLog,
                               EventIdNotADatabaseFolder,
                               EventLogLevel.Information, "", ""),
                           new LogDescriptor(
                               DatabaseServerInfo, 
                               "Database Server Info: {0}",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               DatabaseServerError, 
                               "Database Server Error: {0}", 
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               DatabaseServerExited, 
                               "Database Server Process {0} has exited with code {1} - Trying to restart...",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               DatabaseServerCouldNotBeRestarted, 
                               "Could not restart Database Server Process {0}. Retrying {1} more time(s). " +
                               "Exception: \"{2}\". Message: \"{3}\".",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               DatabaseServerCouldNotBeRestartedAfterRetrying, 
                               "Could not restart Database Server Process after several retries. " +
                               "ZaldeVio will be shut down.",
                               LogType.FatalErrorLog),
                           new LogDescriptor(
                               FatalDuplicateInstance, 
                               "There is another instance running with the same Instance Name: [{0}]. ZaldeVio will shutdown",
                               LogType.FatalErrorLog, 
                               EventIdDuplicateInstanceFatalError, 
                               EventLogLevel.Error, 
                               "User tried to start an instance that is already running", 
                               "Finish the instance before starting it again"),
                            new LogDescriptor(
                               CouldNotEnableDatabaseLogs,
                               "Could not enable database logs. Reason: {0}",
                               LogType.ErrorLog,
                               EventIdCouldNotEnableDatabaseLogs,
                               EventLogLevel.Warning,
                               "", 
                               ""),
                            new LogDescriptor(
                                EnablingDatabaseLogs, 
                                "Writing NLog file for RavenDb logs with minimum level of {0}.", 
                                LogType.InformationalLog,
                                EventIdEnablingDatabaseLogs,
                                EventLogLevel.Information, 
                                "", 
                                ""),
                           new LogDescriptor(
                               SchedulingDatabaseLogsDisablement, 
                               "Scheduling disablement of RavenDb logs. This will occur after {0} minutes from now.", 
                               LogType.InformationalLog,
                               EventIdSchedulingDatabaseLogsDisablement,
                               EventLogLevel.Information, 
                               "", 
                               ""),
                           new LogDescriptor(
                               InstancePromoting, 
                               "Promoting local instance...",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               InstancePromoted, 
                               "Local instance promoted!",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               InstanceDemoting, 
                               "Demoting local instance...",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               InstanceDemoted, 
                               "Local instance demoted!",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               RemoteInstanceDemoting, 
                               "Demoting instance {0}...",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               RemoteInstanceDemoted, 
                               "Instance {0} demoted.",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               DemotingLocalBecauseIsNotManuallyPromoted, 
                               "Found another manually promoted instance on the network, while the local instance is promoted automatically. Local instance will be demoted.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               DemotingLocalBecauseIsPromotedEarlier, 
                               "Found a remote instance that has been promoted after the local instance. Local instance will be demoted.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               ErrorWhilePromotingLocalInstance, 
                               "Error while trying to promote the local instance (more details in debug log)",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               ErrorWhileDemotingLocalInstance, 
                               "Error while trying to demote the local instance (more details in debug log)",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               ErrorSynchronizingDatabasesOnFailover, 
                               "Error while trying to synchronizing databases between instances on Failover. Error message: [{0}]",
                               LogType.UserVisibleErrorLog,
                               EventIdErrorSynchronizingDatabasesOnFailover,
                               EventLogLevel.Error,
                               "RavenDB is not responding, possibly due to high CPU consumption", "Wait for RavenDB to become responsive"
                               ),
                           new LogDescriptor(
                               DatabaseServerDidntShutdownCorrectly, 
                               "Checking '{0}' database integrity.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               DuplicatedTopologicalServiceDetected, 
                               "Removing duplicated service of topology with type {0} and logical name {1}.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               InstanceNotFound, 
                               "Instance not found: {0}. Creating a default instance.",
                               LogType.ErrorLog, 
                               EventIdInstanceNotFound, 
                               EventLogLevel.Warning, 
                               "This occurs when there is no instance with the machine name configured in the topology/instances file.", 
                               "Contact the support, informing the possible cause message."),
                           new LogDescriptor(
                               IncorrectDriverTypeName, 
                               "Driver type named as {0} don't match driver type naming convention. It should be named as 'I{{NameOfTheDriver}}Driver'.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               DriverAssemblyNotFound, 
                               "No assembly has been found for driver type: {0}. Will try to continue with null object.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               DriverTypeNotFound, 
                               "Could not find concrete type for driver contract {0}. Will try to continue with null object.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               DriverInstanceCreationFailed, 
                               "Failed to create an instance for type {0}. Will try to continue with null object (more details in debug log).",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               NullDriverTypeNotFound, 
                               "Could not find null driver named as {0} for driver type {1}.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               FailedToCreateNullDriver, 
                               "Failed to create an instance for null type {0} (more detail in debug log).",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               PeripheralNotFound, 
                               "No peripheral has been found for driver type {0} on logical name {1}.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               PeripheralAssemblyNotFound, 
                               "Assembly {0} has not been found for driver type {1}.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               InvalidRouteDestination, 
                               "Route with destination {1} is not properly configured, therefore it will be ignored.",
                               LogType.ErrorLog),
                           new LogDescriptor(
                               UnauthorizedPlugin, 
                               "Plugin {0} does not have a valid signature. " +
                               "Plugins must be signed with a valid public key. " +
                               "Check .keys files on ZaldeVioBin folder to see " +
                               "the list of valid public key tokens. " +
                               "This plugin will NOT be executed.",
                                   LogType.UserVisibleErrorLog,
                                   EventIdUnauthorizedPlugin,
                                   EventLogLevel.Error,
                                   "Plugin DLL is not signed with a valid public key",
                                   "Build the Plugin using a authorized .snk"),
                           new LogDescriptor(
                               UnauthorizedContractForPlugin, 
                               "Plugin {0} implements the global-only contract {1}. " +
                               "Only global plugins should implement global-only contracts.",
                                   LogType.UserVisibleErrorLog,
                                   EventIdUnauthorizedContractForPlugin,
                                   EventLogLevel.Error,
                                   "Plugin implements a global-only contract.",
                                   "Only global plugins should implement global-only contracts."),
                           new LogDescriptor(
                               EventIdMisbehavingPluginCouldBeUnloaded, 
                               "Plugin {0} took longer than expected ({1}) to execute '{2}' and it was unloaded. " +
                               "It is now considered as {3}.",
                                   LogType.ErrorLog,
                                   EventIdMisbehavingPluginCouldBeUnloaded,
                                   EventLogLevel.Warning,
                                   "Plugin is possibly performing some blocking operation during one or more stages of its life cycle.",
                                   "Uninstall plugin and contact plugin provider for support."),
                           new LogDescriptor(
                               EventIdMisbehavingPluginCouldNotBeUnloaded, 
                               "Plugin {0} took longer than expected ({1}) to execute '{2}' and it couldn't be unloaded. " +
                               "It is now considered as {3}.",
                                   LogType.UserVisibleErrorLog,
                                   EventIdMisbehavingPluginCouldNotBeUnloaded,
                                   EventLogLevel.Error,
                                   "Plugin is possibly performing some blocking operation during one or more stages of its life cycle.",
                                   "Uninstall plugin and contact plugin provider for support."),
                           new LogDescriptor(
                               PluginRequestedAdditionalTime, 
                               "Plugin {0} has requested additional time for pending '{1}' operation. " +
                               "Allowing it to run for more {2}.",
                                   LogType.InformationalLog),
                           new LogDescriptor(
                               PluginControllerStartingById, 
                               "Plugin {0} is starting plugin identified by {1} ID.",
                                   LogType.InformationalLog),
                           new LogDescriptor(
                               PluginControllerStartingByName, 
                               "Plugin {0} is starting plugin {1} on node {2} and logical name {3}.",
                                   LogType.InformationalLog),
                           new LogDescriptor(
                               PluginControllerStoppingById, 
                               "Plugin {0} is stopping plugin identified by {1} ID.",
                                   LogType.InformationalLog),
                           new LogDescriptor(
                               PluginControllerStoppingByName, 
                               "Plugin {0} is stopping plugin {1} on node {2} and logical name {3}",
                                   LogType.InformationalLog),
                           new LogDescriptor(
                               PluginControllerMovingToQuarantine, 
                               "Plugin {0} is moving plugin identified by {1} to quarantine.",
                                   LogType.InformationalLog),
                           new LogDescriptor(
                               PluginControllerRemovingFromQuarantine, 
                               "Plugin {0} is removing plugin identified by {1} from quarantine.",
                                   LogType.InformationalLog),
                           new LogDescriptor(
                               MessageHubCallbackTakingLongerThanExpected, 
                               "Subscriber {0} for topic {1} is taking longer than expected ({2}) to handle message.",
                                   LogType.ErrorLog),
                           new LogDescriptor(
                               ErrorCallingSubscriptionCallback, 
                               "Error trying to call subscription callback. Topic = {0}, Subscriber ID = {1}. Error Message: {2}.",
                                   LogType.ErrorLog),
                           new LogDescriptor(
                               DriverResolvedForPlugin, 
                               "Driver of type {0} resolved for plugin identified by {1} in {2}.",
                                   LogType.InformationalLog),
                           new LogDescriptor(
                               SubscriptionExpired, 
                               "Subscription for subscriber {0} on topic {1} has expired.",
                               LogType.ErrorLog,
                               EventIdSubscriptionExpired, 
                               EventLogLevel.Warning, 
                               string.Empty, 
                               string.Empty),
                           new LogDescriptor(
                               ErrorConsumingDurableMessages, 
                               "Error while trying to take messages from durable subscription {0}. Error message: {1} (more details in Debug Logs).",
                               LogType.UserVisibleErrorLog, 
                               EventIdErrorConsumingDurableMessages, 
                               EventLogLevel.Error, 
                               string.Empty, 
                               string.Empty),
                           new LogDescriptor(
                               UnhandledExceptionInAppDomain,
                               "Unhandled exception event raised in default Application Domain. Sender: '{0}'.\n{1}",
                               LogType.UserVisibleErrorLog,
                               EventIdUnhandledExceptionInAppDomain,
                               EventLogLevel.Error,
                               "Some part of the application is not handling an exception (attached to the log message).",
                               "Contact the support, providing the logs for the period this error occurred."),
                           new LogDescriptor(
                               TerminatingApplicationDueToUnhandledExceptionInAppDomain,
                               "Application will terminate with exit code {0} due to unhandled exception raised in default Application Domain.",
                               LogType.FatalErrorLog,
                               EventIdTerminatingApplicationDueToUnhandledExceptionInAppDomain,
                               EventLogLevel.Error,
                               "Some part of the application is not handling an exception (attached to the log message).",
                               "Contact the support, providing the logs for the period this error occurred."),
                           new LogDescriptor(
                               StartingConsumerThread, 
                               "Durable Subscription consumer thread for SubscriberId {0} on topic {1} is {2} and will be started.",
                               LogType.InformationalLog,
                               EventIdStartingConsumerThread, 
                               EventLogLevel.Information, 
                               string.Empty, 
                               string.Empty),
                           new LogDescriptor(
                               PluginProcessError, 
                               "Plugin Process Error: {0}",
                               LogType.UserVisibleErrorLog),
                           new LogDescriptor(
                               CreatingDatabaseForPlugin, 
                               "Creating {1} database named as '{0}'.",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               NoDatabaseMigrationNeeded, 
                               "Database named as '{0}' is already {1}. No data migration needed.",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               OnlineDatabaseRepairInterrupted,
                               "Hot repair of database [{0}] was abruptly interrupted with the following exception.\n{1}",
                               LogType.UserVisibleErrorLog, 
                               EventIdOnlineDatabaseRepairInterrupted, 
                               EventLogLevel.Error, 
                               string.Empty, 
                               string.Empty),
                           new LogDescriptor(
                               FailedToRegisterSubscription,
                               "Failed to register subscription of subscriber '{0}' to topic '{1}'. Exception: {2}.",
                               LogType.UserVisibleErrorLog, 
                               EventIdFailedToRegisterSubscription, 
                               EventLogLevel.Error, 
                               "RavenDB; ESENT; Disk failure", 
                               "Restart NP#"),
                           new LogDescriptor(
                               RestartingZaldevioDueToDatabaseCorruption, 
                               "Detected corruption in NP# Microkernel database. It will be restarted in repair mode.",
                               LogType.ErrorLog,
                               EventLogIdRestartingZaldevioDueToDatabaseCorruption,
                               EventLogLevel.Warning,
                               "NP# Microkernel database is corrupted.",
                               "NP# Microkernel will automatically be repaired."),
                            new LogDescriptor(
                               MigratingDatabase,
                               "{1} database named as '{0}'.",
                               LogType.InformationalLog),
                           new LogDescriptor(
                               CreatingMigrationDatabase,
                               "Creating migration database named as '{0}'.",
                               LogType.InformationalLog,
                               EventIdCreatingMigrationDatabase,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               CopyingDocumentsToMigrationDatabase,
                               "Copying all documents from '{0}' to '{1}'.",
                               LogType.InformationalLog,
                               EventIdCopyingDocumentsToMigrationDatabase,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               DisablingMigrationDatabase,
                               "Disabling migration database named as '{0}'.",
                               LogType.InformationalLog,
                               EventIdDisablingMigrationDatabase,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               HardDeletingOriginalDatabase,
                               "Hard deleting original database named as '{0}'.",
                               LogType.InformationalLog,
                               EventIdHardDeletingOriginalDatabase,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               RenamingMigrationToOriginal,
                               "Renaming folder '{0}' to '{1}'.",
                               LogType.InformationalLog,
                               EventIdRenamingMigrationToOriginal,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               RestoringDatabaseDocument,
                               "Copying database document named as '{0}' to '{1}'.",
                               LogType.InformationalLog,
                               EventIdRestoringDatabaseDocument,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               DeletingMigrationDatabaseDocument,
                               "Deleting database document named as '{0}'.",
                               LogType.InformationalLog,
                               EventIdDeletingMigrationDatabaseDocument,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               ResumingFromEnabledMigrationDatabase,
                               "Resuming migration of database named as '{0}' from enabled migration database. Current migration will be lost.",
                               LogType.InformationalLog,
                               EventIdResumingFromEnabledMigrationDatabase,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               ResumingFromRenamingMigrationDatabase,
                               "Resuming migration of database named as '{0}' from renaming migration database folder.",
                               LogType.InformationalLog,
                               EventIdResumingFromRenamingMigrationDatabase,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               ResumingFromRestoringDatabaseDocument,
                               "Resuming migration of database named as '{0}' from restoring database document.",
                               LogType.InformationalLog,
                               EventIdResumingFromRestoringDatabaseDocument,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               ResumingFromHardDeletingOriginalDatabase,
                               "Resuming migration of database named as '{0}' from deleting original database.",
                               LogType.InformationalLog,
                               EventIdResumingFromHardDeletingOriginalDatabase,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               ResumingFromDeletingMigrationDocument,
                               "Resuming migration of database named as '{0}' from deleting migration database document.",
                               LogType.InformationalLog,
                               EventIdResumingFromDeletingMigrationDocument,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               PluginRequestedEndlessTime, 
                               "Plugin {0} has requested endless time for pending '{1}' operation. " +
                               "Allowing it to run for an unbounded amount of time.",
                                   LogType.InformationalLog),

                            new LogDescriptor(
                               ErrorPreparingPlugin,
                               "Error while preparing plugin '{0}'. Will try again in a few seconds",
                               LogType.ErrorLog),
                           new LogDescriptor(
                                OnlineDatabaseRepair,
                                "Database [{0}] is corrupted. Its respective plugin will be unloaded during its hot repair process. The system may operate with degraded functionality during this downtime.",
                                LogType.ErrorLog,
                                EventIdOnlineDatabaseRepair,
                                EventLogLevel.Warning,
                                string.Empty,
                                string.Empty),
                           new LogDescriptor(
                               OnlineDatabaseRepairSucceeded,
                               "Successfully hot repaired the [{0}] database.",
                               LogType.InformationalLog,
                               EventIdOnlineDatabaseRepairSucceeded,
                               EventLogLevel.Information,
                               string.Empty,
                               string.Empty),
                           new LogDescriptor(
                               OnlineDatabaseRepairFailed,
                               "Failed to hot repair the [{0}] database. It will be moved to the backup folder and current data will be lost.",
                               LogType.UserVisibleErrorLog,
                               EventIdOnlineDatabaseRepairFailed,
                               EventLogLevel.Error,
                               string.Empty,
                               string.Empty),

                           new LogDescriptor(
                                UnauthorizedDriver,
                                "Driver assembly {0} does not have a valid signature. Drivers must be signed with a valid public key. " +
                                "Check .keys files on ZaldeVioBin folder to see the list of valid public key tokens. " +
                                "This driver assembly will NOT be executed.",
                                LogType.UserVisibleErrorLog,
                                EventIdUnauthorizedDriver,
                                EventLogLevel.Error,
                                "Driver DLL is not signed with a valid public key", 
                                "Build the Driver using an authorized .snk"),
                            new LogDescriptor(
                                UnauthorizedReferencedAssemblies,
                                "The following assemblies for plugin {0} does not have a known signature and will not be considered on the composition catalog: {1}",
                                LogType.ErrorLog,
                                EventIdUnauthorizedReferencedAssemblies,
                                EventLogLevel.Warning,
                                "Referenced DLLs is not signed with a valid public key", 
                                "Build the referenced dlls using an authorized .snk"),

                            new LogDescriptor(
                                ProductSpecificationFileMissing,
                                "Product specification file({0}) is missing.",
                                LogType.UserVisibleErrorLog,
                                EventIdProductSpecificationFileMissing,
                                EventLogLevel.Error,
                                "The file productSpecification.xml does not exist at ZaldeVioBin folder.",
                                "This file is part of the Np# product, please reinstall NP#."),
                            new LogDescriptor(
                                ProductSpecificationFileInvalid,
                                "Failed to load the product specification from file {0}.",
                                LogType.UserVisibleErrorLog,
                                EventIdProductSpecificationFileInvalid,
                                EventLogLevel.Error,
                                "The file productSpecification.xml at ZaldeVioBin folder was changed, the signature is invalid and/or the xml is invalid.",
                                "This file is part of the Np# product, please reinstall NP#."),
                            new LogDescriptor(
                                EnvironmentDoesNotMatchProductSpecification,
                                "NP# product does not match the product specification. Reasons: {0}",
                                LogType.UserVisibleErrorLog,
                                EventIdEnvironmentDoesNotMatchProductSpecification,
                                EventLogLevel.Error,
                                "The current NP# environment does not match the information provided by the productSpecification.xml file.",
                                "Reinstall NP#."),
                            new LogDescriptor(
                                ItemCouldNotBeFoundInProductSpecification,
                                "The folder {0} is invalid accordingly to the product specification and will be ignored.",
                                LogType.UserVisibleErrorLog,
                                EventIdItemCouldNotBeFoundInProductSpecification,
                                EventLogLevel.Error,
                                "The current NP# environment contains a plugin or driver that is not specified in the product specification.",
                                "Reinstall NP#."),
                            new LogDescriptor(
                                DbBackupPurged,
                                "Database backup [{0}] has been purged.",
                                LogType.InformationalLog,
                                EventIdDbBackupPurged,
                                EventLogLevel.Information,
                                string.Empty,
                                string.Empty),
                       };
        }
    }
}
