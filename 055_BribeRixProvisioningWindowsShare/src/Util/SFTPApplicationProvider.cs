using BribeRix.Provisioning.Portable.Core;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace BribeRix.Provisioning.Windows.Shared.Util
{  
    /// <summary>
    /// This class provides the ability to download applications from an SFTP server.
    /// </summary>
    public class SFTPApplicationProvider : ApplicationProvider
    {
        /// <summary>
        /// Gets the list of application filenames from the specified directory.
        /// </summary>
        /// <param name="ftpPath">The FTP path. This should be something like sftp://&lt;host>:22/&lt;directory></param>
        /// <param name="extensions">The extensions. Example: ['.msi'].</param>
        /// <param name="credentials">The network credentials.</param>
        /// <returns></returns>
        public override Result<string[]> ListApplications(string ftpPath, string[] extensions, NetworkCredential credentials)
        {
            return ConnectAndExecuteAction(ftpPath, credentials, (client, path) =>
            {
                // "." is the directory that ConnectAndExecuteAction has already changed into.
                var filenames = client.ListDirectory(".")
                    .Where(f => f.IsRegularFile)
                    .Select(f => string.Format("{0}{1}:{2}/{3}", "sftp://", path.Host, path.Port, (path.Directory.TrimEnd('/') + "/" + f.Name).TrimStart('/')))
                    .Where(filename => MatchesExtension(filename, extensions))
                    .ToArray();
                return new Result<string[]> { Success = true, ErrorMessage = string.Empty, Data = filenames };
            });
        }

        /// <summary>
        /// Downloads the specified file from sftp to local path.
        /// </summary>
        /// <param name="filePath">The file path including file name of the file which has to be downloaded.</param>
        /// <param name="localPath">The local path.</param>
        /// <param name="username">The username for authentication.</param>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        public string DownloadFile(string filePath, string localPath, string username, string  password)
        {
            //Split Url for foldername and filename
            var uri = new Uri(filePath);
            // Uri.Segments keeps any percent-escapes, so the file name is unescaped here.
            var filename = Uri.UnescapeDataString(uri.Segments.Last());
            var ftpPath = filePath.Remove(filePath.LastIndexOf('/') + 1);
            var result = ConnectAndExecuteAction(ftpPath, 
                new NetworkCredential(username, password),
                (client, path) => {
                //if localpath doesnt exists create and then download
                if (!Directory.Exists(localPath))
                {
                    Directory.CreateDirectory(localPath);                    
                }
                var destFile = Path.Combine(localPath, filename);
              
                _log.InfoFormat("Downloading '{0}' from '{1}' to '{2}'...", filename, ftpPath, destFile);
                try
                {
                    // FileMode.Create replaces any existing local file, and a download that fails
                    // partway can leave a partial file behind.
                    using (var fileStream = new FileStream(destFile, FileMode.Create)) {
                        client.DownloadFile(filename, fileStream);
                        _log.InfoFormat("Downloaded '{0}'.", destFile); 
                    }
                    return new Result<string> { Success = true, ErrorMessage = string.Empty, Data = destFile };
                }
                catch (Exception ex)
                {
                    _log.ErrorFormat("Exception downloading '{0}' from '{1}': {2}", filename, ftpPath, ex);
                    return new Result<string>
                    {
                        Success = false,
                        ErrorMessage = string.Format("Failed to download file '{0}': {1}.", filename, ex.Message),
                        Data = string.Empty
                    };
                }
            });
            // On failure the caller only sees an empty string; the reason is written to the log.
            if (result.Success)
            {
                return result.Data;
            }
            else
            {
                _log.ErrorFormat("Error downloading file from '{0}': {1}", ftpPath, result.ErrorMessage);
                return string.Empty;
            }
        }

        /// <summary>
        /// The host must be followed by an explicit port, so a URL without ":port" never matches.
        /// </summary>
        private readonly Regex _sftpPath = new Regex(@"^sftp://(?<host>.+):(?<port>[0-9]+)/(?<dir>.*)$");

        /// <summary>
        /// Connects, changes into each directory segment in turn, runs the action, and always
        /// disconnects. Every failure except null credentials comes back as a failed Result.
        /// </summary>
        private Result<T> ConnectAndExecuteAction<T>(string path, System.Net.NetworkCredential credentials, Func<SftpClient, FTPPath, Result<T>> ftpFunction) where T : class
        {            
            if (credentials == null)
            {
                throw new ArgumentException("Network credentials were null.");
            }

            try
            {
                var netPath = ParsePath(path);
                if (!netPath.Success)
                {
                    _log.ErrorFormat("Error parsing SFTP path '{0}': {1}", path, netPath.ErrorMessage);
                    return new Result<T>
                    {
                        Success = false,
                        ErrorMessage = string.Format("Couldn't resolve SFTP path '{0}'.", path),
                        Data = null
                    };
                }

                var p = netPath.Data;

                var client = CreateClient(p, credentials);
                if (!client.Success)
                {
                    _log.ErrorFormat("Error creating SFTP client for path '{0}': {1}",path, client.ErrorMessage);
                    return new Result<T>
                    {
                        Success = false,
                        ErrorMessage = string.Format("Couldn't create SFTP client for path '{0}'.", path),
                        Data = null
                    };
                }

                _log.InfoFormat("Connecting to '{0}'...", path);
                var connection = client.Data;
                // Connect happens outside the inner try, so a connection failure is handled by the
                // outer catch and Disconnect is never called.
                connection.Connect();
                try
                    {
                        // The directory is walked one segment at a time; empty segments from a
                        // trailing or doubled slash are skipped.
                        var currentDir = p.Directory.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < currentDir.Length; i++)
                        {
                            var dir = currentDir[i];
                        
                            if (connection.Exists(dir))
                            {
                                connection.ChangeDirectory(dir);
                            }
                            else {
                                // A missing directory segment ends the walk here. The finally
                                // block still disconnects.
                                return new Result<T>
                                {
                                    Success = false,
                                    ErrorMessage = string.Format("Directory path '{0}' does not exist on '{1}'.", p.Directory, p.Host),
                                    Data = null
                                };
                            }
                        }

                    // Exceptions thrown by the action are reported with a list-filenames message,
                    // even for a download.
                    return ftpFunction(connection, p);
                }
                catch (Exception ex)
                {
                    _log.ErrorFormat("Exception in SFTP operation: {0}", ex);
                    return new Result<T>
                    {
                        Success = false,
                        ErrorMessage = "Error getting list of filenames from SFTP path.",
                        Data = null
                    };
                }
                finally
                {
                    if (connection != null) { connection.Disconnect();  }
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception getting application filenames from SFTP path '{0}': {1}", path, ex);
                return new Result<T>
                {
                    Success = false,
                    ErrorMessage = string.Format("Error getting applications from SFTP path '{0}'.", path),
                    Data = null
                };
            }
        }

        /// <summary>
        /// Creates the SFTP client with the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="credentials">The credentials.</param>
        /// <returns>
        /// The client that was created.
        /// </returns>
        private Result<SftpClient> CreateClient(FTPPath path, NetworkCredential credentials)
        {
            return new Result<SftpClient>
            {
                Success = true,
                ErrorMessage = string.Empty,
                Data = new SftpClient(path.Host, path.Port, credentials.UserName, credentials.Password)
            };
        }

        /// <summary>
        /// Parses the path and extracts the host, the port and the directory.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// The parsed path info.
        /// </returns>
        private Result<FTPPath> ParsePath(string path)
        {
            try {
                // A failed match leaves the groups empty, so ushort.Parse throws and the catch
                // block turns that into the invalid-path result. Ports above 65535 fail the same
                // way.
                var match = _sftpPath.Match(path);
                string host = match.Groups["host"].Value;
                string dir = match.Groups["dir"].Value;
                ushort port = ushort.Parse(match.Groups["port"].Value);
                return new Result<FTPPath>{
                    Success = true,
                    ErrorMessage = string.Empty,
                    Data = new FTPPath {
                        Host = host,
                        Port = port,
                        Directory = dir
                    }
                };
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Exception parsing SFTP path '{0}': {1}", path, ex);
                return new Result<FTPPath>
                {
                    Success = false,
                    ErrorMessage = string.Format("Invalid SFTP path: '{0}'", path),
                    Data = null
                };
            }
        }
    }

    /// <summary>
    /// Path details for ftp path
    /// </summary>
    public class FTPPath
    {
        /// <summary>
        /// host of the ftp path
        /// </summary>
        public string Host;

        /// <summary>
        /// port of the ftp path
        /// </summary>
        public ushort Port;

        /// <summary>
        /// Directory of ftp path
        /// </summary>
        public string Directory;
     
        }
}
