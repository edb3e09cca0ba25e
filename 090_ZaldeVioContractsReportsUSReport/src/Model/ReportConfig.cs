/*
 * Builds report header settings from the config mapping, using the first config element for store,
 * POS, manager, creation date and footer. BusinessDate starts as the creation date. The second
 * constructor runs the first, then scans every POS element and, if any carries a business date
 * later than DateTime.MinValue, replaces BusinessDate with the latest one.
 */
using System;
using System.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Extensions;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.Config;
using ZaldeVio.Framework;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model
{
    public sealed class ReportConfig
    {
        public int StoreId { get; }

        public int PosId { get; }

        public string StoreName { get; }

        public int ManagerId { get; }

        public DateTime CreationDate { get; }

        public DateTime BusinessDate { get; }

        public string FooterMessage { get; }

        public ReportConfig (IConfigRootMap configMapper)
        {
            // Select is lazy and followed by FirstOrDefault, so only the first config element is
            // projected; later ones are never read.
            var result = configMapper.Reduce (
                elements => elements.Select (
                                      selector: c => {
                                          // Skips the first three characters before parsing, e.g.
                                          // "xyz12" gives 12. A missing element or non-numeric
                                          // rest leaves posId at 0, while text shorter than three
                                          // characters makes Substring throw
                                          // ArgumentOutOfRangeException.
                                          int.TryParse (c.GetElement("PosId", null)?.Substring (3), out int posId);
                        
                                          // A missing StoreId or manager id defaults to 0; a
                                          // missing StoreName or Footer defaults to null.
                                          return new {
                                              StoreId = c.GetElement<int>("StoreId", 0),
                                              PosId = posId,
                                              StoreName = c.GetElement("StoreName", null),
                                              ManagerId = c.HasElement("Manager") ? c.Element("Manager").GetAttribute<int>("id", 0) : 0,
                                              CreationDate = c.GetAttribute("creationDate", null).ParseExactDateTime ("yyyyMMdd HH:mm:ss"),
                                              Footer = c.GetElement ("Footer", null)
                                          };
                                      }
                                  )
                                  .FirstOrDefault ()
            );

            // With no config element the anonymous result is null, so these reads throw
            // NullReferenceException.
            StoreId = result.StoreId;
            PosId = result.PosId;
            StoreName = result.StoreName;
            ManagerId = result.ManagerId;
            CreationDate = result.CreationDate;
            // BusinessDate copies CreationDate, time of day included, until the POS-aware
            // constructor overrides it.
            BusinessDate = result.CreationDate;
            FooterMessage = result.Footer;
        }

        /// <summary>
        /// The chained constructor runs first, so config values are already set when the POS scan
        /// starts.
        /// </summary>
        public ReportConfig (IConfigRootMap configMapper, IPosMap posMapper) 
                            : this (configMapper: configMapper)
        {
            // An element without businessDate uses a default that parses to DateTime.MinValue, so
            // it can never win the comparison below.
            var businessDate = posMapper.Reduce<DateTime> (elements => {
                return elements.Select (
                                    selector: c => Extensions.StringExtensions.ParseExactDateTime (
                                        c.GetAttribute ("businessDate", "00010101"),
                                        "yyyyMMdd"
                                    )
                               )
                               .Aggregate (seed: DateTime.MinValue, func: (previous, current) => {
                                    // Keeps the later of the two dates, so the fold yields the
                                    // maximum, e.g. days 3, 7 and 5 of a month fold to day 7.
                                    if (DateTime.Compare (previous, current) > 0)
                                        return previous;

                                    return current;                                 
                               });
                }
            );

            // MinValue means no POS element, or none with a usable date, so the config creation
            // date stays.
            if (businessDate != DateTime.MinValue)
                BusinessDate = businessDate;
        }
    }
}
