/*
 * Exposes the hook's script path to the editor and derives two validation flags from it, writing
 * every change straight into the wrapped model.
 */
using System.IO;
using System.Linq.Expressions;
using BribeRix.Provisioning.Portable.Core.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.MarketHooks.ViewModels
{
	using Shared = BribeRix.Provisioning.Portable.Core.Xml.Shared;

	public class MarketHooksViewModel: PluginViewModelBase
	{
		private readonly Xml.MarketHooks _marketHooks;
		public string MarketHookFilePath
		{
			get
			{
				return _marketHooks.MarketHook;
			}
			set
			{
				_marketHooks.MarketHook = value;
				// Both flags are computed from the path, so each set re-announces them to keep the
				// editor's error display current.
				OnPropertyChanged(() => EmptyScriptError);
				OnPropertyChanged(() => ScriptDoesNotExistError);
			}
		}
		public bool EmptyScriptError => string.IsNullOrEmpty(MarketHookFilePath);
		/// <summary>
		/// True only for a non-empty path that File.Exists rejects; an empty path is reported by
		/// EmptyScriptError instead.
		/// </summary>
		public bool ScriptDoesNotExistError => (!File.Exists(MarketHookFilePath) && !string.IsNullOrEmpty(MarketHookFilePath));
		public MarketHooksViewModel(Xml.MarketHooks marketHooks, Shared shared)
		{
			_marketHooks = marketHooks;
			_marketHooks.SharedData = shared;
		}
	}
}
