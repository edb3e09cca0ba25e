/*
 * Provides one lazily created Logger for the assembly, writing through a file log into a "log"
 * folder beside the dll and passing it the assembly name.
 */
using Encore.Log;
using System.IO;
using System.Reflection;

namespace EftPosGui
{
    class EftLogWrapper
    {
        static Logger _logger;

        public static Logger LoggerInstance
        {
            get
            {
                if (_logger == null)
                {
                    string name = Assembly.GetExecutingAssembly().GetName().Name;
                    _logger = new Logger(new FileLogImplement(Path.Combine(EftHandler.EftGuiRootPath, "log"), name), new DefaultLogFormatter());
                }
                return _logger;
            }
        }
    }
}
