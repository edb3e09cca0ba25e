using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using ZaldeVio.Contracts.Printer;
using ZaldeVio.Contracts.Printer.Models;

namespace ZaldeVio.Plugin.Printer.Helper
{
    /// <summary>
    /// Used to process commands with tags into their correspondent <see cref="PrinterCommand"/> based on a map
    /// </summary>
    public static class CommandTagProcessor
    {
        /// <summary>
        /// Processes a set of commands replacing them with the commands set that is mapped for them.
        /// </summary>
        /// <param name="textWithTags">the text with device commands</param>
        /// <param name="tagToPrinterCommandMap"> a map of printer commands per class</param>
        /// <param name="encoding">the data encoding used for line display</param>
        /// <returns>the converted command string as an array of bytes</returns>
        public static byte[] ConvertToRawPrinterCommand(string textWithTags, IDictionary<string, byte[]> tagToPrinterCommandMap, Func<string, byte[]> encoding)
        {
            // A blank or whitespace-only text is rejected with ArgumentNullException. PrintText
            // therefore fails on it only when no blank lines and no cut tag are added, since those
            // make the text non-blank.
            if (tagToPrinterCommandMap == null)
            {
                throw new ArgumentNullException(nameof(tagToPrinterCommandMap));
            }
            if (string.IsNullOrWhiteSpace(textWithTags))
            {
                throw new ArgumentNullException(nameof(textWithTags));
            }
            if (encoding == null)
            {
                throw new ArgumentNullException(nameof(encoding));
            }

            // Because the pattern has a capture group, Split keeps the tags as tokens between the
            // text pieces. Only tags present in the map become command bytes; an unknown "<@X>" is
            // encoded as plain text. Empty pieces encode to no bytes.
            return CodeRegex.Split(textWithTags).SelectMany(token => tagToPrinterCommandMap.ContainsKey(token) ? tagToPrinterCommandMap[token] : encoding(token))
                            .ToArray();
        }

            /// <summary>
            /// Regular Expression to match command tags
            /// </summary>
            private static readonly Regex CodeRegex = new Regex(@"(<@\w+>)", RegexOptions.Compiled | RegexOptions.Singleline);
    }
}
