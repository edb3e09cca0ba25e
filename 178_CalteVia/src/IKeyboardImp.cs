/*
 * The contract each keypad window meets so the base class can drive it.
 */
namespace CalteVia {
	public interface IKeyboardImp {
		 string getValue();
		 void setValue(string value);
		  bool? ShowDialog(bool password);
         void setTitle(string title);
	}

}
