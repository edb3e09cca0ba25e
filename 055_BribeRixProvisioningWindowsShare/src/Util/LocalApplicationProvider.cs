/*
 * Lists application files in a directory, optionally after opening a network connection with
 * supplied credentials. ListApplications picks the route: a blank user name or password means a
 * plain directory listing. Otherwise a NetworkConnection is loaded first, and the same listing
 * runs inside it. Both routes report failure through a Result with Success false and null Data
 * rather than throwing, except for null credentials.
 */
using System;
using System.IO;
using System.Linq;
using BribeRix.Provisioning.Portable.Core;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public class LocalApplicationProvider : ApplicationProvider
    {
        public override Result<string[]> ListApplications(string path, string[] extensions,
            System.Net.NetworkCredential credentials)
        {
            // Null credentials are rejected with an ArgumentException rather than treated as an
            // empty login.
            if (credentials == null)
                throw new ArgumentException("Network credentials were null.");

            //If the credentials contain nothing, just get the applications locally...
            //-------------------------------------------------------------------------
            if (string.IsNullOrWhiteSpace(credentials.UserName) || string.IsNullOrWhiteSpace(credentials.Password))
            {
                // A user name with an empty password still takes this local route; both fields
                // must be non-blank to use credentials.
                return GetApplications(path, extensions);
            }

            return GetApplicationsUsingCredentials(path, extensions, credentials);
        }

        /// <summary>
        /// Lists only the files directly in path, not subfolders, and keeps those that
        /// MatchesExtension accepts. The array holds the paths exactly as EnumerateFiles returns
        /// them.
        /// </summary>
        private Result<string[]> GetApplications(string path, string[] extensions)
        {
            try
            {
                //Bail out if the path doesn't existing.
                //-------------------------------------------------------------------------
                if (!Directory.Exists(path))
                {
                    // A missing directory is reported as a failed Result here rather than through
                    // the exception handler.
                    return new Result<string[]>()
                    {
                        Success = false,
                        ErrorMessage = "Directory does not exist.",
                        Data = null
                    };
                }

                var files =
                    Directory.EnumerateFiles(path)
                        .Where(filename => MatchesExtension(filename, extensions))
                        .ToArray();

                return new Result<string[]>()
                {
                    Success = true,
                    ErrorMessage = string.Empty,
                    Data = files
                };
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception getting applications from '{0}': {1}", path, e);
                return new Result<string[]>()
                {
                    Success = false,
                    ErrorMessage = String.Format("Error getting applications from '{0}'.", path),
                    Data = null
                };
            }
        }

        private Result<string[]> GetApplicationsUsingCredentials(string path, string[] extensions, System.Net.NetworkCredential credentials)
        {
            try
            {
                //Using this as a share.
                //-------------------------------------------------------------------------
                using (var networkConnection = new NetworkConnection())
                {
                    //Try and open the connection.
                    //-------------------------------------------------------------------------
                    var r = networkConnection.LoadNetworkConnection(path, credentials);
                    if (!r.Success)
                    {
                        return new Result<string[]>()
                        {
                            Success = false,
                            ErrorMessage = String.Format("Cannot reach '{0}' with given credentials.", path),
                            Data = null
                        };
                    }

                    // The listing runs inside the using block, so it completes before the
                    // connection object is disposed.
                    return GetApplications(path, extensions);
                }
            }
            catch (Exception e)
            {
                // Exceptions from NetworkConnection, including ones raised while it is disposed,
                // are logged and turned into a failed Result.
                _log.ErrorFormat("Exception loading applications from directory '{0}': {1}", path, e);

                return new Result<string[]>()
                {
                    Success = false,
                    ErrorMessage = String.Format("Error listing applications from '{0}'.", path),
                    Data = null
                };
            }
        }
    }
}
