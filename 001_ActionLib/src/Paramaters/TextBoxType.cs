/*
 * Chooses whether IParamTextBoxBase hosts a plain text box or a password box.
 */
namespace ActionLib.Paramaters
{
    public enum TextBoxType
    {
        TEXT,
        PASSWORD
    }
}
