using System;
using System.Timers;

namespace ZaldeVio.Plugin.ORB.Schedule
{
    public interface IOrbSchedule
    {
        Timer Create(int timerInMilliseconds, Action callback);
    }
}
