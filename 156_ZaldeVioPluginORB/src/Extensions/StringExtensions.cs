/*
 * Takes the last n characters of a string, or left-pads a shorter one with zeros: Right("7", 3)
 * gives "007".
 */
namespace ZaldeVio.Plugin.ORB.Extensions
{
    public static class StringExtensions
    {
        public static string Right(this string original, int numberCharacters)
        {
            return original.Length >= numberCharacters ? original.Substring(original.Length - numberCharacters) : original.PadLeft(numberCharacters, '0');
        }
    }
}
