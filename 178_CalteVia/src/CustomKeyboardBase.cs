/*
 * Runs a keyboard dialog through a window that a subclass builds in createWindow. The window gets
 * the stored value and title, is shown modally, and on confirm its text is copied back. Result and
 * Title persist between calls until reset clears them, so a caller sets them before showDialog and
 * reads getValue afterwards.
 */
using System.Collections.Generic;
using JaltaNex.Interaction.KeyBoard;
using System.Windows;
namespace CalteVia
{
    public abstract class CustomKeyboardBase : IKeybordBase {
      
        protected abstract IKeyboardImp createWindow();
        private string Result = "";
        private string Title = "";
      
        public CustomKeyboardBase()
        {
        }

        public void reset() {
            Result = "";
            Title = "";
        }

        

        public  bool showDialog(bool password)
        {
            // A new window is built on every call, so the only earlier input it sees is what
            // setValue passes in.
            IKeyboardImp wnd = createWindow();
            wnd.setValue(Result);
            wnd.setTitle(Title);
            bool? dr= wnd.ShowDialog(password);
            
            // Only a confirmed dialog replaces Result and returns true; cancel or close keeps the
            // prior value and returns false.
            if (dr.HasValue && dr.GetValueOrDefault())
                Result = wnd.getValue();
            return dr.HasValue && dr.GetValueOrDefault();
        }

        public  string getValue()
        {
            return Result;
        }
        public  void setInitialValue(string value)
        {
            Result=value;
        }
        public void setTitle(string title){
            Title=title;
        }

    }
}
