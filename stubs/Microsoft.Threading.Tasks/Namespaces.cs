// Stand-in for Microsoft.Bcl.Async: the namespaces Microsoft.Threading.Tasks and Microsoft.Runtime.CompilerServices
// are imported by the code with nothing used from them; these empty markers let the usings resolve.
namespace Microsoft.Threading.Tasks
{
	public static class NamespaceMarker { }
}

namespace Microsoft.Runtime.CompilerServices
{
	public static class NamespaceMarker { }
}
