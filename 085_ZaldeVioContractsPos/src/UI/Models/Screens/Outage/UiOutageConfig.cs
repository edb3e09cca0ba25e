/*
 * Data-contract settings for the outage screen. They cover text-container configs for the title,
 * the search fields and bar, the frame labels, the activation labels, and the move, clear, OK and
 * Cancel buttons. There are also two behaviour flags and the Items group, which holds a normal and
 * an alert Font. Both constructors fill every reference member, so an object built with new has no
 * null sections. DataContractSerializer does not run these constructors when it deserializes, so
 * any member missing from the input stays null in that case.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.Common.Models;
using Common = ZaldeVio.Contracts.Pos.Common;

namespace ZaldeVio.Contracts.Pos.UI.Models.Screens.Outage
{
    /// <summary>
    /// Holds the two fonts for outage list entries: a normal one and an alert one.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Items
    {
        /// <summary>
        /// Creates both fonts so a newly built instance never holds a null font.
        /// </summary>
        public Items()
        {
            Font = new Font();
            AlertFont = new Font();
        }

        [DataMember]
        public Font Font { get; set; }

        [DataMember]
        public Font AlertFont { get; set; }
    }

    /// <summary>
    /// The property named Items uses the type named Items; C# resolves the matching type and member
    /// name by context.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UiOutageConfig
    {
        /// <summary>
        /// Creates every one of the config and Font members, including a fresh Items instance with
        /// both of its fonts. The only members not set here are the two bool flags, which start
        /// false.
        /// </summary>
        public UiOutageConfig()
        {
            ScreenTitle = new Common.Models.Config.TextContainerConfig();
            SearchStationGrp = new Common.Models.Config.TextContainerConfig();
            SearchCode = new Common.Models.Config.TextContainerConfig();
            SearchGrp = new Common.Models.Config.TextContainerConfig();
            SearchIngr = new Common.Models.Config.TextContainerConfig();
            SearchProd = new Common.Models.Config.TextContainerConfig();
            SearchSize = new Common.Models.Config.TextContainerConfig();
            SearchBarButtonLabel = new Common.Models.Config.TextContainerConfig();
            SearchBarButton = new Common.Models.Config.TextContainerConfig();
            TopButton = new Common.Models.Config.TextContainerConfig();
            BottomButton = new Common.Models.Config.TextContainerConfig();
            SelectFrameHeader = new Common.Models.Config.TextContainerConfig();
            FrameHeader = new Common.Models.Config.TextContainerConfig();
            Label = new Common.Models.Config.TextContainerConfig();
            Items = new Items();
            SearchBarFont = new Font();
            PreFilterFont = new Font();
            LabelFramePreFilter = new Common.Models.Config.TextContainerConfig();
            LabelFrameSel = new Common.Models.Config.TextContainerConfig();
            LabelFrameOut = new Common.Models.Config.TextContainerConfig();
            ActivationLabelFrameOut = new Common.Models.Config.TextContainerConfig();
            ActivationLabelFrameAct = new Common.Models.Config.TextContainerConfig();
            MoveAllButton = new Common.Models.Config.TextContainerConfig();
            MoveSelectedButton = new Common.Models.Config.TextContainerConfig();
            ClearAllButton = new Common.Models.Config.TextContainerConfig();
            ClearSelectedButton = new Common.Models.Config.TextContainerConfig();
            OkButton = new Common.Models.Config.TextContainerConfig();
            CancelButton = new Common.Models.Config.TextContainerConfig();
        }

        [DataMember]
        public Common.Models.Config.TextContainerConfig ScreenTitle { get; set; }

        /// <summary>
        /// Search-related configs, one for each search field, plus the search bar button and its
        /// label.
        /// </summary>
        [DataMember]
        public Common.Models.Config.TextContainerConfig SearchStationGrp { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig SearchCode { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig SearchGrp { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig SearchIngr { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig SearchProd { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig SearchSize { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig SearchBarButtonLabel { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig SearchBarButton { get; set; }

        /// <summary>
        /// Top and bottom button text configs.
        /// </summary>
        [DataMember]
        public Common.Models.Config.TextContainerConfig TopButton { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig BottomButton { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig SelectFrameHeader { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig FrameHeader { get; set; }

        /// <summary>
        /// Starts false, so outage products are not greyed unless the input sets this flag.
        /// </summary>
        [DataMember]
        public bool GrayOutageProducts { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig Label { get; set; }

        /// <summary>
        /// Also starts false, so station group buttons are off by default.
        /// </summary>
        [DataMember]
        public bool OutageShowStationGroupButtons { get; set; }

        [DataMember]
        public Items Items { get; set; }

        [DataMember]
        public Font SearchBarFont { get; set; }

        [DataMember]
        public Font PreFilterFont { get; set; }

        /// <summary>
        /// Frame label configs for the pre-filter, selected and outage frames. The two Activation
        /// configs that follow cover the outage and active states.
        /// </summary>
        [DataMember]
        public Common.Models.Config.TextContainerConfig LabelFramePreFilter { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig LabelFrameSel { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig LabelFrameOut { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig ActivationLabelFrameOut { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig ActivationLabelFrameAct { get; set; }

        /// <summary>
        /// Text configs for the move, clear, OK and Cancel buttons.
        /// </summary>
        [DataMember]
        public Common.Models.Config.TextContainerConfig MoveAllButton { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig MoveSelectedButton { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig ClearAllButton { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig ClearSelectedButton { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig OkButton { get; set; }

        [DataMember]
        public Common.Models.Config.TextContainerConfig CancelButton { get; set; }
    }
}
