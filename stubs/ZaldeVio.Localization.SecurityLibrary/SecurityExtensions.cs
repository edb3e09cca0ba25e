// Stand-in for ZaldeVio.Localization.SecurityLibrary, the maker's library that gives string.DecryptText().
// 090's View decrypts the customer's first and last names of the NP6 view XML with it; the key and the
// algorithm are not in the tree and none is made up here: the name is given back as the XML holds it.
namespace ZaldeVio.Localization.SecurityLibrary
{
    public static class SecurityExtensions
    {
        /// <summary>
        /// The customer name as the view XML holds it (the maker's decryption cannot be had).
        /// </summary>
        public static string DecryptText(this string text)
        {
            return text;
        }
    }
}
