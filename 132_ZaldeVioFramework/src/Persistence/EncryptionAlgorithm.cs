/*
 * Four algorithms numbered 0 to 3; Default is AES, and Des and TripleDes alias their uppercase
 * names.
 */
namespace ZaldeVio.Framework.Persistence
{
    using System;

    [Serializable]
    public enum EncryptionAlgorithm
    {
        AES,

        DES,

        RC2,

        TripleDES,

        Default = AES,

        Des = DES,

        TripleDes = TripleDES
    }
}
