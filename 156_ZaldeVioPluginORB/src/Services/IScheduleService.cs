using ZaldeVio.Contracts.ORB.Configurations;

namespace ZaldeVio.Plugin.ORB.Services
{
    public interface IScheduleService
    {
        ScheduleConfig CurrentSchedule { get; }
        void Start();
    }
}
