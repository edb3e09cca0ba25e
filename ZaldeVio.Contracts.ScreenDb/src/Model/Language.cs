using System;
using System.Runtime.Serialization;

namespace ZaldeVio.Contracts.ScreenDb.Model
{
    /// <summary>
    /// A language entry of a screen button. Its callers (085, 100) only carry the set from the screen
    /// database to the screen and read no member of it, so none is declared here.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Language
    {
    }
}
