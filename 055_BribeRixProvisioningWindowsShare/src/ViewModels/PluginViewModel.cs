using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;

namespace BribeRix.Provisioning.Windows.Shared.ViewModels
{
    /// <summary>
    /// One plugin of a loaded profile: the plugin, its profile section and the shared section.
    /// The editor is created and loaded on first use.
    /// </summary>
    public class PluginViewModel : ViewModelBase
    {
        private IEditor _editor;

        public PluginViewModel(IPlugin plugin, object profile, Portable.Core.Xml.Shared sharedData)
        {
            Plugin = plugin;
            Profile = profile;
            SharedData = sharedData;
        }

        public IPlugin Plugin { get; private set; }

        public object Profile { get; private set; }

        public Portable.Core.Xml.Shared SharedData { get; private set; }

        public string Name
        {
            get { return Plugin.GetDisplayName(); }
        }

        public string TextIcon
        {
            get { return Plugin.GetIcon(); }
        }

        public int Position
        {
            get
            {
                var activePlugin = Profile as ActivePlugin;
                return activePlugin != null ? activePlugin.Position : 0;
            }
        }

        public bool IsCritical
        {
            get
            {
                var activePlugin = Profile as ActivePlugin;
                return activePlugin != null && activePlugin.Critical;
            }
        }

        public IEditor Editor
        {
            get
            {
                if (_editor == null)
                {
                    _editor = Plugin.GetEditor();
                    _editor.Load(Profile, SharedData);
                }

                return _editor;
            }
        }

        public IErrorReporter ErrorReporter
        {
            get { return Editor.GetErrorReporter(); }
        }
    }
}
