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

        /// <summary>
        /// The UTF-8 bytes of the text in Base64, as Raven keeps its secured settings.
        /// </summary>
        public static string ToBase64(this string value)
        {
            return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value));
        }
    }
}
