/*
 * Serializable button entry for the Lanrarel screen, pairing a UiScreenButton with a product code
 * and a screen number.
 */
using System;
using System.Runtime.Serialization;
using ZaldeVio.Contracts.Pos.UI.Models.Screens;

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.LanrarelScreen
{
    [Serializable]
    public class UiLanrarelButton
    {
        [DataMember]
        public UiScreenButton ScreenButton { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        public int ScreenNumber { get; set; }
    }
}
