/*
 * Supplies an FTP application provider whose listing always throws NotImplementedException and
 * points callers to SFTP instead.
 */
using System;
using System.Text.RegularExpressions;
using BribeRix.Provisioning.Portable.Core;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public class FTPApplicationProvider : ApplicationProvider
    {
        private Regex _ftpPath;

        public FTPApplicationProvider()
        {
            _ftpPath = new Regex(@"^ftp://(?<host>.+):(?<port>[0-9]+)/(?<dir>.*)$");
        }
        public override Result<string[]> ListApplications(string path, string[] extensions, System.Net.NetworkCredential credentials)
        {
            throw new NotImplementedException("Regular FTP support is not currently provided (please use SFTP).");
        }
    }
}
