/*
 * ISettable that switches the virtual keyboard on or off through SettingsFacade.
 */
using JaltaNex;

namespace DALMEDEX.Settings {
    internal class VirtualKeyBoardSetter : DALMEDEX.Settings.ISettable {
        bool _enabled;
        public VirtualKeyBoardSetter(bool isEnabled) {
            this._enabled = isEnabled;
        }

        public void enable() {
            JaltaNex.SettingsFacade.setVirtualKeyBoardState(true);
        }

        public void disable() {
            JaltaNex.SettingsFacade.setVirtualKeyBoardState(false);
        }

        #region ISettable Members

        /// <summary>
        /// Assigning Title is ignored, because the getter always translates the same key.
        /// </summary>
        public string Title { get{return JaltaNex.StringGenerator.translateString("#enablevirtualkeyboard");} set{} }

        /// <summary>
        /// Reports only the value given to the constructor, since enable and disable never update
        /// _enabled.
        /// </summary>
        public bool IsActive { get { return _enabled; } }

        #endregion
    }
}
