/*
 * Base for classes that list applications at a path, offering a case-insensitive extension filter
 * to subclasses.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using log4net;
using BribeRix.Provisioning.Portable.Core;

namespace BribeRix.Provisioning.Windows.Shared.Util
{
    public abstract class ApplicationProvider
    {
        protected ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public abstract Result<string[]> ListApplications(string path, string[] extensions, NetworkCredential credentials);

        /// <summary>
        /// Lowercases both sides and compares against Path.GetExtension, which includes the dot, so
        /// Setup.EXE matches {".exe"} but not {"exe"}. A null filename throws, is logged and gives
        /// false.
        /// </summary>
        protected bool MatchesExtension(string filename, string[] extensions)
        {
            try
            {
                var loweredExtensions = extensions.Select((e => e.ToLower())).ToArray();

                return loweredExtensions.Contains(Path.GetExtension(filename.ToLower()));
            }
            catch (Exception e)
            {
                _log.ErrorFormat("Exception checking if filename '{0}' matches extensions '{1}': {2}", filename, String.Join(", ", extensions), e);
                return false;
            }
        }
    }
}
