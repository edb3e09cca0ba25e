/*
 * Builds actions and their input parameters by loading types by name from plugin DLLs, and keeps a
 * registry of built actions keyed by ID in a lazily created singleton. createFromAssembly is the
 * entry point: it resolves the DLL path, instantiates the action, builds each input through
 * createFromAssemblyUnSafe, then copies the title and background flag. Any exception along the way
 * is logged and yields null. Registration is a separate step through AddToDictionary, and
 * getAction reads it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using JaltaNex.Reader;
using JaltaNex.Log;
using Encore.Log;

namespace JaltaNex.Action
{
    class ActionFactory
    {
        private static ActionFactory _instance;
        public static ActionFactory Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ActionFactory();
                return _instance;
            }
            // Assigning any value, even a new instance, only clears the singleton, so the next get
            // creates a fresh, empty registry.
            set
            {
                _instance = null;
            }
        }
        Dictionary<int, ActionBase> actionList = new Dictionary<int, ActionBase>();

       
        internal static ActionBase createFromAssembly(ActionXmlContainer item, string rootPath = "")
        {
            try
            {
                if (string.IsNullOrEmpty(item.AssemblyPath))
                {
                    // The resolved path is written back into item; with rootPath "plugins" and
                    // AssemblyName "Calc" it becomes plugins\Calc.dll.
                    item.AssemblyPath = Path.Combine(rootPath, item.AssemblyName + ".dll");
                }
                Assembly.LoadFrom(item.AssemblyPath);
                ActionBase action = (ActionBase)Activator.CreateInstanceFrom(item.AssemblyPath,item.TypeName).Unwrap();
                // Inputs are added in the order they appear in item.inputs; a failure on any one
                // of them discards the whole action.
                for (int i = 0; i < item.inputs.Count; i++)
                {
                    action.ActionParams.Add(createFromAssemblyUnSafe(item.inputs[i], rootPath));
                }
                action.Title = item.Title;
                action.runInBackground = item.runInBackground;
                string msg = String.Format("action created from assembly [{0}-{1}]", item.ID, item.TypeName);
                LogManager.Instance.logMsg(LOG_LEVEL.LOG_LL_DEBUG, msg);
                return action;
            }
            catch (Exception e)
            {
                string msg = String.Format("action cannot be created from assembly [{0}-{1}]", item.ID, item.TypeName);
                LogManager.Instance.logMsg(LOG_LEVEL.LOG_LL_ERROR, msg);
                LogManager.Instance.logExeption(LOG_LEVEL.LOG_LL_ERROR, e);
                return null;
            }
        }
       
        /// <summary>
        /// Exceptions are not caught here but propagate to createFromAssembly. The validator type
        /// is loaded from the same DLL as the parameter, and the title is overwritten only when the
        /// input supplies a non-empty one.
        /// </summary>
        private static ParamaterBase createFromAssemblyUnSafe(InputInfo inputInfo, string rootPath)
        {
            string assemblyPath = Path.Combine(rootPath, inputInfo.assemblyName + ".dll");
            Assembly.LoadFrom(assemblyPath);
            ParamaterBase p = (ParamaterBase)Activator.CreateInstanceFrom(assemblyPath, inputInfo.typeName).Unwrap();
            if (!String.IsNullOrEmpty(inputInfo.validator))
            {
                IValidatable v = (IValidatable)Activator.CreateInstanceFrom(assemblyPath, inputInfo.validator).Unwrap();
                p.Validator = v;
            }
            p.KeyBoardID = inputInfo.keyboardID;
            if (!String.IsNullOrEmpty(inputInfo.title))
                p.Title = inputInfo.title;
            p.ID = inputInfo.ID;
            return p;
        }
        
        internal static ActionBase getAction(int actionID)
        {
            return Instance.getActionByID(actionID);
        }

        private ActionBase getActionByID(int actionID)
        {
            ActionBase action;
            if (actionList.TryGetValue(actionID, out action))
            {
                return action;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate action ID rather than replacing the earlier entry.
        /// </summary>
        internal static void AddToDictionary(int actionID, ActionBase action)
        {
            Instance.actionList.Add(actionID, action);
        }
    }

}
