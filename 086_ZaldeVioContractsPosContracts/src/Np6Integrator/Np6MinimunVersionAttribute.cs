using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace ZaldeVio.Contracts.PosContracts.Np6Integrator
{
	/// <summary>
	/// Attribute class that specifies the minimun NP6 version required for the Np6Integrator plugin
	/// to be loaded into the integrator runtime.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class Np6MinimunVersionAttribute : Attribute
	{
		/// <summary>
		/// Kept as the validated string and parsed again on each Version read.
		/// </summary>
		private readonly string _version;

		public Version Version
		{
			get
			{
				// A new Version object is created on every read. Parsing fails if a component does
				// not fit in an Int32.
				return new Version(_version);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Np6MinimunVersionAttribute"/> class.
		/// </summary>
		/// <param name="version">The version number formatted as '0.0.0.0'.</param>
		/// <exception cref="ArgumentException">Thrown if version is null, empty, white-spaces, or its format is invalid.</exception>
		public Np6MinimunVersionAttribute(string version)
		{
			if (string.IsNullOrWhiteSpace(version))
				throw new ArgumentException("Parameter cannot be null, empty or white spaces.", "version");

			if (!Regex.IsMatch(version, @"\d+\.\d+\.\d+\.\d+", RegexOptions.IgnoreCase))
				throw new ArgumentException("Parameter is not recognized as a valid version descriptor.", "version");

			_version = version;
		}

		/// <summary>
		/// Determines whether the given version satifies the minimun NP6 version requirement.
		/// </summary>
		/// <param name="np6ExecutablePath">Path of the file that contains the comparable version information.</param>
		/// <param name="currentNp6Version">Actual version of the NP6 version given.</param>
		/// <returns>True if the given version satifies the minimun NP6 version requirement; otherwise, false.</returns>
		/// <exception cref="ArgumentException">Thrown if parameter 'np6ExecutablePath' is null, empty, or white spaces.</exception>
		/// <exception cref="FileNotFoundException">Thrown if file specified by 'np6ExecutablePath' cannot be found.</exception>
		public bool IsValid(string np6ExecutablePath, out string currentNp6Version)
		{
			// Set first so the out parameter is assigned even when an exception follows.
			currentNp6Version = string.Empty;

			if (string.IsNullOrWhiteSpace(np6ExecutablePath))
				throw new ArgumentException("Parameter cannot be null, empty or white space.", "np6ExecutablePath");

			if (!File.Exists(np6ExecutablePath))
				throw new FileNotFoundException("File specified by parameter np6ExecutablePath cannot be found.", Path.GetFileName(np6ExecutablePath));

			var fileVersionInfo = FileVersionInfo.GetVersionInfo(np6ExecutablePath);
			// Built from the file version parts, not the product version, so the comparison
			// ignores any version text string.
			var mainVersion = new Version(fileVersionInfo.FileMajorPart, fileVersionInfo.FileMinorPart, fileVersionInfo.FileBuildPart, fileVersionInfo.FilePrivatePart);
			currentNp6Version = mainVersion.ToString();

			return mainVersion >= Version;
		}
	}
}
