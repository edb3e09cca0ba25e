/*
 * Decides whether a plugin assembly may load by checking its public key token against tokens read
 * from signed key files. On first use, GetKeys scans the working directory for *.keys and
 * *.revokedKeys files and parses each into a KeysFile. GetPublicKeyTokens then keeps only files
 * whose last line carries a signature that verifies against the embedded certificate. Revoked
 * tokens are removed from the authorized ones, and IsAuthorized tests membership. When no *.keys
 * file exists at all, authorization falls back to the debug system property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Framework.Microkernel.Plugins {

    [Export(typeof(IKeychain))]
    public class Keychain : MarshalByRefObject, IKeychain {
        private readonly Lazy<bool> _lazyIsDebug;
        private readonly Lazy<HashSet<string>> _lazyKeys;
        /// <summary>
        /// Checks RSA PKCS#1 signatures over MD5 hashes, using the public key of the certificate
        /// built from the embedded resource; every KeysFile verification shares it.
        /// </summary>
        private readonly RSAPKCS1SignatureDeformatter _deformatter;

        [Import]
        public ILogger Logger { get; set; } = EmptyLogger.Instance;

        public Keychain() {
            var fakeTrustedAuthorityCert = new X509Certificate2(Resource.x509certificate_public);
            _deformatter = new RSAPKCS1SignatureDeformatter(fakeTrustedAuthorityCert.PublicKey.Key);
            _deformatter.SetHashAlgorithm("MD5");
            // Both lazies defer work until first use, so the directory is scanned once per
            // Keychain. SystemProperties, which is imported after construction, is read only when
            // IsDebug is first needed.
            _lazyKeys = new Lazy<HashSet<string>>(GetKeys);
            _lazyIsDebug = new Lazy<bool>(GetIsDebug);
        }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        public HashSet<string> Keys {
            get { return _lazyKeys.Value; }
        }

        private bool IsDebug {
            get { return _lazyIsDebug.Value; }
        }

        public override object InitializeLifetimeService() {
            // This object will live forever
            return null;
        }

        /// <summary>
        /// Null Keys means no *.keys file existed. An empty set means files existed but none gave a
        /// valid token, so every plugin is refused even in debug. Example: a single keys file with
        /// a bad signature yields an empty set, and IsAuthorized returns false.
        /// </summary>
        public bool IsAuthorized(AssemblyDescriptor assemblyDescriptor) {
            if (Keys == null) {
                // No key file is found.
                return IsDebug;
            }
            // Find any key file that can authorize this Plugin.
            return assemblyDescriptor != null && Keys.Contains(assemblyDescriptor.PublicKeyToken);
        }

        private static bool HasSignature(KeysFile keysFile) {
            return keysFile.Signature != null;
        }

        private bool VerifySignature(KeysFile keysFile) {
            return _deformatter.VerifySignature(keysFile.Md5, keysFile.Signature);
        }

        private bool GetIsDebug() {
            return SystemProperties.Get(DefaultSystemProperties.Debug, false);
        }

        private static string ToFileName(KeysFile keysFile) {
            return Path.GetFileName(keysFile.Path);
        }

        private IEnumerable<string> GetPublicKeyTokens(IEnumerable<KeysFile> keysFiles) {
            // Splits files into signed (true) and unsigned (false); a file whose last line lacks
            // the signature label has a null Signature and lands in the unsigned group.
            ILookup<bool, KeysFile> unsignedUnsafeKeysFiles = keysFiles.ToLookup(HasSignature);
            IEnumerable<KeysFile> safeFiles = unsignedUnsafeKeysFiles[true];
            IList<KeysFile> unsignedFiles = unsignedUnsafeKeysFiles[false].AsList();
            if (unsignedFiles.Any()) {
                string fileNameString = unsignedFiles.Select(ToFileName).Join(", ");
                Logger.WriteDebug("The following public key token file(s) are not signed. They will be ignored. [{0}]".Fmt(fileNameString));
            }
            // Signed files are then verified. A signature that failed base64 decoding is an empty
            // array, so it counts as signed but fails verification and is logged as invalid.
            ILookup<bool, KeysFile> validSafeInvalidUnsafeKeysFile = safeFiles.ToLookup(VerifySignature);
            IEnumerable<KeysFile> validFiles = validSafeInvalidUnsafeKeysFile[true];
            IList<KeysFile> invalidFiles = validSafeInvalidUnsafeKeysFile[false].AsList();
            if (invalidFiles.Any()) {
                string fileNameString = invalidFiles.Select(ToFileName).Join(", ");
                Logger.WriteDebug("The following public key token file(s) has/have invalid signature(s). They will be ignored. [{0}]".Fmt(fileNameString));
            }
            return validFiles.SelectMany(file => file.PublicKeyTokens);
        }

        private HashSet<string> GetKeys() {
            // Only the current directory is searched, not its subfolders.
            string[] keyFiles = Directory.GetFiles(".", "*.keys", SearchOption.TopDirectoryOnly);
            if (keyFiles.Length == 0) {
                return null;
            }
            string[] revokedKeyFiles = Directory.GetFiles(".", "*.revokedKeys", SearchOption.TopDirectoryOnly);
            IEnumerable<string> authorizedPublicKeyTokens = GetPublicKeyTokens(keyFiles.Select(path => new KeysFile(path)));
            // Revocation files pass the same signature filter, so an unsigned or invalidly signed
            // revocation file revokes nothing.
            IEnumerable<string> revokedPublicKeyTokens = GetPublicKeyTokens(revokedKeyFiles.Select(path => new KeysFile(path)));
            // Comparison ignores case, so a token listed as ABCD in one file and revoked as abcd
            // in another is removed.
            var keys = new HashSet<string>(authorizedPublicKeyTokens, StringComparer.InvariantCultureIgnoreCase);
            keys.ExceptWith(revokedPublicKeyTokens);
            keys.TrimExcess();
            return keys;
        }

        /// <summary>
        /// Parsed key file: every line except the last is content, and the last line must begin
        /// with the signature label followed by the base64 signature bytes.
        /// </summary>
        private struct KeysFile {
            private const string SignatureLabel = "Signature:";
            private readonly string[] _contentLines;
            private readonly Lazy<byte[]> _lazySignature;

            public KeysFile(string path) {
                Path = path;
                string[] fileContentLines = File.ReadAllLines(path);
                string lastLine = fileContentLines.LastOrDefault();
                // An empty file, a blank last line, or a last line without the label leaves both
                // content and signature null. Such a file is only ever reported as unsigned,
                // because Md5 and PublicKeyTokens are read only for signed files.
                if (String.IsNullOrWhiteSpace(lastLine) || !lastLine.StartsWith(SignatureLabel)) {
                    _contentLines = null;
                    _lazySignature = null;
                    return;
                }
                _contentLines = fileContentLines.Take(fileContentLines.Length - 1).ToArray();
                _lazySignature = new Lazy<byte[]>(() => SafelyConvertBase64(lastLine.Substring(SignatureLabel.Length)));
            }

            public string Path { get; }

            public byte[] Md5 {
                // Joins the content lines with Join(null), excluding the signature line, and
                // hashes them as UTF-8; the signature must have been made over these same bytes.
                get { return ComputeMd5Sum(_contentLines.Join(null)); }
            }

            public byte[] Signature {
                get { return _lazySignature?.Value; }
            }

            public IEnumerable<string> PublicKeyTokens {
                // Each content line is trimmed, and blank lines and lines starting with # are
                // skipped; for example "  ab12  " yields "ab12" and "# note" yields nothing.
                get { return _contentLines.Select(Trim).Where(HasContent); }
            }

            private static string Trim(string @string) {
                return @string.Trim();
            }

            private static bool IsNotComment(string @string) {
                return @string[0] != '#';
            }

            private static bool HasContent(string @string) {
                // The blank check runs first, so IsNotComment never indexes an empty string.
                return !String.IsNullOrWhiteSpace(@string) && IsNotComment(@string);
            }

            private static byte[] ComputeMd5Sum(string @string) {
                using (MD5 md5 = MD5.Create()) {
                    return md5.ComputeHash(Encoding.UTF8.GetBytes(@string));
                }
            }

            /// <summary>
            /// Malformed base64 becomes an empty array rather than an exception, which puts the
            /// file in the invalid-signature group.
            /// </summary>
            private static byte[] SafelyConvertBase64(string @string) {
                try {
                    return Convert.FromBase64String(@string);
                }
                catch (Exception) {
                    return new byte[0];
                }
            }
        }
    }
}
