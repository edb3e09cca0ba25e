/*
 * Entry point: runs one ControlManager pass and logs any exception that escapes it through a fresh
 * Logger.
 */
using System;

namespace LorneTo
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                ControlManager controlManager = new ControlManager();
                controlManager.run();
            }
            catch (Exception ex)
            {
                Logger logger = new Logger();
                logger.AddToLog(String.Format("Error Message: {0}", ex.Message));
            }
        }
    }
}
