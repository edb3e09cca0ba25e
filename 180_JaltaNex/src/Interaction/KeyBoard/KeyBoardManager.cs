/*
 * Registry of virtual keyboards loaded from plugin DLLs and keyed by string ID, behind a lazily
 * created singleton. createSafe loads and registers each keyboard, and getById hands them out. It
 * returns a new EmptyKeyboard whenever lookup is switched off or the ID is missing, empty or
 * unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using JaltaNex.Reader;
namespace JaltaNex.Interaction.KeyBoard
{
    class KeyBoardManager
    {
        private static KeyBoardManager _instance;
        public static KeyBoardManager Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new KeyBoardManager();
                }
                return _instance;
            }
        }

        Dictionary<string, IKeybordBase> keyboards = new Dictionary<string, IKeybordBase>();
        internal static void createSafe(KeyBoardInfo item, string rootPath)
        {
            try
            {
                string assemblyPath = Path.Combine(rootPath, item.AssemblyName + ".dll");
                Assembly.LoadFrom(assemblyPath);
                // A load failure or duplicate ID is logged and skipped; with a duplicate, the
                // first keyboard stays registered.
                IKeybordBase kb = (IKeybordBase)Activator.CreateInstanceFrom(assemblyPath, item.TypeName).Unwrap();
                Instance.addNew(item.ID, kb);
            }
            catch (Exception e)
            {
                Log.LogManager.Instance.logExeption(Encore.Log.LOG_LEVEL.LOG_LL_ERROR, "Cannot crete keyboard from assembly", e);
            }
        }

        private void addNew(string key, IKeybordBase kb)
        {
            keyboards.Add(key, kb);
        }

        internal IKeybordBase getById(string id)
        {
            if (!isEnable)
                return new EmptyKeyboard();
            if (String.IsNullOrEmpty(id))
                return new EmptyKeyboard();
            if (!keyboards.ContainsKey(id))
                return new EmptyKeyboard();

            IKeybordBase kb;
            keyboards.TryGetValue(id, out kb);
            if (kb == null)
                return new EmptyKeyboard();
            // The registered instance is shared, so every caller asking for this ID gets the same
            // object.
            return kb;
        }
        /// <summary>
        /// Starts false, so every lookup yields an empty keyboard until enable is called.
        /// </summary>
        bool isEnable = false;
        internal static void disable()
        {
            Instance.isEnable = false;
        }

        internal static void enable()
        {
            Instance.isEnable = true;
        }
    }
}
