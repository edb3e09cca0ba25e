/*
 * Maps the virtual keyboard setting onto KeyBoardManager: true enables the keyboard and false
 * disables it.
 */
using JaltaNex.Interaction.KeyBoard;

namespace JaltaNex
{   
    public class SettingsFacade
    {    
        public static void setVirtualKeyBoardState(bool value)
        {
            if (!value)
                KeyBoardManager.disable();
            else
                KeyBoardManager.enable();
        }
    }
}
