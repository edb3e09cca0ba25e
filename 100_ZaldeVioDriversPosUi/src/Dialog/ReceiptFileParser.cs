/*
 * Reads a receipt text file, cuts out everything from the first <@HideOn> through the last
 * <@HideOff>, and then strips every remaining <@...> tag. An IO error returns an empty string,
 * while any other error returns whatever text was held at that point.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace ZaldeVio.Drivers.Pos.Ui.Dialog
{
    public static class ReceiptFileParser
    {
        private static readonly ILog Logger = new Np6Logger();

        private const string TagHideOn = "<@HideOn>";
        private const string TagHideOff = "<@HideOff>";
        public static string GetCleanText(string filePath)
        {
            string text = "";
            try
            {
                using (StreamReader reader = new StreamReader(filePath))
                {
                    text = reader.ReadToEnd();
                    int startIndex = text.IndexOf(TagHideOn, StringComparison.Ordinal);
                    int endTagIndex = text.LastIndexOf(TagHideOff, StringComparison.Ordinal);
                    int endIndex = endTagIndex + TagHideOff.Length;
                    // Example: "ab<@HideOn>x<@HideOff>c" gives start 2, end tag 12, end 22 and
                    // length 20, and removing that leaves "abc".
                    int len = endIndex - startIndex;
                    // If either tag is missing, or the last HideOff comes before the first HideOn,
                    // len may be negative, so nothing is removed.
                    if (startIndex >= 0 && endTagIndex >= startIndex)
                        text = text.Remove(startIndex, len);
                    // The lazy match removes each tag separately. "." does not match a newline, so
                    // a tag split across lines stays.
                    text = Regex.Replace(text, "<@.*?>", "");
                    return text;
                }
            }
            catch (IOException ex)
            {
                Logger.WriteWarning(string.Format("IO Error parsing receipt file. Error: {0}", ex));
                return String.Empty;
            }
            catch (Exception ex)
            {
                Logger.WriteWarning(string.Format("Error parsing receipt file. Error: {0}", ex));
                // This may be the raw text read from the file, if the failure came after reading
                // it.
                return text;
            }
        }
    }
}
