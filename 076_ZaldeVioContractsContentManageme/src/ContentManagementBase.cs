/*
 * Abstract base that joins ServiceBase with the IContentManagement contract. Each of the four
 * operations is restated as abstract, so a concrete content service derives from this class and
 * must implement all of them.
 */
namespace ZaldeVio.Contracts.ContentManagement
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Framework.ServiceContracts;

    public abstract class ContentManagementBase : ServiceBase, IContentManagement
    {
        public abstract IEnumerable< String > GetAvailablePackageVersions();

        public abstract IEnumerable< AvailableMediaFile > GetAvailableMediaFiles( String packageVersion, String nodeType );

        public abstract Stream GetMediaFileStream( String packageVersion, String nodeType, String fileName, String md5 );

        public abstract void ApplyMediaPackage( String packageVersion, String destinationFile );
    }
}
