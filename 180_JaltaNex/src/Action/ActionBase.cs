/*
 * Base for pluggable actions. A subclass implements run, and execute wraps it: a return of zero
 * marks the action as succeeded, any other return marks it as failed, and an exception is logged
 * instead of thrown. Parameters are held as ParamaterBase objects. getParams turns them into
 * ID/value pairs for run, and GetValueByID looks a value up again by its ID. After execution,
 * notify reports the outcome to the registered handler as a boolean derived from Result.
 */
using System;
using System.Collections.Generic;
using JaltaNex.Log;
using Encore.Log;
using System.Windows;
using JaltaNex.Error;
using JaltaNex.ControlBase;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace JaltaNex.Action
{
    public abstract class ActionBase
    {
        public IProgressView ProgressView { get; set; }
        /// <summary>
        /// Exposes the live list, so callers add parameters to it directly; ActionFactory fills it
        /// in the order the inputs are declared.
        /// </summary>
        internal List<ParamaterBase> ActionParams
        {
            get { return mList; }
        }
        List<ParamaterBase> mList = new List<ParamaterBase>();
        /// <summary>
        /// True only when at least one parameter is held.
        /// </summary>
        public bool hasInputs()
        {
            if (ActionParams == null) return false;
            if (ActionParams.Count == 0) return false;
            return true;

        }
        public int execute(List<ParameterInfo> actionParams)
        {
            // Preset to -1 so that, if run throws, the returned Result is -1 and state is left
            // unchanged.
            this.Result = -1;
            try {
                this.Result = run(actionParams);
                if (this.Result == 0)
                {
                    state = ActionState.POST_EXECUTE_SUCCESS;
                }
                else
                {
                    state = ActionState.POST_EXECUTE_FAIL;
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.logExeption(LOG_LEVEL.LOG_LL_ERROR, e);
            }
            return this.Result;
        }

        internal ParamaterBase getParambyID(int id)
        {
            foreach (ParamaterBase p in ActionParams)
            {
                if (p.ID == id)
                    return p;
            }
            return null;
        }

        internal List<ParameterInfo> getParams()
        {
            List<ParameterInfo> list = new List<ParameterInfo>();
            foreach(ParamaterBase p in ActionParams)
            {
                // Each entry takes the current value from getValue at the time of the call, so it
                // reflects the parameter's state only at that moment.
                list.Add( new ParameterInfo(p.ID, p.getValue()));
            }
            return list;
        }

        /// <summary>
        /// Returns the value of the first entry whose ID matches, or null when none does; with
        /// duplicate IDs the later entries are never reached.
        /// </summary>
        public static string GetValueByID(int id, List<ParameterInfo> parameters)
        {
            foreach(ParameterInfo i in parameters)
            {
                if (i.ID == id)
                    return i.Value;
            }
            return null;
        }
        public int ID { get; set; }
        public string Title { get; set; }
        public bool runInBackground { get; set; }
        /// <summary>
        /// sucessful = 0, error = -1;
        /// </summary>
        public int Result { get; set; }
        /// <summary>
        /// 動作完了時実行
        /// </summary>
        public OnActionExecuted ActionExecuteHandler;
        internal void notify()
        {
            // Success is passed as Result == 0, so a Result of 3 reports false.
            if(ActionExecuteHandler != null)
                ActionExecuteHandler(this,Result == 0 );
        }
        public abstract bool IsResultDisplayable
        {
            get;
        }
        public abstract Control getResultDisplayable();

        //共用のコントロール設定保存用
        public bool ShowBackControl { get; set; }
        public bool ShowExitControl { get; set; }
        //共用のコントロール設定結果
        public int actionControlResult { get; set; }
        public int timeout { get; set; }

        public abstract int run(List<ParameterInfo> actionParams);
        public abstract void fill(List<ParamaterBase> paramaters);
        public abstract string getErrorCode();
        
        public abstract void onDependentActionExecuted(ActionBase action, bool isSuccess);


        internal ActionState state = ActionState.PRE_EXECUTE;
       
    }
}
