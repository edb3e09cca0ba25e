/*
 * Drives the screen for a sequence of actions: it shows the current action's inputs and buttons,
 * validates and runs the action on a background worker, then displays the outcome and lets the
 * user move between actions. The constructor chains each action's execute event to every later
 * action's dependent handler, wraps the list in an ActionIterator and shows the first action.
 * Buttons, keys and TimeOut all go through onClick, which dispatches by ButtonTypes. nextAction
 * advances only when the current action's state is POST_EXECUTE_SUCCESS. A runInBackground action
 * executes as soon as it is shown and, on success, moves on by itself. ParamaterIterator tracks
 * which input has focus and is null for actions without inputs.
 */
using JaltaNex.Action;
using JaltaNex.ControlBase;
using JaltaNex.Interaction;
using JaltaNex.Log;
using JaltaNex.Reader;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaltaNex.State
{
    class StateActionDisplay : JaltaNex.Interaction.IInteractionListener
    {
        /// <summary>
        /// BACK, EXIT and TIMEOUT still execute the current action, but they skip input validation
        /// and tag the action with a control result code.
        /// </summary>
        public enum ButtonTypes
        {
            EXECUTE, NEXT , PREVIOUS, BACK, EXIT, TIMEOUT
        };

        ICustomIterator<ActionBase> __actionIterator;
        ICustomIterator<ParamaterBase> __paramIterator;
        int __lastShowedActionIndex;
        /// <summary>
        /// When true, stepping back writes the newly shown iterator index to
        /// Application.startActionExecuteSuccessfully.
        /// </summary>
        public bool isStartAction = false;
        ContentManagerBase __contentManager;

        ICustomIterator<ActionBase> ActionIterator {
            get => __actionIterator;
            set => __actionIterator = value;
        }
        ICustomIterator<ParamaterBase> ParamaterIterator {
            get => __paramIterator;
            set => __paramIterator = value;
        }
        int LastShowedActionIndex {
            get => __lastShowedActionIndex;
            set => __lastShowedActionIndex = value;
        }
       
        /// <summary>
        /// The iterator must exist before show(), because show() reads ActionIterator.Current right
        /// away.
        /// </summary>
        public StateActionDisplay(ContentManagerBase contentManagerBase,List<ActionBase> actions)
        {
            ContentManager = contentManagerBase;
            ContentManager.ActionControlBase.removeAllItems();                      
            setActionExecuteListeners(actions);            
            ActionIterator  = new ActionIterator(actions);
            show();
        }

        /// <summary>
        /// For every ordered pair with i before j, action j's onDependentActionExecuted is put on
        /// action i's ActionExecuteHandler. With actions A, B, C: A carries B's and C's handlers, B
        /// carries C's, and C carries none. Removing before adding leaves one subscription per pair
        /// even if the same actions are wired again.
        /// </summary>
        private void setActionExecuteListeners(List<ActionBase> actions)
        {
            for (int i = 0; i < actions.Count - 1; i++)
            {
                for (int j = i + 1; j < actions.Count; j++)
                {
                    actions[i].ActionExecuteHandler -= actions[j].onDependentActionExecuted;
                    actions[i].ActionExecuteHandler += actions[j].onDependentActionExecuted;
                }
            }
        }

        private void show()
        {
            LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.TRACE, "Showing action:" + ActionIterator.Current.Title);
            ContentManager.ActionControlBase.removeAllItems();
            ContentManager.onShowAction();
            ActionBase action = ActionIterator.Current;
            // show() always resets the state, so an action that is shown again must run again
            // before NEXT accepts it.
            action.state = ActionState.PRE_EXECUTE;
            // Cleared for every action, so an action without inputs leaves no iterator from the
            // previous one. The arrow-key focus helpers return early on null.
            ParamaterIterator = null;
            if (action.hasInputs())
            {
                // Created before showInputsForAction, because that method focuses
                // ParamaterIterator.Current.
                ParamaterIterator = new ParamIterator(action);       
                showInputsForAction(action);                
            }
            ContentManager.ActionControlBase.showExecuteButton(new ClickHandler(this, ButtonTypes.EXECUTE),StringGenerator.translateString("#execute"));            
            // false keeps NEXT hidden until the action has run. PREVIOUS still appears whenever an
            // earlier action exists.
            showNavigationButtons(false);
            showExtraNavigationButtons(ActionIterator.Current.ShowBackControl, ActionIterator.Current.ShowExitControl);            
            ContentManager.ActionControlBase.showTitle(StringGenerator.translateString(action.Title));
            // Runs through the same path as the execute button, so inputs are still validated.
            if (action.runInBackground)
               onClick(ButtonTypes.EXECUTE); // execute at the beginning
        }

        /// <summary>
        /// The default true is used after execution, when NEXT may be offered if a later action
        /// exists.
        /// </summary>
        private void showNavigationButtons( bool putNext = true)
        {            
            if (ActionIterator.hasNext() && putNext)            
                ContentManager.ActionControlBase.showNextButton(new ClickHandler(this, ButtonTypes.NEXT),StringGenerator.translateString("#next"));            
            if (ActionIterator.hasPrevious())
                ContentManager.ActionControlBase.showPrevButton(new ClickHandler(this, ButtonTypes.PREVIOUS),StringGenerator.translateString("#previous"));         
        }

        private void showExtraNavigationButtons(bool showBackNavigation,bool showExitNavigation)
        {
            if (showBackNavigation)
                ContentManager.ActionControlBase.showBackExecuteButton(new ClickHandler(this, ButtonTypes.BACK),StringGenerator.translateString("#Back"));
            if (showExitNavigation)
                ContentManager.ActionControlBase.showExitExecuteButton(new ClickHandler(this, ButtonTypes.EXIT),StringGenerator.translateString("#Exit"));              
        }

        /// <summary>
        /// Forwards any click to the owning listener with its fixed ButtonTypes value and ignores
        /// the clicked object. The owner's onClick unboxes that value again.
        /// </summary>
        private class ClickHandler : IClickable
        {
            IClickable __listener;
            ButtonTypes __type;
            public ClickHandler(IClickable listener,ButtonTypes type)
            {
                this.listener = listener;
                this.type = type;
            }
            public void onClick(object o)
            {
                listener.onClick(type);
            }

            public IClickable listener { get => __listener;  set => __listener = value; }
            public ButtonTypes type { get => __type; set => __type = value; }
        }


        /// <summary>
        /// Adds one input control per parameter, lets the action prefill the values, then focuses
        /// the iterator's current parameter. Any exception is logged and shown as an error message
        /// instead of propagating, which can leave only some inputs on screen.
        /// </summary>
        private void showInputsForAction(ActionBase action)
        {
            try
            { 
                for (int i = 0; i < action.ActionParams.Count; i++)
                {
                    var param = action.ActionParams[i];
                    // Setting the handler to null drops handlers from an earlier show(), so
                    // showing the action again does not call onParamClick twice per click.
                    param.IParamClick = null;
                    param.IParamClick += onParamClick;
                    ContentManager.ActionControlBase.showInputControl(StringGenerator.translateString(param.Title), param.getControl());
                }
                action.fill(action.ActionParams);
                ParamaterIterator.Current.setFocus();
            } catch (Exception ee)
            {
                LogManager.Instance.logExeption(Encore.Log.LOG_LEVEL.ERROR, "cannot display inputs for action", ee);
                ContentManager.showErrorMessage(StringGenerator.ERROR, StringGenerator.ErrorOnAction);
            }
        }

        /// <summary>
        /// Moves the input cursor to the clicked parameter. If focus returns false, neither focus
        /// nor keyboard changes.
        /// </summary>
        private void onParamClick(ParamaterBase iParamater)
        {
            if (ParamaterIterator.focus(iParamater))
            {                 
                ParamaterIterator.Current.setFocus();
                ParamaterIterator.Current.showVirtaulKB();
            }
        }

        /// <summary>
        /// Validation runs only for EXECUTE, because NEXT and PREVIOUS never reach here. The first
        /// enabled parameter whose validator rejects its value stops execution with an "invalid:
        /// title" message.
        /// </summary>
        private void execute(ActionBase action, ButtonTypes type = ButtonTypes.EXECUTE)
        {
            try
            {
                if (action.hasInputs() && ValidatableType(type))
                {
                    List<ParamaterBase> aParams = action.ActionParams;
                    foreach (ParamaterBase paramater in aParams)
                    {
                        // The validator is called for disabled parameters too, but the IsEnabled
                        // test discards their rejection.
                        if (!paramater.Validator.validate(paramater.getValue()) && paramater.IsEnabled)
                        {
                            string msg = StringGenerator.INVALID + ":" + StringGenerator.translateString(paramater.Title);
                            ContentManager.showErrorMessage(msg, StringGenerator.ERROR);
                            return;
                        }
                    }
                }
                 executeAsync(action,type);
            }
            catch (Exception ee )
            {
                // Reached when validation or worker setup throws. Exceptions inside the worker
                // itself are handled in executeAsync.
                string msg = string.Format("Action cannot be executed:{0}-{1}", action.ID, action.Title);
                LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.ERROR, msg);
                LogManager.Instance.logExeption(Encore.Log.LOG_LEVEL.ERROR, ee);
                ContentManager.showErrorMessage(StringGenerator.ErrorCodeToStr(JaltaNex.Error.ERROR_CODE.ERROR_ON_EXECUTE_ACTION), StringGenerator.ERROR);
            }
        }
        /// <summary>
        /// True for EXECUTE, NEXT and PREVIOUS. False for BACK, EXIT and TIMEOUT, so those three
        /// run the action even when inputs are invalid.
        /// </summary>
        public bool ValidatableType(ButtonTypes type)
        {
            return !(type == ButtonTypes.BACK || type == ButtonTypes.EXIT || type == ButtonTypes.TIMEOUT ); 
        }
        /// <summary>
        /// Runs action.execute on a BackgroundWorker and handles the outcome in RunWorkerCompleted.
        /// When started from the WPF UI thread, BackgroundWorker raises that handler back on the UI
        /// thread. The captured local result is written by DoWork and read by the completion
        /// handler: 0 means success, and any other value is treated as an error code.
        /// </summary>
        private void executeAsync(ActionBase action,ButtonTypes type = ButtonTypes.EXECUTE)
        {                  
            List<ParameterInfo> aParams = action.getParams();
            int result = 0;
            // BACK, EXIT and TIMEOUT set actionControlResult to 101, 102 and 103 before the run.
            // EXECUTE leaves the value untouched.
            switch (type)
            {
                case ButtonTypes.BACK:
                    action.actionControlResult = 101;
                    break;
                case ButtonTypes.EXIT:
                    action.actionControlResult = 102;
                    break;
                case ButtonTypes.TIMEOUT:
                    action.actionControlResult = 103;
                    break;
            }
            var worker = new BackgroundWorker();
            worker.DoWork   += (o, a) =>
            {
                try
                {                  
                    LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.TRACE, "executeAsync1");
                    result = action.execute(aParams);
                    // Holds the worker one more second after execute returns, so the wait
                    // indicator stays up at least that long.
                    Thread.Sleep(1000);
                }
                catch (Exception e) {
                    LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.ERROR, "executeAsync2" + e.StackTrace);
                    // Any exception from execute becomes the ERROR_ON_EXECUTE_ACTION code. The
                    // stack trace is only logged.
                    result = (int)JaltaNex.Error.ERROR_CODE.ERROR_ON_EXECUTE_ACTION;
                }               
            };
            worker.RunWorkerCompleted += (o,a ) =>
            {                                
                ContentManager.ActionControlBase.removeAllItems();
                // A nonzero result is looked up as an error code to build the detail view. On
                // success, the action's result control is added only if the action marks its
                // result as displayable and returns a non-null control.
                if (result != 0) {
                    ContentManager.ActionControlBase.removeAllItems();
                    ContentManager.ActionControlBase.showErrorDetail(JaltaNex.Error.ErrorInfo.getErrorDetail(result));
                }
                else
                {                    
                    if (action.IsResultDisplayable)
                    {
                        Control control = action.getResultDisplayable();
                        if (control != null)
                            ContentManager.ActionControlBase.showResultControl(control);
                    }
                }
                // The text always comes from action.getErrorCode(). The flag marks it as an error
                // only when result is nonzero.
                ContentManager.ActionControlBase.showExecutionResult( action.getErrorCode(), result != 0);
                ContentManager.ActionControlBase.hideWait();
                action.notify();
                // The X format logs the result in hexadecimal, so 255 appears as FF.
                string log = string.Format("Action executed:{0:X}-{1}", result, action.Title);
                LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.TRACE, log);
                // A successful background action chains on by simulating NEXT. nextAction still
                // checks for POST_EXECUTE_SUCCESS and shows its error otherwise. In every other
                // case, NEXT and PREVIOUS are offered.
                if (result == 0 && action.runInBackground && ActionIterator.hasNext())
                {                    
                    onClick(ButtonTypes.NEXT);
                }
                else
                {
                    
                    showNavigationButtons();
                }

            };            
            // The wait indicator is shown before the worker starts, and only the completion
            // handler hides it.
            ContentManager.ActionControlBase.showWait();
            worker.RunWorkerAsync();                             
        }
        public ContentManagerBase ContentManager { get => __contentManager; set => __contentManager = value; }

        /// <summary>
        /// Receives input from ClickHandler, key presses and TimeOut. o is unboxed to ButtonTypes,
        /// so null or an unrelated boxed type throws.
        /// </summary>
        public void onClick(object o)
        {
            ButtonTypes type = (ButtonTypes)o;            
            switch (type)
            {
                case ButtonTypes.EXECUTE:
                   execute(ActionIterator.Current,ButtonTypes.EXECUTE);
                    break;
                case ButtonTypes.NEXT:
                    nextAction();
                    break;
                case ButtonTypes.PREVIOUS:
                    previousAction();
                    break;
                case ButtonTypes.BACK:
                case ButtonTypes.EXIT:
                case ButtonTypes.TIMEOUT:
                    execute(ActionIterator.Current, type);
                    break;
            }
        }
        /// <summary>
        /// Steps back without checking the current action's state. Reading Previous moves the
        /// iterator, and show() then renders the new Current.
        /// </summary>
        private void previousAction()
        {
            if (ActionIterator.hasPrevious())
            {
                ActionBase temp = ActionIterator.Current;
                temp = ActionIterator.Previous;
                if (isStartAction)
                    Application.startActionExecuteSuccessfully = (ActionIterator as ActionIterator).CurrentIndex;
                show();
            }
        }
        /// <summary>
        /// Does nothing at the last action. Otherwise it advances only when the current action
        /// succeeded and shows the "execute current action" error in every other state.
        /// </summary>
        private void nextAction()
        {
            if (ActionIterator.hasNext())
            {
                ActionBase temp = ActionIterator.Current;
                if (temp.state == ActionState.POST_EXECUTE_SUCCESS)
                {
                    temp = ActionIterator.Next;
                    show();
                }
                else
                    __contentManager.showErrorMessage(StringGenerator.EXECUTE_CURRENT_ACTION, StringGenerator.ERROR);
            }
        }
        /// <summary>
        /// Once the current action has run, with either outcome, back shows the same action again
        /// and resets it to PRE_EXECUTE. Only an action that has not run steps to the previous one,
        /// and at the first action back returns to the menu. Example: after running action 2, one
        /// press shows action 2 again and a second press goes to action 1.
        /// </summary>
        public void onBackPressed()
        {
            if (ActionIterator.Current.state ==  ActionState.POST_EXECUTE_FAIL ||
                ActionIterator.Current.state == ActionState.POST_EXECUTE_SUCCESS)
            {
                show();
            }
            else if (ActionIterator.hasPrevious())
            {
                ActionBase temp = ActionIterator.Previous;
                if (isStartAction)
                    Application.startActionExecuteSuccessfully = (ActionIterator as ActionIterator).CurrentIndex;
                show();
            }
            else
                ContentManager.showMenu();
            
        }

        public void onHomePressed()
        {
            ContentManager.showTopMenu();
        }

        /// <summary>
        /// Routed like a click, so the current action executes with control result 103 and no
        /// validation.
        /// </summary>
        public void TimeOut()
        {
            onClick(ButtonTypes.TIMEOUT);
        }

        /// <summary>
        /// Compares the WPF Key, as an int, with the codes held in keys, in this order, so the
        /// first matching code wins. UP maps to NEXT, DOWN to PREVIOUS, and RIGHT and LEFT move
        /// input focus. ENTER goes through onClick, so it validates just like the button. Returns
        /// false only for keys it does not handle.
        /// </summary>
        public bool onKeyPressed(KeyEventArgs kea, Keys keys)
        {            
            int key = (int)kea.Key;
            if (key == keys.BACK)
            {
                onBackPressed();
                return true;
            }
            else if (key == keys.ENTER)
            {
                onClick(ButtonTypes.EXECUTE);
                return true;
            }
            else if (key == keys.UP)
            {
                onClick(ButtonTypes.NEXT);
                return true;
            }
            else if (key == keys.DOWN)
            {
                onClick(ButtonTypes.PREVIOUS);
                return true;
            }
            else if (key == keys.ESCAPE)
            {
                onHomePressed();
                return true;
            }
            else if (key == keys.RIGHT)
            {
                focusNextInput(ParamaterIterator);
                return true;
            }
            else if (key == keys.LEFT)
            {
                focusPreviousInput(ParamaterIterator);
                return true;
            }
            else
            {
                return false;
            }
            
        }

        /// <summary>
        /// Walks backward from the current input to the nearest enabled one and focuses it. With
        /// inputs A, B (disabled) and C, where C is current, LEFT skips B and focuses A.
        /// </summary>
        private void focusPreviousInput(ICustomIterator<ParamaterBase> iParamIterator)
        {

            if (iParamIterator == null)
                return;
            if (iParamIterator.hasPrevious())
            {
                ParamaterBase current = iParamIterator.Current;
                while (iParamIterator.hasPrevious())
                {
                    ParamaterBase o = iParamIterator.Previous;
                    if (o.IsEnabled)
                    {
                        o.setFocus();
                        return;
                    }
                }                
                // No earlier input is enabled, so the cursor returns to the starting input and
                // focus stays where it was.
                iParamIterator.focus(current);
            }
        }

        /// <summary>
        /// Mirrors focusPreviousInput going forward. With A current and B disabled, RIGHT focuses
        /// C. If nothing later is enabled, the cursor goes back to A.
        /// </summary>
        private void focusNextInput(ICustomIterator<ParamaterBase> iparamIterator)
        {
            if (iparamIterator == null)
                return;
            if (iparamIterator.hasNext())
            {
                ParamaterBase current = iparamIterator.Current;
                while (iparamIterator.hasNext())
                {
                    ParamaterBase o = iparamIterator.Next;
                    if (o.IsEnabled)
                    {
                        o.setFocus();
                        return;
                    }
                }                
                iparamIterator.focus(current);
            }
        }
    }
}
