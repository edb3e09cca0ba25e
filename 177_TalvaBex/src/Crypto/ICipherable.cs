/*
 * Pairs an encrypting method and a decrypting method, both mapping byte arrays to byte arrays.
 */
using System.Security.Cryptography;

namespace TalvaBex.Crypto
{
    interface ICipherable
    {
        byte[] encryp(byte[] data);

        byte[] decrypt(byte[] encrypredData);
    }
}
