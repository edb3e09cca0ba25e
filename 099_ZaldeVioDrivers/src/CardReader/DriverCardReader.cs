using System;
using System.Runtime.InteropServices;
using System.Text;
using ZaldeVio.Contracts.CardReader.Messages;
using ZaldeVio.Contracts.CardReader.Models;
using Newtonsoft.Json;

namespace ZaldeVio.Drivers.CardReader
{
    public class DriverCardReader : DriverDllBase
    {
        /// <summary>
        /// Gets or sets the default codepage encoding for reading the tracks.
        /// </summary>
        /// <value>
        /// The encoding.
        /// </value>
        public Encoding DefaultEncoding { get; set; }

        [DllImport("npDrvSharp.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExecuteCardReaderAction")]
        public static extern void ExecuteCardReaderAction(string track, int trackSize, bool enabled);

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverCardReader"/> class.
        /// </summary>
        public DriverCardReader()
        {
            CommunicationHelper = new CommunicationHelper()
            {
                ServiceName = "CardReader",
                HostAddress = "localhost",
                PortNumber = 8123,
                Topic = "CardReader",
                SubTopic = "CardReaderStatusChanged",
                ExecuteAction = ExecuteAction
            };

            // UTF-8 without a byte order mark is the fallback encoding for track text.
            DefaultEncoding = new UTF8Encoding(false);
        }

        /// <summary>
        /// Accepts a code page name; an unknown or invalid name silently falls back to UTF-8
        /// without BOM.
        /// </summary>
        public void SetEndoding(string encoding)
        {
            try
            {
                DefaultEncoding = Encoding.GetEncoding(encoding);
            }
            catch(Exception)
            {
                DefaultEncoding = new UTF8Encoding(false); // Incase the encoding could not be resolved the default encoding is used
            }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="message">The message.</param>
        private void ExecuteAction(string message)
        {
            var cardReaderStatusChanged = CommunicationHelper.ToObject<CardReaderStatusChangedMessage>(message);
            var status = cardReaderStatusChanged.Status;
            var enabled = status.Enabled;
            // The track text is built with the current DefaultEncoding, so a later SetEndoding
            // call affects only messages that arrive after it.
            var track = Helper.TrackBuilder(status, DefaultEncoding);

            // When no track is produced, native code is not notified at all, even if the enabled
            // state changed.
            if (track != null)
            {
                // The size passed is the character count of the string, not its encoded byte
                // length.
                ExecuteCardReaderAction(track, track.Length, enabled);
            }
        }

        /// <summary>
        /// Reads the card track data.
        /// </summary>
        /// <returns></returns>
        public CardReaderStatus ReadCardData()
        {
            // Sends a command named after this method to the service and deserializes the reply.
            return CommunicationHelper.ToObject<CardReaderStatus>(CommunicationHelper.SendCommand(nameof(ReadCardData), null));
        }

        /// <summary>
        /// Finalizes the read card data.
        /// </summary>
        /// <returns></returns>
        public CardReaderStatus FinalizeReadCardData()
        {
            // Uses the same command-name convention as ReadCardData.
            return CommunicationHelper.ToObject<CardReaderStatus>(CommunicationHelper.SendCommand(nameof(FinalizeReadCardData), null));
        }
    }
}
