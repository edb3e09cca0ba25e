/*
 * Publishes an OrderReady message on the Hydra bus for each order message from the NewPOS6
 * interface. Either constructor loads the mappings and subscribes to HubHookMessageArrived. The
 * handler resolves the assembly monitor id and fills an OrderReady message with the order's
 * sequence number, register and state. It adds a display number built from the register mapping
 * and the trailing digits of the sequence number, publishes the message, and then logs the
 * running-order table at debug level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BribeRix.Hydra.ORB.Messages.v2000;
using log4net;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public class ORBPublisher
    {
        private HydraInterface mHydraInterface;
        private NewPOS6Interface mNewPOS6Interface;
        /// <summary>
        /// Maps a destination port, as a string, to an assembly monitor id; it is used when a
        /// message has no AssemblyMonitorId.
        /// </summary>
        private SettingDictionary mPortToAmidMapper;
        /// <summary>
        /// Maps a workstation id to the register prefix of the display order number.
        /// </summary>
        private SettingDictionary mRegisterMapper;
        /// <summary>
        /// Number of trailing sequence-number digits shown in the display number; the initial 2 is
        /// replaced by whichever constructor runs.
        /// </summary>
        private int mOrderDigits = 2;
        /// <summary>
        /// Keyed by order sequence number; each value maps assembly monitor ids to a flag.
        /// </summary>
        private Dictionary<string, Dictionary<string, bool>> mRunningOrders;
        public ORBPublisher(HydraInterface hydraInterface, NewPOS6Interface newPOS6Interface)
        {
            mHydraInterface = hydraInterface;
            mNewPOS6Interface = newPOS6Interface;
            mPortToAmidMapper = new SettingDictionary(ConfigUtil.GetSettingAsString("PortToAmidMapping"), true);
            mRegisterMapper = new SettingDictionary(ConfigUtil.GetSettingAsString("RegisterMapping"), true);
            mOrderDigits = ConfigUtil.GetSettingAsInt("OrderIDDigits");
            mRunningOrders = new Dictionary<string, Dictionary<string, bool>>();
            mNewPOS6Interface.HubHookMessageArrived += new HubHookMessageArrivedDelegate(mNewPOS6Interface_NewPOS6MessageArrived);
        }

        /// <summary>
        /// Lets a caller override the register mapping and the digit count. A null or empty
        /// mapping, or a digit count of zero or less, falls back to the configured values.
        /// </summary>
        public ORBPublisher(HydraInterface hydraInterface, NewPOS6Interface newPOS6Interface, string registerMapping, int orderIDDigits)
        {
            mHydraInterface = hydraInterface;
            mNewPOS6Interface = newPOS6Interface;
            mPortToAmidMapper = new SettingDictionary(ConfigUtil.GetSettingAsString("PortToAmidMapping"), true);
            if (registerMapping != null && registerMapping.Length > 0)
            {
                mRegisterMapper = new SettingDictionary(registerMapping, true);
            }
            else
            {
                mRegisterMapper = new SettingDictionary(ConfigUtil.GetSettingAsString("RegisterMapping"), true);
            }
            if (orderIDDigits > 0)
            {
                mOrderDigits = orderIDDigits;
            }
            else
            {
                mOrderDigits = ConfigUtil.GetSettingAsInt("OrderIDDigits");
            }
            mRunningOrders = new Dictionary<string, Dictionary<string, bool>>();
            mNewPOS6Interface.HubHookMessageArrived += new HubHookMessageArrivedDelegate(mNewPOS6Interface_NewPOS6MessageArrived);
        }


        void mNewPOS6Interface_NewPOS6MessageArrived(object sender, NewPOS6MessageEventArgs e)
        {
            ForwardOrderToORB(e);
            // Logged as event 0, so it appears only at debug level.
            LoggerUtil.LogMessage(0, ListOfRunningOrders());
       }

        private void CaptureRunningOrder(NewPOS6MessageEventArgs e)
        {
            string AMID;
            if (e.Message.AssemblyMonitorId != null)
                AMID = e.Message.AssemblyMonitorId;
            else
				AMID = mPortToAmidMapper.LookUp(e.Message.DestinationPort.ToString(), true);
            Dictionary<string, bool> OrderStatuses;
            bool temp;
            if (e.Message.IsAllItemVoided) 
            {
                if (mRunningOrders.TryGetValue(e.Message.OrderSeqNo, out OrderStatuses))
                {
                    if (OrderStatuses.TryGetValue(AMID, out temp))
                    {
                        OrderStatuses.Remove(AMID);
                        LoggerUtil.LogMessage(0, String.Format("AllItemVoided Saved order, AMID removed: #:{0}, State:{1}, AMID:{2}", e.Message.OrderSeqNo, e.Message.OrderState, AMID));
                        if (OrderStatuses.Count == 0)
                        {
                            mRunningOrders.Remove(e.Message.OrderSeqNo);
                            LoggerUtil.LogMessage(0, String.Format("AllItemVoided Saved order, Order removed: #:{0}, State:{1}, AMID:{2}", e.Message.OrderSeqNo, e.Message.OrderState, AMID));
					    }
                    }
                }
                LoggerUtil.LogMessage(0, String.Format("AllItemVoided Saved order ignored: #:{0}, State:{1}, AMID:{2}", e.Message.OrderSeqNo, e.Message.OrderState, AMID));
            }
            else if (mRunningOrders.TryGetValue(e.Message.OrderSeqNo, out OrderStatuses))
            {
                if (OrderStatuses.TryGetValue(AMID, out temp))
                    return;
                OrderStatuses.Add(AMID, false);
                LoggerUtil.LogMessage(0, String.Format("Existing paid order captured: #:{0}, State:{1}, AMID:{2}", e.Message.OrderSeqNo, e.Message.OrderState, AMID));
            }
            else 
            {
                OrderStatuses = new Dictionary<string, bool>();
                OrderStatuses.Add(AMID, false);
                mRunningOrders.Add(e.Message.OrderSeqNo, OrderStatuses);
                LoggerUtil.LogMessage(0, String.Format("Pending order captured: #:{0}, State:{1}, AMID:{2}", e.Message.OrderSeqNo, e.Message.OrderState, AMID));
            }
        }

        private void ForwardOrderToORB(NewPOS6MessageEventArgs e)
        {
            string AMID;
            // An explicit assembly monitor id wins; otherwise the destination port is looked up in
            // the port mapping.
            if (e.Message.AssemblyMonitorId != null)
                AMID = e.Message.AssemblyMonitorId;
            else
				AMID = mPortToAmidMapper.LookUp(e.Message.DestinationPort.ToString(), true);
            // Only one monitor is targeted, so the list of all monitor ids holds just this one.
            string[] allAMIDs = new string[] { AMID };
            IOrderReadyMessage orderReadyMessage = mHydraInterface.GetBus().CreateInstance<IOrderReadyMessage>();
            orderReadyMessage.OrderIdentifier = e.Message.OrderSeqNo;
            orderReadyMessage.RegisterIdentifier = e.Message.WorkStation_Id;
            orderReadyMessage.AssemblyMonitorIdentifier = AMID;
            orderReadyMessage.AllAssemblyMonitorIdentifiers = allAMIDs;
            // Every forwarded order is marked ready for pick-up and stamped with local time.
            orderReadyMessage.PickUpReady = true;
            orderReadyMessage.SendTime = DateTime.Now;
            orderReadyMessage.DisplayOrderNumber = CalculateDisplayOrderNumber(e.Message);
            orderReadyMessage.OrderState = e.Message.OrderState;
            // The publish is logged only when PublishMessage reports success; a failed publish
            // leaves no entry here.
            if (mHydraInterface.PublishMessage(orderReadyMessage))
                LoggerUtil.LogMessage(1200, String.Format("Message published: OrderID: {0}, RegisterID: {1}, AMID: {2}, AllAMIDs: {3}, SendTime: {4}, DisplayOrderNumber: {5}, OrderState: {6}", orderReadyMessage.OrderIdentifier, orderReadyMessage.RegisterIdentifier, orderReadyMessage.AssemblyMonitorIdentifier, String.Join(",", orderReadyMessage.AllAssemblyMonitorIdentifiers), orderReadyMessage.SendTime, orderReadyMessage.DisplayOrderNumber, orderReadyMessage.OrderState));
        }

        private void RemoveRunningOrder(NewPOS6MessageEventArgs e)
        {
            string AMID = mPortToAmidMapper.LookUp(e.Message.DestinationPort.ToString(), true);
            Dictionary<string, bool> OrderStatuses;
            if (mRunningOrders.TryGetValue(e.Message.OrderSeqNo, out OrderStatuses))
            {
                mRunningOrders.Remove(e.Message.OrderSeqNo);
                LoggerUtil.LogMessage(0, String.Format("Pending order voided: #:{0}, State:{1}, AMID:{2}", e.Message.OrderSeqNo, e.Message.OrderState, AMID));
            }
            else
            {
                LoggerUtil.LogMessage(0, String.Format("Unknown pending order voided: #:{0}, State:{1}, AMID:{2}", e.Message.OrderSeqNo, e.Message.OrderState, AMID));
            }
        }

        private string ListOfRunningOrders()
        {
            StringBuilder sb = new StringBuilder();
            // The output starts with a heading line, followed by one line per order in the form
            // "seq: amid-flag, amid-flag, ", e.g. "12: AM1-False, ".
            sb.Append("\n Running Orders:");
            foreach (KeyValuePair<string, Dictionary<string, bool>> OrderStatuses in mRunningOrders)
            {
                sb.Append("\n" + OrderStatuses.Key + ": ");
                foreach (KeyValuePair<string, bool> AMID in OrderStatuses.Value)
                {
                    sb.Append(AMID.Key + "-" + AMID.Value.ToString() + ", ");
                }
            }
            return sb.ToString();
        }

        private string CalculateDisplayOrderNumber(NewPOS6Message m)
        {
            // An external order id from the order XML takes precedence over the computed number.
            if (!string.IsNullOrEmpty(m.ExternalOrderId))
            {
                return m.ExternalOrderId;
            }
            // The register ID can be a number and a character, so we cannot relay on a conversion
            string registerKey = mRegisterMapper.LookUpWithIdentityDefault(m.WorkStation_Id.ToString());
            // PadLeft only widens, so short numbers gain leading zeros and long ones are then cut
            // to their last mOrderDigits characters. With 2 digits, "7" becomes "07" and "1234"
            // becomes "34", and a register key of "3" then gives "307" or "334".
            string orderString = m.OrderSeqNo.PadLeft(mOrderDigits, '0');
            // Right most digits of the order ID
            string numberString = orderString.Substring(orderString.Length - mOrderDigits, mOrderDigits);
            return registerKey + numberString;
        }
    }
}
