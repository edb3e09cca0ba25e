/*
 * Holds one user's id, name and punches, and sums their elapsed durations.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.TimePunch
{
    public struct UserItem
    {
        public UserItem(int id, string name, IEnumerable<TimeItem> times) : this()
        {
            Id = id;
            Name = name;
            Times = times.ToArray();
        }

        public int Id { get; }
        public string Name { get; }
        /// <summary>
        /// Punches without elapsed are skipped: 01:30 and 02:15 plus one open punch total 03:45.
        /// </summary>
        public TimeSpan TotalTimes => new TimeSpan(Times.Where(x => x.Elapsed.HasValue).Sum(x => x.Elapsed.Value.Ticks));
        public TimeItem[] Times { get; set; }
    }
}
