/*
 * An empty internal class with no members in the Data namespace.
 */
namespace OffersServer.ServiceModel.Data
{
    internal class NamespaceDoc
    {
    }
}
