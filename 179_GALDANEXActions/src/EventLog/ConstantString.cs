using JaltaNex;

namespace GALDANEXActions.EventLog
{
    /// <summary>
    /// Texts of the event log columns. The value names of TalvaBex's EVENT_SOURCE, LANNELIX_STATE and
    /// FLAG and of CRITICALITY_LEVEL are looked up in the language file as "#&lt;name&gt;"; a name
    /// without an entry is shown as it is.
    /// </summary>
    public static class ConstantString
    {
        public static string getTextfromEventLogDic(string name)
        {
            if (string.IsNullOrEmpty(name))
                return "";
            string text = StringGenerator.translateString("#" + name);
            return text == "#" + name ? name : text;
        }
    }
}
