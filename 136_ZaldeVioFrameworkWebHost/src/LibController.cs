using ZaldeVio.Framework.InternalServices;

namespace ZaldeVio.Framework.WebHost
{
    /// <summary>
    /// A stub controller to allow routing to /lib/...
    /// </summary>
    public sealed class LibController : WebHostController
    {
    }
}
