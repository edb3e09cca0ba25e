/*
 * Serializes an XML element with ToString, gzips its UTF-8 bytes and returns them Base64-encoded,
 * following the same steps as the string version in StringExtension.
 */
namespace ZaldeVio.Plugin.MobileOrdering {
  using System;
  using System.Linq;
  using System.Text;
  using System.IO;
  using System.IO.Compression;
  using System.Xml.Linq;

  public static class XElementExtension {
    static readonly UTF8Encoding Encoding = new UTF8Encoding(false); 

    public static String ToZip(this XElement xml) {
      try {
        // A null element throws here; like any other failure, the exception is caught and an empty
        // string is returned.
        var s = xml.ToString();

        if (String.IsNullOrEmpty(s)) {
          return "";
        }

        var data = Encoding.GetBytes(s);

        using (var ms = new MemoryStream()) {
          using (var zip = new GZipStream(ms, CompressionMode.Compress, true)) {
            zip.Write(data, 0, data.Length);
            zip.Close();
          }

          return Convert.ToBase64String(ms.ToArray());
        }
      }
      catch (Exception) {
        return "";
      }
    }
  }
}
