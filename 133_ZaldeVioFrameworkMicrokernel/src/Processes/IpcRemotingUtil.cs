/*
 * Builds .NET Remoting IPC channels that use binary formatting for both client and server sinks.
 * The port name is either supplied or a fresh Guid string, and access is granted to the group
 * named by the current Windows account.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public static class IpcRemotingUtil
    {
        public static IpcChannel CreateIpcChannel(string portName)
        {
            // authorizedGroup is set to the current account name, so only processes running under
            // that account can connect.
            Dictionary<string, object> channelSettings = new Dictionary<string, object>
            {
                { "portName", portName },
                { "authorizedGroup", GetCurrentAccountName() }
            };

            var clientProvider = new BinaryClientFormatterSinkProvider();

            // Full filter level lets the server sink deserialize all serializable types, including
            // marshal-by-reference objects passed as arguments.
            var serverProvider = new BinaryServerFormatterSinkProvider
            {
                TypeFilterLevel = TypeFilterLevel.Full
            };

            return new IpcChannel(channelSettings, clientProvider, serverProvider);
        }

        public static IpcChannel CreateIpcChannelWithUniquePortName()
        {
            // A Guid keeps port names distinct when several channels are created in one process or
            // its domains.
            string uniqueName = Guid.NewGuid().ToString();
            return CreateIpcChannel(uniqueName);
        }

        private static string GetCurrentAccountName()
        {
            // The identity is disposed once its name has been read.
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return identity.Name;
            }
        }

    }
}
