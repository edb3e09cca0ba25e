/*
 * Shared text access and focus for plain and password boxes.
 */
namespace ActionLib.Controls
{
    public interface ITextInputable
    {
        void setText(string text);
        string getText();
        void focus();
    }
}
