using System;
using System.Linq;

namespace TalvaBex.Matching
{
    /// <summary>
    /// Unsigned big integer over big-endian byte arrays (the Diffie-Hellman values as they travel),
    /// on System.Numerics.BigInteger.
    /// </summary>
    class BigInteger
    {
        System.Numerics.BigInteger value;

        BigInteger(System.Numerics.BigInteger value)
        {
            this.value = value;
        }

        public BigInteger(byte[] bigEndian)
        {
            // little-endian with a zero sign byte, so the value is never negative
            value = new System.Numerics.BigInteger(bigEndian.Reverse().Concat(new byte[] { 0 }).ToArray());
        }

        public BigInteger ModPow(BigInteger exp, BigInteger mod)
        {
            return new BigInteger(System.Numerics.BigInteger.ModPow(value, exp.value, mod.value));
        }

        public byte[] GetBytes()
        {
            byte[] le = value.ToByteArray();
            int len = le.Length;
            while (len > 1 && le[len - 1] == 0)
                len--;
            return le.Take(len).Reverse().ToArray();
        }
    }
}
