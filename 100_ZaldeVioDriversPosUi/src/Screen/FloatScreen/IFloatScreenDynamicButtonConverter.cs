/*
 * Converts a dynamic float-screen button into screen button properties for the given button
 * number.
 */
using ZaldeVio.Contracts.Pos.Models.Screens;

namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen
{
    public interface IFloatScreenDynamicButtonConverter
    {
        ScreenButtonProperties ToScreenButtonProperties(int buttonNumber, FloatScreenDynamicButton floatScreenDynamicButton);
    }
}
