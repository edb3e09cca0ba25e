/*
 * Category numbers marking float-screen buttons as dynamic or dynamic EVM.
 */
namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen
{
    public static class FloatScreenButtonDynamicCategory
    {
        public const int DynamicButton = 6;
        public const int DynamicEvmButton = 28;
    }
}
