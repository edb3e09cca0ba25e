/*
 * Extension that makes a string end with one given character, adding it only when missing.
 */
namespace ZaldeVio.Cli.Extensions
{
    public static class StringExtensions
    {
        public static string PadRight(this string @string, char @char)
        {
            if (string.IsNullOrEmpty(@string))
            {
                // Null or empty input yields the character alone, e.g. "/".
                return new string(@char, 1);
            }

            if (@string[@string.Length - 1] == @char)
            {
                return @string;
            }

            return @string + @char;
        }
    }
}
