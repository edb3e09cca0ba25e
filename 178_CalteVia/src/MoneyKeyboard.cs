/*
 * Gives the shared keyboard dialog flow a money keypad window, owned by and centred over the
 * application's first window when an application is running.
 */
namespace CalteVia
{
    public class MoneyKeyboard:CustomKeyboardBase
    {
        protected override IKeyboardImp createWindow()
        {
            MoneyKeyPad w = new MoneyKeyPad();

			if (System.Windows.Application.Current != null) {
				w.Owner=System.Windows.Application.Current.Windows[0];
			}
			 w.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
			 return w;
        }

       
    }
}
