/*
 * Builds a random string of the requested length by taking one random byte per character from the
 * given generator and mapping each byte onto a fixed alphabet of digits, symbols and letters.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace ZaldeVio.Framework.Persistence.Extensions
{
  public static class RngCryptoServiceProviderExtensions
  {
    /// <summary>
    ///   https://stackoverflow.com/q/730268
    /// </summary>
    public static string GenerateRandomString(this RNGCryptoServiceProvider rngCryptoServiceProvider, int length)
    {
      var returnValue = new char[length];

      var bytes = new byte[length];

      rngCryptoServiceProvider.GetBytes(bytes);

      var numbers = "1234567890".ToCharArray();
      var symbols = "!@#$%^&*.?".ToCharArray();
      var uppercaseLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
      var lowercaseLetters = uppercaseLetters.Select(Char.ToLower).ToArray();

      // The alphabet has 72 characters: digits at 0–9, symbols at 10–19, uppercase at 20–45 and
      // lowercase at 46–71.
      var charArray = numbers.Concat(symbols).Concat(uppercaseLetters).Concat(lowercaseLetters).ToArray();

      for (var i = 0; i < length; i++)
      {
        // Each byte (0–255) is reduced modulo 72, so byte 200 gives index 56, the lowercase 'k'. A
        // length of zero yields an empty string.
        var bytePosition = bytes[i] % charArray.Length;
        returnValue[i] = charArray[bytePosition];
      }
      return new string(returnValue);
    }
  }
}
