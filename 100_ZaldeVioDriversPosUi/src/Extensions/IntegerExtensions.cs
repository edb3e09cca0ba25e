/*
 * Joins integers with pipes, for example {1,2,3} gives "1|2|3". Null or empty input gives "".
 */
using System.Collections.Generic;
using System.Linq;

namespace ZaldeVio.Drivers.Pos.Ui.Extensions
{
    public static class IntegerExtensions
    {
        public static string AggregateByPipe(this IEnumerable<int> values)
        {
            return values == null ? "" : values.Aggregate(string.Empty, ((o, n) =>
            {
                const string sep = "|";
                var result = o + sep + n.ToString();
                // Only the first step starts with the separator ("" + "|" + "1" = "|1"), so only
                // that leading pipe is dropped.
                if(result.StartsWith(sep))
                    result = result.Substring(1, result.Length - 1);
                return result;
            }));
        }
    }
}
