/*
 * The two package events a ContentManagementPackageMessage can announce through Action.
 */
namespace ZaldeVio.Contracts.ContentManagement
{
    public enum ContentManagementPackageAction
    {
        Available,

        Purged
    }
}
