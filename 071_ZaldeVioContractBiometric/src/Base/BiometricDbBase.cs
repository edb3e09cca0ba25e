/*
 * Abstract base that pairs ServiceBase with IBiometricDb and declares every contract operation
 * abstract, so a concrete subclass supplies all of the user and audit-trail storage logic.
 * Single-item and list-based variants sit side by side for edits, deletes and audit entries.
 */
namespace ZaldeVio.Contract.Biometric.Base
{
    using ZaldeVio.Contract.Biometric.Entity;
    using System.Collections.Generic;
    using ZaldeVio.Framework.ServiceContracts;
    using ZaldeVio.Contract.Biometric.Interface;

    public abstract class BiometricDbBase : ServiceBase,IBiometricDb
    {
        #region Biometric Operation
        /// <summary>
        /// Each bool result reports success only as the implementing subclass defines it; nothing
        /// here checks or records it.
        /// </summary>
        public abstract 
        bool AddUser(UserInfo user);

        public abstract 
        bool EditUser(UserInfo user);

        public abstract 
        bool EditMultipalUser(List<UserInfo> lstUser);

        public abstract 
        bool DeleteUser(UserInfo user);

        public abstract 
        bool DeleteMultipalUser(List<UserInfo> lstUser);

        public abstract 
        bool DeleteUserFingerScanData(UserInfo user);

        public abstract 
        bool DeleteUserFromDB(UserInfo user);

        public abstract 
        bool DeleteMultipalUserFromDB(List<UserInfo> lstUser);

        public abstract 
        IEnumerable<UserInfo> GetAllUser();

        /// <summary>
        /// How each field of UserInfoQueryParameter, including its nullable limit, filters the
        /// results is left entirely to the subclass.
        /// </summary>
        public abstract 
        IEnumerable<UserInfo> FindUser(UserInfoQueryParameter queryParameter);

        public abstract 
        bool AddAuditTrailLog(AuditTrailLog auditInfo);

        public abstract 
        bool AddMultipalAuditTrailLog(List<AuditTrailLog> lstAuditInfo);

        public abstract 
        bool DeleteMultipalAuditTrailLog(List<AuditTrailLog> lstAuditInfo);

        public abstract 
        IEnumerable<AuditTrailLog> GetAllAuditTrailLog();

        #endregion Biometric Operation
        
    }
}
