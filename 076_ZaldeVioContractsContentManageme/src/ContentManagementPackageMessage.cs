/*
 * Pub/sub message saying that a package version is now available or has been purged. The
 * parameterless constructor always passes DefaultTopic to MessageBase.
 */
namespace ZaldeVio.Contracts.ContentManagement
{
    using System;

    using Framework.InternalServices.PubSub;

    [Serializable]
    public class ContentManagementPackageMessage : MessageBase
    {
        public const String DefaultTopic = "ContentManagementPackage";

        public ContentManagementPackageMessage()
            : base( DefaultTopic )
        {
        }

        public ContentManagementPackageAction Action { get; set; }

        public String PackageVersion { get; set; }

    }
}
