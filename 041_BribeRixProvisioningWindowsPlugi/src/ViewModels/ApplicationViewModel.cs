/*
 * Wraps an Application record for data binding, writing each property setter straight through to
 * the wrapped object and raising change notifications for that property and for any property
 * derived from it. Validation runs through the IDataErrorInfo indexer. When installation is
 * requested but the filename is empty, it returns a message, stores the result in FileError and
 * copies that into HasUiErrors. The constructor runs the same check once, so the error state is
 * set before any binding queries it.
 */
using System;
using System.ComponentModel;
using System.IO;
using BribeRix.Provisioning.Windows.Plugins.Applications.Xml;
using BribeRix.Provisioning.Windows.Shared.ViewModels;

namespace BribeRix.Provisioning.Windows.Plugins.Applications.ViewModels
{
	public class ApplicationViewModel : PluginViewModelBase, IDataErrorInfo
	{
		/// <summary>
		/// The wrapped record that every data property reads from and writes to; it is never null
		/// after construction.
		/// </summary>
		private readonly Application _application;
		private bool _isAvailable;
		private bool _fileError;

		public Application Application
		{
			get { return _application; }
		}

		public Int32 Order
		{
			get { return _application.Order; }
			set
			{
				_application.Order = value;
				OnPropertyChanged(() => Order);
			}
		}

		public String Filename
		{
			get { return _application.Filename; }
			set
			{
				_application.Filename = value;
				OnPropertyChanged(() => Filename);          
                OnPropertyChanged(() => IsAvailable);
			}
		}

		public String Directory
		{
			// Shows the folder part of Path only while IsAvailable is true, so the IsAvailable
			// setter must also raise a change for Directory.
			get { return IsAvailable ? System.IO.Path.GetDirectoryName(Path) : "Not found."; }
		}

		public String Path
		{
			get { return _application.Path; }
			set
			{
				_application.Path = value;
				OnPropertyChanged(() => Path);
                OnPropertyChanged(() => Filename);
                OnPropertyChanged(() => Directory);
			}
		}

		public Boolean ShouldInstall
		{
			get { return _application.ShouldInstall; }
			set
			{
				_application.ShouldInstall = value;
				OnPropertyChanged(() => ShouldInstall);
			}
		}

		public bool IsAvailable
		{
			get { return _isAvailable; }
			set
			{
			    _isAvailable = value;
                OnPropertyChanged(() => IsAvailable);
                OnPropertyChanged(() => Directory);
            }
		}

		public bool FileError
		{
            get { return _fileError; }
            set { _fileError = value; }
        }

        public string this[string dataFieldName]
        {
            get
            {
                // Fields other than ShouldInstall and Filename report no error.
                var error = string.Empty;
                switch (dataFieldName)
                {
                    case "ShouldInstall":
                        error = GetFilePathErrorMessage();
                        break;
                    case "Filename":
                        error = GetFilePathErrorMessage();
                        break;
                    default:
                        break;
                }
                // Runs after the check above so HasUiErrors picks up the FileError value it just
                // set. For example, ShouldInstall true with Filename "" yields "Please enter a
                // filename." and HasUiErrors true.
                CheckForErrors();
                return error;
            }
        }

	    public string Error { get; private set; }
        #region constructor
        public ApplicationViewModel(Application application)
		{
			if (application == null)
			{
				throw new ArgumentException("ApplicationViewModel requires an Application.");
			}

			_application = application;
            CheckForInitialErrors();
		}

		#endregion


        #region Private Methods


        private void CheckForErrors()
        {

            HasUiErrors = FileError;
        }
        private string GetFilePathErrorMessage()
        {
            if (ShouldInstall && string.IsNullOrEmpty(Filename))
            {
                FileError = true;
                return "Please enter a filename.";
            }
            FileError = false;
            return string.Empty;

        }
        /// <summary>
        /// FileError is only ever set to true here, so it keeps its default false when the filename
        /// is present or installation is off.
        /// </summary>
        private void CheckForInitialErrors()
        {
            if (ShouldInstall && string.IsNullOrEmpty(Filename))
            {
                FileError = true;
            }
            CheckForErrors();

        }
        #endregion

    }


}
