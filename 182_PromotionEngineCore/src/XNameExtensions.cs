namespace PromotionEngine.Core
{
    using System.Linq;
    using System.Xml.Linq;
    
    /// <summary>
    /// Provide quick extension methods for XName class.
    /// </summary>
    public static class XNameExtensions
    {
        /// <summary>
        /// Whether the name is equal to any of the given condition names or to one of the logical conditions (and, or, not).
        /// </summary>
        /// <param name="name">The name of the condition.</param>
        /// <param name="conditionNames">The condition names which may match the name.</param>
        /// <returns><c>true</c> if the name matches any of the condition names; otherwise <c>false</c>.</returns>
        public static bool MatchesAllMatteringConditionsTo(this XName name, params string[] conditionNames)
        {
            // The logical condition names are always added, so a name of "and", "or" or "not"
            // matches even when no condition names are given. The comparison is case-sensitive and
            // uses the full name, including any namespace.
            return conditionNames
                .Union(new[] { "and", "or", "not" })
                .Contains(name.ToString());
        }
    }
}
