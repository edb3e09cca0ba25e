using System;
using System.Security.Cryptography;
using System.Text;

namespace BribeRix.Provisioning.Windows.Shared.PowerShell
{
    /// <summary>
    /// Encrypts the passwords kept in profiles with the machine's data protection key (Base64 text).
    /// </summary>
    public static class EncryptionUtility
    {
        public static string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return plainText;
            }

            var data = ProtectedData.Protect(Encoding.UTF8.GetBytes(plainText), null, DataProtectionScope.LocalMachine);
            return Convert.ToBase64String(data);
        }

        public static string Decrypt(string encryptedText)
        {
            if (string.IsNullOrEmpty(encryptedText))
            {
                return encryptedText;
            }

            var data = ProtectedData.Unprotect(Convert.FromBase64String(encryptedText), null, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(data);
        }
    }

    /// <summary>string.Encrypt(): the password encryption of EncryptionUtility.</summary>
    public static class EncryptionExtensions
    {
        public static string Encrypt(this string plainText)
        {
            return EncryptionUtility.Encrypt(plainText);
        }
    }
}
