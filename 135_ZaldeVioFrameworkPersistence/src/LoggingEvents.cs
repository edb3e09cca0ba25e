using ZaldeVio.Framework.Microkernel.Logging;

namespace ZaldeVio.Framework.Persistence
{
    /// <summary>
    /// The names under which persistence logs its messages; each is the id of the microkernel's log catalogue
    /// entry with the same meaning and arguments.
    /// </summary>
    public static class LoggingEvents
    {
        public static class Persistence
        {
            public const int CreatingDatabase = MicrokernelLogs.CreatingDatabaseForPlugin;
            public const int LoadingDatabase = MicrokernelLogs.NoDatabaseMigrationNeeded;
            public const int MigratingDatabase = MicrokernelLogs.MigratingDatabase;
            public const int MigratingDatabaseWithRecreation = MicrokernelLogs.CreatingMigrationDatabase;
            public const int ClonningDocumentsToDatabase = MicrokernelLogs.CopyingDocumentsToMigrationDatabase;
            public const int DisablingDatabase = MicrokernelLogs.DisablingMigrationDatabase;
            public const int HardDeletingDatabase = MicrokernelLogs.HardDeletingOriginalDatabase;
            public const int RenamingDatabase = MicrokernelLogs.RenamingMigrationToOriginal;
            public const int RestoringDatabaseDocument = MicrokernelLogs.RestoringDatabaseDocument;
            public const int DeletingDatabaseDocument = MicrokernelLogs.DeletingMigrationDatabaseDocument;
            public const int RollingBackMigration = MicrokernelLogs.ResumingFromEnabledMigrationDatabase;
            public const int ResolvingMigration = MicrokernelLogs.ResumingFromRenamingMigrationDatabase;
            public const int ResolvingRestoration = MicrokernelLogs.ResumingFromRestoringDatabaseDocument;
            public const int ResolvingMigrationByDeletingOriginalDatabase = MicrokernelLogs.ResumingFromHardDeletingOriginalDatabase;
            public const int ResolvingMigrationByDeletingMigrationDatabase = MicrokernelLogs.ResumingFromDeletingMigrationDocument;
        }

        public static class Trace
        {
            public const int HealthCheckStarted = MicrokernelLogs.CheckingDbIntegrity;
            public const int CantFindDatabaseFile = MicrokernelLogs.NotADatabaseFolder;
            public const int HealthCheckForDatabaseFailed = MicrokernelLogs.DatabaseCorrupted;
            public const int DatabaseRecoveryTentativeSuccessful = MicrokernelLogs.SuccessfulRecovery;
            public const int UnloadAndRepairRequested = MicrokernelLogs.OnlineDatabaseRepair;
        }

        public static class Info
        {
            public const int DatabaseHealthCheckSuccessful = MicrokernelLogs.DatabaseOk;
            public const int DatabaseHealthCheckFailure = MicrokernelLogs.RepairAndRecover;
            public const int DatabaseRepairSuccessful = MicrokernelLogs.SucessfulRepair;
            public const int DatabaseDefragSuccessful = MicrokernelLogs.SuccessfulDefrag;
            public const int UnloadAndRepairRepairedTheDatabase = MicrokernelLogs.OnlineDatabaseRepairSucceeded;
        }

        public static class Warning
        {
            public const int DatabaseCorrupted = MicrokernelLogs.DatabaseCorrupted;
            public const int FailedToRecoverDatabase = MicrokernelLogs.UnableToRecover;
            public const int FailedToRepairDatabase = MicrokernelLogs.UnableToRepair;
            public const int FailedToDefragDatabase = MicrokernelLogs.UnableToDefrag;
            public const int DatabaseMovedToBackupDirectory = MicrokernelLogs.CorruptedDatabaseMovedToBackup;
            public const int UnableToMoveDatabaseDirectoryToBackupDirectory = MicrokernelLogs.UnableToMoveCorruptedDatabaseToBackup;
            public const int UnloadAndRepairCouldNotRepairTheDatabase = MicrokernelLogs.OnlineDatabaseRepairFailed;
        }

        public static class Error
        {
            public const int UnloadAndRepairException = MicrokernelLogs.OnlineDatabaseRepairInterrupted;
        }
    }
}
