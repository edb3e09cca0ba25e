
/*
 * Contract for database maintenance on a directory: detecting a database there and running
 * integrity check, recovery, repair or defragmentation, each returning an int.
 */
namespace ZaldeVio.Framework.Persistence
{
  public interface IDatabaseUtils
  {
    bool IsDatabase(string directory);
    int CheckDatabaseIntegrity(string databaseDirectory);
    int RecoverDatabase(string databaseDirectory);
    int RepairDatabase(string databaseDirectory);
    int DefragDatabase(string databaseDirectory);
  }
}
