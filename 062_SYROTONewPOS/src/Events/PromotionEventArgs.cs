using System;
using System.Collections.Generic;
using System.Linq;
using SYROTO.Common;
using SYROTO.NewPOS.Common;
using static SYROTO.Common.Constants;
using SYROTO.Common.Logging;

namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// List of promotions offered to the customer, parsed from '|'-separated definitions.
    /// </summary>
    public class PromotionEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Encapsulates parsing of a string containing information about a selection that when made, 
        /// causes a specified promotion to be run on the product screen.
        /// </summary>
        public class PromotionOption
        {
            /// <summary>
            /// Definition layout is
            /// Name@Image@Outage@ReachedMax@EnabledForSaleType@MessageOrBarcode; only the name is
            /// required.
            /// </summary>
            private const int FIELD_NAME = 0;
            private const int FIELD_IMAGE = 1;
            private const int FIELD_OUTAGE = 2;

            private const int FIELD_REACHED_MAX = 3;
            private const int FIELD_ENABLED_FOR_SALE_TYPE = 4;
            private const int FIELD_MESSAGE_OR_BARCODE_FLAG = 5;

            /// <summary>
            /// Value for the 6th field indicating whether this item represents the button to attempt to scan a barcode directly.
            /// </summary>
            private const string VALUE_BARCODE = "BARCODE";

            /// <summary>
            /// Gets or sets the Name of the selection.
            /// </summary>
            /// <value>
            /// The Name of the selection. 
            /// </value>
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the name of the image file which represents the button.
            /// </summary>
            /// <value>
            /// The name of the image file.
            /// </value>
            public string Image { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this promotion is in outage.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is in outage; otherwise, <c>false</c>.
            /// </value>
            public bool InOutage { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether max number limit is reached.
            /// </summary>
            /// <value>
            /// <c>true</c> if [reached maximum]; otherwise, <c>false</c>.
            /// </value>
            public bool ReachedMaxNumber { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [disabled because of sale type].
            /// </summary>
            /// <value>
            /// <c>true</c> if [disabled because of sale type]; otherwise, <c>false</c>.
            /// </value>
            public bool DisabledBecauseOfSaleType { get; set; }

            /// <summary>
            /// Gets or sets the message that appears below the promotion's name.
            /// </summary>
            /// <remarks>
            /// This might explain that the promotion has reached the maximum number of appearances, that it is out of service, or that it is not offered for the current sale type.
            /// </remarks>
            /// <value>
            /// The message.
            /// </value>
            public string Message { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this button represents the barcode scan action that attempts to read promotions off of a barcode.
            /// </summary>
            /// <value>
            /// <c>true</c> if is barcode button; otherwise, <c>false</c>.
            /// </value>
            public bool IsBarcodeButton { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether this <see cref="PromotionOption"/> is valid.
            /// </summary>
            /// <value>
            ///   <c>true</c> if valid; otherwise, <c>false</c>.
            /// </value>
            public bool IsValid { get; set; }
            /// <summary>
            /// Gets or sets the option index.
            /// </summary>
            /// <value>
            /// The option index.
            /// </value>
            public int OptionIndex { get; set; }

            /// <summary>
            /// Gets a value indicating whether this instance is disabled.
            /// </summary>
            /// <value>
            ///   <c>true</c> if this instance is disabled; otherwise, <c>false</c>.
            /// </value>
            public bool IsDisabled
            {
                get
                {
                    return DisabledBecauseOfSaleType || InOutage || ReachedMaxNumber;
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="PromotionOption"/> class.
            /// </summary>
            /// <param name="promotionDefinition">The option definition.</param>
            /// <param name="optionIndex">The index.</param>
            public PromotionOption(string promotionDefinition, int optionIndex)
            {
                string[] promotionFields = promotionDefinition.Split(new char[] { '@' });
                if (promotionFields.Count() <= 0)
                {
                    LogHelper.Log.ErrorFormat("Promotion option definition did not contain the expected number of fields. Got: '{0}'. This promotion will not be shown on-screen.", promotionDefinition, LogEventID.PROMOTION_PRODUCT_ENGINE_35003);
                    this.IsValid = false;
                    return;
                }

                try
                {
                    this.Name = promotionFields[FIELD_NAME].TranslateSymbols();

                    if (promotionFields.Count() > FIELD_IMAGE)
                    {
                        this.Image = promotionFields[FIELD_IMAGE];
                    }

                    if (promotionFields.Count() > FIELD_OUTAGE)
                    {
                        // bool.Parse throws on anything other than true or false, any case; the
                        // catch below then marks the option invalid so it is dropped.
                        this.InOutage = bool.Parse(promotionFields[FIELD_OUTAGE]);
                    }

                    this.ReachedMaxNumber = promotionFields.Count() > FIELD_REACHED_MAX
                            ? bool.Parse(promotionFields[FIELD_REACHED_MAX])
                            : false;
                    // The field says whether the sale type is allowed, so it is inverted: "false"
                    // disables the option.
                    this.DisabledBecauseOfSaleType = promotionFields.Count() > FIELD_ENABLED_FOR_SALE_TYPE
                            ? !bool.Parse(promotionFields[FIELD_ENABLED_FOR_SALE_TYPE])
                            : false;
                    // The sixth field is the BARCODE flag only while the option is enabled; when
                    // disabled for the sale type it holds the message text instead.
                    if (!this.DisabledBecauseOfSaleType
                            && promotionFields.Count() > FIELD_MESSAGE_OR_BARCODE_FLAG)
                    {
                        // The match is case-sensitive, so only "BARCODE" marks the scan button.
                        IsBarcodeButton = promotionFields.Count() > FIELD_MESSAGE_OR_BARCODE_FLAG && promotionFields[FIELD_MESSAGE_OR_BARCODE_FLAG] == VALUE_BARCODE;
                    }

                    // Only one message is shown, with outage first, then the maximum reached, then
                    // the sale type message, for example "(Out of service)".
                    if (this.InOutage)
                    {
                        this.Message = string.Format("({0})", FormatHelper.Translate_I18N(I18NKeys.STATUS_OUTAGE));
                    }
                    else if (this.ReachedMaxNumber)
                    {
                        this.Message = string.Format("({0})", FormatHelper.Translate_I18N(I18NKeys.PROMO_REACHED_MAX));

                    }
                    else if (this.DisabledBecauseOfSaleType
                          && promotionFields.Count() > FIELD_MESSAGE_OR_BARCODE_FLAG)
                    {

                        this.Message = string.Format("({0})", promotionFields[FIELD_MESSAGE_OR_BARCODE_FLAG]);
                    }

                    this.IsValid = true;
                    // Only valid options record an index.
                    this.OptionIndex = optionIndex;
                }
                catch (Exception e)
                {
                    LogHelper.Log.ErrorFormat("Exception parsing fields of promotion option definition '{0}'. This promotion will not be shown on-screen. Error: {1}", promotionDefinition, e.ToString(), LogEventID.PROMOTION_PRODUCT_ENGINE_35003);
                    this.IsValid = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of available promotions.
        /// </summary>
        /// <value>
        /// The available promotions.
        /// </value>
        public List<PromotionOption> AvailablePromotions { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        public PromotionEventArgs(string promotionsData, string syncMessageID, string title)
        {
            // Numbers are assigned before invalid options are filtered out, so they start at 1 and
            // may have gaps, e.g. 1, 3 if the second fails.
            string[] availablePromotionDefinitions = promotionsData.Split(new char[] { '|' });
            this.AvailablePromotions = availablePromotionDefinitions.Select((promo, index) => new PromotionOption(promo, index + 1)).Where(promo => promo.IsValid).ToList();
            this.Title = title;
            this.SyncMessageID = syncMessageID;
        }
    }
}
