/*
 * Turns COD service messages from the NewPOS6 interface into Hydra bus messages. The constructor
 * subscribes to CODServiceMessageArrived, and from then on each arriving message is given a COD
 * identifier and dispatched by its name to an INIT, status or ORDER_VIEW handler. Each handler
 * builds a bus message from the message's XML and publishes it through the shared HydraInterface.
 * Status records are kept per COD identifier between messages, so ALIVE heartbeats are published
 * only when the enabled flag or the day-part menu changes. Messages with any other name are
 * dropped without logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BribeRix.Hydra.COD.Messages.v1000;

namespace BribeRix.Hydra.NewPOS6Publisher
{
    public class CODPublisher
    {
        private HydraInterface mHydraInterface;
        private NewPOS6Interface mNewPOS6Interface;
        /// <summary>
        /// Maps a destination port, as a string, to a COD identifier; it is used only when a
        /// message carries no AssemblyMonitorId.
        /// </summary>
        private SettingDictionary mCODMapping;
        /// <summary>
        /// Last status record built for each COD identifier. The same object is mutated and
        /// republished on later messages, so the cached record holds the most recently accepted ID
        /// and header values.
        /// </summary>
        private Dictionary<string, IRefreshStatusMessage> mCODStatuses;

        public CODPublisher(HydraInterface hydraInterface, NewPOS6Interface newPOS6Interface)
        {
            mHydraInterface = hydraInterface;
            mNewPOS6Interface = newPOS6Interface;
            mCODMapping = new SettingDictionary(ConfigUtil.GetSettingAsString("CODMapping"), true);
            mCODStatuses = new Dictionary<string, IRefreshStatusMessage>();
            // Subscribing here means messages are handled as soon as the interface is started,
            // with no further call needed.
            mNewPOS6Interface.CODServiceMessageArrived += new CODServiceMessageArrivedDelegate(mNewPOS6Interface_CODServiceMessageArrived);
        }

        void mNewPOS6Interface_CODServiceMessageArrived(object sender, NewPOS6MessageEventArgs e)
        {
            // Messages built with an assembly monitor id use that id; port-based messages go
            // through the COD mapping, e.g. a message to port 5001 uses the entry keyed "5001".
            string codId;
            if (e.Message.AssemblyMonitorId != null)
                codId = e.Message.AssemblyMonitorId;
            else
                codId = mCODMapping.LookUp(e.Message.DestinationPort.ToString(), true);
            // ALIVE and REFRESH_STATUS share one handler, which tells them apart by name.
            switch (e.Message.Name)
            {
                case "INIT":
                    HandleInitMessage(codId, e.Message);
                    break;
                case "ALIVE":
                case "REFRESH_STATUS":
                    HandleStatusMessage(codId, e.Message);
                    break;
                case "ORDER_VIEW":
                    HandleOrderViewMessage(codId, e.Message);
                    break;
            }
        }

        private void HandleInitMessage(string COD_ID, NewPOS6Message message)
        {
            IInitMessage initMessage = CreateCODInitMessage(COD_ID, message);
            // Logged only on success; a failed INIT publish leaves no log entry here.
            if (mHydraInterface.PublishMessage(initMessage))
                LoggerUtil.LogMessage(1220, String.Format("Message published: INIT {0}", COD_ID));
        }

        private IInitMessage CreateCODInitMessage(string COD_ID, NewPOS6Message message)
        {
            // The bus creates the message instance through CreateInstance, and it is then filled
            // from the raw message's name, id and version.
            IInitMessage initMessage = mHydraInterface.GetBus().CreateInstance<IInitMessage>();

            initMessage.CODIdentifier = COD_ID;
            initMessage.Name = message.Name;
            initMessage.ID = message.ID;
            initMessage.Version = message.Version;
            // Collects every Section element that is a child of any element in the document and
            // wraps each in an InitSection; an INIT without sections gets an empty list.
            initMessage.Sections = message.MessageXML.Descendants().Elements("Section").Select(item => (IInitSection)new InitSection(item)).ToList();
            return initMessage;
        }

        private void HandleStatusMessage(string COD_ID, NewPOS6Message message)
        {
            bool publishMessage = false;

            bool isStatusMessage = (message.Name == "REFRESH_STATUS");
            IRefreshStatusMessage rec = null;
            // There are three cases. The first message for a COD always creates and publishes a
            // record. A later REFRESH_STATUS overwrites the record and always publishes. A later
            // ALIVE publishes only when CheckAndUpdateStatusRecord reports a change.
            if (mCODStatuses.TryGetValue(COD_ID, out rec))
            {
                if (isStatusMessage)
                {
                    UpdateStatusRecord(rec, message, isStatusMessage);
                    publishMessage = true;
                }
                else
                {
                    publishMessage = CheckAndUpdateStatusRecord(rec, message);
                }
            }
            else
            {
                rec = CreateCODRefreshStatusMessage(COD_ID, message, isStatusMessage);
                // The record is stored before publishing, so after a failed publish it stays
                // cached, and a following unchanged ALIVE is ignored.
                mCODStatuses.Add(COD_ID, rec);
                publishMessage = true;
            }
            if (publishMessage == true)
            {
                if (mHydraInterface.PublishMessage(rec))
                {
                    LoggerUtil.LogMessage(1221, String.Format("Message published: REFRESH_STATUS {0},{1},{2},{3},{4},{5},{6},{7}", COD_ID, rec.ID, rec.RefreshStatusHeader.DayPartMenu, rec.RefreshStatusHeader.Enabled, rec.RefreshStatusHeader.KsID, rec.RefreshStatusHeader.KsStatus, rec.RefreshStatusHeader.OperatorID, rec.RefreshStatusHeader.OperatorName));
                }
                else
                {
                    LoggerUtil.LogMessage(3220, String.Format("Message could not be published: REFRESH_STATUS {0},{1},{2},{3},{4},{5},{6},{7}", COD_ID, rec.ID, rec.RefreshStatusHeader.DayPartMenu, rec.RefreshStatusHeader.Enabled, rec.RefreshStatusHeader.KsID, rec.RefreshStatusHeader.KsStatus, rec.RefreshStatusHeader.OperatorID, rec.RefreshStatusHeader.OperatorName));
                }
            }
            else
                LoggerUtil.LogMessage(0, String.Format("Message ignored: REFRESH_STATUS {0},{1}", COD_ID, message.ID));
        }

        private void UpdateStatusRecord(IRefreshStatusMessage rec, NewPOS6Message message, bool isStatusMessage)
        {
            rec.ID = message.ID;
            // Requires a Header element; First throws if the message has none.
            RefreshStatusHeader.UpdateRefreshStatusHeader(rec.RefreshStatusHeader, message.MessageXML.Descendants().Elements("Header").First(), isStatusMessage);
        }

        private bool CheckAndUpdateStatusRecord(IRefreshStatusMessage rec, NewPOS6Message message)
        {
            bool result = false;
            XElement header = message.MessageXML.Descendants().Elements("Header").First();
            // bool.Parse accepts only true or false, in any letter case, so another value throws,
            // and a missing attribute throws as well.
            bool newEnabled = bool.Parse(header.Attribute("enabled").Value);
            string newDayPartMenu = header.Attribute("dayPartMenu").Value;
            // For ALIVE messages only these two header fields are compared and copied, and the
            // stored ID changes only when a difference is found.
            if (rec.RefreshStatusHeader.Enabled != newEnabled ||
                rec.RefreshStatusHeader.DayPartMenu != newDayPartMenu)
            {
                rec.ID = message.ID;
                rec.RefreshStatusHeader.Enabled = newEnabled;
                rec.RefreshStatusHeader.DayPartMenu = newDayPartMenu;
                result = true;
            }
            return result;
        }

        private IRefreshStatusMessage CreateCODRefreshStatusMessage(string COD_ID, NewPOS6Message message, bool isStatusMessage)
        {
            IRefreshStatusMessage refreshStatusMessage = mHydraInterface.GetBus().CreateInstance<IRefreshStatusMessage>();
            refreshStatusMessage.CODIdentifier = COD_ID;
            refreshStatusMessage.Name = message.Name;
            refreshStatusMessage.ID = message.ID;
            refreshStatusMessage.Version = message.Version;

            RefreshStatusHeader rsh = new RefreshStatusHeader(
                message.MessageXML.Descendants().Elements("Header").First(), isStatusMessage);
            refreshStatusMessage.RefreshStatusHeader = rsh;
            return refreshStatusMessage;
        }

        private void HandleOrderViewMessage(string COD_ID, NewPOS6Message message)
        {
            IOrderViewMessage orderViewMessage = CreateCODOrderViewMessage(COD_ID, message);
            // Logged only on success; a failed ORDER_VIEW publish leaves no log entry here.
            if (mHydraInterface.PublishMessage(orderViewMessage))
                LoggerUtil.LogMessage(1222, String.Format("Message published: Order_VIEW {0}, {1}, {2}", COD_ID, orderViewMessage.Order.OrderKey, orderViewMessage.Order.Status));
        }

        private IOrderViewMessage CreateCODOrderViewMessage(string COD_ID, NewPOS6Message message)
        {
            IEnumerable<XElement> elements = message.MessageXML.Descendants();

            IOrderViewMessage orderViewMessage = mHydraInterface.GetBus().CreateInstance<IOrderViewMessage>();
            orderViewMessage.CODIdentifier = COD_ID;
            orderViewMessage.Name = message.Name;
            orderViewMessage.ID = message.ID;
            orderViewMessage.Version = message.Version;

            // Header and Order must be present, since First throws otherwise; Tender may occur
            // zero or more times and becomes a possibly empty list.
            orderViewMessage.Header = new OrderHeader(elements.Elements("Header").First());
            orderViewMessage.Order = new Order(elements.Elements("Order").First());
            orderViewMessage.Tender = elements.Elements("Tender").Select(item => (ITender)new Tender(item)).ToList();
            return orderViewMessage;
        }
    }
}
