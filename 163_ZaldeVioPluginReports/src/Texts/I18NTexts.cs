namespace ZaldeVio.Plugin.Reports.Texts
{
	using System.ComponentModel.Composition;
	using Framework.InternalServices.I18N;

	/// <summary>
	/// Represents the i18n Texts of the plugin
	/// </summary>
	[Export(typeof(I18NTexts))]
	public class I18NTexts
	{
		/// <summary>
		/// Gets or sets the i18n service.
		/// </summary>
		/// <value>The I18N.</value>
		[Import]
		public II18N I18N;

		/// <summary>
		/// Gets the error processing reports.
		/// </summary>
		/// <value>The error processing reports.</value>
		public string ErrorProcessingReports
		{
			// Each getter performs a fresh lookup, so the text follows the translation service's
			// current state on every call.
			get { return I18N.GetTranslation("MSG_REPORTS_ERROR_PROCESSING_REPORTS"); }
		}

		/// <summary>
		/// Gets the extension namespace not found.
		/// </summary>
		/// <value>The extension namespace not found.</value>
		public string ExtensionNamespaceNotFound
		{
			get { return I18N.GetTranslation("MSG_REPORTS_EXTENSION_NAMESPACE_NOT_FOUND"); }
		}

		/// <summary>
		/// Gets the invalid parameters.
		/// </summary>
		/// <value>The invalid parameters.</value>
		public string InvalidParameters
		{
			get { return I18N.GetTranslation("MSG_REPORTS_INCORRECT_PARAMETERS"); }
		}
	}
}
