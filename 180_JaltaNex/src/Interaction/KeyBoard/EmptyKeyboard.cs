/*
 * Keyboard that does nothing: showDialog always reports false, getValue gives an empty value, and
 * reset and the setters ignore their input.
 */
namespace JaltaNex.Interaction.KeyBoard
{
    internal class EmptyKeyboard : IKeybordBase
    {

        public void reset()
        {
        }

        public bool showDialog(bool password)
        {
            return false;
        }

        public string getValue()
        {
            return "";
        }

        public void setInitialValue(string value)
        {
        }

        public void setTitle(string title)
        {
        }
    }
}
