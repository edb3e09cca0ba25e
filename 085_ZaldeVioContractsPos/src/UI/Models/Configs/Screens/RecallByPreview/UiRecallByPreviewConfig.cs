/*
 * Styles the recall-by-preview screen in a plain state and a selected state, with a header text
 * and a contents block for each state. The constructor builds all four as separate instances, so
 * on a new object the selected styles are independent of the plain ones.
 */
using System;
using ZaldeVio.Contracts.Pos.Common.Models.Config;

namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.RecallByPreview
{
    [Serializable]
    public class UiRecallByPreviewConfig
    {
        public UiRecallByPreviewConfig()
        {
            Header = new TextContainerConfig();
            HeaderSelected = new TextContainerConfig();
            Contents = new UiReallByPreviewContentsConfig();
            SelectedContents = new UiReallByPreviewContentsConfig();
        }

        public TextContainerConfig Header { get; set; }

        public TextContainerConfig HeaderSelected { get; set; }

        public UiReallByPreviewContentsConfig Contents { get; set; }

        public UiReallByPreviewContentsConfig SelectedContents { get; set; }
    }
}
