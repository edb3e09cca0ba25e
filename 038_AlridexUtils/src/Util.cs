/*
 * Static helpers for the ORB code: a table-service decision from settings and a message, a media
 * path to Uri conversion, image loading from a zip archive named by a shared static property, and
 * validators that return the input text when it parses or fits limits and the caller's default
 * otherwise. ConvertFromType is the common converter, and the limit checks and OrbBase's property
 * reads rely on it throwing on bad input. Doubles are parsed with a fixed en-US culture, so a dot
 * is the decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Media;
using System.Drawing;
using taldero.Module;
using Alridex.Messages.ORB;

using Ionic.Zip;
using Ionic.Zlib;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace Alridex.Utils
{
    public static class Util
    {
        private static readonly talderoModule log = new talderoModule(talderoModule.ModuleCode.MODULE_ALRIDEX_COMMON);
        public static readonly CultureInfo HARD_CODED_CULTURE_INFO = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

        /// <summary>
        /// Path of the archive that each image load opens anew; set it before calling
        /// BitmapImageZip or BitmapZip.
        /// </summary>
        public static string zipImageFileName { get; set; }

        /// <summary>
        /// True when the mode is neither empty nor disable, the message is not both IsLanrarelOrder
        /// and a TakeOut sale, and the display list is non-empty; with an empty list only mode
        /// zoneID gives true. Only the list's count matters. Example: empty list, zoneID and a
        /// Lanrarel take-out gives true; the same with one list entry gives false.
        /// </summary>
        public static bool IsTableServiceOrder(AlridexSettings settings, ORBMessage message)
        {
            bool conditionForTableService = (message.TableServiceMode != "" && message.TableServiceMode != "disable");
            bool notLanrarelOrder = !(message.IsLanrarelOrder && message.SaleType == (int)SaleType.TakeOut);
            bool onlyDisplayConfigured = (settings.TableServiceOrdersToDisplayOnOrb.Count > 0);
            bool zoneId = (message.TableServiceMode == "zoneID");
            if (conditionForTableService && notLanrarelOrder && onlyDisplayConfigured)
                return true;
            else
                return (!onlyDisplayConfigured ? zoneId : false);
        }
        public static Uri GetUriFromMediaString(string mediafile)
        {
            if (!string.IsNullOrEmpty(mediafile))
            {
                Uri srcUri;
                try
                {
                    // Text starting with http, including https, goes to Uri as is; other text must
                    // name an existing file, whose full path becomes an absolute file Uri, and a
                    // malformed Uri is logged and gives null.
                    if (mediafile.StartsWith("http"))
                    {
                        srcUri = new Uri(mediafile, UriKind.RelativeOrAbsolute);
                    }
                    else
                    {
                        if (File.Exists(mediafile))
                        {
                            FileInfo fi = new FileInfo(mediafile);
                            srcUri = new Uri(fi.FullName, UriKind.RelativeOrAbsolute);
                        }
                        else
                        {
                            log.Warn("Media schedule refers to a file that could not be found: " + mediafile);
                            return null;
                        }
                    }
                    log.Debug(String.Format("Creating uri {0} from media file {1}", srcUri, mediafile));
                    return srcUri;

                }
                catch (Exception)
                {
                    // Invalid URI
                    log.Warn("Media schedule contains an invalid URI: " + mediafile);
                }
            }
            return null;
        }
        /// <summary>
        /// Extension method on an entry name inside the archive. An empty source gives null, but a
        /// missing entry or an error returns the new BitmapImage unloaded rather than null.
        /// </summary>
        public static BitmapImage BitmapImageZip(this string source)
        {
            if (source.Length == 0)
                return null;
            BitmapImage bi = new BitmapImage();
            try
            {
                using (ZipFile zipImageFile = new ZipFile(Util.zipImageFileName))
                {
                ZipEntry zipEntryImage = zipImageFile[source];
                if (zipEntryImage != null)
                {
                    MemoryStream memoryImageContents = new MemoryStream();
                    zipEntryImage.Extract(memoryImageContents);
                    memoryImageContents.Position = 0;
                    // Decoding with System.Drawing and re-encoding as PNG lets BitmapImage load
                    // any format Bitmap can read.
                    Bitmap sourceBitmap = new Bitmap(memoryImageContents);
                    MemoryStream streamImage = new MemoryStream();
                    sourceBitmap.Save(streamImage, System.Drawing.Imaging.ImageFormat.Png);
                    streamImage.Position = 0;

                    bi.BeginInit();
                    // OnLoad reads the whole stream during EndInit, so the image no longer needs
                    // it afterwards.
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.StreamSource = streamImage;
                    bi.UriSource = null;
                    bi.EndInit();
                }
                else
                {
                    log.Error(String.Format("Fail to load image {0} from file {1}", source, zipImageFileName));
                }
                }

            }
            catch (Exception e)
            {
                log.Error(String.Format("Fail to load image {0} from file {1}. Error: {2}", source, zipImageFileName, e.Message));
            }
            return (bi);
        }
        /// <summary>
        /// The same archive entry as a WinForms bitmap. An empty source, a missing entry or an
        /// error returns null.
        /// </summary>
        public static Bitmap BitmapZip(string source)
        {
            if (source.Length == 0)
                return null;
            try
            {
                using (ZipFile zipImageFile = new ZipFile(Util.zipImageFileName))
                {
                    ZipEntry zipEntryImage = zipImageFile[source];
                    if (zipEntryImage != null)
                    {
                        MemoryStream memoryImageContents = new MemoryStream();
                        zipEntryImage.Extract(memoryImageContents);
                        memoryImageContents.Position = 0;
                        // The stream stays open because a Bitmap built from a stream needs it for
                        // the bitmap's lifetime.
                        return new Bitmap(memoryImageContents);
                    }
                }
                log.Error(String.Format("Fail to load image {0} from file {1}", source, zipImageFileName));
            }
            catch (Exception e)
            {
                log.Error(String.Format("Fail to load image {0} from file {1}. Error: {2}", source, zipImageFileName, e.Message));
            }
            return null;
        }
        /// <summary>
        /// Returns the text itself when Int32.Parse accepts it: 12 gives 12, while 1.5, empty or
        /// null gives the default.
        /// </summary>
        public static string GetValidInt(string val, string defaultVal)
        {
            try
            {
                Int32.Parse(val);
                return val;
            }
            catch
            {
                return defaultVal;
            }
        }

        /// <summary>
        /// Every space-separated token must parse as an int: 4 2 passes, but 4  2 with two spaces
        /// yields an empty token and gives the default.
        /// </summary>
        public static string GetValidDashArray(string val, string defaultVal)
        {
            try
            {
                string[] array = val.Split(' ');
                foreach (var s in array)
                {
                    Int32.Parse(s);
                }
                return val;
            }
            catch
            {
                return defaultVal;
            }
        }

        /// <summary>
        /// Returns the original text, not a normalized color, when WPF's ColorConverter accepts it,
        /// such as Red or #FF0000.
        /// </summary>
        public static string GetValidColorString(string color, string defaultVal)
        {
            try
            {
                System.Windows.Media.ColorConverter.ConvertFromString(color);
                return color;
            }
            catch
            {
                return defaultVal;
            }
        }

        /// <summary>
        /// Limits are inclusive: value 10 with limits 1 and 10 is kept, 11 gives the default, and
        /// an unparsable value or limit also gives the default.
        /// </summary>
        public static string CompareLimitsInt(string value, string defaultVal, string limitMin, string limitMax)
        {
            try
            {
                if ((Int32.Parse(value) < Int32.Parse(limitMin)) || (Int32.Parse(value) > Int32.Parse(limitMax))) return defaultVal;
                return value;
            }
            catch
            {
                return defaultVal;
            }
        }

        /// <summary>
        /// Same inclusive check with doubles through ConvertFromType, so 2.5 within 0 and 10 is
        /// kept; each failed conversion is logged as an error before the default is returned.
        /// </summary>
        public static string CompareLimitsDouble(string value, string defaultVal, string limitMin, string limitMax)
        {
            try
            {
                if ((Util.ConvertFromType<double>(value) < Util.ConvertFromType<double>(limitMin)) || (Util.ConvertFromType<double>(value) > Util.ConvertFromType<double>(limitMax))) return defaultVal;
                return value;
            }
            catch
            {
                return defaultVal;
            }
        }

        /// <summary>
        /// Types other than double go through their TypeDescriptor converter. A failure is logged
        /// and rethrown to the caller.
        /// </summary>
        public static T ConvertFromType<T>(string valueToConvertFrom)
        {
            try
            {
                if (typeof(T) == typeof(double))
                {
                    return (T)(object)Double.Parse(valueToConvertFrom, NumberStyles.Float | NumberStyles.AllowThousands | NumberStyles.AllowExponent, HARD_CODED_CULTURE_INFO);
                }

                TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
                return (T)converter.ConvertFromString(valueToConvertFrom);
            }
            catch (Exception exc)
            {
                log.Error("Conversion error: " + exc.Message);
                throw exc;
            }
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for codes without an entry, such as 8.
        /// </summary>
        public static Dictionary<string, string> OrderState = new Dictionary<string, string> { 
                {"1", "IN_PROGRESS"}, 
                {"2", "ON_TOTAL"}, 
                {"3", "STORED"}, 
                {"4", "RECALLED"},
                {"5", "PAID"}, 
                {"6", "SERVED"}, 
                {"7", "VOID_ORDER_TAKER"}, 
                {"9", "VOID_CASHIER"}, 
                {"21", "OVERRING"}, 
                {"22", "REFUND"}
            };
        /// <summary>
        /// Only TakeOut is used here, as the int 1 compared with message.SaleType.
        /// </summary>
        public enum SaleType { EatIn = 0, TakeOut = 1, Other = 2 }
    }
}
