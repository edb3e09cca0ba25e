/*
 * Builds a dynamic form from a message split on '@'; the second part is a '|'-separated body of
 * title, subtitle and input-field chunks.
 */
#region Using
using System;
using System.Linq;
#endregion

namespace SYROTO.NewPOS.Events
{
    public class DynamicFormEventArgs : KioskEventArgs
    {
        /// <summary>
        /// If the message has no '@', only SyncMessageID is set and Title, SubTitle and FormFields
        /// stay null.
        /// </summary>
        public DynamicFormEventArgs(string syncMessageId, string message)
        {
            SyncMessageID = syncMessageId;
            var messageChunks = message.Split('@');
            if (messageChunks.Count() < 2)
                return;

            var bodyChunks = messageChunks[1].Split('|');
            if (!bodyChunks.Any())
                return;

            // At least the title
            Title = bodyChunks[0].Trim();
            
            // Title and sub-title but no input controls
            if (bodyChunks.Count()>1)
                SubTitle = bodyChunks[1].Trim();

            // Any input controls
            if (bodyChunks.Count() > 2)
                for (int i=2; i<bodyChunks.Count(); i++)
                {
                    // Blank field chunks are skipped and each kept chunk ends with '|'. For
                    // example, body "Name| Info |age| |zip" gives Title "Name", SubTitle "Info"
                    // and FormFields "age|zip|".
                    var chunk=bodyChunks[i].Trim();
                    if (!String.IsNullOrEmpty(chunk))
                        FormFields += chunk + '|';
                }
        }

        public string Title { get; set; }

        public string SubTitle { get; set; }

        public string FormFields { get; set; }
    }
}
