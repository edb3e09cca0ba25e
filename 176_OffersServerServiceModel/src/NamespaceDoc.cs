/*
 * Declares an empty internal class with no members in this namespace.
 */
namespace OffersServer.ServiceModel
{
    class NamespaceDoc
    {
    }
}
