/*
 * A view model for a profile editor. It builds one sidebar button per loaded plugin, and clicking
 * a button makes that plugin and its editor current. The save, script and provision commands write
 * the profile with Profiles.SaveProfile and update the shared data's filename and base-profile
 * flag. On success they raise SavedChanges, update the recent-profiles list on a background task,
 * and pass a ProvisioningViewModel to Commands.Provision. Provisioning also resets or trims a
 * plugin error text file in the working directory before it starts. The constructor clicks the
 * first button, so a current plugin exists before any command runs whenever plugins were loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using BribeRix.Provisioning.Portable.Core;
using System.IO;
using System.Xml.Schema;
using System.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;
using BribeRix.Provisioning.Windows.Shared.Util;
using BribeRix.Provisioning.Portable.Core.Interfaces;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.Common;
using BribeRix.Provisioning.Windows.Shared.Helpers;
using BribeRix.Provisioning.Windows.Shared.Scripting;
using log4net;
using System.Reflection;
using System.Management;
using System.Management.Automation;
using System.Collections;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Threading.Tasks;

namespace BribeRix.Provisioning.Windows.UI.ViewModels
{
	public class NewEditorViewModel : ViewModelBase
	{
		/// <summary>
		/// The logger is named after the declaring type, which is found by reflection on the
		/// current method.
		/// </summary>
		private log4net.ILog _log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Holds one button per plugin, in the same order as _plugins; the collection is filled
		/// once, in the constructor.
		/// </summary>
		readonly ObservableCollection<SidebarButtonViewModel> _sidebarButtons;
		/// <summary>
		/// The constructor replaces this initial list with result.Plugins. Its count decides which
		/// path is offered: more than one plugin enables the whole-profile and per-tab
		/// provisioning, and exactly one enables single-plugin provisioning.
		/// </summary>
		readonly List<PluginViewModel> _plugins = new List<PluginViewModel>();

		private IEditor _editor;

		/// <summary>
		/// Set by a sidebar button click. It stays null only when the profile loaded with no
		/// plugins, because the constructor clicks the first button.
		/// </summary>
		private PluginViewModel _currentPlugin;
		readonly MarketDataViewModel _marketDataViewModel;
		readonly Portable.Core.Xml.Shared _shared;
		private bool _unsavedChanges;
		/// <summary>
		/// Reused by SupressBootstrapUI as its read buffer, so it holds the last line read from the
		/// config file.
		/// </summary>
		private string line;
		/// <summary>
		/// Path to config.ini in the working directory; it is reread every time CanSaveTab is
		/// evaluated.
		/// </summary>
		private string configpath = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\config.ini";
		private string suppressUI;
		/// <summary>
		/// Provision empties this file before it starts. ProvisionTab instead removes only the
		/// lines that mention the provisioned plugin.
		/// </summary>
		private string errorPlugin = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\PluginsError.txt";
		private ICommand _saveCommand;
		private ICommand _scriptCommand;
		private ICommand _provisionCommand;
        private ICommand _provisionTabCommand;
		/// <summary>
		/// Filled by IsFolderShared with the local path of the matching share. It is never reset to
		/// null, so a later call still reports the folder as shared.
		/// </summary>
		private string strSharedDir;
		/// <summary>
		/// Static, so the last editor and plugin name captured by ProvisionTab can be read through
		/// the class without an instance.
		/// </summary>
		static public IEditor _oldEditor;
		static public string _pluginName;
		/// <summary>
		/// Set by ProfileToExecute to the last path segment of the profile being provisioned.
		/// </summary>
		private string newFilename;
		static public string profileTobecopied;
		static public string boip;

		/// <summary>
		/// Wires each plugin to a sidebar button, then activates the first button. unsavedChanges
		/// seeds the asterisk shown in Filename.
		/// </summary>
		public NewEditorViewModel( ProfileLoadResult result, MarketDataViewModel marketDataViewModel, bool unsavedChanges )
		{
			_plugins = result.Plugins;
			_sidebarButtons = new ObservableCollection<SidebarButtonViewModel>();
			_shared = result.SharedData;
			_marketDataViewModel = marketDataViewModel;
			_unsavedChanges = unsavedChanges;
			this.SettingsMenuViewModel = new SettingsMenuViewModel();

			foreach ( PluginViewModel plugin in _plugins )
			{
				IEditor editor = plugin.Editor;
				// This static flag is only ever set to true here. Loading a profile without this
				// plugin leaves any earlier true value in place.
				if ( plugin.Name == "Virtual switches" )
				{
					StoreControllerUtility.isVSExist = true;
				}
				// Each click closure captures its own plugin and editor from this iteration, so
				// every button switches to its own plugin.
				_sidebarButtons.Add( new SidebarButtonViewModel() { Text = plugin.Name, TextIcon = plugin.TextIcon, IsActive = false, ErrorReporter = plugin.ErrorReporter, OnClick = new ParameterCommand( sender =>
				{
					Editor = editor;
					_currentPlugin = plugin;
					// Turn off others
					SidebarButtonViewModel button = sender as SidebarButtonViewModel;
					// The sender is expected to be the button itself, as the constructor passes
					// it. With any other sender the editor still switches, but no highlight
					// changes.
					if ( button != null )
					{
						button.IsActive = true;
						foreach ( SidebarButtonViewModel b in _sidebarButtons.Where( b => b != button ) )
						{
							b.IsActive = false;
						}
					}

					// Every Can* flag depends on _currentPlugin, so all of them are re-raised
					// after a switch for the bound buttons to refresh.
					OnPropertyChanged( () => CanScript );
					OnPropertyChanged( () => CanProvision );
					OnPropertyChanged( () => CanProvisionTab );
					OnPropertyChanged( () => CanSaveTab );
					OnPropertyChanged( () => CanProvisionSinglePlugin );
				} )} );
			}

			// With no plugins nothing is clicked, so Editor stays null and IsProfileEmpty is true.
			if ( _sidebarButtons.Any() )
			{
				SidebarButtonViewModel target = _sidebarButtons.First();
				target.OnClick.Execute( target );
			}
		}

		public SettingsMenuViewModel SettingsMenuViewModel { get; private set; }

		 
		/// <summary>
		/// Notifications fire only on an actual change. Filename and Icon are raised too, because
		/// both derive from the asterisk this flag adds.
		/// </summary>
		public bool UnsavedChanges
		{
			get
			{
				return _unsavedChanges;
			}
			set
			{
				if ( _unsavedChanges != value )
				{
					_unsavedChanges = value;
					OnPropertyChanged( () => UnsavedChanges );
					OnPropertyChanged( () => Filename );
					OnPropertyChanged( () => Icon );
				}
			}
		}
				/// <summary>
				/// Returns true if any line starting with SUPPRESS_UI has YES, in any case, after
				/// the '='. For example, "SUPPRESS_UI=yes" gives values[1] "yes", which is true,
				/// but "SUPPRESS_UI = YES" gives " YES", which is false. A missing file throws
				/// FileNotFoundException, and such a line with no '=' throws
				/// IndexOutOfRangeException; neither is caught here, so both surface through
				/// CanSaveTab.
				/// </summary>
				public bool SupressBootstrapUI()
		{
			//read config
			bool status = false;
			using (StreamReader reader = new StreamReader(configpath))
			{
				while ((line = reader.ReadLine()) != null)
				{
					if (line.StartsWith("SUPPRESS_UI"))
					{
						string[] values = line.Split('=');
						suppressUI = values[1];
						if (suppressUI.ToUpper() == "YES")
						{
							status = true;
						}
					}
				}
			}
			return status;
		}

		public IEditor Editor
		{
			get
			{
				return _editor;
			}
			set
			{
				// Raises a change notification even when the same editor is assigned again.
				_editor = value;
				
				OnPropertyChanged( () => Editor );
			}
		}

		public bool IsProfileEmpty
		{
			get
			{
				return _editor == null;
			}
		}

		public ObservableCollection<SidebarButtonViewModel> SidebarButtons
		{
			get
			{
				return _sidebarButtons;
			}
		}

		public string Icon
		{
			get
			{
				// The lookup key is the display name, so it includes the trailing asterisk while
				// changes are unsaved.
				return _marketDataViewModel.LookUpProfileIcon( Filename );
			}
		}

		public string Filename
		{
			get
			{
				// Example: "C:\Profiles\Store1.xml" with unsaved changes displays as
				// "Store1.xml*".
				return Path.GetFileName( _shared.Filename ) + ( UnsavedChanges ? "*" : String.Empty );
			}
		}

		public bool CanScript
		{
			get
			{
				return _currentPlugin != null && _currentPlugin.Plugin.CanScript();
			}
		}

		public bool CanProvisionTab
		{
			get
			{
				// Per-tab provisioning needs at least two plugins; with exactly one,
				// CanProvisionSinglePlugin applies instead, so the two flags never hold together.
				return _plugins.Count() > 1 && _currentPlugin != null && _currentPlugin.Plugin.CanProvision();
			}
		}
		public bool CanSaveTab
		{
			get
			{
				// Evaluating this flag reads config.ini from disk each time.
				return _currentPlugin != null && _currentPlugin.Name == "Bootstrap" && !(SupressBootstrapUI());
			}
		}

		public bool CanProvision
		{
			get
			{
				// True when there are at least two plugins and at least one of them reports it can
				// provision.
				return _plugins.Count() > 1 && _plugins.Any( p => p.Plugin.CanProvision() );
			}
		}
        public bool CanProvisionSinglePlugin
        {
            get
            {
                return _currentPlugin != null && _currentPlugin.Plugin.CanProvision() && _plugins.Count() == 1;
            }
        }
		/// <summary>
		/// Queries WMI win32_share for a share whose name matches the literal, compared
		/// case-insensitively. It stops at the first match and stores that share's path for Save to
		/// use as the dialog folder.
		/// </summary>
		public bool IsFolderShared()
		{
			bool status = true;
			ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from win32_share");
			foreach (ManagementObject mo in mos.Get())
			{
				if (String.Compare(mo["Name"].ToString(), "NewPOS", true) == 0)
				{
					this.strSharedDir = mo["Path"].ToString();
					break;
				}
			}

			// Because strSharedDir is never cleared, this returns true once any earlier call found
			// the share.
			if (this.strSharedDir == null)
			{
				status = false;
			}
			else
			{
				status = true;
			}
			return status;
		}

		/// <summary>
		/// Provisions just one plugin. The profile is saved first through one of three branches: a
		/// base profile is saved as new, the default "New profile.xml" name is replaced through a
		/// prompt, and any other profile is renamed to the computer's standard name. All exceptions
		/// are logged and reported with a generic message.
		/// </summary>
		public void ProvisionTab(PluginViewModel plugin)
		{
			try
			{
				if (!File.Exists(this.errorPlugin))
				{
					File.Create(this.errorPlugin).Close();
				}
				else
				{
					String[] lines = File.ReadAllLines(this.errorPlugin);
					// Removal matches on substrings, so provisioning a plugin named "Network" also
					// drops lines that mention "Network drivers".
					IEnumerable <String> newLines = lines.Where(line => !line.Contains(plugin.Name));
					File.WriteAllLines(this.errorPlugin, newLines);
				}

				// These statics record the current plugin, which the command always passes in as
				// the plugin parameter.
				_oldEditor = this._currentPlugin.Editor;
				_pluginName = this._currentPlugin.Name;
				
				if ( plugin.ErrorReporter.HasUiErrors )
				{
					_log.ErrorFormat("Provisioning cannot occur until all attention items are complete for {0}.", plugin.Plugin.GetAssemblyName());
					ShowError( "Errors on tabs", "Please address errors on tabs before provisioning.");
				}
				else
				{
					if ( _shared.IsBaseProfile )
					{
						string filename = PromptToSaveNewProfile( _shared );
						if ( !String.IsNullOrWhiteSpace( filename ) )
						{
							// The flag is cleared before saving and restored on failure, so a
							// failed save leaves the profile treated as base and the next attempt
							// prompts again.
							_shared.IsBaseProfile = false;
							Result result = Profiles.SaveProfile( filename, _plugins, _shared );
							if ( result.Success )
							{
								_shared.Filename = filename;
								Commands.SavedChanges.Execute( null );
								Task.Run( () =>
								{
									BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList recentProfilesList = new BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList();
									recentProfilesList.AddAndSave( filename );
								} );
							}
							else
							{
								_shared.IsBaseProfile = true;
								ShowError( "Could not save", result.ErrorMessage );
								return;
							}
							ProfileToExecute(filename);
							// Only this plugin is passed to provisioning, with order number 0.
							Commands.Provision.Execute( new ProvisioningViewModel( filename, 0, new List<PluginViewModel>() { plugin }, _shared ) );
						}
					}
					else if (_shared.Filename == "New profile.xml")
					{
						String filename = PromptToOverwriteProfile(_shared);
						if (!String.IsNullOrWhiteSpace(filename))
						{
							_shared.Filename = filename;
							Result result = Profiles.SaveProfile(filename, _plugins, _shared);
							if (!result.Success)
							{
								ShowError("Could not save", result.ErrorMessage);
								return;
							}
							ProfileToExecute(filename);
							Commands.Provision.Execute(new ProvisioningViewModel(filename, 0, new List<PluginViewModel>() { plugin }, _shared));
						}
					}
					else
					{
						String filename1 = _shared.Filename;
						// The target is built from the working directory and the standard name.
						// For example, a standard name of ABC01 gives
						// "<workingdir>\Profiles\ABC01.xml".
						String filename = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\Profiles\\" + ComputerNameUtility.GetGlobalStandardName(_shared) + ".xml";
						// File.Move throws if the destination already exists, so a different file
						// already at the target is deleted first.
						if(File.Exists(filename) && filename1 != filename)
						{
							File.Delete(filename);
						}
						File.Move(filename1, filename);
						if (!String.IsNullOrWhiteSpace(filename))
						{
							_shared.Filename = filename;
							Portable.Core.Result result = Profiles.SaveProfile(filename, _plugins, _shared);
							if (!result.Success)
							{
								ShowError("Could not save", result.ErrorMessage);
								return;
							}
							// The recent-profiles list swaps the old path for the new one, off the
							// UI thread.
							Task.Run(() =>
							{
								BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList recentProfilesList = new BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList();
								recentProfilesList.AddAndSave(filename);
								recentProfilesList.RemoveAndSave(filename1);
							});
							ProfileToExecute(filename);
							Commands.Provision.Execute(new ProvisioningViewModel(filename, 0, new List<PluginViewModel>() { plugin }, _shared));
						}
					}
				}
			}
			catch ( Exception e )
			{
				_log.ErrorFormat("Exception running the 'Provision Plugin' command: {0}", e);
				ShowError( "Could not provision", "Error provisioning the machine. Please contact support." );
			}
		}

		/// <summary>
		/// Returns Yes when there is nothing to save. A Cancel choice, a cancelled dialog, a failed
		/// save or an exception returns Cancel. Otherwise it returns the user's choice, so No
		/// passes through without saving.
		/// </summary>
		public MessageBoxResult PromptToSaveBeforeClosing()
		{
			try
			{
				if ( this.UnsavedChanges )
				{
					MessageBoxResult result = ShowYesNoCancelQuestion("Save changes?", "Save changes to this profile?", "Save", "Don't save", "Cancel");
					if ( result == MessageBoxResult.Yes )
					{
						Result saveResult;

						if ( _shared.IsBaseProfile )
						{
							// A base profile has no file yet, so a dialog asks for one, suggesting
							// the standard name.
							string filename = FileDialogUtility.GetXmlProfileFileDialog(ComputerNameUtility.GetGlobalStandardName(_shared) + ".xml");
							if ( !String.IsNullOrWhiteSpace( filename ) )
							{
								_shared.IsBaseProfile = false;
								_shared.Filename = filename;
								
								saveResult = Profiles.SaveProfile(filename, _plugins, _shared);
								if(!saveResult.Success)
								{
									ShowError( String.Format( "Couldn't save {0}", Path.GetFileName( filename ) ), saveResult.ErrorMessage );
									return MessageBoxResult.Cancel;
								}
								Commands.SavedChanges.Execute( null );
								Task.Run( () =>
								{
									BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList recentProfilesList = new BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList();
									recentProfilesList.AddAndSave( filename );
								} );
							}
							else
							{
								return MessageBoxResult.Cancel;
							}
						}
						else
						{
							// This branch writes to the standard-name path in the Profiles folder,
							// but _shared.Filename keeps its previous value.
							String filename = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\Profiles\\" + ComputerNameUtility.GetGlobalStandardName(_shared) + ".xml";
							saveResult = Profiles.SaveProfile(filename, _plugins, _shared);
							if(!saveResult.Success)
							{
								ShowError( String.Format( "Couldn't save {0}", Path.GetFileName( _shared.Filename ) ), saveResult.ErrorMessage );
								return MessageBoxResult.Cancel;
							}
							Commands.SavedChanges.Execute( null );
							Task.Run( () =>
							{
								BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList recentProfilesList = new BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList();
								recentProfilesList.AddAndSave( filename );
							} );
						}
					}
					return result;
				}

				return MessageBoxResult.Yes;
			}
			catch ( Exception e )
			{
				_log.ErrorFormat("Exception prompting to save changes: {0}", e);
				return MessageBoxResult.Cancel;
			}
		}

		/// <summary>
		/// Asks for a save location and saves all plugins. The dialog starts in the share's
		/// Profiles folder when the share exists, and in the working directory's Profiles folder
		/// otherwise.
		/// </summary>
		protected void Save()
		{
			try
			{
				string filename;
				if (!IsFolderShared())
				{
					string folderpath = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\Profiles";
					filename = FileDialogUtility.SaveFile("Provisioning Profiles|*.xml", folderpath, ".xml", ComputerNameUtility.GetGlobalStandardName(_shared));
				}
				else
				{
					string sharedfoldername = strSharedDir + "\\Profiles";
					filename = FileDialogUtility.SaveFile("Provisioning Profiles|*.xml", sharedfoldername, ".xml", ComputerNameUtility.GetGlobalStandardName(_shared));
				}
				// A cancelled dialog returns an empty name, and nothing is saved.
				if ( !String.IsNullOrWhiteSpace( filename ) )
				{
					Result result = Profiles.SaveProfile( filename, _plugins, _shared );
					if ( result.Success )
					{
						// The base flag and the stored filename change only after a successful
						// write.
						_shared.IsBaseProfile = false;
						_shared.Filename = filename;
						Commands.SavedChanges.Execute( null );
						Task.Run( () =>
						{
							BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList recentProfilesList = new BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList();
							recentProfilesList.AddAndSave( filename );
						} );
					}
					else
					{
						ShowError( "Could not save", result.ErrorMessage );
					}
				}
			}
			catch ( Exception e )
			{
				_log.ErrorFormat("Exception saving profile: {0}", e);
				ShowError( "Could not save", "Error saving profile. Please contact support." );
			}
		}

		/// <summary>
		/// Builds one PowerShell file: the header, each scriptable plugin's main script joined by
		/// newlines, then the post-scripts, then the footer. A plugin whose script fails shows an
		/// error and adds an empty string, but the file is still written with the rest.
		/// </summary>
		protected void Script()
		{
			try
			{
				string description = string.Format("Provisioning Scripts|*{0}", ".ps1");
				string file = FileDialogUtility.SaveFile( description, CurrentWorkingDirectoryUtility.GetWorkingDirectory(), ".ps1", string.Empty );
				if ( !string.IsNullOrWhiteSpace( file ) )
				{
					// Is there anything to script?
					List<PluginViewModel> scriptablePlugins = _plugins.Where( p => p.Plugin.CanScript() ).ToList();
					string script = PowerShellUtility.PowerShellScriptHeader( false );
					script += string.Join( Environment.NewLine, scriptablePlugins.Select( plugin =>
					{
						IScripter scripter = plugin.Plugin.GetScripter();
						Result<string> result = scripter.Script( plugin.Profile, plugin.SharedData );

						if ( !result.Success )
						{
							ShowError( "Could not script", "There was an error generating one or more of the main scripts: {0}.", result.ErrorMessage );
							return string.Empty;
						}
						else
							return result.Data;
					} ) );

					// Perform post-scripts.
					script += string.Join( Environment.NewLine, scriptablePlugins.Where( v => v.Plugin.GetScripter() is IPostScripter ).Select(plugin =>
					{
						IPostScripter postScripter = ( plugin.Plugin.GetScripter() as IPostScripter );
						Result<string> result = postScripter.PostScript( plugin.Profile, false, false );

						if ( !result.Success )
						{
							ShowError( "Could not script", "There was an error generating one or more post-scripts: {0}.", result.ErrorMessage );
							return string.Empty;
						}
						else
							return result.Data;
					} ) );

					script += PowerShellUtility.PowerShellScriptFooter;

					// A nested try gives write failures their own message, which includes the
					// exception text and logs the target path.
					try
					{
						File.WriteAllText( file, script );
					}
					catch ( Exception e )
					{
						_log.ErrorFormat( "Exception writing script file {1}: {0}", e, file );
						ShowError( "Could not script", "Could not save the script: {0}", e.Message );
					}
				}
			}
			catch ( Exception e )
			{
				_log.ErrorFormat("Exception running 'Script' command: {0}", e);
				ShowError( "Could not script", "Error scripting this profile. Please contact support." );
			}
		}

		protected void Provision()
		{
			// Provisions all plugins as order 0 and prompts to save first.
			Provision( 0, true );
		}
		/// <summary>
		/// Keeps the text after the last backslash. For example, "C:\p\A.xml" gives idx 4 and
		/// "A.xml". A name with no backslash gives idx -1, so the whole name is kept. A trailing
		/// backslash fails the check, and the previous value stays.
		/// </summary>
		public void ProfileToExecute(string Filename)
		{
			string sep = "\\";
			int idx = Filename.LastIndexOf(sep);
			if (idx + sep.Length < Filename.Length)
			{
				newFilename = Filename.Substring(idx + sep.Length);
				_log.Info("Executing profile: " + newFilename);
			}
		}

		/// <summary>
		/// Provisions every plugin. It follows the same three filename branches as ProvisionTab,
		/// but when promptForSave is false it only provisions the base and "New profile.xml" cases
		/// without saving. A non-base named profile with promptForSave false does nothing.
		/// </summary>
		public void Provision( int orderNumber, bool promptForSave )
		{
			try
			{
				if (File.Exists(this.errorPlugin))
				{
					File.Delete(this.errorPlugin);
				}
				// Unlike ProvisionTab, all earlier plugin error entries are discarded here.
				File.Create(this.errorPlugin).Close();
				// Any plugin with outstanding UI errors blocks provisioning for the whole profile.
				if (_plugins.Any(p => p.ErrorReporter.HasUiErrors))
				{
					_log.ErrorFormat("Provisioning cannot occur until all plugins have no attention items.");
					ShowError("Could not provision", "One or more plugins have items that need attention before provisioning can occur.");
				}
				else
				{
					if (_shared.IsBaseProfile)
					{
						if (promptForSave)
						{
							String filename = PromptToSaveNewProfile(_shared);
							if (!String.IsNullOrWhiteSpace(filename))
							{
								_shared.IsBaseProfile = false;
								_shared.Filename = filename;
								Result result = Profiles.SaveProfile(filename, _plugins, _shared);
								if (!result.Success)
								{
									ShowError(String.Format("Couldn't save {0}", Path.GetFileName(filename)), result.ErrorMessage);
									return;
								}
								Commands.SavedChanges.Execute(null);
								Task.Run(() =>
								{
									BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList recentProfilesList = new BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList();
									recentProfilesList.AddAndSave(filename);
								});
								ProfileToExecute(filename);
								// The ProvisioningViewModel receives the Filename property, which
								// is the file name without its directory, rather than the full
								// path held in filename.
								Commands.Provision.Execute(new ProvisioningViewModel(Filename, orderNumber, _plugins, _shared));
							}
						}
						else
						{
							// Without the prompt, the base profile is provisioned unsaved, under
							// its current display name.
							ProfileToExecute(Filename);
							Commands.Provision.Execute(new ProvisioningViewModel(Filename, orderNumber, _plugins, _shared));
						}
					}
					else if (_shared.Filename == "New profile.xml")
					{
						if (promptForSave)
						{
							String filename = PromptToSaveNewProfile(_shared);
							if (!String.IsNullOrWhiteSpace(filename))
							{
								_shared.IsBaseProfile = false;
								_shared.Filename = filename;
								Result result = Profiles.SaveProfile(filename, _plugins, _shared);
								if (!result.Success)
								{
									ShowError(String.Format("Couldn't save {0}", Path.GetFileName(filename)), result.ErrorMessage);
									return;
								}
								Commands.SavedChanges.Execute(null);
								Task.Run(() =>
								{
									BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList recentProfilesList = new BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList();
									recentProfilesList.AddAndSave(filename);
								});
								ProfileToExecute(filename);
								Commands.Provision.Execute(new ProvisioningViewModel(Filename, orderNumber, _plugins, _shared));
							}
						}
						else
						{
							ProfileToExecute(Filename);
							Commands.Provision.Execute(new ProvisioningViewModel(Filename, orderNumber, _plugins, _shared));
						}
					}
					else
					{
						if (promptForSave)
						{
							String filename1 = _shared.Filename;
							String filename = CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\Profiles\\" + ComputerNameUtility.GetGlobalStandardName(_shared) + ".xml";
							// The file is renamed to the standard name only when a country name or
							// device number is set; otherwise the current path is kept.
							if (!String.IsNullOrEmpty(_shared.CountryName) || !String.IsNullOrEmpty(_shared.DeviceNumber))
							{
								// If the target already exists, the old file is not moved, but the
								// save below still writes to the target path.
								if (!File.Exists(filename))
								{
									File.Move(filename1, filename);
								}
							}
							else
							{
								filename = filename1;
							}
							if (!String.IsNullOrWhiteSpace(filename))
							{
								_shared.Filename = filename;
								Result result = Profiles.SaveProfile(filename, _plugins, _shared);
								if (!result.Success)
								{
									ShowError(String.Format("Couldn't save {0}", Path.GetFileName(_shared.Filename)), result.ErrorMessage);
									return;
								}
								// Under the same condition, the old path is removed from the
								// recent list even when the move above was skipped.
								if (!String.IsNullOrEmpty(_shared.CountryName) || !String.IsNullOrEmpty(_shared.DeviceNumber))
								{
									Task.Run(() =>
									{
										BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList recentProfilesList = new BribeRix.Provisioning.Windows.UI.Common.RecentProfilesList();
										recentProfilesList.AddAndSave(filename);
										recentProfilesList.RemoveAndSave(filename1);
									});
								}
								ProfileToExecute(filename);
								Commands.Provision.Execute(new ProvisioningViewModel(Filename, orderNumber, _plugins, _shared));
							}
						}
					}
				}
			}
			catch ( Exception e )
			{
				_log.ErrorFormat("Exception running the 'Provision' command: {0}", e);
				ShowError( "Could not provision", "Error provisioning the machine. Please contact support." );
			}
		}
		/// <summary>
		/// Asks for confirmation, then opens a file dialog that suggests the standard name. A No
		/// answer, a cancelled dialog (null) or an exception all return an empty string, and
		/// callers treat that as "stop".
		/// </summary>
		protected string PromptToSaveNewProfile( Portable.Core.Xml.Shared shared )
		{
			try
			{
				MessageBoxResult choice = ShowYesNoQuestion("Save new profile and provision", string.Format("Are you sure you want to provision as {0}", ComputerNameUtility.GetGlobalStandardName(shared) + ".xml"), "Yes", "No" );
				if ( choice == MessageBoxResult.Yes )
				{
					return FileDialogUtility.GetXmlProfileFileDialog(ComputerNameUtility.GetGlobalStandardName(shared) + ".xml") ?? String.Empty;
				}
				return String.Empty;
			}
			catch ( Exception e )
			{
				_log.ErrorFormat("Exception prompting for new filename before provisioning: {0}", e);
				ShowError( "Could not provision", "Cannot save new profile. Please see log for details.");
				return String.Empty;
			}
		}
		/// <summary>
		/// Same flow as PromptToSaveNewProfile, with different wording for the title and the error.
		/// </summary>
		protected string PromptToOverwriteProfile(Portable.Core.Xml.Shared shared)
		{
			try
			{
				MessageBoxResult choice = ShowYesNoQuestion("Save overwrite profile and provision", string.Format("Are you sure you want to provision as {0}", ComputerNameUtility.GetGlobalStandardName(shared) + ".xml"), "Yes", "No");
				if (choice == MessageBoxResult.Yes)
				{
					return FileDialogUtility.GetXmlProfileFileDialog(ComputerNameUtility.GetGlobalStandardName(shared) + ".xml") ?? String.Empty;
				}
				return String.Empty;
			}
			catch (Exception e)
			{
				_log.ErrorFormat("Exception saving profile before provisioning: {0}", e);
				ShowError("Could not provision", "Cannot save changes to profile. Please see log for details.");
				return String.Empty;
			}
		}
		public ICommand ProvisionTabCommand
		{
			get 
			{
				// Created once and cached. The sender is ignored and the current plugin is used.
				// Filename and Icon are re-raised because provisioning may rename or save the
				// profile.
				return _provisionTabCommand ?? ( _provisionTabCommand = new ParameterCommand( sender =>
				{
					if ( _currentPlugin != null )
					{
						ProvisionTab( _currentPlugin );
						OnPropertyChanged( () => Filename );
						OnPropertyChanged( () => Icon );
					}
				} ) );
			}
		}

		public ICommand ProvisionCommand
		{
			get 
			{ 
				// Re-raises Filename and Icon afterwards, because provisioning may rename the
				// profile or clear the asterisk.
				return _provisionCommand ?? ( _provisionCommand = new ActionCommand( () =>
				{
					Provision();
					OnPropertyChanged( () => Filename );
					OnPropertyChanged( () => Icon );
				} ) );
			}
		}

		public ICommand SaveCommand
		{
			get 
			{ 
				// Re-raises Filename and Icon, because a successful save changes the stored path.
				return _saveCommand ?? ( _saveCommand = new ActionCommand( () =>
				{
					Save();
					OnPropertyChanged( () => Filename );
					OnPropertyChanged( () => Icon );
				} ) );
			}
		}

		public ICommand ScriptCommand
		{
			get
			{
				// Scripting does not change the profile, so no filename notifications are raised.
				return _scriptCommand ?? ( _scriptCommand = new ActionCommand( Script ) );
			}
		}
	}
}
