namespace SYROTO.NewPOS.Configuration.Core
{
    using System.Windows.Media.Imaging;
    

    /// <summary>
    /// Lookup of images by file name, with per-language file name resolution.
    /// </summary>
    public interface IImageDb
    {
        /// <summary>
        /// Returns the loaded image for the given file name.
        /// </summary>
        BitmapImage this[string imageFileName] { get; }

        string GetFilenameOfImageForCurrentLanguage(string name);
        /// <summary>
        /// The flag controls whether the default language is skipped when resolving the file name.
        /// </summary>
        string GetFilenameOfImageForCurrentLanguage(string name, bool ignoreDefaultLanguage);
        /// <summary>
        /// Looks for the same image stored under another file format.
        /// </summary>
        string FindFileInDifferentFormat(string imageFileName);
        bool Contains(string imageName);        
    }

    /// <summary>
    /// Lookup of product names and the languages they are available in.
    /// </summary>
    public interface INamesDb
    {
        System.Collections.Generic.IEnumerable<SYROTO.NewPOS.Configuration.Entities.Language> Languages { get; }
        /// <summary>
        /// Returns the CSO name stored for a product code.
        /// </summary>
        string GetCSONameFromNamesDb(string productCode);

        /// <summary>
		/// Retrieves a product name from the Names.db given the product code and language.
		/// </summary>
		/// <param name="productCode">The product code for which to look up the product name.</param>
		/// <param name="language">The language of the name.</param>
        /// <returns>The name of the product.</returns>
        string GetProductName(string productCode, string language);
    }

    /// <summary>
    /// Lookup of products by their code.
    /// </summary>
    public interface IProductDb
    {
        /// <summary>
        /// The string index is the product key.
        /// </summary>
        SYROTO.NewPOS.Configuration.Entities.Product this[string i] { get; }
    }

    /// <summary>
    /// Lookup of the configured screens.
    /// </summary>
    public interface IScreenDb
    {
        System.Collections.Generic.IEnumerable<SYROTO.NewPOS.Configuration.Entities.Screen> Screens { get; }
        /// <summary>
        /// Swaps screen images as described by the given replacements.
        /// </summary>
        void ReplaceImages(System.Collections.Generic.IEnumerable<SYROTO.Services.Promotions.Events.ReplaceImagesEventArgs.ImageReplacement> replacements);
        /// <summary>
        /// Returns the screen with the given number.
        /// </summary>
        SYROTO.NewPOS.Configuration.Entities.Screen GetScreen(int screenNumber);
    }

    /// <summary>
    /// Lookup of sound files by sound name.
    /// </summary>
    public interface ISoundDb
    {
        bool Contains(string soundName);
        /// <summary>
        /// Lists every known sound file name.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> GetFileNames();

        /// <summary>
        /// Returns the file for a sound name; check Contains first.
        /// </summary>
        string this[string soundName] { get; }
    }

    /// <summary>
    /// Store settings read from the signfiles: colors, details, UI options, EFT media, localization
    /// and routing.
    /// </summary>
    public interface IStoreDb
    {
        /// <summary>
        /// Number format of the store, used to format amounts.
        /// </summary>
        System.Globalization.NumberFormatInfo NumberFormatInfo { get; }

        /// <summary>
        /// Gets the color associated with the given key from the signfiles. Returns a string
        /// </summary>
        /// <param name="key">The key corresponding to the desired color.</param>
        /// <returns>A string representing the three color R, G, and B values.</returns>
        string GetColor(string key);

        /// <summary>
        /// Checks whether GetColor has a value for the key.
        /// </summary>
        bool ContainsColor(string key);

        /// <summary>
        /// Gets the store detail as specified by the key. Key is the name of the store detail
        /// in the signfiles.
        /// </summary>
        /// <param name="key">The name of the store detail in the signfiles.</param>
        /// <returns>The value of the store detail corresponding to the given key.</returns>
        string GetStoreDetail(string key);

        /// <summary>
        /// Gets a store UI Option
        /// </summary>
        /// <param name="key">The key of the requested option</param>
        /// <returns>The text value of the ui option.</returns>
        string GetUIOption(string key);

        /// <summary>
        /// Gets a uioption as a bool
        /// </summary>
        /// <param name="key">The key of the requested option</param>
        /// <returns>The bool value of the ui option.</returns>
        bool GetBoolUIOption(string key);

        /// <summary>
        /// Gets a uioption as an int (checks for either String or Int... So YOU don't have to).
        /// </summary>
        /// <param name="key">The key of the requested option</param>
        /// <returns>Int value of the ui option.</returns>
        int GetIntUIOption(string key);

        /// <summary>
        /// Checks whether a UI option is defined before reading it.
        /// </summary>
        bool ContainsUIOption(string key);

        /// <summary>
        /// Determines what the daypart will be as based on a time.
        /// </summary>
        /// <param name="time">The time used to make the determination</param>
        /// <returns>The daypart name (may return null).</returns>
        string GetDayPartFor(System.DateTime time);

        /// <summary>
        /// Gets a store EFT media
        /// </summary>
        /// <param name="key">The key of the requested option</param>
        /// <returns>The text value of the eft media.</returns>
        string GetEftMedia(string key);

        /// <summary>
        /// Returns if the eft media is defined.
        /// </summary>
        /// <param name="key">The key of the requested option</param>
        /// <returns>True if the eft media is defined.</returns>
        bool ContainsEftMedia(string key);

        /// <summary>
        /// Gets the localization of the given key.
        /// </summary>
        /// <param name="key">The key of localization.</param>
        /// <returns>Localization content</returns>
        string GetLocalization(string key);

        /// <summary>
        /// Determines whether the localization is defined or not.
        /// </summary>
        /// <param name="key">The key of query.</param>
        /// <returns>True if content is found, false otherwise</returns>
        bool ContainsLocalization(string key);
        
        /// <summary>
        /// Gets a store SmartRouting option
        /// </summary>
        /// <param name="key">The key of the requested option</param>
        /// <returns>The text value of the option.</returns>
        string GetSmartRoutingOption(string key);

        /// <summary>
        /// Gets a store SmartRouting option
        /// </summary>
        /// <param name="key">The key of the requested option</param>
        /// <returns>The bool value of the option.</returns>
        bool GetBoolSmartRoutingOption(string key);

        /// <summary>
        /// Gets an int SmartRouting option
        /// </summary>
        /// <param name="key">The key of the requested option</param>
        /// <returns>The int value of the option.</returns>
        int GetIntSmartRoutingOption(string key);

        /// <summary>
        /// Gets store partner node ID
        /// </summary>
        string GetNodeId();

        /// <summary>
        /// Get the active mode for the given key (EFT or AVS)
        /// </summary>
        string GetActiveMode(string key);

        /// <summary>
        /// Returns an analytics setting; defaultValue is the fallback flag for a missing key.
        /// </summary>
        string GetAnalytics(string key, bool defaultValue = false);
    }

    /// <summary>
    /// Lookup of video files by video name.
    /// </summary>
    public interface IVideoDb
    {
        /// <summary>
        /// Checks whether a video name is known before using the indexer.
        /// </summary>
        bool Contains(string videoName);

        /// <summary>
        /// Returns the file for a video name.
        /// </summary>
        string this[string videoName] { get; }
    }
}
