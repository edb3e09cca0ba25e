/*
 * Edits RavenDB DatabaseDocument settings in place through chainable methods, each of which
 * returns the same instance. Active bundles are kept as one semicolon-separated string under
 * Raven/ActiveBundles. Each bundle edit splits that string, changes the list and rejoins it
 * without blanks or exact repeats. Encryption changes both that bundle list and the key and
 * algorithm entries in SecuredSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raven.Abstractions.Data;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class DatabaseDocumentExtensions
    {
        private const char BundlesSeparator = ';';
        private static readonly char[] BundleSeparators = {BundlesSeparator};

        private const string EncryptionBundle = "Encryption";
        private const string DatabasesDataDirectory = "~/databases/";

        private const string RavenDataDir = "Raven/DataDir";
        private const string RavenPluginsDirectoryKey = "Raven/PluginsDirectory";
        private const string RavenActiveBundles = "Raven/ActiveBundles";
        private const string RavenEncryptionKey = "Raven/Encryption/Key";
        private const string RavenEncryptionAlgorithm = "Raven/Encryption/Algorithm";


        /// <summary>
        /// Adds the Encryption bundle, creating the bundle setting if it is missing. Stores the
        /// Base64 form of the key and the assembly-qualified name of the algorithm type,
        /// overwriting any earlier entries.
        /// </summary>
        public static DatabaseDocument WithEncryption(this DatabaseDocument databaseDocument,
            Type encryptionType,
            string encryptionKey)
        {
            databaseDocument.Settings
                .AddOrUpdate(RavenActiveBundles,
                    key => EncryptionBundle,
                    AddEncryption);
            databaseDocument.SecuredSettings[RavenEncryptionKey] = encryptionKey.ToBase64();
            databaseDocument.SecuredSettings[RavenEncryptionAlgorithm] = encryptionType.AssemblyQualifiedName;

            return databaseDocument;
        }

        public static DatabaseDocument WithoutEncryption(this DatabaseDocument databaseDocument)
        {
            // The bundle list is rewritten only if it exists. Removing an absent secured key does
            // nothing, so the call works on an unencrypted document.
            databaseDocument.Settings.UpdateIfPresent(RavenActiveBundles, RemoveEncryption);
            databaseDocument.SecuredSettings.Remove(RavenEncryptionKey);
            databaseDocument.SecuredSettings.Remove(RavenEncryptionAlgorithm);

            return databaseDocument;
        }

        public static DatabaseDocument WithConditionalEncryption(this DatabaseDocument databaseDocument,
            bool useEncryption,
            Type encryptionType,
            Func<string> encryptionKeyFactory)
        {
            // The key factory runs only when encryption is requested.
            if (!useEncryption) return databaseDocument.WithoutEncryption();
            return databaseDocument.WithEncryption(encryptionType, encryptionKeyFactory());
        }

        public static DatabaseDocument WithSettingsFrom(this DatabaseDocument databaseDocument,
            DatabaseDocument sourceDatabaseDocument)
        {
            // Replaces rather than merges, copying into a new dictionary so later edits to one
            // document don't reach the other. A null source dictionary throws.
            databaseDocument.Settings = new Dictionary<string, string>(sourceDatabaseDocument.Settings);

            return databaseDocument;
        }

        public static DatabaseDocument WithSecuredSettingsFrom(this DatabaseDocument databaseDocument,
            DatabaseDocument sourceDatabaseDocument)
        {
            databaseDocument.SecuredSettings = new Dictionary<string, string>(sourceDatabaseDocument.SecuredSettings);

            return databaseDocument;
        }

        public static DatabaseDocument WithAllSettingsFrom(this DatabaseDocument databaseDocument,
            DatabaseDocument sourceDatabaseDocument)
        {
            return databaseDocument
                .WithSettingsFrom(sourceDatabaseDocument)
                .WithSecuredSettingsFrom(sourceDatabaseDocument);
        }

        public static DatabaseDocument WithDataDirectoryFromId(this DatabaseDocument databaseDocument)
        {
            // Example: Id "Orders" gives "~/databases/Orders". Any existing data directory setting
            // is overwritten.
            databaseDocument.Settings[RavenDataDir] = DatabasesDataDirectory + databaseDocument.Id;

            return databaseDocument;
        }

        public static DatabaseDocument WithBundles(this DatabaseDocument databaseDocument,
                params string[] bundles)
        {
            // Creates the bundle setting from bundles when it is absent; otherwise adds them to
            // the current list. In both cases ToBundleString drops blank names and exact repeats.
            databaseDocument.Settings
                .AddOrUpdate(RavenActiveBundles,
                    key => bundles.ToBundleString(),
                    (key, currentBundles) => currentBundles.ToBundleArray().With(bundles).ToBundleString());

            return databaseDocument;
        }

        public static bool HasEncryptionBundle(this DatabaseDocument databaseDocument)
        {
            string bundles;

            // A case-insensitive substring test, so "encryption", or any bundle name that contains
            // Encryption, also matches.
            return databaseDocument.Settings.TryGetValue(RavenActiveBundles, out bundles)
                   && bundles.IndexOf(EncryptionBundle, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        public static bool HasRavenPluginsDirectorySetting(this DatabaseDocument databaseDocument)
        {
            return databaseDocument.Settings.ContainsKey(RavenPluginsDirectoryKey);
        }

        public static DatabaseDocument WithRavenPluginsDirectory(this DatabaseDocument databaseDocument,
            string ravenPluginsDirectory)
        {
            databaseDocument.Settings[RavenPluginsDirectoryKey] = ravenPluginsDirectory;

            return databaseDocument;
        }

        private static IEnumerable<string> ToBundleArray(this string bundles)
        {
            // Example: "Replication;;Versioning" gives Replication and Versioning. Null, empty or
            // whitespace input gives no bundles rather than one blank entry.
            return
                string.IsNullOrWhiteSpace(bundles)
                    ? Enumerable.Empty<string>()
                    : bundles.Split(BundleSeparators, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string ToBundleString(this IEnumerable<string> bundles)
        {
            // InvariantCulture comparison is case-sensitive, so "Encryption" and "encryption" are
            // both kept.
            return bundles.Where(bundle => !string.IsNullOrWhiteSpace(bundle))
                .Distinct(StringComparer.InvariantCulture)
                .Join(new string(BundlesSeparator, 1));
        }

        /// <summary>
        /// Matches the update-factory shape used by AddOrUpdate and UpdateIfPresent, which pass the
        /// key first.
        /// </summary>
        private static string AddEncryption(string key, string bundles)
        {
            return bundles.ToBundleArray().With(EncryptionBundle).ToBundleString();
        }

        private static string RemoveEncryption(string key, string bundles)
        {
            return bundles.ToBundleArray().Without(EncryptionBundle).ToBundleString();
        }
    }
}
