/*
 * Carries the commands and IDs reported as processed, plus a time value, and writes them into a
 * Response element whose two list children hold pipe-joined text. Values are set once in the
 * constructor, and setters are protected.
 */
using System.Xml.Linq;

namespace ZaldeVio.Contracts.ALRIDEX.Model
{
    public class PerformanceResponse
    {
        private static readonly XName ResponseTag = "Response";
        private static readonly XName ProcessedCommandsTag = "ProcessedCommands";
        private static readonly XName ProcessedIdsTag = "ProcessedIds";
        private static readonly XName TimeTag = "Time";

        /// <summary>
        /// Parsed processed commands.
        /// </summary>
        public string[] ProcessedCommands { get; protected set; }

        /// <summary>
        /// Parsed processd IDs.
        /// </summary>
        public long[] ProcessedIds { get; protected set; }

        /// <summary>
        /// Parinsg time.
        /// </summary>
        public long Time { get; protected set; }

        /// <summary>
        /// Init constructor.
        /// </summary>
        public PerformanceResponse(string[] processedCommands, long[] processedIds, long time)
        {
            // A null argument becomes an empty array, so ToXml joins without a null check and
            // writes an empty element.
            ProcessedCommands = processedCommands ?? new string[] { };
            ProcessedIds = processedIds ?? new long[] { };
            Time = time;
        }

        /// <summary>
        /// Converts to <see cref="XElement"/>.
        /// </summary>
        /// <returns>The <see cref="XElement"/>.</returns>
        public XElement ToXml()
        {
            // Each array is joined with '|', so IDs {3, 7} become the text 3|7 inside
            // ProcessedIds, and Time is written as its plain number.
            return new XElement(ResponseTag,
                                new XElement(ProcessedCommandsTag, string.Join("|", ProcessedCommands)),
                                new XElement(ProcessedIdsTag, string.Join("|", ProcessedIds)),
                                new XElement(TimeTag, Time));
        }
    }
}
