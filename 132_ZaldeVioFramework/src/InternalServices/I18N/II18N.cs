/*
 * Reads translations by string key, either singly, as a dictionary for a set of keys, or all at
 * once.
 */
namespace ZaldeVio.Framework.InternalServices.I18N
{
    using System.Collections.Generic;

    public interface II18N
    {
        string GetTranslation(string key);

        IDictionary<string, string> GetTranslation(IEnumerable<string> keys);

        IDictionary<string, string> GetAllTranslations();
    }
}
