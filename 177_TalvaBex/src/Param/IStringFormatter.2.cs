/*
 * Maps an unformatted string to a formatted one through a single format method.
 */
namespace TalvaBex.Param
{
    interface IStringFormatter
    {
        string format(string unFormatted);
    }
}
