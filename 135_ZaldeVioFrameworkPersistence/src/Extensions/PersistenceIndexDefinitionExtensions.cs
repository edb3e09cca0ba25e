/*
 * Returns the index definition's explicit IndexName, or its runtime type name when IndexName is
 * null.
 */
namespace ZaldeVio.Framework.Persistence.Extensions
{
  public static class PersistenceIndexDefinitionExtensions
  {
    public static string GetIndexName(this PersistenceIndexDefinition persistenceIndexDefinition)
    {
      return persistenceIndexDefinition.IndexName ?? persistenceIndexDefinition.GetType().Name;
    }
  }
}
