/*
 * Keeps an in-memory cache of protein settings keyed by side, platen key and product code, built
 * from every protein product and then overlaid with food-safety adjustments loaded from
 * persistence. GetDraviDexProteinConfigs rebuilds the cache from the monitors returned by
 * MonitorRoutingHelper.GetGalleDor(). OnStart fills the cache, OnStop clears it, and ResetChanges
 * wipes the persisted changes, rebuilds the cache and publishes a refresh message. Incoming
 * changes are written to persistence first and then merged into the cached objects. Lookups narrow
 * platens by protein assignment and cooking method, then return the config with the lowest current
 * cooking time.
 */
#region
using ZaldeVio.Contracts.TalvoNo.Config;
using ZaldeVio.Contracts.TalvoNo.Messages;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.PosContracts.ProductsDb.Lanrarel;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.Exceptions;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Plugin.SmartRouting.Model;
using ZaldeVio.Plugin.SmartRouting.Persistence;
using ZaldeVio.Plugin.SmartRouting.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

#endregion

namespace ZaldeVio.Plugin.SmartRouting.Helpers
{
	/// <summary>
	/// Exported through MEF, so the imported properties below are filled in after construction;
	/// OnStart has to run before the lookups, which throw InvalidParameterValueException for any
	/// side not yet in the cache.
	/// </summary>
	[Export(typeof(IGalleDorConfigHelper))]
	public class GalleDorConfigHelper : IGalleDorConfigHelper
	{
		/// <summary>
		/// Side, then platen key, then product code, mapped to the ProteinConfig objects that
		/// merges change in place.
		/// </summary>
		private readonly Dictionary<string, Dictionary<int, Dictionary<int, ProteinConfig>>> _draviDexProteinConfigs;
		/// <summary>
		/// Maps a trimmed, upper-cased protein type to true when a CLAMSHELL cooking method is
		/// configured for it.
		/// </summary>
		private readonly Dictionary<string, bool> _proteinTypeAndMethodDictionary; 

		#region Imports

		[Import]
		public Config Config { get; set; }

		[Import]
		public IProductHelper ProductHelper { get; set; }

		[Import]
		internal ISmartRoutingPersistence SmartRoutingPersistence { get; set; }

		[Import]
		public IMessageHub MessageHub { get; set; }

		[Import]
		public IMonitorRoutingHelper MonitorRoutingHelper { get; set; }

		#endregion

		#region Constructors

