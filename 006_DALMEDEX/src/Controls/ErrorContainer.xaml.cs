/*
 * Shows one ErrorDetail by acting as its own binding source: code, message, detail and id come
 * from the error, while the header labels and title come from StringGenerator translations.
 */
using System.Windows.Controls;
using JaltaNex.Error;
using JaltaNex;

namespace DALMEDEX.Controls
{
    /// <summary>
    /// Interaktionslogik für ErrorContainer.xaml
    /// </summary>
    public partial class ErrorContainer : UserControl
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, in which case reading Code,
        /// Message, Detail or Title throws.
        /// </summary>
        private ErrorDetail error;

        public string Code
        {
            get { return this.error.Code; }
        }

        public string HeaderCode
        {
            get { return StringGenerator.translateString("#code"); }
        }

        public string Message
        {
            get { return this.error.Message; }
        }

        public string HeaderMessage
        {
            get { return StringGenerator.translateString("#message");}
        }

        public string Detail
        {
            get { return this.error.Detail; }
        }

        public string HeaderDetail
        {
          get{ return StringGenerator.translateString("#detail");}
        }

        public string Title
        {
          // Example: if "#error" translates to "Error" and Id is 42, the title reads "ERROR: 42".
          get { return StringGenerator.translateString("#error").ToUpper() + ": " + this.error.Id; }
        }

       
        public ErrorContainer()
        {
            InitializeComponent();
        }

        public ErrorContainer(ErrorDetail data)
            : this()
        {

            // The properties raise no change notification, so bindings show whatever they read
            // from this instance.
            this.DataContext = this;

            error = data;
        }

    }
}
