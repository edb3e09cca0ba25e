/*
 * Holds one side of a Diffie-Hellman exchange: P and G come from the device and a random exponent
 * b is drawn at construction. B = G^b mod P is recomputed whenever B_AS_BE is read, and createPRM
 * turns the device's A into the shared value PRM.
 */
using TalvaBex.Log;
using TalvaBex.Matching;
using System.Security.Cryptography;
using System.Text;

namespace TalvaBex
{
    class DiffeHellmanData
    {
        public byte[] dhPrimeP;
        public byte[] dhGeneratorG;
        byte[] secret_b;
        public byte[] A;
        public byte[] PRM;
        public byte[] KENC;
        public byte[] KHMac;
        public DiffeHellmanData()
        {
            secret_b = generateNewSecretValue();
        }
        /// <summary>
        /// Creates a new value for b
        /// </summary>
        /// <returns></returns>
        byte[] generateNewSecretValue()
        {
            // 256 random bytes from the system cryptographic generator become the exponent, so
            // each new instance gets a new b.
            var randomArray = new byte[256];
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(randomArray);
            }
            BigInteger bigInt = new BigInteger(randomArray);
            return bigInt.GetBytes();
        }
        /// <summary>
        /// Calculates {g}^{b}mod{p}.
        /// </summary>
        /// <returns></returns>
        internal byte[] calculateB()
        {
            BigInteger g = new BigInteger(dhGeneratorG);
            BigInteger p = new BigInteger(dhPrimeP);
            BigInteger b = new BigInteger(secret_b);
            // Needs dhGeneratorG and dhPrimeP, filled from the init response, before this runs.
            var result = g.ModPow(b, p);
            return result.GetBytes();
        }
        /// <summary>
        /// Calculates {A}^{b}{mod}{p}
        /// </summary>
        internal void createPRM()
        {
            // Needs A from the key response; with the same b that produced B, this yields the
            // value the device derives from B.
            BigInteger A_ = new BigInteger(A);
            BigInteger b = new BigInteger(secret_b);
            BigInteger p = new BigInteger(dhPrimeP);
            var result = A_.ModPow(b, p);
            PRM = result.GetBytes();
        }

        public byte[] B_AS_BE { 
            get {
                byte[] b = calculateB();
                return b;
            } }
    }
}
