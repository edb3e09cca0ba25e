/*
 * One order in a recall-by-preview list: its key, header text, selection and picture flags, and
 * its contents as a UiOrderWidgetsPanel.
 */
using System;
using ZaldeVio.Contracts.Pos.UI.Models.Screens.SalesPanel;
using Common = ZaldeVio.Contracts.Pos.Common;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.RecallByPreview
{
    [Serializable]
    public class UiRecallByPreviewOrder
    {
        public string OrderKey { get; set; }

        public string Header { get; set; }

        public bool IsSelected { get; set; }

        public bool HasPicture { get; set; }

        /// <summary>
        /// Not created here, so it is null until assigned.
        /// </summary>
        public UiOrderWidgetsPanel Contents { get; set; }
    }
}
