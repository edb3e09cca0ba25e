namespace ZaldeVio.Plugin.US.Cashless30
{
    /// <summary>
    /// IDataMigrator
    /// this interface specifies an inerface to use to migrate old schema databases to new schema (if needed).
    /// </summary>
    public interface IDataMigrator
    {
        /// <summary>
        /// MigrateOldDatabaseIfNeeded
        /// </summary>
        /// <param name="laneNumber"></param>
        void MigrateOldDatabaseIfNeeded(string laneNumber);
    }
}
