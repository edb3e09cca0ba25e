/*
 * Styles the contents area in the recall-by-preview screen with a background color and text
 * settings for items and voided items. UiRecallByPreviewConfig holds two of these, one for plain
 * contents and one for selected contents.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.RecallByPreview
{
    [Serializable]
    public class UiReallByPreviewContentsConfig
    {
        public UiReallByPreviewContentsConfig()
        {
            Item = new TextContainerConfig();
            VoidedItem = new TextContainerConfig();
        }

        public string BackgroundColor { get; set; }

        public TextContainerConfig Item { get; set; }

        public TextContainerConfig VoidedItem { get; set; }
    }
}
