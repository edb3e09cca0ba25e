using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using ZaldeVio.Framework.ServiceContracts;

namespace ZaldeVio.Contracts.FileSync
{
	/// <summary>
	/// Replicates files (paths relative to the data folder) across instances. The templates are the default ones,
	/// written out because Mono's formatter reads only the method's own attribute.
	/// </summary>
	[ServiceContract]
	public interface IFileSync : IService
	{
		[OperationContract, WebInvoke(UriTemplate = "WatchFile")]
		void WatchFile(string filePath);

		[OperationContract, WebInvoke(UriTemplate = "WatchFiles")]
		void WatchFiles(params string[] filePaths);

		[OperationContract, WebInvoke(UriTemplate = "UnwatchFile")]
		void UnwatchFile(string filePath);

		[OperationContract, WebInvoke(UriTemplate = "UnwatchFiles")]
		void UnwatchFiles(params string[] filePaths);

		[OperationContract, WebInvoke(UriTemplate = "DownloadFile")]
		Stream DownloadFile(string filePath);
	}
}
