/*
 * Stores named System.Drawing colors: set one or many, replace the whole table, and read by one
 * name, by several names or all, with TryGetColor reporting presence as a bool.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using System.Collections.Generic;
    using System.Drawing;

    public interface IColorDb
    {
        void SetColor(string name, Color color);

        void SetColors(IDictionary<string, Color> colors);

        void ReplaceColorDb(IDictionary<string, Color> colors);

        Color GetColor(string name);

        bool TryGetColor(string name, out Color color);

        IDictionary<string, Color> GetColors(IEnumerable<string> names);

        IDictionary<string, Color> GetAllColors();
    }
}
