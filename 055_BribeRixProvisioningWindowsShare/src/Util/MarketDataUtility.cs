/*
 * Loads the market data definition from MarketData.xml in the working directory and returns it
 * wrapped in a Result, never throwing. LoadMarketData checks that the file exists, deserializes it
 * and confirms the object type. It then rejects the data if device type names or market names
 * repeat, checking device types first and stopping at the first failure. Every failure returns
 * Success false with null Data and a message for the user, while deserialization details and
 * exceptions go to the log.
 */
using System.Collections.Generic;
using BribeRix.Provisioning.Portable.Core;
using BribeRix.Provisioning.Portable.Core.Xml;
using System;
using BribeRix.Provisioning.Windows.Shared.Serializer;
using log4net;
using System.Reflection;
using System.IO;
using System.Linq;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public static class MarketDataUtility
    {
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static Result<MarketData> LoadMarketData()
        {
            try
            {
                var filename = GetMarketDataFilePath();

                if (!File.Exists(filename))
                {
                    // A missing file is reported with its full path in the message; the later
                    // failures send the user to the log instead.
                    return new Result<MarketData>()
                            {
                                Success = false,
                                Data = null,
                                ErrorMessage = string.Format("Market data file {0} could not be found. Please contact support.", filename)
                            };
                }
                var serializer = new Serializer.Serializer(typeof (MarketData));
                // The whole file is read into one string and handed to the serializer; its failure
                // comes back as a Result rather than an exception.
                var deserializeResult = serializer.Deserialize(File.ReadAllText(filename));
                if (!deserializeResult.Success)
                {
                    _log.ErrorFormat("Error deserializing market data file: {0}", deserializeResult.ErrorMessage);

                    return new Result<MarketData>()
                           {
                               Success = false,
                               ErrorMessage = "Error reading market data file. Please see logs for details.",
                               Data = null
                           };
                }

                // The as cast yields null when the deserializer returns some other type. The next
                // check turns that into a failure instead of letting a cast exception escape.
                var data = deserializeResult.Data as MarketData;
                if (data == null)
                {
                    _log.ErrorFormat("Market data file could not be converted to a MarketData object.");

                    return new Result<MarketData>()
                           {
                               Success = false,
                               ErrorMessage = "Error reading market data file. Please see logs for details.",
                               Data = null
                           };
                }

                // Check for duplicates.
                var duplicateCheck = CheckForDuplicates(filename, "device type(s)", data.DeviceTypes, d => d.Name);
                if (!duplicateCheck.Success)
                {
                    return new Result<MarketData>()
                    {
                        Success = false,
                        ErrorMessage = duplicateCheck.ErrorMessage,
                        Data = null
                    };
                }
                // Markets are checked only after device types pass, so a file with duplicates in
                // both reports only the device types.
                duplicateCheck = CheckForDuplicates(filename, "market(s)", data.Markets, m => m.Name);
                if (!duplicateCheck.Success)
                {
                    return new Result<MarketData>()
                           {
                               Success = false,
                               ErrorMessage = duplicateCheck.ErrorMessage,
                               Data = null
                           };
                }

                // The successful result carries an empty message rather than null.
                return new Result<MarketData>()
                {
                    Success = true,
                    Data = data,
                    ErrorMessage = string.Empty
                };



            }
            catch (Exception ex)
            {
                // Besides file read errors, this also catches the ArgumentNullException that
                // GroupBy throws when DeviceTypes or Markets is null.
                _log.ErrorFormat("Exception loading market data: {0}", ex);

                return new Result<MarketData>()
                       {
                           Success = false,
                           Data = null,
                           ErrorMessage = string.Format("Error loading market data file. Please make sure that this file exists and is valid. See log for details.")
                       };
            }
        }

        private static string GetMarketDataFilePath()
        {
            // Appends the fixed file name to whatever CurrentWorkingDirectoryUtility reports. The
            // same path serves the existence check, the read and the missing-file message.
            return CurrentWorkingDirectoryUtility.GetWorkingDirectory() + "\\MarketData.xml";
        }

        private static Result CheckForDuplicates<T>(string filename, string dataType, IEnumerable<T> collection, Func<T, string> keySelector)
        {
            // Groups by the selected key with default string equality, so names that differ only
            // in case are distinct; any group with more than one member is a duplicate. Example:
            // markets East, West, East give the single group East, and the message reads "Multiple
            // definitions found in MarketData.xml for the following market(s): East."
            var dupes = collection.GroupBy(keySelector).Where(g => g.Count() > 1);
            // dupes is a deferred query, so the grouping runs once for Any and again when the keys
            // are joined into the message.
            if (dupes.Any())
            {
                return new Result()
                {
                    Success = false,
                    ErrorMessage =
                        string.Format(
                            "Multiple definitions found in {0} for the following {2}: {1}." + Environment.NewLine +
                            Environment.NewLine
                            + "Please verify that this file is correct and has not been manually modified.",
                            Path.GetFileName(filename), string.Join(", ", dupes.Select(g => g.Key)), dataType)
                };
            }

            else return new Result()
            {
                Success = true,
                ErrorMessage = string.Empty
            };

        }
    }
}
