using ZaldeVio.Contracts.CardReader.Models;
using System;
using System.Text;

namespace ZaldeVio.Drivers
{
    public class Helper
    {
        private static string DecodeBase64ToC(string baseS, Encoding encoder)
        {
            // A missing track becomes an empty segment, keeping its sentinels so track positions
            // stay fixed.
            if (baseS == null)
            {
                return "";
            }
            // Throws FormatException on invalid Base64; the exception is not caught and reaches
            // the caller of TrackBuilder.
            return encoder.GetString(Convert.FromBase64String(baseS));
        }

        /// <summary>
        /// This function is aimed at build a track buffer string to be used by POS Applications to Read the
        /// Track values
        /// 
        /// The string will look like this:
        /// %[Track 1]?;[Track 2]?+[Track 3]?\0
        /// 
        /// </summary>
        /// <param name="status">CardReaderStatus containing the three Tracks</param>
        /// <returns></returns>
        public static string TrackBuilder(CardReaderStatus status, Encoding encoder)
        {
            // Returns null only when all three tracks are absent; one present track still yields
            // all three sentinel pairs.
            if (status.Track1Base64 == null && status.Track2Base64 == null && status.Track3Base64 == null)
            {
                return null;
            }
            // With only Track 2 present, the result is "%?;<track2>?+?" followed by a NUL.
            var p_Track = new StringBuilder();
            
            // --------------- [ Track 1 ] -------------------------------
            p_Track.Append("%");
            p_Track.Append(DecodeBase64ToC(status.Track1Base64, encoder));
            p_Track.Append("?");
            
            // --------------- [ Track 2 ] -------------------------------
            p_Track.Append(';');
            p_Track.Append(DecodeBase64ToC(status.Track2Base64, encoder));
            p_Track.Append('?');
            
            // --------------- [ Track 3 ] -------------------------------
            p_Track.Append('+');
            p_Track.Append(DecodeBase64ToC(status.Track3Base64, encoder));
            p_Track.Append('?');

            // --------------- [ Trailing Char ] -------------------------
            p_Track.Append("\0");
            return p_Track.ToString(); 
        }
    }
}
