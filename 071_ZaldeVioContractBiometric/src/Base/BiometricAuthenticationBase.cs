/*
 * Abstract base that joins ServiceBase with the IBiometricAuthentication contract and leaves both
 * string-returning authentication operations for a subclass to implement.
 */
namespace ZaldeVio.Contract.Biometric.Base
{
    using ZaldeVio.Contract.Biometric.Entity;
    using ZaldeVio.Framework.ServiceContracts;
    using ZaldeVio.Contract.Biometric.Interface;
    
    public abstract class BiometricAuthenticationBase : ServiceBase, IBiometricAuthentication
    {
        public abstract 
        string AuthenticateUserId(UserInfo userId);

        public abstract 
        string AuthenticateUserFingerScan(string userFingerScan);
    }
}
