/*
 * Gives the shared keyboard dialog flow a full keyboard window. The window is ten units narrower
 * than the application's first window, and it is owned by that window and centred over it.
 */
using JaltaNex.Interaction.KeyBoard;
namespace CalteVia
{
    public  class AlphaNumericKeyboard:CustomKeyboardBase
    {
        protected override IKeyboardImp createWindow()
        {
            VirtualKeyboard w = new VirtualKeyboard();

			if (System.Windows.Application.Current != null) {

				w.Width = System.Windows.Application.Current.Windows[0].Width - 10;
				w.Owner=System.Windows.Application.Current.Windows[0];
			}
			 w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			 return w;
        }
    }

    
}
