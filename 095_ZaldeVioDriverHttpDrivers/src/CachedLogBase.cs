/*
 * Keeps one in-memory entry per node and logical name pair, matched without regard to case, so
 * that repeated debug messages are logged only when that pair's status changes. The first message
 * for a new pair is written as given. Later calls with an equal status only raise the entry's call
 * count. A call with a different status stores the new status, writes the message with the count
 * appended, and resets the count. The shared list is the only state, and `Logger` must be imported
 * before `TryLog` runs, because no default logger is assigned here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;

namespace ZaldeVio.Driver.HttpDrivers
{
    public abstract class CachedLogBase<T> : ICachedLog<T>
    {
        /// <summary>
        /// The {0} slot takes the entry's call count, so a count of 2 turns the message into "... 2
        /// calls were suppressed.".
        /// </summary>
        private const string SuppressedMessage = " {0} calls were suppressed.";


        /// <summary>
        /// The device in memory data list
        /// </summary>
        public List<DeviceInMemoryData<T>> DeviceInMemoryDataList;

        protected CachedLogBase()
        {
            DeviceInMemoryDataList = new List<DeviceInMemoryData<T>>();
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        [Import]
        public ILogger Logger
        {
            get;
            set;
        }


        /// <summary>
        /// Tries the log.
        /// </summary>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="logicalName">Name of the logical.</param>
        /// <param name="currentStatus">The current status.</param>
        /// <param name="message">The message.</param>
        public void TryLog(string nodeName, string logicalName, T currentStatus, string message)
        {
            // Node and logical names are compared case-insensitively, so "NodeA" and "nodea" share
            // one entry.
            var deviceInMemoryData = DeviceInMemoryDataList.FirstOrDefault(@as => @as.NodeName.Equals(nodeName, StringComparison.InvariantCultureIgnoreCase) && @as.LogicalName.Equals(logicalName, StringComparison.InvariantCultureIgnoreCase ));
            if (deviceInMemoryData == null)
            {
                DeviceInMemoryDataList.Add(new DeviceInMemoryData<T>()
                {
                    LogicalName = logicalName,
                    NodeName = nodeName,
                    Status = currentStatus
                });


                // A new entry keeps the default count of 0, and its first message gets no suffix.
                Logger.WriteDebug(message);
            }
            else
            {

                // Equality comes from `T`'s Equals. Trace: the first call adds the entry, two
                // repeats raise the count to 2, and a different status logs the message plus " 2
                // calls were suppressed." before the reset.
                if (!deviceInMemoryData.Status.Equals(currentStatus))
                {
                    deviceInMemoryData.Status = currentStatus;
                    Logger.WriteDebug(message + SuppressedMessage.Fmt(deviceInMemoryData.Calls));
                    // The reset makes the next count start fresh for the new status.
                    deviceInMemoryData.Calls = 0;
                }
                else
                {
                    deviceInMemoryData.Calls++;
                }
            }
        }
    }
}
