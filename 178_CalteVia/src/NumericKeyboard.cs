/*
 * Gives the shared keyboard dialog flow a numeric keypad window, owned by and centred over the
 * application's first window when an application is running.
 */
using JaltaNex.Interaction.KeyBoard;
namespace CalteVia
{
    public class NumericKeyboard:CustomKeyboardBase
    {
        

        protected override IKeyboardImp createWindow()
        {
            Keypad w = new Keypad();

			if (System.Windows.Application.Current != null) {
				w.Owner=System.Windows.Application.Current.Windows[0];
			}
			 w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			 return w;
        }
    }

   
}
