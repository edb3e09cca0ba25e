/*
 * Creates a repeating System.Timers.Timer whose Elapsed event calls the given callback; it is
 * already enabled on return, so a later Start() changes nothing.
 */
using System;
using System.ComponentModel.Composition;
using System.Timers;

namespace ZaldeVio.Plugin.ORB.Schedule
{
    [Export(typeof(IOrbSchedule))]
    public class OrbSchedule : IOrbSchedule
    {
        public Timer Create(int timerInMilliseconds, Action callback)
        {
            var timer = new Timer();
            timer.Elapsed += (sender, e) => callback();
            timer.Interval = timerInMilliseconds;
            timer.Enabled = true;
            
            return timer;
        }
    }
}
