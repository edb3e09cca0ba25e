using System.IO;
using System.Security.Cryptography;

namespace TalvaBex.SmartSoftware
{
    /// <summary>
    /// Helpers of the smart software update: the package is announced with its SHA-256.
    /// </summary>
    static class SmartUpdate
    {
        internal static byte[] hashCalculator(string packageFilePath)
        {
            using (SHA256 sha = SHA256.Create())
            using (FileStream fs = File.OpenRead(packageFilePath))
                return sha.ComputeHash(fs);
        }
    }
}
