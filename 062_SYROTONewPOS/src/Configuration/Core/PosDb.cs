/*
 * Overlays POS-level settings from a POS XML document onto an already loaded StoreDb.
 * Build(StoreDb) is the working entry point; the parameterless Build throws. It runs three guarded
 * stages in order: it replaces store localization values, merges CSO user-interface parameters,
 * and derives the store's NodeId from the POS service entry. Each stage wraps its failures in a
 * ConfigurationException that names the section, and the document root is emptied only after all
 * three stages succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SYROTO.Common;
using SYROTO.Common.Logging;


namespace SYROTO.NewPOS.Configuration.Core {
    internal class PosDb : Db {
        #region Private structures

        /// <summary>
        /// The nested structs hold the XML element, attribute and section names that the build
        /// reads, so each literal is written once.
        /// </summary>
        public struct Sections {
            public const string CSOUserInterface = "CSO.UserInterface";
            public const string Section = "Section";
        }

        internal struct NodeTypes {
            internal const string POS = "POS";
        }

        internal struct Elements {
            internal const string Parameter = "Parameter";
            internal const string Localization = "Localization";
            internal const string DecimalSeparator = "DecimalSeparator";
            internal const string ThousandSeparator = "ThousandSeparator";
            internal const string CurrencySymbol = "CurrencySymbol";
            internal const string CountryId = "CountryId";
            internal const string Language = "Language";
            internal const string Variant = "Variant";
            internal const string CurrencyDecimals = "CurrencyDecimals";
            internal const string CSOGrillScreenLayout = "CSOGrillScreenLayout";
            internal const string TimeFormat = "TimeFormat";
            internal const string Service = "Service";
            internal const string Type = "type";

        }

        internal struct Attributes {
            internal const string Name = "name";
            internal const string Value = "value";
            internal const string Type = "type";
        }
        #endregion

        public PosDb() {
        }
        public PosDb(string xmlData)
            : base(xmlData) {
        }

        public override Db Build() {
            // Guards against building without the StoreDb that this cache writes into; callers
            // must use Build(StoreDb).
            throw new NotImplementedException("PosDb requires an instance of StoreDb to build the cache.");
        }

        public Db Build(StoreDb storeDb) {
            try {
                // Each Localization block below follows the same rule: a POS value replaces the
                // store's value only when the store already has that key, so POS data can override
                // localization keys but never add them. For example, a store DecimalSeparator of
                // "." and a POS one of "," leaves ","; a POS CurrencySymbol is ignored if the
                // store has none. Single throws when the POS document repeats an element, and that
                // exception lands in the catch below.
                if (storeDb.Localization.ContainsKey(Elements.DecimalSeparator) && _xdoc.Descendants(Elements.Localization).Descendants(Elements.DecimalSeparator).Count() > 0) {
                    // The key is removed before Add because Add throws on an existing key.
                    storeDb.Localization.Remove(Elements.DecimalSeparator);
                    storeDb.Localization.Add(Elements.DecimalSeparator, _xdoc.Descendants(Elements.Localization).Descendants(Elements.DecimalSeparator).Single().Value);
                }
                if (storeDb.Localization.ContainsKey(Elements.ThousandSeparator) && _xdoc.Descendants(Elements.Localization).Descendants(Elements.ThousandSeparator).Count() > 0) {
                    storeDb.Localization.Remove(Elements.ThousandSeparator);
                    storeDb.Localization.Add(Elements.ThousandSeparator, _xdoc.Descendants(Elements.Localization).Descendants(Elements.ThousandSeparator).Single().Value);
                }
                if (storeDb.Localization.ContainsKey(Elements.CurrencySymbol) && _xdoc.Descendants(Elements.Localization).Descendants(Elements.CurrencySymbol).Count() > 0) {
                    storeDb.Localization.Remove(Elements.CurrencySymbol);
                    storeDb.Localization.Add(Elements.CurrencySymbol, _xdoc.Descendants(Elements.Localization).Descendants(Elements.CurrencySymbol).Single().Value);
                }
                if (storeDb.Localization.ContainsKey(Elements.CountryId) && _xdoc.Descendants(Elements.Localization).Descendants(Elements.CountryId).Count() > 0) {
                    storeDb.Localization.Remove(Elements.CountryId);
                    storeDb.Localization.Add(Elements.CountryId, _xdoc.Descendants(Elements.Localization).Descendants(Elements.CountryId).Single().Value);
                }
                if (storeDb.Localization.ContainsKey(Elements.Language) && _xdoc.Descendants(Elements.Localization).Descendants(Elements.Language).Count() > 0) {
                    storeDb.Localization.Remove(Elements.Language);
                    storeDb.Localization.Add(Elements.Language, _xdoc.Descendants(Elements.Localization).Descendants(Elements.Language).Single().Value);
                }
                if (storeDb.Localization.ContainsKey(Elements.Variant) && _xdoc.Descendants(Elements.Localization).Descendants(Elements.Variant).Count() > 0) {
                    storeDb.Localization.Remove(Elements.Variant);
                    storeDb.Localization.Add(Elements.Variant, _xdoc.Descendants(Elements.Localization).Descendants(Elements.Variant).Single().Value);
                }
                if (storeDb.Localization.ContainsKey(Elements.CurrencyDecimals) && _xdoc.Descendants(Elements.Localization).Descendants(Elements.CurrencyDecimals).Count() > 0) {
                    storeDb.Localization.Remove(Elements.CurrencyDecimals);
                    storeDb.Localization.Add(Elements.CurrencyDecimals, _xdoc.Descendants(Elements.Localization).Descendants(Elements.CurrencyDecimals).Single().Value);
                }

                // CSOGrillScreenLayout and TimeFormat are kept in the same Localization dictionary
                // as the separators and currency values.
                if (storeDb.Localization.ContainsKey(Elements.CSOGrillScreenLayout) && _xdoc.Descendants(Elements.Localization).Descendants(Elements.CSOGrillScreenLayout).Count() > 0) {
                    storeDb.Localization.Remove(Elements.CSOGrillScreenLayout);
                    storeDb.Localization.Add(Elements.CSOGrillScreenLayout, _xdoc.Descendants(Elements.Localization).Descendants(Elements.CSOGrillScreenLayout).Single().Value);
                }
                if (storeDb.Localization.ContainsKey(Elements.TimeFormat) && _xdoc.Descendants(Elements.Localization).Descendants(Elements.TimeFormat).Count() > 0) {
                    storeDb.Localization.Remove(Elements.TimeFormat);
                    storeDb.Localization.Add(Elements.TimeFormat, _xdoc.Descendants(Elements.Localization).Descendants(Elements.TimeFormat).Single().Value);
                }



            } catch (Exception ex) {
                throw new ConfigurationException("Could not build PosDb cache because of an error in section Localization. Check that there are no duplicate entries.", ex);
            }

            try {


                if (_xdoc.Descendants(Sections.Section) != null && _xdoc.Descendants(Sections.Section).Count() > 0) {
                    // Only the first Section whose name attribute is CSO.UserInterface is read;
                    // any other section with the same name is ignored.
                    var UISection = _xdoc.Descendants(Sections.Section).Where(s => s.RetrieveAttribute(Attributes.Name, string.Empty) == Sections.CSOUserInterface).ToList();
                    if (UISection.Count > 0) {
                        foreach (var entry in UISection.First().Descendants(Elements.Parameter)) {
                            // Keys are lowercased with the invariant culture, so a parameter named
                            // ShowLogo is stored as showlogo; a missing name attribute gives an
                            // empty key.
                            string key = entry.RetrieveAttribute(Attributes.Name, string.Empty).ToLowerInvariant();
                            string value = entry.RetrieveAttribute(Attributes.Value, string.Empty);

                            // Unlike Localization, parameters are upserted: existing keys are
                            // replaced and new keys are added. A name repeated within the section
                            // keeps the later value.
                            if (storeDb.CSOUserInterface.ContainsKey(key)) {
                                storeDb.CSOUserInterface.Remove(key);
                                storeDb.CSOUserInterface.Add(key, value);
                            } else {
                                storeDb.CSOUserInterface.Add(key, value);
                            }

                        }
                    }

                }

            } catch (Exception ex) {
                throw new ConfigurationException("Could not build PosDb cache because of an error in section CSOUserInterface. Check that there are no duplicate entries.", ex);
            }

            try {
                // NodeId is "POS" followed by the name attribute of the one Service element whose
                // type attribute is "POS", so a service named 12 yields "POS12". Single throws
                // when there is no such service or more than one.
                storeDb.NodeId = string.Format("{0}{1}", NodeTypes.POS, _xdoc.Descendants(Elements.Service).Single(elem => elem.GetAttributeValue(Elements.Type, "") == NodeTypes.POS).GetAttributeValue(Attributes.Name, ""));
            } catch (Exception ex) {
                throw new ConfigurationException("Could not build PosDb cache because of an error in services specification. There is no service with POS type.", ex);
            }

            // Emptied last, after storeDb has taken every value it needs from the document.
            _xdoc.Root.RemoveAll();
            return this;
        }
    }
}
