/*
 * Runs the application's lifecycle around a content manager. start either shows the current menu
 * or runs the start actions, and the startActionsExecuted callback counts the successful ones
 * until there are as many as the list holds. It then picks the menu named by
 * Settings.currentMenuId and shows it. Until that happens, Back and Home restart the whole start
 * sequence; afterwards they go to the content manager's current state, as key presses and timeouts
 * always do. tryClose runs the exit actions the same way before closing the given IClosable.
 */
using JaltaNex.Action;
using JaltaNex.ControlBase;
using JaltaNex.Error;
using JaltaNex.Interaction;
using JaltaNex.Log;
using JaltaNex.Menu;
using JaltaNex.Reader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace JaltaNex
{
    public class Application : INavigatable, IPressable
    {
        public List<int> AppStartActions = new List<int>();
        public List<int> AppExitActions = new List<int>();
        private ContentManagerBase _contentManager;
        public Menu.Menu _menu;
        private IClosable closable;

        /// <summary>
        /// Counts exit-action callbacks for the current close attempt; tryClose resets it to 0 each
        /// time.
        /// </summary>
        private int exitActionExecutedSuccessCount = 0;

        /// <summary>
        /// Static, so every Application instance shares it; only the Back and Home handlers reset
        /// it to 0 during an unfinished start sequence.
        /// </summary>
        public static int startActionExecuteSuccessfully = 0;

        /// <summary>
        /// Cached for the whole process once getCurrentDirectory has filled it.
        /// </summary>
        private static string rootPath = null;

        public ContentManagerBase ContentManager { get { return _contentManager; } set => _contentManager = value; }

        public List<Menu.Menu> Menus { get; set; }

        public Menu.Menu Menu { get { return this._menu; } set { this._menu = value; } }

        public void start()
        {
            // With no start actions the menu appears at once and the callback never runs.
            if (AppStartActions.Count == 0)
                ContentManager.showMenu(this.Menu);
            else
                ContentManager.showAction(AppStartActions, (MenuItem)null, true, new OnActionExecuted(startActionsExecuted));

        }

        private void startActionsExecuted(ActionBase action, bool isSuccess) {
            if (isSuccess) 
                startActionExecuteSuccessfully++;

            // With 3 start actions the menu is shown on the callback that brings the count to 3. A
            // failed action does not add to the count, so this path alone never reaches the menu
            // after a failure.
            if (!(startActionExecuteSuccessfully < AppStartActions.Count)) {
                setCurrentMenu(Settings.currentMenuId);
                ContentManager.showMenu(this.Menu);
            }
        }

        public void onBackPressed()
        {
            // While the start sequence is unfinished, the counter goes back to 0 and every start
            // action is replayed from the first.
            if (startActionExecuteSuccessfully < AppStartActions.Count)
            {
                startActionExecuteSuccessfully = 0;
                start();
            }
            else
                _contentManager.CurrentState.onBackPressed();
        }

        public void onHomePressed()
        {
            if (startActionExecuteSuccessfully < AppStartActions.Count)
            {
                startActionExecuteSuccessfully = 0;
                start();
            }
            else
                _contentManager.CurrentState.onHomePressed();
        }

        public bool onKeyPressed(KeyEventArgs kea, Keys keys)
        {
            // Handled takes the current state's answer, but this method returns true whatever that
            // answer is.
            kea.Handled = _contentManager.CurrentState.onKeyPressed(kea, keys);
            return true;
        }

        public void timeoutAction()
        {
            _contentManager.CurrentState.onClick(JaltaNex.State.StateActionDisplay.ButtonTypes.TIMEOUT);
        }

        public void tryClose(IClosable closable) {
            exitActionExecutedSuccessCount = 0;
            this.closable = closable;
            if (AppExitActions.Count == 0)
                closable.close();
            else
                ContentManager.showAction(AppExitActions, (MenuItem)null, new OnActionExecuted(exitActionExecuted));

        }

        private void exitActionExecuted(ActionBase action, bool isSuccess) {
            // Counts every callback, success or failure, so the close happens after as many
            // callbacks as there are exit actions.
            exitActionExecutedSuccessCount++;
            if (!(exitActionExecutedSuccessCount < AppExitActions.Count)) {
                if (closable != null)
                    closable.close();
            }
        }

        public Settings Settings { get; set; }

        public Keys Keys { get; set; }

        public EftPosSettings EftPosSettings { get; set; }

        public ActionBase getAction(int actionID)
        {
            return ActionFactory.getAction(actionID);
        }

        public static string getCurrentDirectory()
        {
            // Computed on the first call from the executing assembly's CodeBase URI. Unescaping
            // turns, for example, %20 into a space before the directory part is taken.
            if(string.IsNullOrEmpty(rootPath))
            {
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                rootPath = Path.GetDirectoryName(path);
            }

            return rootPath;
        }

        public void setCurrentMenu(string menuId)
        {
            if (Menus.Count > 0)
            {
                // An unknown id falls back to the first menu. If Menus is empty, Menu keeps its
                // previous value and setRelations is not called.
                this.Menu = getMenuFromMenus(menuId) ?? getMenuFromMenus(null);
                this.Menu.setRelations();
            }
        }

        internal Menu.Menu getMenuFromMenus(string menuId)
        {
            // A null id selects the first menu, while an id that matches none gives null.
            // ElementAt(0) throws on an empty list.
            if (menuId != null)
                return Menus.Where(o => o.id == menuId).FirstOrDefault();
            return Menus.ElementAt(0);
        }
    }
}
