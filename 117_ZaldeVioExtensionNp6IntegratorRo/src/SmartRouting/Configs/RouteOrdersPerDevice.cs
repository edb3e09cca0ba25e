/*
 * Builds, per POS terminal, the route order to use for the Regular and LANRAREL categories. It
 * reads six store-wide SmartRouting parameters and parses each into a list of terminal ids. It
 * then writes one child element per terminal into the "PosRouteOrdersList" subsection of the
 * section given to Read. A terminal's element carries a NodeName and the uppercased route for each
 * category that names it. The imported members must be set by MEF composition before Read runs,
 * since Read calls through Instance and ParameterExtension.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text.RegularExpressions;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Extension.Np6Integrator.Routing.Extensions;
using ZaldeVio.Extension.Np6Integrator.Routing.Model;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;

namespace ZaldeVio.Extension.Np6Integrator.Routing.SmartRouting.Configs
{
    /// <summary>
    /// Exported through MEF as IRouteOrdersPerDevice, so consumers reach it through that interface
    /// and get its imports filled by the container.
    /// </summary>
    [Export(typeof(IRouteOrdersPerDevice))]
    public class RouteOrdersPerDevice : IRouteOrdersPerDevice
    {
        /// <summary>
        /// Supplies both the store-wide configuration values and the service lookup used in Read.
        /// </summary>
        [Import]
        public INp6IntegratorPlugin Instance;

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        public IParameterExtensionClass ParameterExtension { get; set; }

        /// <summary>
        /// Holds the section from the most recent Read call, even when that section has no
        /// PosRouteOrdersList subsection.
        /// </summary>
        public Section Section { get; set; }

        public void Read(Section section)
        {
            Section = section;

            var posRouteOrdersList = Section.ListSubSections
                .FirstOrDefault(p => p.Name.Equals("PosRouteOrdersList"));

            // Existing child elements are removed first, so each Read rebuilds the list from the
            // current parameters instead of appending to the list built by an earlier call.
            posRouteOrdersList?.Elements.Clear();

            if (posRouteOrdersList == null)
                return;

            // Six category and route pairs, each read from its own store-wide key
            // "routeOrder.{category}.{route}", for example "routeOrder.LANRAREL.AfterTotal".
            var categoryRoute = new[]
                                    {
                                        new
                                            {
                                                category = "Regular",
                                                route = "OnPaid"
                                            }, new
                                                   {
                                                       category = "Regular",
                                                       route = "AfterTotal"
                                                   }, new
                                                          {
                                                              category = "Regular",
                                                              route = "AfterStore"
                                                          }, new
                                                                 {
                                                                     category = "LANRAREL",
                                                                     route = "OnPaid"
                                                                 }, new
                                                                        {
                                                                            category = "LANRAREL",
                                                                            route = "AfterTotal"
                                                                        },
                                        new
                                            {
                                                category = "LANRAREL",
                                                route = "AfterStore"
                                            }
                                    };

            Instance.GetServices("POS").ToList();
            var parameters = new List<PosRouteOrdersList>();

            // Route is stored uppercased, so "AfterTotal" is written out as "AFTERTOTAL", while
            // Category keeps its original case for the grouping and lookups further down.
            categoryRoute.Each(p => parameters.Add(new PosRouteOrdersList
                                                       {
                                                           Parameter = Instance.GetConfigurationParam("Store.wide",
                                                                                                      "SmartRouting",
                                                                                                      "routeOrder.{0}.{1}"
                                                                                                          .Fmt(p.category,
                                                                                                               p.route),
                                                                                                      null),
                                                           Route = p.route.ToUpper(),
                                                           Category = p.category
                                                       }));

            // Entries with a null parameter are dropped, and so are entries whose text parses to
            // no terminal ids at all.
            var posListInConfig = parameters
                .Where(p => p.Parameter != null)
                .Select(UnzipRouteOrdersParameter)
                .Where(p => p.PosList.Any())
                .ToList();

            // Each terminal id named by any parameter is handled once, even when several
            // parameters list it.
            posListInConfig
                .SelectMany(p => p.PosList)
                .Distinct()
                .Each(posId =>
                          {
                              // Gathers every category and route pair whose parsed list contains
                              // this terminal.
                              var posRuleList = posListInConfig
                                  .Where(
                                      posListInConfigItem =>
                                      posListInConfigItem.PosList.Any(posList => posList == posId))
                                  .ToList();

                              // A terminal named by two parameters of the same category, such as
                              // Regular on both OnPaid and AfterStore, gets no entry at all; a
                              // single Regular rule plus a single LANRAREL rule is allowed.
                              if (posRuleList.Count < 1 || posRuleList.GroupBy(p => p.Category)
                                                              .Any(p => p.Count() > 1))
                                  return;

                              // The child element is only created after the category check, so a
                              // rejected terminal leaves no empty element behind.
                              var childrensSection = posRouteOrdersList.Add();

                              // The check above allows at most one rule per category, so
                              // FirstOrDefault here and on the Regular lookup returns that single
                              // rule, or null when the category does not name the terminal.
                              var lanrarelRoute = posRuleList.FirstOrDefault(posRule => posRule.Category == "LANRAREL");

                              var regularRoute = posRuleList.FirstOrDefault(posRule => posRule.Category == "Regular");

                              // For example, id 7 gives "POS0007" and id 12345 gives "POS2345".
                              ParameterExtension.SetParameter(childrensSection.Parameters,
                                                              "NodeName",
                                                              "POS" + FormatPos(posId.ToString()));

                              if (lanrarelRoute != null)
                                  ParameterExtension.SetParameter(childrensSection.Parameters,
                                                                  "Lanrarel",
                                                                  lanrarelRoute.Route);

                              if (regularRoute != null)
                                  ParameterExtension.SetParameter(childrensSection.Parameters,
                                                                  "Regular",
                                                                  regularRoute.Route);
                          });
        }

        /// <summary>
        /// Keeps exactly four characters: ids shorter than four digits are left-padded with zeros
        /// ("42" becomes "0042"), and longer ones keep only their last four digits.
        /// </summary>
        private string FormatPos(string posId)
        {
            return posId.Length >= 4 ? posId.Substring(posId.Length - 4) : posId.PadLeft(4, '0');
        }

        /// <summary>
        /// Parses a terminal list such as "POS1-3,POS7,pos3" into ids and stores them in PosList.
        /// Every "POS" prefix is removed case-insensitively, giving "1-3,7,3". The range "1-3"
        /// expands to 1, 2 and 3, and the remaining ",7,3" adds 7 and 3. Because 3 now occurs twice
        /// it is removed entirely, so PosList becomes 1, 2, 7.
        /// </summary>
        private PosRouteOrdersList UnzipRouteOrdersParameter(PosRouteOrdersList posRoute)
        {
            string parameterFix = Regex.Replace(posRoute.Parameter, "(POS)", "", RegexOptions.IgnoreCase);

            // Ranges are collected before they are stripped from the text, so that only single ids
            // remain between the commas for the split below.
            MatchCollection matchList = Regex.Matches(parameterFix, @"[0-9]+-[0-9]+");

            string[] valuesString = Regex.Replace(parameterFix, @"[0-9]+-[0-9]+", "").Split(new[]
                                                                                                          {
                                                                                                              ','
                                                                                                          });

            var posList = new List<int>();

            matchList
                .Cast<Match>()
                .Each(p =>
                          {
                              string[] range = p.Value.Split(new[]
                                                                 {
                                                                     '-'
                                                                 });

                              // int.Parse throws for digit runs beyond the int range, which stops
                              // the whole Read call.
                              int rangeStart = int.Parse(range[0]);
                              int rangeEnd = int.Parse(range[1]);

                              // A reversed range such as "5-2" is skipped rather than expanded.
                              if (rangeStart > rangeEnd)
                                  return;

                              // The count is end minus start plus one, so "4-6" yields 4, 5, 6,
                              // and "4-4" yields just 4.
                              posList.AddRange(Enumerable.Range(rangeStart, (rangeEnd - rangeStart) + 1));
                          });

            var valuesList = new List<int>();

            valuesString.Each(p =>
                                  {
                                      int posValue;

                                      // Tokens that are not plain integers, including the empty
                                      // token left where a range was removed, are silently
                                      // ignored.
                                      if (int.TryParse(p, out posValue))
                                          valuesList.Add(posValue);
                                  });

            posList.AddRange(valuesList);

            // Any id listed more than once within this one parameter, whether from overlapping
            // ranges or a repeated single value, is collected here.
            IEnumerable<int> duplicatedPosList = from x in posList
                                                 group x by x
                                                 into posGroup
                                                 where posGroup.Count() > 1
                                                 select posGroup.Key;

            // Except removes those ids altogether rather than keeping one copy, and it also yields
            // each remaining id once. The result is a deferred query that is re-evaluated each
            // time PosList is enumerated in Read.
            posRoute.PosList = posList.Except(duplicatedPosList);

            return posRoute;
        }
    }
}
