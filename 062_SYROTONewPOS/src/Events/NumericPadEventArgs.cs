/*
 * Builds numeric keypad dialog settings from a message split on '@'. The second part is split on
 * '|' into title, subtitle, digit limit, header image, a no-thanks button and cancel text. Several
 * of these are themselves comma-separated, with extra fields holding analytics JSON.
 */
#region Using

using System;
using System.Linq;
using System.Windows;
using SYROTO.NewPOS.Entities;

#endregion

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// NumPad event arguments
    /// </summary>
    public class NumericPadEventArgs : KioskEventArgs
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string ImageHeader { get; set; }
        public string TextNoThanksButton { get; set; }
        public DialogButton NoThanksButton { get; set; }
        public int DigitsLimit { get; set; }

        public string CancelText { get; set; }

        public AnalyticsEventArgs AnalyticsInfo { get; set; }
        
        public NumericPadEventArgs(string syncMessageID, string message)
        {
            SyncMessageID = syncMessageID;
            // 100 is used when the third chunk is missing or not an integer.
            DigitsLimit = 100;

            //@Input@Customer Voice@Please enter your customer voice code on the keypad and then press Submit.
            var messageChunks = message.Split('@');
            // A message with no '@' sets only SyncMessageID and DigitsLimit; Title and
            // AnalyticsInfo stay null.
            if (messageChunks.Count() > 1)
            {
                var chunks = messageChunks[1].Split('|');
                if (chunks.Count() > 0)
                {
                    // Title
                    var titleArgs = chunks[0].Trim().Split(',');
                    Title = titleArgs[0].Trim();
                    // Title is the text before the first comma. With at least six comma fields,
                    // the sixth is analytics JSON; otherwise the analytics screen name key falls
                    // back to Title.
                    if (titleArgs.Count() > 5)
                        AnalyticsInfo = AnalyticsEventArgs.FromJson(titleArgs[5]);
                    else
                        AnalyticsInfo = new AnalyticsEventArgs
                        {
                            ScreenNameKey = this.Title
                        };

                    // Sub-Title
                    if (chunks.Count() > 1)
                        SubTitle = chunks[1].Trim();

                    // Digits limit
                    int nDigitsLimit;
                    // For example, "Code|Enter code|4" gives DigitsLimit 4, while "Code|Enter
                    // code|abc" keeps 100.
                    if (chunks.Count() > 2 && Int32.TryParse(chunks[2].Trim(), out nDigitsLimit))
                        DigitsLimit = nDigitsLimit;

                    // Image as subtitle
                    if (chunks.Count() > 3)
                        ImageHeader = chunks[3].Trim();

                    // No Thanks Button
                    if (chunks.Count() > 4 && (!string.IsNullOrEmpty(chunks[4].Split(',')[0].Replace("\n", string.Empty).Replace("\r", string.Empty))))
                    {
                        // The button is made only when the first comma field, with line breaks
                        // removed, is non-empty. Commas become '@' before the chunk reaches
                        // DialogButton. TextNoThanksButton keeps the raw first field, line breaks
                        // included.
                        NoThanksButton = new DialogButton(chunks[4].Replace(',', '@'), 1);
                        var noThanksButtonArgs = chunks[4].Split(',');
                        TextNoThanksButton = noThanksButtonArgs[0];

                        // A seventh comma field is analytics JSON for the button, parsed with the
                        // dialog Title.
                        if (noThanksButtonArgs.Count() > 6)
                            NoThanksButton.AnalyticsInfo = AnalyticsEventArgs.FromJson(noThanksButtonArgs[6], Title);

                        // Set after construction, so the button is non-transitioning whatever
                        // DialogButton derived from the chunk.
                        NoThanksButton.CausesTransition = false;
                    }

                    // Cancel Text
                    if (chunks.Count() > 5)
                    {
                        // Only text before the first comma is used, with line breaks stripped. An
                        // empty result leaves CancelText null.
                        string cancelText = chunks[5].Split(',')[0].Replace("\n", string.Empty).Replace("\r", string.Empty);
                        if (!string.IsNullOrEmpty(cancelText))
                            CancelText = cancelText;
                    }
                }
            }
        }
    }
}
