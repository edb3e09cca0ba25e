/*
 * Styles the sale message area with separate Normal and Alert modes and an integer
 * MaxLineQuantity, which is 0 until set.
 */
namespace ZaldeVio.Contracts.Pos.UI.Models.Configs.Screens.MessageAreas
{
    public class UiSaleMessageAreaConfig
    {
        public UiSaleMessageAreaConfig()
        {
            Normal = new UiSaleMessageAreaModeConfig();
            Alert = new UiSaleMessageAreaModeConfig();
        }

        public int MaxLineQuantity { get; set; }

        public UiSaleMessageAreaModeConfig Normal { get; set; }

        public UiSaleMessageAreaModeConfig Alert { get; set; }
    }
}
