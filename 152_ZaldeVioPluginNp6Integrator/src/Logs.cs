/*
 * Declares the numeric message ids of the Np6 integrator's log output and builds the table that
 * pairs each id with its message template and LogType. Code elsewhere logs by one of these
 * constants, and GetTable supplies the matching LogDescriptor entries. The constants and the table
 * must stay in step: each id declared here has exactly one descriptor in GetTable. Seven of those
 * descriptors also carry an event-log id, an EventLogLevel, a short summary and a suggested
 * action. The class holds no state, so the order in which its members are used does not matter.
 */
using ZaldeVio.Framework.Logging;
using System.Collections.Generic;

namespace ZaldeVio.Plugin.Np6Integrator
{
	/// <summary>
	/// Static holder of constants plus one factory method; nothing here is mutable, so it can be
	/// read from any thread.
	/// </summary>
	static class Logs
	{
		/// <summary>
		/// Message ids run from 1 to 49 in declaration order, with a single exception further down,
		/// and no two message ids share a value; the next unused number in that run is 50.
		/// </summary>
		public const int Starting = 1;
		public const int Parameters = 2;
		public const int UpdtMainCoreNotFound = 3;
		public const int CreatingProcess = 4;
		/// <summary>
		/// The template has two placeholders, so a caller supplies the source file first and the
		/// destination file second.
		/// </summary>
		public const int CopyFile = 5;
		public const int ValleroCommandExecutionError = 6;
		public const int MultichannelServiceNotFound = 7;
		public const int UnexpectedException = 8;
		public const int InvalidValleroCommand = 9;
		public const int InvalidZaldeVioCommand = 10;
		public const int ParameterMissing = 11;
		/// <summary>
		/// The template has three placeholders in a fixed order: the rejected value, the parameter
		/// name, then the default that replaces it.
		/// </summary>
		public const int InvalidParameterValue = 12;
		public const int MissingLocalizationConfig = 13;
		public const int MissingLocalizationElement = 14;
		public const int InvalidLocalizationElementValue = 15;
		public const int LoadedNp6CommandArg = 16;
		public const int XmlRpcUrlReceived = 17;
		/// <summary>
		/// In GetTable this id is also passed as the descriptor's event-log id, so its event-log
		/// number is 18 rather than a value from the separate EventLogId constants below.
		/// </summary>
		public const int Np6MinimunVersionRequired = 18;
		public const int UpdtMainCoreFinished = 19;
		public const int ExitingApplication = 20;
		public const int ErrorStartingExtension = 21;
		public const int ErrorProcessingOnBeforeProcessCreation = 22;
		public const int ErrorReloadingExtension = 23;
		public const int ApplyingMediaPackage = 24;
		public const int ErrorApplyingMediaPackage = 25;
		public const int TableLocatorNotLoaded = 26;
		public const int MissingNodeConfig = 27;
		public const int CouldNotDuplicatePosDb = 28;
		public const int MissingProductionPosDbFile = 29;
		public const int LoadedNonNp6CommandArg = 30;
		public const int NoCommandToLoad = 31;
		public const int MissingPosDbFileForService = 32;
		public const int MissingParametersInSendRefreshOrder = 33;
		/// <summary>
		/// Its descriptor is the only one given EventLogLevel.Warning; every other descriptor with
		/// event-log details uses EventLogLevel.Error.
		/// </summary>
		public const int Np6NotInstalled = 34;
		public const int ErrorRegisteringRemoteInstance = 35;
		public const int ErrorSendingNp6Message = 36;
		/// <summary>
		/// This value sits outside the 1 to 49 run, so it cannot collide with a future id added to
		/// that run; its table entry is logged with LogType.Error.
		/// </summary>
		public const int FailedToInitializeMessaging = 2403001;
		public const int ServerCentricNpAppHasFailedToStart = 37;
		public const int ServerCentricFileInformedIsNotAnExecutable = 38;
		/// <summary>
		/// The template has four placeholders, filled in order with the app, its PID, the exit code
		/// and the restart delay in seconds.
		/// </summary>
		public const int ServerCentricNpAppHasExitedAndWillBeRestarted = 39;
		public const int ServerCentricNpAppExecutionWasCanceled = 40;
		public const int ErrorCreatingServerCentricPosDb = 41;
		public const int ServerCentricNpAppHasExitedAndWillNotBeRestarted = 42;
		public const int ServerCentricNpAppCanNotBeKilled = 43;
		/// <summary>
		/// The five ids from here to WaystationWillBeLoadedByZaldeVio each describe a pos-db file
		/// skipped during initialization; each takes the file name as {0} and logs at
		/// LogType.Debug.
		/// </summary>
		public const int AllServicesStartOnLoadFalse = 44;
		public const int OnlyStoServicesInFile = 45;
		public const int EmptyServiceList = 46;
		public const int PosDbFileNotFound = 47;
		public const int WaystationWillBeLoadedByZaldeVio = 48;
		/// <summary>
		/// Its template has no placeholders, so it is logged without arguments.
		/// </summary>
		public const int Services_CreationNotSupported = 49;

