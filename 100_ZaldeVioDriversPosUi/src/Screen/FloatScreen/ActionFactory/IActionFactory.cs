/*
 * Contract for factories, identified by ActionName, that build an Action from a dynamic
 * float-screen button.
 */
using ZaldeVio.Contracts.ScreenDb.Model;

namespace ZaldeVio.Drivers.Pos.Ui.Screen.FloatScreen.ActionFactory
{
    public interface IActionFactory
    {
        string ActionName { get; }

        Action CreateNew(FloatScreenDynamicButton button);
    }
}
