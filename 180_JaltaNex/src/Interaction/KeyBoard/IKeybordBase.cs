/*
 * Input dialog contract: set a title and initial value, show it with an optional password mode and
 * a bool result, read the value as a string, and reset.
 */
using System;

namespace JaltaNex.Interaction.KeyBoard
{
    public interface IKeybordBase
    {
        void reset();
        bool showDialog(bool password);
        String getValue();

        void setInitialValue(String value);

        void setTitle(String title);
    }
}
