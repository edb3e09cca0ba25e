/*
 * Maps a PersistenceEncryptionAttribute to its key and to the .NET symmetric algorithm type it
 * names. It falls back to AES whenever the attribute is missing or its algorithm has no entry in
 * the lookup table.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace ZaldeVio.Framework.Persistence.Extensions
{
    public static class PersistenceEncryptionAttributeExtensions
    {
        private static readonly Type DefaultEncryptionType = typeof (AesCryptoServiceProvider);

        /// <summary>
        /// Both Default and any value missing from this table resolve to AesCryptoServiceProvider.
        /// </summary>
        private static readonly Dictionary<EncryptionAlgorithm, Type> Lookup = new Dictionary<EncryptionAlgorithm, Type>
                                                                               {
                                                                                   {EncryptionAlgorithm.Default, DefaultEncryptionType},
                                                                                   {EncryptionAlgorithm.Des, typeof (DESCryptoServiceProvider)},
                                                                                   {EncryptionAlgorithm.RC2, typeof (RC2CryptoServiceProvider)},
                                                                                   {EncryptionAlgorithm.TripleDes, typeof (TripleDESCryptoServiceProvider)},
                                                                               };

        public static string ToEncryptionKey(this PersistenceEncryptionAttribute attribute)
        {
            // A missing attribute yields a null key instead of throwing.
            return attribute == null ? null : attribute.EncryptionKey;
        }

        public static Type ToEncryptionAlgorithmType(this PersistenceEncryptionAttribute attribute)
        {
            // A null attribute gives the AES type directly; otherwise the private overload looks
            // the algorithm up in Lookup.
            return attribute == null ? DefaultEncryptionType : ToEncryptionAlgorithmType(attribute.EncryptionAlgorithm);
        }

        private static Type ToEncryptionAlgorithmType(this EncryptionAlgorithm encryptionAlgorithm)
        {
            Type encryptionType;

            return Lookup.TryGetValue(encryptionAlgorithm, out encryptionType)
                       ? encryptionType
                       : DefaultEncryptionType;
        }
    }
}
