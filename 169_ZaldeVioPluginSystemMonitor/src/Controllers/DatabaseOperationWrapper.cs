/*
 * Request body carrying a password and a database name for database operations.
 */
namespace ZaldeVio.Plugin.SystemMonitor.Controllers
{
    public class DatabaseOperationWrapper
    {
        public string Password { get; set; }
        public string Name { get; set; }
    }
}
