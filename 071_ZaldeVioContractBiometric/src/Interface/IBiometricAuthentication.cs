/*
 * WCF service contract with two authentication operations, one taking a UserInfo and one a finger
 * scan string, each returning a string that the implementation defines.
 */
namespace ZaldeVio.Contract.Biometric.Interface
{
    using ZaldeVio.Contract.Biometric.Entity;
    using ZaldeVio.Framework.ServiceContracts;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceContract]
    public interface IBiometricAuthentication : IService
    {
        #region User Operation
        [OperationContract]
        string AuthenticateUserId(UserInfo userId);

        [OperationContract]
        string AuthenticateUserFingerScan(string userFingerScan);
        #endregion User Operation
    }
}
