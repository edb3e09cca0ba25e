/*
 * Driver base whose Dispose disposes CommunicationHelper, so derived drivers must set it.
 */
using System;

namespace ZaldeVio.Drivers
{
    public class DriverDllBase : IDisposable
    {
        public CommunicationHelper CommunicationHelper { get; set; }

        public void Dispose()
        {
            this.CommunicationHelper.Dispose();
        }
    }
}
