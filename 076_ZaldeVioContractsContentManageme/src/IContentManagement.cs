/*
 * Service contract for content packages. Callers list the package versions, list the media files
 * for one version and node type, stream a single file by name and Md5 string, and apply a package
 * to a destination file.
 */
namespace ZaldeVio.Contracts.ContentManagement
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using Framework.ServiceContracts;

    [ServiceContract]
    public interface IContentManagement : IService
    {
        [OperationContract]
        [WebGet]
        IEnumerable<String> GetAvailablePackageVersions();

        [OperationContract]
        [WebGet]
        IEnumerable< AvailableMediaFile > GetAvailableMediaFiles( String packageVersion, String nodeType );

        [OperationContract]
        [WebGet]
        Stream GetMediaFileStream( String packageVersion, String nodeType, String fileName, String md5 );

        /// <summary>
        /// WebInvoke maps to POST by default in WCF web HTTP, unlike the WebGet reads above.
        /// </summary>
        [OperationContract]
        [WebInvoke]
        void ApplyMediaPackage( String packageVersion, String destinationFile );
    }
}
