using System;
using System.Text;
using System.Security.Cryptography;

namespace TalvaBex.Matching
{
    /// <summary>
    /// Represents a generator capable of producing infinite amounts of strong random
    /// unsigned integer values using the .NET Framework built-in RNGCryptoServiceProvider.
    /// </summary>
    class StrongNumberProvider
    {
        /// <summary>
        /// Static and shared by all instances.
        /// </summary>
        private static RNGCryptoServiceProvider csp = new RNGCryptoServiceProvider();

        /// <summary>
        /// Generates a strong random unsigned integer.
        /// </summary>
        /// <returns>A strong random unsigned integer.</returns>
        public UInt32 NextUInt32()
        {
            byte[] buffer = new byte[4];
            csp.GetBytes(buffer);
            return BitConverter.ToUInt32(buffer, 0);
        }

        /// <summary>
        /// Generates a strong random integer.
        /// </summary>
        /// <returns>A strong random integer.</returns>
        public Int32 NextInt()
        {
            byte[] buffer = new byte[4];
            csp.GetBytes(buffer);
            return BitConverter.ToInt32(buffer, 0);
        }

        /// <summary>
        /// Generates a strong random floating point single.
        /// </summary>
        /// <returns>A strong random floating point single between 0.0f and 1.0f.</returns>
        public Single NextSingle()
        {
            Single asFloat = (Single)NextUInt32();

            Single maxValueAsFloat = (Single)UInt32.MaxValue;

            return asFloat / maxValueAsFloat;
        }
    }
}
