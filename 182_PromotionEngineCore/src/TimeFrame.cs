/*
 * Immutable pair of from and to strings, set only through the constructor.
 */
namespace PromotionEngine.Core
{
    public class TimeFrame
    {
        public TimeFrame(string from, string to)
        {
            From = from;
            To = to;
        }

        public string From { get; private set; }

        public string To { get; private set; }
    }
}
