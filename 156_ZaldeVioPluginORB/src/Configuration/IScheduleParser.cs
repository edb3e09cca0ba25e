using ZaldeVio.Contracts.ORB.Configurations;
using ZaldeVio.Plugin.ORB.Configuration.ViewModel;

namespace ZaldeVio.Plugin.ORB.Configuration
{
    public interface IScheduleParser
    {
        ScheduleViewModel Parser(ScheduleConfig schedule);
    }
}
