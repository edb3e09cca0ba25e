using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
    /// <summary>
    /// The "add plugin" dialog: the installed plugins not yet in the profile; OK appends the
    /// checked ones to the profile's steps.
    /// </summary>
    public class AddPluginViewModel : DialogViewModel<MessageBoxResult>
    {
        private readonly ObservableCollection<EditPluginViewModel> _profilePlugins;

        public AddPluginViewModel(IEnumerable<IPlugin> plugins, ObservableCollection<EditPluginViewModel> profilePlugins)
        {
            _profilePlugins = profilePlugins;
            Plugins = plugins
                .Where(plugin => profilePlugins.All(p => p.IPlugin.GetAssemblyName() != plugin.GetAssemblyName()))
                .Select(plugin => new EditPluginViewModel { IPlugin = plugin })
                .ToList();
        }

        public List<EditPluginViewModel> Plugins { get; private set; }

        public void AddPluginsButton(string caption, MessageBoxResult value)
        {
            Buttons.Add(new DialogButtonViewModel<MessageBoxResult>
            {
                Caption = caption,
                Value = value,
                ButtonClickCommand = new ActionCommand(() =>
                {
                    if (value == MessageBoxResult.OK)
                    {
                        foreach (var plugin in Plugins.Where(p => p.AddToProfile))
                        {
                            plugin.Order = _profilePlugins.Count + 1;
                            _profilePlugins.Add(plugin);
                        }
                    }

                    ApplicationCommands.Close.Execute(null, null);
                })
            });
        }
    }
}
