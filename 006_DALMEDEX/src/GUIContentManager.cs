/*
 * Content manager for the application that shows either its menu control or its action control in
 * a single ContentControl. It reports errors by opening an ErrorWindow.
 */
using JaltaNex;
using JaltaNex.ControlBase;
using JaltaNex.Interaction;
using System.Windows.Controls;
using DALMEDEX.Controls;
using System.Xml.Serialization;
using JaltaNex.Error;
using System.Windows;

namespace DALMEDEX {
    class GUIContentManager : ContentManagerBase {
        ContentControl contentControl;

        public override IMenuControlBase MenuControlBase { get; set; }

        public override IActionControlBase ActionControlBase { get; set; }


        public GUIContentManager(ContentControl contentControl, IMenuControlBase mcb, IActionControlBase acb) {
            this.contentControl = contentControl;
            this.MenuControlBase = mcb;
            this.ActionControlBase = acb;

        }

        /// <summary>
        /// The title is translated as a key and the message is shown as given. Show opens the
        /// window without blocking, so the caller continues at once.
        /// </summary>
        public override void showErrorMessage(string errorMessage, string title) {
            ErrorWindow win = new ErrorWindow(errorMessage, JaltaNex.StringGenerator.translateString(title), JaltaNex.StringGenerator.translateString("#OK"), null);
            win.Show();
        }

        public override void onShowMenu() {
            // Each call replaces the whole content. UpdateLayout forces measure and arrange right
            // away, and only the menu path does this.
            contentControl.Content = this.MenuControlBase.getControl();
            contentControl.UpdateLayout();
        }

        public override void onShowAction() {
            contentControl.Content = this.ActionControlBase.getControl();
        }
    }
}
