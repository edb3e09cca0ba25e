/*
 * Is the deserialized root of the application XML, and getApplication turns it into an
 * Application. It builds settings, keys and EftPos settings, and sets the menus and default menu.
 * It then creates every keyboard and action relative to RootPath, registers each created action by
 * its ID, copies the start and exit action lists, loads the error file and hooks unhandled
 * exceptions. Settings and Menus are set before the default menu is chosen, because choosing it
 * reads both.
 */
using JaltaNex.Action;
using JaltaNex.Error;
using JaltaNex.Interaction.KeyBoard;
using JaltaNex.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Serialization;

namespace JaltaNex.Reader
{
    [Serializable]
    [XmlRoot("application")]
    public class ApplicationXmlContainer
    {
        private string _rootPath;
        [XmlArray("settings")]
        public List<SettingPair> settings = new List<SettingPair>();
        [XmlArray("keyboards")]
        public List<KeyBoardInfo> keyboards = new List<KeyBoardInfo>();
        [XmlArray("eftpossettings")]
        public List<SettingPair> eftposSettings = new List<SettingPair>();
        [XmlArray("actions")]
        public List<ActionXmlContainer> actions = new List<ActionXmlContainer>();
        [XmlArray("menus")]
        public List<JaltaNex.Menu.Menu> menus = new List<JaltaNex.Menu.Menu>();
        /// <summary>
        /// Used as the default menu only when the menus list is empty.
        /// </summary>
        [XmlElement("menu")]
        public JaltaNex.Menu.Menu menu = new JaltaNex.Menu.Menu();
        [XmlArrayItem("actionid")]
        [XmlArray("appstartactions")]
        public List<int> appStartActions = new List<int>();
        [XmlArray("appexitactions")]
        [XmlArrayItem("actionid")]
        public List<int> appExitActions = new List<int>();
        [XmlArray("keys")]
        public List<KeyPair> keys = new List<KeyPair>();
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("languagefile")]
        public string LanguageFile { get; set; }
        [XmlAttribute("errorfile")]
        public string ErrorFile { get; set; }
        [XmlIgnore]
        public string RootPath
        {
            get
            {
                // An assigned non-empty value wins; otherwise the directory of the executing
                // assembly is computed once and kept.
                if(string.IsNullOrEmpty(_rootPath))
                {
                    string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                    UriBuilder uri = new UriBuilder(codeBase);
                    string path = Uri.UnescapeDataString(uri.Path);
                    _rootPath = Path.GetDirectoryName(path);
                }

                return _rootPath;
            }
            set
            {
                _rootPath = value;
            }
        }

        public Application getApplication()
        {
            JaltaNex.Application application = new JaltaNex.Application();
            application.Settings = createSettings();
            application.Keys = createKeys();
            application.EftPosSettings = createEftPosSettings();
            // Must precede getDefaultMenu, which looks menus up through app.getMenuFromMenus.
            application.Menus = menus;
            application.Menu = getDefaultMenu(application);
            application.Menu.setRelations();
            foreach (KeyBoardInfo keyboard in keyboards)
            {
                // Keyboards are created before the actions, all with the same RootPath.
                KeyBoardManager.createSafe(keyboard, RootPath);
            }
            foreach (ActionXmlContainer action in actions)
            {
                ActionBase actionBase = ActionFactory.createFromAssembly(action, RootPath);
                // An action whose creation returns null is left out of the dictionary.
                if (actionBase != null)
                {
                    ActionFactory.AddToDictionary(action.ID, actionBase);
                }
            }
            application.AppStartActions = appStartActions;
            application.AppExitActions = appExitActions;
            // ErrorFile is relative to RootPath unless it is already rooted, in which case
            // Path.Combine returns it unchanged.
            ErrorInfo.deserializeSafe(Path.Combine(RootPath, ErrorFile));
            LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.INFO, "Application created");

            // The handler is added on every call, so calling getApplication twice registers it
            // twice.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            return application;
        }
        public void clearInstance() {
            // Drops the ActionFactory singleton, which holds the registered actions.
            ActionFactory.Instance = null;
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The message box blocks, so logging and killing the process wait until the user
            // dismisses it.
            MessageBox.Show(e.ExceptionObject.ToString());
            LogManager.Instance.logMsg(Encore.Log.LOG_LEVEL.ERROR, e.ExceptionObject.ToString());
            System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            currentProcess.Kill();
        }

        private Settings createSettings()
        {
            return new Settings(this.settings);
        }
        private Keys createKeys()
        {
            return new Keys(this.keys);
        }
        private EftPosSettings createEftPosSettings()
        {
            return new EftPosSettings(eftposSettings);
        }

        internal JaltaNex.Menu.Menu getDefaultMenu(JaltaNex.Application app)
        {
            // When the menus list is non-empty, the id comes from settings. A null id picks the
            // first menu, and an id that matches no menu gives null.
            string defaultMenuId = app.Settings.defaultMenuId;
            if (menus.Count > 0)
                return app.getMenuFromMenus(defaultMenuId);
            else
                return menu;
        }
    }
}
