/*
 * Declares a single password check that returns no value.
 */
using System.ServiceModel;

namespace ZaldeVio.Contracts.SystemMonitor.Model.Services
{   
    public interface IAuthentication
    {
        void ValidatePassword(string password);
    }
}
