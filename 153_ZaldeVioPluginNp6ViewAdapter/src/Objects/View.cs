/*
 * Persisted documents for this plugin: View holds a sale view's XML text under id "Views/" plus
 * its order key, with a CreatedAt that the purge compares against, and ViewDataVersion is a single
 * marker document checked at startup.
 */
using System;

namespace ZaldeVio.Plugin.Np6ViewAdapter.Objects
{
    public class ViewDataVersion
    {
        /// <summary>
        /// Raising this makes the next start drop all stored views, since the stored marker no
        /// longer matches.
        /// </summary>
        public const Int32 CurrentVersion = 0;
        public const String DocumentId = "ViewDataVersion";

        public ViewDataVersion()
        {
            Version = CurrentVersion;
        }

        public Int32 Version { get; set; }
    }

    public class View
    {
        public const String DocumentIdPrefix = "Views/";
        public String OrderKey { get; set; }
        public String Value { get; set; }
        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// For example, order key "123" gives "Views/123".
        /// </summary>
        public static string GetDocumentId(string orderKey)
        {
            return DocumentIdPrefix + orderKey;
        }

        public string GetDocumentId()
        {
            return GetDocumentId(OrderKey);
        }
    }
}
