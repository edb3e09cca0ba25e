/*
 * Abstract base that ties menus and actions to UI controls supplied by a subclass. showMenu fills
 * MenuControlBase from a Menu, and showAction builds actions from ids through ActionFactory. Each
 * replaces CurrentState with a menu or action display state, which then receives user input. The
 * last menu shown is remembered so it can be redisplayed, or its topmost ancestor shown, later.
 * Failures while building actions are reported through showErrorMessage with translated text
 * rather than thrown.
 */
using JaltaNex.Action;
using JaltaNex.Error;
using JaltaNex.Interaction;
using JaltaNex.Menu;
using JaltaNex.Log;
using JaltaNex.State;
using System;
using System.Collections.Generic;

namespace JaltaNex.ControlBase
{
    public abstract class ContentManagerBase
    {
        private JaltaNex.Menu.Menu lastDisplayedMenu;
        private JaltaNex.Interaction.IInteractionListener currentState;

        internal JaltaNex.Interaction.IInteractionListener CurrentState
        {
            get { return currentState; }
            set { currentState = value; }
        }
        public abstract IMenuControlBase MenuControlBase { get; set; }
        public abstract IActionControlBase ActionControlBase { get; set; }

        public abstract void onShowMenu();
        public abstract void onShowAction();
        public abstract void showErrorMessage(string errorMessage, string title);

        protected ContentManagerBase()
        {

        }

        internal void showMenu(JaltaNex.Menu.Menu menu)
        {
            // onShowMenu runs and the state switches even when MenuControlBase is null. In that
            // case only the filling is skipped, and lastDisplayedMenu keeps its old value.
            onShowMenu();
            CurrentState = new JaltaNex.State.StateMenuDisplay(this, menu);

            if (MenuControlBase == null)
            {
                showErrorMessage("MenuControlBase not implemented yet.", "ERROR");
            }
            else
            {
                MenuControlBase.removeAllItems();
                for (int i = 0; i < menu.menuList.Count; i++)
                {
                    // Item text is the level string, then ". ", then the translated title. The
                    // item itself is passed along with the text to the control.
                    string text = menu.menuList[i].getLevelString() + ". " + StringGenerator.translateString(menu.menuList[i].Title);
                    MenuControlBase.addNewMenuItem(text, menu.menuList[i], menu.menuList[i].HasChild);
                }
                MenuControlBase.focusIndex(menu.FocusedIndex);
                lastDisplayedMenu = menu;
            }
        }

        internal void showAction(List<int> actionIds, MenuItem mItem, OnActionExecuted eventListener = null)
        {
            try
            {
                // Any exception, including the one thrown for a null action from the factory, ends
                // here, and CurrentState is then left as it was.
                List<ActionBase> actions = getActionsFromIdList(actionIds, eventListener, (mItem == null) ? "" : mItem.Title);
                CurrentState = new JaltaNex.State.StateActionDisplay(this, actions);
            }
            catch (Exception ex)
            {
                showErrorMessage(StringGenerator.ErrorCodeToStr(ERROR_CODE.CANNOT_CREATE_ACTION), StringGenerator.ErrorCodeToStr(ERROR_CODE.ERROR));
            }
        }

        internal void showAction(List<int> actionIds, MenuItem mItem, bool isStartAction, OnActionExecuted eventListener = null)
        {
            showAction(actionIds, mItem, eventListener);
            // The cast yields null when CurrentState is not an action display, for example a menu
            // state kept after a failed build, and the flag is then not set.
            StateActionDisplay actionState = CurrentState as StateActionDisplay;
            if (actionState != null)
                actionState.isStartAction = isStartAction;
        }

        public void showAction(List<ActionBase> actions)
        {
            try
            {
                CurrentState = new JaltaNex.State.StateActionDisplay(this, actions);
            }
            catch (Exception ex)
            {
                showErrorMessage(StringGenerator.ErrorCodeToStr(ERROR_CODE.CANNOT_CREATE_ACTION), StringGenerator.ErrorCodeToStr(ERROR_CODE.ERROR));
            }
        }

        private List<ActionBase> getActionsFromIdList(List<int> actionIds, OnActionExecuted eventListener, string defaultTitle)
        {
            List<ActionBase> actions = new List<ActionBase>();
            ActionBase actionBase;
            foreach (int aid in actionIds)
            {
                actionBase = ActionFactory.getAction(aid);

                if (actionBase == null)
                    throw new Exception("Cannot create action for id[" + aid + "]");
                // Clearing first drops any handlers already on the action, so the given listener
                // ends up as the only handler.
                actionBase.ActionExecuteHandler = null;
                if (eventListener != null)
                {
                    actionBase.ActionExecuteHandler -= eventListener;
                    actionBase.ActionExecuteHandler += eventListener;
                }
                // Each action reports its progress to the current action control.
                actionBase.ProgressView = ActionControlBase;

                // An empty title falls back to the menu item's title, or to an empty string when
                // no item was given.
                if (string.IsNullOrEmpty(actionBase.Title))
                    actionBase.Title = defaultTitle;

                actions.Add(actionBase);
            }

            return actions;
        }

        private void onActionExecuted(ActionBase actin, bool isSuccess) { }

        internal void showMenu()
        {
            if (lastDisplayedMenu == null)
                return;

            // Only swaps the state and calls onShowMenu, without refilling the menu control.
            // Nothing happens before a first showMenu(menu).
            CurrentState = new StateMenuDisplay(this, lastDisplayedMenu);

            onShowMenu();
        }

        internal void showTopMenu()
        {
            if (lastDisplayedMenu == null)
                return;

            // Goes through the full showMenu, so the control is refilled with the top menu.
            Menu.Menu menuTop = Menu.Menu.getMostTop(lastDisplayedMenu);
            showMenu(menuTop);
        }
    }
}
