/*
 * An empty internal class with no members in the Exceptions namespace.
 */
namespace OffersServer.ServiceModel.Exceptions
{
    internal class NamespaceDoc
    {
    }
}