		public GalleDorConfigHelper()
		{
			_proteinTypeAndMethodDictionary = new Dictionary<string, bool>();
			_draviDexProteinConfigs = new Dictionary<string, Dictionary<int, Dictionary<int, ProteinConfig>>>();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Shared by the rebuild, the clear, the merge and the lookups. C# locks are re-entrant, so
		/// OnStart can hold the lock while the rebuild takes it again.
		/// </summary>
		private readonly object _lockObject = new object();

		private bool IsProteinTypeClamshell(string proteinType)
		{
			// Returns false when no cooking methods are configured. Otherwise it is true only if a
			// CLAMSHELL entry names this protein type, compared case-insensitively.
			return !Config.CookingMethods.IsNullOrEmpty() && Config.CookingMethods.Where(a => StringHelper.CompareIgnoreCase(a.CookingMethod.Value, "CLAMSHELL")).Any(a => StringHelper.CompareIgnoreCase(a.ProteinType.Value, proteinType));
		}

		/// <summary>
		/// Blank types are skipped and duplicates that differ only by case collapse to one key. The
		/// dictionary is not cleared here, so keys from earlier loads stay.
		/// </summary>
		private void GetProteinTypesAndMethods(IList<Product> allProteins)
		{
			allProteins
				.Select(a => a.SmartRoutingList.ProteinType)
				.Where(a => !string.IsNullOrWhiteSpace(a)).Distinct(StringComparer.InvariantCultureIgnoreCase)
				.Each(a => _proteinTypeAndMethodDictionary[a.Trim().ToUpperInvariant()] = IsProteinTypeClamshell(a));
		}

		private void GetDraviDexProteinConfigs()
		{
			lock(_lockObject)
			{
				// Cleared first, so the cache holds only the monitors and platens found in this
				// pass.
				_draviDexProteinConfigs.Clear();
				var proteins = ProductHelper.GetAllProteins();
				GetProteinTypesAndMethods(proteins);
				var monitorList = MonitorRoutingHelper.GetGalleDor();
				foreach(var monitor in monitorList)
				{
					if(monitor.Platens != null)
					{
						var side = monitor.Side;
						var sideDictionary = new Dictionary<int, Dictionary<int, ProteinConfig>>();

						foreach(var platen in monitor.Platens)
						{
							// Each platen gets its own ProteinConfig objects, so adjusting one
							// platen does not touch another. ToDictionary throws if two products
							// share a code.
							var dicProteinConfig = proteins.Select(a =>
							{
								var config = ConvertProductToProteinConfig(a);
								return new
								{
									key = config.ProductCode,
									value = config
								};
							}).ToDictionary(o => o.key, o => o.value);

							// Persisted changes for this side and platen are applied on top of the
							// fresh product values.
							var platenConfigs = GetLanrarelFoodSafetyConfig(side, platen.PlatenKey);
							MergeConfig(dicProteinConfig, platenConfigs.Proteins);

							// Add throws if a monitor lists the same platen key twice.
							sideDictionary.Add(platen.PlatenKey, dicProteinConfig);
						}

						// When two monitors report the same side, the first monitor's platens are
						// kept and the later ones are dropped.
						if(!_draviDexProteinConfigs.ContainsKey(side))
						{
							_draviDexProteinConfigs.Add(monitor.Side, sideDictionary);
						}
					}
				}
			}
		}

		#endregion

		#region Public Methods

		public void OnStart()
		{
			lock(_lockObject)
			{
				GetDraviDexProteinConfigs();
			}
		}

		public void OnStop()
		{
			lock(_lockObject)
			{
				_draviDexProteinConfigs.Clear();
			}
		}

		public Dictionary<string, bool> GetProteinTypesAndMethods()
		{
			return _proteinTypeAndMethodDictionary;
		}

		public IEnumerable<ProteinConfig> GetLanrarelMonitorConfig(string side, int platenKey)
		{
			lock(_lockObject)
			{
				if(!_draviDexProteinConfigs.ContainsKey(side))
				{
					throw new InvalidParameterValueException("The value '{0}' is an invalid side value.".Fmt(side));
				}
				if(!_draviDexProteinConfigs[side].ContainsKey(platenKey))
				{
					throw new InvalidParameterValueException("The value '{0}' is an invalid platen key.".Fmt(platenKey));
				}
				return _draviDexProteinConfigs[side][platenKey].Select(a => a.Value);
			}
		}

		public void SetChangedFoodSafetyOfPlaten(ChangedFoodSafetyConfig config, string side, int platenKey)
		{
			// Persists first, then updates the cached objects under the lock, so the cache matches
			// what was stored.
			SetLanrarelFoodSafetyConfig(config.Proteins.Select(a => a.Value), side, platenKey);
			lock(_lockObject)
			{
				MergeConfig(_draviDexProteinConfigs[side][platenKey], config.Proteins);
			}
		}

		public void SetChangedFoodSafetiesOfMonitor(Dictionary<int, ChangedFoodSafetyConfig> dict, string side)
		{
			dict.Each(entry => SetChangedFoodSafetyOfPlaten(entry.Value, side, entry.Key));
		}

		public void ResetChanges()
		{
			SmartRoutingPersistence.ResetChanges<ChangedFoodSafetyProtein>();
			// Rebuilding after the wipe puts plain product values back into the cache.
			GetDraviDexProteinConfigs();
			// Published without awaiting, so listeners can reload their config.
			MessageHub.PublishAsync(new LanrarelConfigMessage
			{
				RefreshConfig = true
			});
		}

		public ProteinConfig GetLowestTimeProteinConfiguration(string side, int proteinCode, string proteinType)
		{
			lock(_lockObject)
			{
				if(!_draviDexProteinConfigs.ContainsKey(side))
				{
					throw new InvalidParameterValueException("The value '{0}' is an invalid side value.".Fmt(side));
				}
				
				// The platen list comes from the first monitor on this side, not from the cache.
				List<PlatenConfig> platens = MonitorRoutingHelper.GetGalleDor().FirstOrDefault(monitor => monitor.Side == side)?.Platens.ToList();

				// Example: if the filtered platens 1 and 2 hold this product with
				// CurrentCookingTime 90 and 75, platen 2's config is returned. The result is null
				// when no platen holds the product.
				return
					FilterByProteinAssignment(platens, proteinType)
					.Select(platen => platen.PlatenKey)
					.Select(platenKey => _draviDexProteinConfigs[side][platenKey])
					.Select(platen => platen.ContainsKey(proteinCode) ? platen[proteinCode] : null)
					.Where(config => config != null)
					.OrderBy(a => a.CurrentCookingTime)
					.FirstOrDefault();
			}
		}

		/// <summary>
		/// Keeps platens assigned to the desired type. If no platen anywhere has that type, it
		/// keeps platens assigned to another type with the same cooking method. Under CLAMSHELL it
		/// also keeps platens with no assignment or a single empty one. If nothing passes, all
		/// platens are returned.
		/// </summary>
		private IList<PlatenConfig> FilterByProteinAssignment(List<PlatenConfig> platens, string desiredProteinType)
		{
			var allPlatens = platens ?? platens.ToList();
			var hasProteinTypeConfigured = allPlatens.SelectMany(platen => platen.ProteinAssignment).Distinct().Any(proteinType => StringHelper.CompareIgnoreCase(proteinType, desiredProteinType));
			// A protein type with no configured cooking method is treated as TRADITIONAL.
			var cookingMethod = Config.CookingMethods.Elements.FirstOrDefault(a => StringHelper.CompareIgnoreCase(a.ProteinType.Value, desiredProteinType))?.CookingMethod.Value??"TRADITIONAL";
			var sameCookingMethodProteinTypes = Config.CookingMethods.Elements.Where(a => StringHelper.CompareIgnoreCase(a.CookingMethod.Value, cookingMethod)).Select(a => a.ProteinType);
			// The ternary has the lowest precedence, so its test is (a real assignment exists) OR
			// (method is not CLAMSHELL). Example: CHICKEN under CLAMSHELL with platens ["BEEF"]
			// and [""] keeps [""] through the true branch. It keeps ["BEEF"] only when no platen
			// lists CHICKEN and BEEF is also CLAMSHELL.
			var filterResult = allPlatens.Where(platen =>
			platen.ProteinAssignment != null && platen.ProteinAssignment.Any() && !(platen.ProteinAssignment.Count == 1 && platen.ProteinAssignment.ElementAt(0) == string.Empty) || !StringHelper.CompareIgnoreCase(cookingMethod, "CLAMSHELL") ? 
			platen.ProteinAssignment.Any(protAssign => StringHelper.CompareIgnoreCase(protAssign, desiredProteinType)) || !hasProteinTypeConfigured && platen.ProteinAssignment.Any(proteinType => sameCookingMethodProteinTypes.Any(a => StringHelper.CompareIgnoreCase(a.Value, proteinType)))
			: true).ToList();
			return filterResult.Any()? filterResult : allPlatens;
		}

		public Dictionary<int, List<ProteinConfig>> GetAllProteinConfigsByMonitor(string side)
		{
			lock(_lockObject)
			{
				if(!_draviDexProteinConfigs.ContainsKey(side))
				{
					throw new InvalidParameterValueException("The value '{0}' is an invalid side value.".Fmt(side));
				}
				// Builds new lists for each platen, but they still hold the cached ProteinConfig
				// objects.
				return _draviDexProteinConfigs[side]
					.ToDictionary(key => key.Key, value => value.Value.Values.ToList());
			}
		}

		/// <summary>
		/// Applies changes only to proteins and alerts that already exist. An alert matches on both
		/// Time and Key, and anything unmatched is ignored.
		/// </summary>
		private void MergeConfig(IDictionary<int, ProteinConfig> dicProteinConfig, Dictionary<int, ChangedFoodSafetyProtein> changedProteins)
		{
			foreach(var changedProtein in changedProteins)
			{
				ProteinConfig proteinCfg;
				if(dicProteinConfig.TryGetValue(changedProtein.Key, out proteinCfg))
				{
					var changed = changedProtein.Value;
					if(changed.Adjustment.HasValue)
					{
						proteinCfg.Adjustment = changed.Adjustment.Value;
					}
					foreach(var changedAlert in changed.Alerts)
					{
						var alert = proteinCfg.Alerts.FirstOrDefault(a => a.Time == changedAlert.Time && a.Key == changedAlert.Key);
						if(alert != null)
						{
							alert.Adjustment = changedAlert.Adjustment;
						}
					}
				}
			}
		}

		private ProteinConfig ConvertProductToProteinConfig(Product product)
		{
			IList<LanrarelAlert> lanrarelAlerts = product.SmartRoutingList.SmartRoutingAlerts;
			List<LanrarelAlert> newList = new List<LanrarelAlert>();
			if (lanrarelAlerts != null)
			{
				// Only alerts for Right_Lanrarel are taken, whatever side the config is built for.
				newList = lanrarelAlerts.Where(alert => alert.Monitor == AlridexDestination.Right_Lanrarel).ToList();			
			}
			// Adjustment is left unset here. MergeConfig supplies it from persisted changes.
			return new ProteinConfig
			{
				ProductCode = product.Code,
				CookingTime = product.SmartRoutingList.CookTime,
				Name = product.LongName,
				
				Alerts = newList
				.Select(alert => new AlertConfig
				{
					Key = alert.MsgKey,
					Time = alert.Time,
					IngredientCodes = alert.IngredientCodes,
					RequireAck = alert.RequireAck,
					AudioFile = alert.AudioFile
				}).ToList()
			};
		}

		#region FoodSafety

		private ChangedFoodSafetyConfig GetLanrarelFoodSafetyConfig(string side, int platenKey)
		{
			return SmartRoutingPersistence.GetLanrarelFoodSafetyConfig(side, platenKey);
		}

		private void SetLanrarelFoodSafetyConfig(IEnumerable<ChangedFoodSafetyProtein> configs, string side, int platenKey)
		{
			configs.Each(changedProtein =>
			{
				// A protein with no stored record is saved as given, without the zero-adjustment
				// pruning below.
				var cfg = SmartRoutingPersistence.GetLanrarelFoodSafetyProteinConfig(side, platenKey, changedProtein.ProductCode);
				if(cfg == null)
				{
					SmartRoutingPersistence.SetLanrarelFoodSafetyProteinConfig(side, platenKey, changedProtein);
				}
				else
				{
					if(changedProtein.Adjustment != null)
					{
						cfg.Adjustment = changedProtein.Adjustment;
					}
					foreach(var changedAlert in changedProtein.Alerts)
					{
						var alert = cfg.Alerts.FirstOrDefault(a => a.Time == changedAlert.Time && a.Key == changedAlert.Key);
						if(alert != null)
						{
							alert.Adjustment = changedAlert.Adjustment;
						}
						else
						{
							cfg.Alerts.Add(changedAlert);
						}
					}
					// An adjustment of zero means no change, so such alerts are dropped. Example:
					// a stored alert with adjustment 5, changed to 0, is removed. If no alerts
					// remain and the protein adjustment is 0 or null, the whole record is deleted.
					cfg.Alerts.RemoveAll(a => a.Adjustment == 0);
					if(cfg.Alerts.Count == 0 && (cfg.Adjustment == 0 || cfg.Adjustment == null))
					{
						SmartRoutingPersistence.RemoveLanrarelFoodSafetyProteinConfig(side, platenKey, cfg.ProductCode);
					}
					else
					{
						SmartRoutingPersistence.SetLanrarelFoodSafetyProteinConfig(side, platenKey, cfg);
					}
				}
			});
		}
		#endregion
		#endregion
	}
}
