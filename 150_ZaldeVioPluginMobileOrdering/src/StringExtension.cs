/*
 * Compresses a string with gzip over its UTF-8 bytes and returns the result as Base64. Null input,
 * empty input and any failure all give an empty string.
 */
namespace ZaldeVio.Plugin.MobileOrdering {
  using System;
  using System.Linq;
  using System.Text;
  using System.IO;
  using System.IO.Compression;

  public static class StringExtension {
    static readonly UTF8Encoding Encoding = new UTF8Encoding(false); 

    public static String ToZip(this String text) {
      try {
        if(String.IsNullOrEmpty(text)) {
          return "";
        }

        var data = Encoding.GetBytes(text);

        using (var ms = new MemoryStream()) {
          using (var zip = new GZipStream(ms, CompressionMode.Compress, true)) {
            zip.Write(data, 0, data.Length);
            // Closing the gzip stream before ToArray writes out its remaining data and footer.
            // Without it, the Base64 text would hold an incomplete stream.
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
