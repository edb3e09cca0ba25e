/*
 * WCF service contract for storing, editing, deleting and querying enrolled users and their
 * audit-trail log entries. Batch operations take lists, while the two parameterless reads are also
 * marked for HTTP GET access.
 */
namespace ZaldeVio.Contract.Biometric.Interface
{
    using ZaldeVio.Contract.Biometric.Entity;
    using ZaldeVio.Framework.ServiceContracts;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Web;

    [ServiceContract]
    public interface IBiometricDb : IService
    {
        #region Biometric Operation
        [OperationContract]
        bool AddUser(UserInfo user);

        [OperationContract]
        bool EditUser(UserInfo user);

        [OperationContract]
        bool EditMultipalUser(List<UserInfo> lstUser);

        [OperationContract]
        bool DeleteUser(UserInfo user);

        [OperationContract]
        bool DeleteMultipalUser(List<UserInfo> lstUser);

        [OperationContract]
        bool DeleteUserFingerScanData(UserInfo user);

        [OperationContract]
        bool DeleteUserFromDB(UserInfo user);

        [OperationContract]
        bool DeleteMultipalUserFromDB(List<UserInfo> lstUser);
        /// <summary>
        /// WebGet lets a web HTTP endpoint expose this parameterless read as an HTTP GET; the other
        /// user operations carry no web attribute and are reached only through ordinary operation
        /// calls.
        /// </summary>
        [OperationContract]
        [WebGet]
        IEnumerable<UserInfo> GetAllUser();

        [OperationContract]
        IEnumerable<UserInfo> FindUser(UserInfoQueryParameter queryParameter);

        [OperationContract]
        bool AddAuditTrailLog(AuditTrailLog auditInfo);

        [OperationContract]
        bool AddMultipalAuditTrailLog(List<AuditTrailLog> lstAuditInfo);

        [OperationContract]
        bool DeleteMultipalAuditTrailLog(List<AuditTrailLog> lstAuditInfo);

        /// <summary>
        /// Like GetAllUser, this read is marked WebGet so a web HTTP endpoint can serve it through
        /// a plain GET.
        /// </summary>
        [OperationContract]
        [WebGet]
        IEnumerable<AuditTrailLog> GetAllAuditTrailLog();

        #endregion Biometric Operation
    }
}
