/*
 * Records where provisioning stopped so it can resume later, writing a profile path and the next
 * step's order as two lines of Progress.txt. The file's folder comes from an appSettings entry, or
 * from the working directory when that entry is blank. Save writes the current instance, and Load
 * rebuilds one after checking the line count, that the profile still exists and that the order is
 * a non-negative integer. Delete removes the file when provisioning ends. All three report through
 * Result objects and log exceptions instead of throwing.
 */
using log4net;
using BribeRix.Provisioning.Portable.Core;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    /// <summary>
    /// Class that provides utility methods around the progress file.
    /// </summary>
    public class ProgressFile
    {
        private static ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string FILENAME = "Progress.txt";
        public string ProfilePath { get; private set; }
        /// <summary>
        /// Order of the next provisioning step to run; the constructor keeps it at zero or above.
        /// </summary>
        public int NextOrder { get; private set; }

        /// <summary>
        /// Enforces the non-blank path and non-negative order that Load also requires when it reads
        /// the file back.
        /// </summary>
        public ProgressFile(string profilePath, int nextOrder)
        {
            if (string.IsNullOrWhiteSpace(profilePath))
            {
                throw new ArgumentException("Profile path is required for ProgressFile.");
            }
            if (nextOrder < 0)
            {
                throw new ArgumentException("Order cannot be negative for ProgressFile.");
            }
            ProfilePath = profilePath;
            NextOrder = nextOrder;
        }

        /// <summary>
        /// Gets the full path of the progress file. Will include path from configuration if set, otherwise
        /// it will be the path to the progress file in the current working directory.
        /// </summary>
        /// <returns>Full path for progress file.</returns>
        private static string GetFullProgressFilePath()
        {
            // The setting names a folder, not a file; FILENAME is always appended, so a setting of
            // C:\Prov gives C:\Prov\Progress.txt. Save, Load and Delete all resolve the path
            // through here, so they agree on the location.
            var pathFromConfig = ConfigurationManager.AppSettings.Get("LorreVex.Provisioning.Windows.ProgressFilePath");
            if (string.IsNullOrWhiteSpace(pathFromConfig))
            {
                _log.WarnFormat("No progress file path is configured in the application configuration file. " +
                    "Progress file will be written to working directory: '{0}'", CurrentWorkingDirectoryUtility.GetWorkingDirectory());
                return Path.Combine(CurrentWorkingDirectoryUtility.GetWorkingDirectory(), FILENAME);
            }
            return Path.Combine(pathFromConfig, FILENAME);

        }

        /// <summary>
        /// Saves the progress file so provisioning can resume at next login.
        /// </summary>
        /// <returns>Success and Error message if needed.</returns>
        public Result Save()
        {
            try
            {
                var filePath = GetFullProgressFilePath();
                // Line one is the profile path and line two the order in decimal, the exact layout
                // Load expects. WriteAllLines replaces any earlier file, so only the latest
                // progress is kept.
                File.WriteAllLines(filePath, new string[]
                {
                    ProfilePath,
                    string.Format("{0}", NextOrder)
                });
                return new Result
                {
                    Success = true,
                    ErrorMessage = string.Empty
                };
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception writing progress file: {0}", ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = "Error saving provisioning progress. Provisioning may not resume automatically."
                };
            }
        }

        /// <summary>
        /// Deletes the progress file. This should be done when provisioning is complete.
        /// </summary>
        /// <returns>Success and error message if needed.</returns>
        public static Result Delete()
        {
            try
            {
                var filePath = GetFullProgressFilePath();
                // A missing file is logged and still counts as success, so calling Delete twice
                // gives the same result both times.
                if (!File.Exists(filePath))
                {
                    _log.InfoFormat("Found no provisioning progress file to delete at '{0}'.", filePath);
                }
                else
                {
                    File.Delete(filePath);
                }
                return new Result
                {
                    Success = true,
                    ErrorMessage = string.Empty
                };
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception deleting progress file: {0}", ex);
                return new Result
                {
                    Success = false,
                    ErrorMessage = "Error deleting saved provisioning progress. Provisioning might resume at next login."
                };
            }
        }

        /// <summary>
        /// Loads a progress file.
        /// </summary>
        /// <returns>Progress, or null data if no progress file is found.</returns>
        public static Result<ProgressFile> Load()
        {
            try
            {
                var filePath = GetFullProgressFilePath();
                // No file is the normal no-resume case and returns success with null Data, so
                // callers must check Data and not just Success.
                if (!File.Exists(filePath))
                {
                    return new Result<ProgressFile>
                    {
                        Success = true,
                        ErrorMessage = string.Empty,
                        Data = null
                    };
                }
                // Blank and whitespace lines are dropped before counting, so a trailing newline or
                // empty lines between the entries still give two lines. Three non-blank lines fail
                // the check below.
                var inputLines = File.ReadAllLines(filePath).Where(line => !string.IsNullOrWhiteSpace(line)).ToArray();
                if (inputLines.Count() != 2)
                {
                    _log.ErrorFormat("Progress file in incorrect format. Contents (after stripping blank lines:" + Environment.NewLine +
                        string.Join(Environment.NewLine, inputLines));
                    return new Result<ProgressFile>
                    {
                        Success = false,
                        ErrorMessage = string.Format("Progress was not saved correctly. Provisioning will not resume."),
                        Data = null
                    };
                }
                var pathToProfile = inputLines[0];
                // Confirms the profile still exists on disk, so a resumed run never starts from a
                // profile that was removed after Save.
                if (!File.Exists(pathToProfile))
                {
                    _log.ErrorFormat("Progress file refers to profile that does not exist: '{0}'", pathToProfile);
                    return new Result<ProgressFile>
                    {
                        Success = false,
                        ErrorMessage = string.Format("The profile that was being provisioned ({0}) no longer exists. Provisioning will not resume.", pathToProfile),
                        Data = null
                    };
                }
                var nextOrderString = inputLines[1];
                int nextOrder = 0;
                // int.TryParse allows surrounding whitespace and a sign, so " 3 " parses as 3 and
                // "-2" parses as -2. "3.0", or a value above int.MaxValue, fails here.
                if (!int.TryParse(nextOrderString, out nextOrder))
                {
                    _log.ErrorFormat("Progress file does not contain a valid order number: '{0}'", nextOrderString);
                    return new Result<ProgressFile>
                    {
                        Success = false,
                        ErrorMessage = string.Format("Progress was not saved correctly (order number was '{0}') . Provisioning will not resume.", nextOrderString),
                        Data = null
                    };
                }
                // Negative values get through TryParse, so they need this separate check. It
                // mirrors the constructor rule, which would otherwise throw and be reported as the
                // generic exception failure.
                if (nextOrder < 0)
                {
                    _log.ErrorFormat("Progress file does not contain a valid order number: '{0}'", nextOrderString);
                    return new Result<ProgressFile>
                    {
                        Success = false,
                        ErrorMessage = string.Format("Progress was not saved correctly (order number was '{0}') . Provisioning will not resume.", nextOrderString),
                        Data = null
                    };
                }

                return new Result<ProgressFile>
                {
                    Success = true,
                    ErrorMessage = string.Empty,
                    Data = new ProgressFile (pathToProfile, nextOrder)
                };

            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception loading progress file: {0}", ex);
                return new Result<ProgressFile>
                {
                    Success = false,
                    ErrorMessage = string.Format("Error determining where provisioning left off. Provisioning will not resume."),
                    Data = null
                };
            }
        }
    }
}
