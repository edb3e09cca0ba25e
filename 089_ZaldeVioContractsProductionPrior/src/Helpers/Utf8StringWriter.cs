namespace ZaldeVio.Contracts.ProductionPrioritization.Helpers
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// This class inherits <seealso cref="StringWriter"/> and force encoding to Utf8.
    /// </summary>
    public class Utf8StringWriter : StringWriter
    {
        #region Fields

        /// <summary>
        /// The Utf8Encoding instance.
        /// </summary>
        private static readonly Encoding Utf8Encoding = new UTF8Encoding(false);

        #endregion

        #region Properties

        /// <inheritdoc/>
        public override Encoding Encoding
        {
            // Reports UTF-8 without a byte order mark. XmlWriter reads this value for the encoding
            // it names in the declaration.
            get { return Utf8Encoding; }
        }

        #endregion
    }
}
