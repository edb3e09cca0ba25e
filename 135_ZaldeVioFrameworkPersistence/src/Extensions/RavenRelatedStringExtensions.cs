namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class RavenRelatedStringExtensions
    {
        public static string ToRavenDatabaseId(this string databaseName)
        {
            // For example, "Sales" becomes "Raven/Databases/Sales". The name is not validated or
            // escaped.
            return "Raven/Databases/" + databaseName;
        }
    }
}
