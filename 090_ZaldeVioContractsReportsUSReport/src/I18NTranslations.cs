using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices.I18N;

namespace ZaldeVio.Contracts.Reports.USReports.Operations
{
    /// <summary>
    /// Static front for the translated labels. Each read asks the imported translation service for
    /// the current text of its key.
    /// </summary>
    public static class I18NTranslations
    {
        internal static I18nTranslate I18N = new I18nTranslate();
        public static string MSG_SL_DISCOUNT { get { return I18N.MSG_SL_DISCOUNT; } }
        public static string MSG_REPORT_TABLE_SERVICE { get { return I18N.MSG_REPORT_TABLE_SERVICE; } }
    }

    /// <summary>
    /// The translation service is filled in by MEF composition: the static front's instance gets it
    /// from the reports composed on USReportsBaseReport.
    /// </summary>
    public class I18nTranslate
    {
        [Import] public II18N I18N;
        public string MSG_SL_DISCOUNT {  get { return I18N.GetTranslation("MSG_SL_DISCOUNT"); } }
        public string MSG_REPORT_TABLE_SERVICE { get { return I18N.GetTranslation("MSG_REPORT_TABLE_SERVICE"); } }
    }
}
