/*
 * Computes MD5 hashes of strings or serialized XML elements and returns them as uppercase
 * hexadecimal. Both overloads share one static MD5 instance and lock on it around each ComputeHash
 * call.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace ZaldeVio.Contracts.ALRIDEX.Extensions
{
  public static class XElementExtensions
  {
    private const string HexadecimalFormat = "X2";

    private static readonly MD5 Md5 = MD5.Create();

    public static string ToMd5(this string text)
    {
      // ASCII encoding turns each non-ASCII character into '?', so texts that differ only in those
      // characters hash alike.
      var data = Encoding.ASCII.GetBytes(text);
      lock (Md5)
      {
        return ToHexadecimal(Md5.ComputeHash(data));
      }
    }

    public static string ToMd5(this XElement element)
    {
      using (var stream = new MemoryStream())
      {
        element.Save(stream);
        // Save leaves the position at the end; without rewinding, only an empty remainder would be
        // hashed.
        stream.Seek(0, SeekOrigin.Begin);
        lock (Md5)
        {
          return ToHexadecimal(Md5.ComputeHash(stream));
        }
      }
    }

    private static string ToHexadecimal(ICollection<byte> data)
    {
      // "X2" gives two characters per byte, so a 16-byte MD5 hash becomes 32 characters.
      var hexadecimal = new StringBuilder(data.Count * 2);

      foreach (var item in data)
      {
        hexadecimal.Append(item.ToString(HexadecimalFormat));
      }

      return hexadecimal.ToString();
    }
  }
}