		/// <summary>
		/// Event-log ids are a separate numbering from the message ids above; they are used only as
		/// the fourth argument of the seven-argument descriptors in GetTable.
		/// </summary>
		public const int Np6NotInstalledEventLogId = 3137;
		public const int ServerCentricNpAppHasFailedToStartEventLogId = 5082;
		public const int ServerCentricFileInformedIsNotAnExecutableEventLogId = 5083;
		public const int ServerCentricNpAppHasExitedAndWillBeRestartedEventLogId = 5084;
		public const int ServerCentricNpAppHasExitedAndWillNotBeRestartedEventLogId = 5085;
		public const int ServerCentricNpAppCanNotBeKilledEventLogId = 5086;

		/// <summary>
		/// Builds a new array on every call, so a caller that changes the returned sequence does
		/// not affect later calls. Entries are not in id order (for example 19 comes before 17, and
		/// 29 comes before 27 and 25), so an entry must be found by its id, not by its position.
		/// </summary>
		public static IEnumerable<LogDescriptor> GetTable()
		{
			// The three-argument form gives id, template and LogType; the seven-argument form adds
			// event-log id, EventLogLevel, a one-line summary and a suggested action.
			return new[]
				{
					new LogDescriptor(Starting, "Starting Integrator...", LogType.Debug),
					new LogDescriptor(Parameters, "Calling UpdtMainCore with parameters: {0}", LogType.Debug),
					new LogDescriptor(UpdtMainCoreNotFound, "UpdtMainCore.dll not found! Unable to load NP6 applications.", LogType.Severe),
					new LogDescriptor(CreatingProcess, "UpdtMainCore.dll is creating a process: {0}", LogType.Severe),
					new LogDescriptor(CopyFile, "NP6Integrator is unable to copy file: {0} into file: {1}", LogType.Severe),
					new LogDescriptor(ValleroCommandExecutionError, "Error executing valleRo command. Error message: {0}", LogType.Severe),
					new LogDescriptor(MultichannelServiceNotFound, "Multichannel service was not found. Verify if Multichannel plugin is correctly configured.", LogType.Severe),
					new LogDescriptor(UnexpectedException, "Multichannel plugin has thrown an unexpected exception: {0}", LogType.Severe),
					new LogDescriptor(InvalidValleroCommand, "zaldeVio tried to invoke an invalid valleRo command: {0}", LogType.Severe),
					new LogDescriptor(InvalidZaldeVioCommand, "Invalid ZaldeVio command: {0}. The command could not be found in any extension", LogType.Severe),
					new LogDescriptor(ParameterMissing, "Parameter from XML ( {0} ) missing in Config", LogType.Severe),
					new LogDescriptor(InvalidParameterValue, "Value {0} is invalid or out of range for parameter {1}. Default value ( {2} ) will be assumed.", LogType.Severe),
					new LogDescriptor(MissingLocalizationConfig, "Store DB is missing expected \"{0}\" node. Current Culture Info will be used", LogType.Severe),
					new LogDescriptor(MissingLocalizationElement, "Localization node is missing expected element \"{0}\". For this value, the current culture info will be used", LogType.Severe),
					new LogDescriptor(InvalidLocalizationElementValue, "Could not convert localization element \"{0}\" to expected type \"{1}\". For this value, the current culture info will be used", LogType.Severe),
					new LogDescriptor(LoadedNp6CommandArg, "Loaded from start.np6 non-NP61: {0}", LogType.Debug),
					new LogDescriptor(UpdtMainCoreFinished, "Function \"Run\" from UpdtMainCore.dll returned {0} - Stopping NP# Microkernel!!!", LogType.Debug),
					new LogDescriptor(XmlRpcUrlReceived, "StldConsumerExtension received XMLRPC url from NP6: [{0}]. Updating plugin configuration...", LogType.Debug),
					new LogDescriptor(Np6MinimunVersionRequired, "NP6 minimun version required to run extension {0} is version {1}. (NP6 current version: {2})", LogType.Safe, Np6MinimunVersionRequired, EventLogLevel.Error, "NP6 minimun version required.", "Update NP6 to, at least, minimun version required."),
					new LogDescriptor(ExitingApplication, "Microkernel failed to stop. Error message: [{0}] Exiting application.", LogType.Error),
					new LogDescriptor(ErrorStartingExtension, "Error starting Np6Integrator extension [{0}]. More details on debug log.", LogType.Safe),
					new LogDescriptor(ErrorProcessingOnBeforeProcessCreation, "Error Processing OnBeforeProcessCreation. Returning original command to updtmain. More details on debug log.", LogType.Safe),
					new LogDescriptor(ErrorReloadingExtension, "Error reloading Np6Integrator extension [{0}]. More details on debug log.", LogType.Safe),
					new LogDescriptor(ApplyingMediaPackage, "ContentManagement plugin will apply media package with package version '{0}' to destination file '{1}'.", LogType.Debug),
					new LogDescriptor(TableLocatorNotLoaded, "TableLocator plugin failed to load because {0} configuration(s) missing or invalid.", LogType.Safe),
					new LogDescriptor(MissingProductionPosDbFile, "The production PosDb File is missing", LogType.Severe),
					new LogDescriptor(MissingNodeConfig, "Store or Pos DB is missing expected \"{0}\" node.", LogType.Severe),
					new LogDescriptor(ErrorApplyingMediaPackage, "ContentManagement plugin failed to apply media package with package version {0}. Will try again in the next restart.", LogType.Safe),
					new LogDescriptor(CouldNotDuplicatePosDb, "Error coping pos-db.xml file: \"{0}\"", LogType.Safe),
					new LogDescriptor(LoadedNonNp6CommandArg, "Loaded from start.np6 NP61: {0}", LogType.Debug),
					new LogDescriptor(NoCommandToLoad, "There is no command to load from start.np6", LogType.Safe),
					new LogDescriptor(MissingPosDbFileForService, "Missing pos-db file for the following service: {0}", LogType.Severe),
					new LogDescriptor(MissingParametersInSendRefreshOrder, "Missing info in SendRefreshOrder OrderKey:{0} StoreArea:{1}", LogType.Safe),
					new LogDescriptor(Np6NotInstalled, 
									  "NP6 UpdtMainCore.dll was not found. Np6Integrator plugin will not be functional.", 
									  LogType.Severe, 
									  Np6NotInstalledEventLogId, 
									  EventLogLevel.Warning,
									  "NP6 is not installed or NP# is in a different folder and the 'Np6BinPath' Session Property is not correctly set.", 
									  "Check NP6 and NP# folders."),
					new LogDescriptor(ErrorRegisteringRemoteInstance, "Failed to register remote instance with name {0}. Error message: {1}.", LogType.Safe),
					new LogDescriptor(FailedToInitializeMessaging, "Failed to initialize messaging. NP# will be stopped. Cause: {0}", LogType.Error),
					new LogDescriptor(ErrorSendingNp6Message, "Failed to send Np6Message. Command: {0}. Receiver: {1}", LogType.Safe),
					new LogDescriptor(ServerCentricNpAppHasFailedToStart, 
						"Server Centric NpApp has failed to start. Error message: {0}.", 
						LogType.Error, 
						ServerCentricNpAppHasFailedToStartEventLogId, 
						EventLogLevel.Error, 
						"Server Centric NpApp has failed to start", 
						"NpApp path might be wrong or invalid"),
					new LogDescriptor(ServerCentricFileInformedIsNotAnExecutable, 
						"File informed {0} can not be executed. Please check if the path is valid or the file is an executable file.", 
						LogType.Error,
						ServerCentricFileInformedIsNotAnExecutableEventLogId,
						EventLogLevel.Error,
						"Server Centric file informed is not an executable", 
						"NpApp args might be wrong"),
					new LogDescriptor(ServerCentricNpAppHasExitedAndWillBeRestarted, 
						"Server Centric NpApp {0} with PID={1} has exited with code {2} and will be restarted in {3} seconds.", 
						LogType.Safe, 
						ServerCentricNpAppHasExitedAndWillBeRestartedEventLogId, 
						EventLogLevel.Error, 
						"Server Centric NpApp has exited", 
						"NpApp will be restarted automatically by NP#"),
					new LogDescriptor(ErrorCreatingServerCentricPosDb, "Error creating Server Centric pos-db. Error message: {0}.", LogType.Safe),
					new LogDescriptor(ServerCentricNpAppHasExitedAndWillNotBeRestarted, 
						"Server Centric NpApp has exited with code {0} and does not need to be restarted.", 
						LogType.Safe, 
						ServerCentricNpAppHasExitedAndWillNotBeRestartedEventLogId, 
						EventLogLevel.Error, 
						"Server Centric NpApp has exited", 
						"NpApp will not be restarted because it is an apply update exit code"),
					new LogDescriptor(ServerCentricNpAppExecutionWasCanceled, "Server centric NpApp execution was canceled.", LogType.Debug),
					new LogDescriptor(ServerCentricNpAppCanNotBeKilled, 
						"Previous Server Centric NpApp can not be stopped. New Server Centric NpApp instance can not be started in this machine", 
						LogType.Error, 
						ServerCentricNpAppCanNotBeKilledEventLogId, 
						EventLogLevel.Error, 
						"Current Server Centric NpApp is somehow locked and can not be restarted", 
						"Running a taskkill with elevated privileges could solve the problem"),
					new LogDescriptor(AllServicesStartOnLoadFalse, "The file '{0}' was removed from initialization because all services are configured as 'startonload=false'.", LogType.Debug),
					new LogDescriptor(OnlyStoServicesInFile, "The file '{0}' was removed from initialization because has only STO services.", LogType.Debug),
					new LogDescriptor(EmptyServiceList, "The file '{0}' was removed from initialization because has no services configured.", LogType.Debug),
					new LogDescriptor(PosDbFileNotFound, "The file '{0}' was ignored because it was not present in the available pos-db catalog managed by NP6 Integrator.", LogType.Debug),
					new LogDescriptor(WaystationWillBeLoadedByZaldeVio, "The file '{0}' was removed from initialization because Waystation service is defined to be started by ZaldeVio.", LogType.Debug),
					new LogDescriptor(Services_CreationNotSupported, "No pos-db holds a PST service, so services cannot be created or named.", LogType.Safe)
				};
		}
	}
}
