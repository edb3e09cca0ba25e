/*
 * Serves images from a ZIP repository that is extracted into a fixed temp folder, returning them
 * as frozen WPF BitmapImage objects. The constructor decides whether an earlier extraction can be
 * reused by comparing the zip's last-write time and size against values stored in an ini file
 * beside the folder. It extracts again when they differ or cannot be read. Indexed names are
 * lowercase with '/' separators, and lookups lowercase their input. Images load from disk on first
 * request and stay cached for the object's lifetime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Configuration.Core;

using BitmapImage = System.Windows.Media.Imaging.BitmapImage;
using Ionic.Zip;
using SYROTO.Common;

namespace SYROTO.NewPOS.Configuration.Core
{
    /// <summary>
    /// Exposes an interface for the image repository.
    /// It abstracts all the handling of the ZIP file so other code
    /// can consume its services.
    /// </summary>
    /// <remarks>
    /// After calling UncompressImageRepository(), the files have their names in lowercase.
    /// </remarks>
    internal sealed class ImageDb : IImageDb
    {
        private const string INI_FILE_NAME = "ImgRepositoryChangeRecord.ini";
        private readonly string _tempDirPath;
        /// <summary>
        /// FindFileInDifferentFormat tries these extensions in this order; ValidBitmapImageFormat
        /// compares against them in lowercase.
        /// </summary>
        private static readonly string[] SupportedFileExtensions = {".png", ".jpg", ".jpeg", ".tif", ".tiff", ".gif", ".bmp", ".ico"};

        /// <summary>
        /// Cache of loaded images keyed by lowercase relative name. The indexer and LoadImage fill
        /// it, and nothing removes entries.
        /// </summary>
        private readonly Dictionary<string, BitmapImage> _images = new Dictionary<string, BitmapImage>();
        /// <summary>
        /// Lowercase relative names of the files in the temp folder. They are filled during
        /// extraction, or by rescanning the folder when the archive is unchanged. The indexer and
        /// Contains consult this set.
        /// </summary>
        private HashSet<string> _imagesNames = new HashSet<string>();

        public ImageDb(string imageRepositoryPath)
        {
            // we need a name that other people won't use 
            var tempPath = Path.Combine(Path.GetTempPath(), "KioskImages");
            // The folder path is the same for every instance and every run, which is what lets an
            // earlier extraction be reused.
            _tempDirPath = Path.Combine(tempPath, "Images");

            // this will act as our repository for change
            var iniPath = tempPath + Path.DirectorySeparatorChar + INI_FILE_NAME;
            var iniRepository = new IniFileHelper(iniPath);

            try
            {
                // The archive is opened before the reuse decision so its entries are ready if
                // extraction is needed. It is disposed when the using block ends.
                using (ZipFile zipFileEntries = Ionic.Zip.ZipFile.Read(imageRepositoryPath))
                {
                    //getting the zip file info in order to check for a change in size or date modified
                    var zipFileInfo = new FileInfo(imageRepositoryPath);
                    //The zip file has been uncompressed previously
                    if (Directory.Exists(_tempDirPath))
                    {
                        // On a change the folder is rebuilt from scratch rather than overlaid, so
                        // files dropped from the new archive do not remain. A failure here is
                        // logged and rethrown, with the original exception text in the message.
                        if (HasImageRepositoryChanged(iniRepository, zipFileInfo))
                        {
                            LogHelper.Log.Debug("A change was detected in the image repository. The new one will be uncompressed and utilized.");
                            //uncompress the zip file
                            try
                            {
                                //Required to be able to delete a directory that have some files written as read-only.
                                RemoveReadOnlyFromDirectory(_tempDirPath);

                                Directory.Delete(_tempDirPath, true);
                                Directory.CreateDirectory(_tempDirPath);
                                UncompressImageRepository(zipFileEntries, iniRepository, zipFileInfo);
                            }
                            catch (Exception ex)
                            {
                                var message = string.Format(
                                    "Failed to decompress updated image repository: {0}. " +
                                    "Images in kiosk may not be correct.", ex.ToString());
                                LogHelper.Log.Error(message, LogEventID.EventID.ImageLoadingError);
                                throw new Exception(message);
                            }
                        }
                        else
                        {
                            LogHelper.Log.Debug("No change was detected in the image repository.");
                            var tempDir = new DirectoryInfo(_tempDirPath);
                            // Files in subfolders are indexed by their relative path with '/'
                            // separators, matching the zip entry names used at extraction.
                            foreach (FileInfo file in tempDir.GetFiles("*", SearchOption.AllDirectories))
                            {
                                // files names have already been changed to lowercase at this point

                                _imagesNames.Add(file.FullName.Substring(tempDir.FullName.Length)
                                    .TrimStart(Path.DirectorySeparatorChar)
                                    .Replace(Path.DirectorySeparatorChar, '/')
                                    .ToLowerInvariant());
                            }
                        }
                    }
                    else //The zip file has never been uncompressed before
                    {
                        LogHelper.Log.DebugFormat(
                            "Creating the directory: {0} and uncompressing the image repository inside it.",
                            _tempDirPath);
                        // need to create the 'Images' folder then uncompress
                        Directory.CreateDirectory(_tempDirPath);
                        UncompressImageRepository(zipFileEntries, iniRepository, zipFileInfo);
                    }
                }
            }
            catch (FileNotFoundException)
            {
                // Only FileNotFoundException is handled here. The instance then has no indexed
                // names, so lookups return null and Contains returns false. Other exceptions
                // propagate to the caller.
                LogHelper.Log.Error(
                    "Could not find image file", LogEventID.EventID.ImageLoadingError);
            }
        }

        /// <summary>
        /// Clears the read-only flag on the folder itself and on files directly inside it; files in
        /// subfolders are not touched. Errors are logged as a warning and not rethrown, so the
        /// caller's Directory.Delete still runs.
        /// </summary>
        private static void RemoveReadOnlyFromDirectory(string path)
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(path);

                // Removing ReadOnly flag from main directory.
                directoryInfo.Attributes &= ~FileAttributes.ReadOnly;

                // Removing ReadOnly flag from every file in the top directory.
                foreach (FileInfo file in directoryInfo.EnumerateFiles("*", SearchOption.TopDirectoryOnly))
                {
                    file.Attributes &= ~FileAttributes.ReadOnly;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Log.WarnFormat(
                    "Failed to remove read-only attribute from {0}: {1}",
                    path, ex.ToString(), LogEventID.EventID.ConfigFileNotFoundOrEmpty);
            }
        }

        /// <summary>
        /// Returns true when the zip was written after the recorded time (ticks stored by
        /// UncompressImageRepository). Otherwise it returns true when the size differs from the
        /// recorded size. Example: equal times, 1024 recorded bytes and 2048 now gives true. A zip
        /// whose time moved backwards but whose size is unchanged counts as unchanged.
        /// </summary>
        private bool HasImageRepositoryChanged(IniFileHelper iniHelper, FileInfo zipFileInfo)
        {
            bool repositoryChanged = false;

            try
            {
                //getting the zip file info in order to check for a change in size or date modified
                var lastModifiiedZipFile = zipFileInfo.LastWriteTime;
                var fileSize = zipFileInfo.Length;

                // get the datemodified and the filesize from the ini file and convert
                var dateModifiedInt = Convert.ToInt64(iniHelper.IniReadValue("ImgUncompressionData", "DateModified"));
                var oldLastModifiedZipFile = new DateTime(dateModifiedInt);
                var oldFileSize = Convert.ToInt64(iniHelper.IniReadValue("ImgUncompressionData", "ZipFileSize"));

                //check first date, then filesize
                if (DateTime.Compare(oldLastModifiedZipFile, lastModifiiedZipFile) < 0)
                {
                    LogHelper.Log.DebugFormat(
                        "A change was detected in the image repository: the zip file date ({0}) is earlier than the previous date ({1})",
                        lastModifiiedZipFile.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        oldLastModifiedZipFile.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    repositoryChanged = true;
                }
                else if (oldFileSize != fileSize)
                {
                    LogHelper.Log.DebugFormat(
                        "A change was detected in the image repository: the zip file size ({0}) is different from the previous size ({1})",
                        fileSize, oldFileSize);
                    repositoryChanged = true;
                }
            }
            catch (FormatException e)
            {
                LogHelper.Log.WarnFormat(
                    "[EVT] - An error occurred while getting the image repository information from the ini file. " +
                    "Message: {0}", e.Message, LogEventID.EventID.ImageLoadingWarning);
                // An ini value that cannot be parsed counts as a change, which forces a fresh
                // extraction.
                repositoryChanged = true;
            }

            return repositoryChanged;
        }

        /// <summary>
        /// Extracts each entry that resolves inside the temp folder, renames each extracted file to
        /// its lowercase path and records that name. The ini record of the zip's time and size is
        /// written only after the loop completes, so an exception from any entry leaves the
        /// previous record in place.
        /// </summary>
        private void UncompressImageRepository(ZipFile zipFile, IniFileHelper iniHelper, FileInfo zipFileInfo)
        {
            // Uncompress all files.
            foreach (ZipEntry e in zipFile)
            {
                if (!IsInsideTempDir(e.FileName))
                {
                    LogHelper.Log.WarnFormat("[EVT] - Skipping image repository entry outside the temp folder: {0}",
                        e.FileName, LogEventID.EventID.ImageLoadingWarning);
                    continue;
                }

                // Directory entries are still extracted so their folders exist, but they are not
                // renamed or indexed.
                e.Extract(_tempDirPath);

                if (e.IsDirectory)
                {
                    continue;
                }

                string filePath = _tempDirPath + Path.DirectorySeparatorChar + e.FileName;

                // Rename the extracted file to lowercase, so files with the same name
                // in different casings can't be extracted and used afterwards.

                string lower = _tempDirPath + Path.DirectorySeparatorChar +
                    e.FileName.ToLowerInvariant();

                File.Move(filePath, lower);

                // The stored name keeps the entry's '/' separators, the same form the rescan of an
                // unchanged folder produces.
                _imagesNames.Add(e.FileName.ToLowerInvariant());
            }

            //write date modified and filesizes
            iniHelper.IniWriteValue("ImgUncompressionData", "DateModified", zipFileInfo.LastWriteTime.Ticks.ToString());
            iniHelper.IniWriteValue("ImgUncompressionData", "ZipFileSize", zipFileInfo.Length.ToString());
        }

        /// <summary>
        /// Rejects empty names and any entry whose resolved full path falls outside the temp
        /// folder. The base path gets a trailing separator so a sibling such as Images2 fails the
        /// prefix test. An entry like "../x.png" resolves into the parent KioskImages folder and is
        /// rejected.
        /// </summary>
        private bool IsInsideTempDir(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return false;

            string basePath = Path.GetFullPath(_tempDirPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(_tempDirPath, fileName));
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        #region IImageDb Members

        /// <summary>
        /// Returns the cached image for the lowercased name. If it is not cached but the name is
        /// indexed, the image is loaded from the temp folder, frozen and cached. Unknown names log
        /// a warning and return null, and any load error is logged and also returns null, so
        /// callers must handle null.
        /// </summary>
        public BitmapImage this[string imageFileName]
        {
            get
            {
                try
                {
                    if (string.IsNullOrWhiteSpace(imageFileName)) return null;

                    string imageFilePath = _tempDirPath + Path.DirectorySeparatorChar + imageFileName.ToLowerInvariant();

                    if (_images.ContainsKey(imageFileName.ToLowerInvariant()))
                    {
                        return _images[imageFileName.ToLowerInvariant()];
                    }

                    if (_imagesNames.Contains(imageFileName.ToLowerInvariant()))
                    {
                        var uri = new Uri(imageFilePath);
                        var image = new BitmapImage(uri);
                        // Freezing makes the image read-only and usable from threads other than
                        // the one that created it.
                        if (image.CanFreeze)
                        {
                            image.Freeze();
                        }
                        _images.Add(imageFileName.ToLowerInvariant(), image);
                        return image;
                    }
                    else
                    {
                        LogHelper.Log.WarnFormat("[EVT] - Could not find the image file: {0} in the temp folder: {1}",
                            imageFileName.ToLowerInvariant(), _tempDirPath, LogEventID.EventID.ImageLoadingWarning);
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Log.ErrorFormat("[EVT] - Error: could not load image file: {0} from the temp folder: {1}",
                            imageFileName.ToLowerInvariant(), _tempDirPath, LogEventID.EventID.ImageLoadingError);
                    LogHelper.LogAllErrorExceptions(ex, LogEventID.EventID.ImageLoadingError);
                    return null;
                }
            }
        }

        /// <summary>
        /// Counts images actually loaded into the cache, not the files indexed in the folder.
        /// </summary>
        public int Count
        {
            get { return _images == null ? 0 : _images.Count(); }
        }

        /// <summary>
        /// True when the name's extension, lowercased, is one of the supported extensions; an empty
        /// name gives false.
        /// </summary>
        private static bool ValidBitmapImageFormat(string filename)
        {
            if (string.IsNullOrEmpty(filename)) return false;
            var fileinfo = new FileInfo(filename);
            if (SupportedFileExtensions.Contains(fileinfo.Extension.ToLowerInvariant()))
            {
                return true;
            }
            return false;
        }

        public string GetFilenameOfImageForCurrentLanguage(string name)
        {
            return GetFilenameOfImageForCurrentLanguage(name, false);
        }

        /// <summary>
        /// Gets the image filename from the ImageDB, using the specified "name" as the key,
        /// and locating the filename for the current language using the current
        /// language from session state.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="ignoreDefaultLanguage"></param>
        /// <returns></returns>
        public string GetFilenameOfImageForCurrentLanguage(string name, bool ignoreDefaultLanguage)
        {
            StoreDb currentStore = Global.Session["StoreDb"] as StoreDb;
            if (currentStore == null)
            {
                return null;
            }

            string language = System.Convert.ToString(Global.Session["CurrentLanguage"]);
            if (string.IsNullOrEmpty(language) || (!currentStore.ImageDB.ContainsKey(language)))
            {
                // Look for the image in the default system language instead.
                if (ignoreDefaultLanguage)
                    return null;
                language = System.Convert.ToString(Global.Session["DefaultLanguage"]);

                if ((string.IsNullOrEmpty(language)) || (!currentStore.ImageDB.ContainsKey(language)))
                {
                    return null;
                }
            }

            Dictionary<string, string> dictionaryForLanguage = currentStore.ImageDB[language];
            if (dictionaryForLanguage == null || (!dictionaryForLanguage.ContainsKey(name)))
            {
                return null;
            }

            return dictionaryForLanguage[name];
        }

        /// <summary>
        /// Returns the name unchanged when that exact file exists in the temp folder. Otherwise it
        /// tries the same base name with each supported extension in array order and returns the
        /// first file name that exists, or null. Example: for "logo.gif" with only logo.png and
        /// logo.bmp present, ".png" is tried first, giving "logo.png". The base name drops any
        /// folder part, so alternatives are searched only at the top of the temp folder.
        /// </summary>
        public string FindFileInDifferentFormat(string imageFileName)
        {
            if (File.Exists(Path.Combine(_tempDirPath, imageFileName)))
            {
                return imageFileName;
            }

            string imageFileKey = Path.GetFileNameWithoutExtension(imageFileName);

            string resultFile = SupportedFileExtensions
                .Select(extension => Path.Combine(_tempDirPath, imageFileKey) + extension)
                .Where(filePath => File.Exists(filePath))
                .Select(filePath => Path.GetFileName(filePath))
                .FirstOrDefault();

            return resultFile;
        }

        /// <summary>
        /// Preloads one image into the cache, checking the file on disk rather than the indexed
        /// names. An already cached name is left alone, and a missing file or load error is logged
        /// without throwing.
        /// </summary>
        public void LoadImage(string imageFileName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(imageFileName)) return;

                if (!_images.ContainsKey(imageFileName.ToLowerInvariant()))
                {
                    string imageFilePath = _tempDirPath + Path.DirectorySeparatorChar + imageFileName.ToLowerInvariant();

                    if (File.Exists(imageFilePath))
                    {
                        var uri = new Uri(imageFilePath);
                        BitmapImage image = new BitmapImage(uri);
                        if (image.CanFreeze)
                        {
                            image.Freeze();
                        }
                        _images.Add(imageFileName.ToLowerInvariant(), image);
                    }
                    else
                    {
                        LogHelper.Log.WarnFormat("[EVT] - Could not find the image file: {0} in the temp folder: {1}",
                            imageFileName.ToLowerInvariant(), _tempDirPath, LogEventID.EventID.ImageLoadingWarning);
                    }
                }

                
            }
            catch (Exception ex)
            {
                LogHelper.Log.ErrorFormat("[EVT] - Error: could not load image file: {0} from the temp folder: {1}",
                            imageFileName.ToLowerInvariant(), _tempDirPath, LogEventID.EventID.ImageLoadingError);
                LogHelper.LogAllErrorExceptions(ex, LogEventID.EventID.ImageLoadingError);
            }
        }

        /// <summary>
        /// Checks the indexed names, so it can be true for an image not yet loaded into the cache.
        /// </summary>
        public bool Contains(string imageName)
        {
            // It's a ToLowerInvariant because the names are added to the HashSet in lowercase.

            return !string.IsNullOrWhiteSpace(imageName) && _imagesNames.Contains(imageName.ToLowerInvariant());
        }
	
	    #endregion
    }
}
