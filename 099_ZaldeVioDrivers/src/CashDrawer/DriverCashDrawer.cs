/*
 * Passes changes in the cash drawer's open state to the native ExecuteCashDrawerAction entry
 * point. Messages, Open and GetStatus all share the cached _lastStatus. A status returned by Open
 * therefore becomes the baseline that the next message is compared against.
 */
using System.Runtime.InteropServices;
using ZaldeVio.Contracts.PosContracts.CashDrawer.Messages;
using ZaldeVio.Contracts.PosContracts.CashDrawer.Models;

namespace ZaldeVio.Drivers.CashDrawer
{
    public class DriverCashDrawer : DriverDllBase
    {
        /// <summary>
        /// Null until the first message or command result is cached.
        /// </summary>
        private CashDrawerStatus _lastStatus;
        private bool _statusInitialized;

        [DllImport("npDrvSharp.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "ExecuteCashDrawerAction")]
        public static extern void ExecuteCashDrawerAction(bool enabled);

        public DriverCashDrawer()
        {
            CommunicationHelper = new CommunicationHelper()
                                  {
                                      ServiceName = "CashDrawer",
                                      HostAddress = "localhost",
                                      PortNumber = 8123,
                                      Topic = "CashDrawer",
                                      SubTopic = "CashDrawerStatusChanged",
                                      ExecuteAction = ExecuteAction
                                  };
        }

        private void ExecuteAction(string message)
        {
            var cashDrawerStatus = CommunicationHelper.ToObject<CashDrawerStatusChangedMessage>(message).Status;

            _statusInitialized = _lastStatus != null;

            // The first status ever seen is forwarded to native code whatever its Opened value.
            if (!_statusInitialized)
            {
                _lastStatus = cashDrawerStatus;
                _statusInitialized = true;
            }else if (_lastStatus != null && _lastStatus.Opened == cashDrawerStatus.Opened)
            {
                // An unchanged Opened value, such as false then false, skips the native call.
                // False then true updates the cache and calls it with true.
                return;
            }

            _lastStatus = cashDrawerStatus;

            ExecuteCashDrawerAction(_lastStatus.Opened);
        }

        public CashDrawerStatus Open()
        {
            _lastStatus = CommunicationHelper.ToObject<CashDrawerStatus>(CommunicationHelper.SendCommand(nameof(Open), null));
            return _lastStatus;
        }

        public CashDrawerStatus GetStatus()
        {
            // The service is queried only when nothing is cached; otherwise the cached status is
            // returned.
            if (_lastStatus == null)
            {
                _lastStatus = CommunicationHelper.ToObject<CashDrawerStatus>(CommunicationHelper.SendCommand(nameof(GetStatus), null));
            }
            return _lastStatus;
        }
    }
}
