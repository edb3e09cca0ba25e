/*
 * Exposes static events that the UI subscribes to and internal Raise methods that fire them, and
 * sends workflow and event messages through the shared _socketCommunication channel. Initialize
 * creates that channel and starts the listeners, so it must run before any send method. The
 * workflow senders build a WorkflowMessage, log it, queue any callback, block the screen and then
 * send. Blocking is tracked in Global.ActionList per lower-cased workflow name, and a background
 * timer unblocks the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using SYROTO.Common.Logging;
using SYROTO.NewPOS.Communication;
using SYROTO.NewPOS.Configuration.Core;
using SYROTO.NewPOS.Listeners;
using SYROTO.NewPOS.Listeners.Interface;
using SYROTO.NewPOS.Events;

namespace SYROTO.NewPOS
{
    public partial class NewPOSHelper
    {
        #region Events

        /// <summary>
        /// Most Raise methods invoke their event directly, so raising such an event that has no subscriber
        /// throws NullReferenceException.
        /// </summary>
        public static event Action<bool> BruteForceFinished;

        /// <summary>
        /// Uses ?.Invoke, so with no subscriber this does nothing instead of throwing.
        /// </summary>
        internal static void RaiseBruteForceFinished(bool sucessifulScan)
        {
            BruteForceFinished?.Invoke(sucessifulScan);
        }

        public static event Action<XElement> IsMobileCheckin;

        internal static void RaiseIsMobileCheckin(XElement customerId)
        {
            IsMobileCheckin(customerId);
        }

        public static event Action<string> CheckScannedPromotion;

        internal static void RaiseCheckScannedPromotion(string promotionsJSON)
        {
            CheckScannedPromotion(promotionsJSON);
        }

        public static event Action<PromotionUpdateEventArgs> PromotionAppliedUpdate;

        internal static void RaisePromotionAppliedUpdate(PromotionUpdateEventArgs e)
        {
            PromotionAppliedUpdate(e);
        }

        public static event Action< Events.PromotionProductUpdateEventArgs> UpdatePDPPromotionProducts;

        internal static void RaiseUpdatePDPPromotionProducts(Events.PromotionProductUpdateEventArgs ev)
        {
            UpdatePDPPromotionProducts(ev);
        }
        #region Monopoly Events
        public static event Action ShowProcessMonopoly;

        internal static void RaiseShowProcessMonopoly()
        {
            ShowProcessMonopoly?.Invoke();
        }
        public static event Action CloseProcessMonopoly;

        internal static void RaiseCloseProcessMonopoly()
        {
            CloseProcessMonopoly();
        }
        public static event Action<string> ShowNextMonopolyBarcode;

        internal static void RaiseShowNextMonopolyBarcode(string i18nKey)
        {
            ShowNextMonopolyBarcode(i18nKey);
        }
        #endregion
        #region Analytics Events
        public static event Action<string> TrackAnalyticsIfScanError;

        internal static void RaiseTrackAnalyticsIfScanError(string barcode)
        {
            TrackAnalyticsIfScanError?.Invoke(barcode);
        }
        public static event Action<string> ShowOverchargeError;

        internal static void RaiseShowOverchargeError(string i18nKey)
        {
            ShowOverchargeError(i18nKey);
        }
        #endregion 
        #endregion Events

        /// <summary>
        /// Answers a dialog only when messageId equals the listener's last synchronous message id;
        /// any other id is dropped without sending. The stored id is cleared before the response
        /// goes out.
        /// </summary>
        public static void SendEventResponse(string messageId, string value)
        {
            if (messageId == EventListener.LastSyncMessageId())
            {
                EventListener.RemoveLastSyncMessageId();
                _socketCommunication.SyncEventResponse(new EventQueryMessage(EventQueryType.DialogResponse, messageId, value));
            }
            return;
        }

        /// <summary>
        /// Unlike SendEventResponse, this sends without checking any message id.
        /// </summary>
        public static void SendScreenChangeEvent()
        {
            _socketCommunication.SyncEventResponse(new EventQueryMessage(EventQueryType.ScreenChange));
            return;
        }

        /// <summary>
        /// Replaces _socketCommunication on each call, and the event listener and the optional
        /// configuration listener both share the new instance.
        /// </summary>
        public static void Initialize(bool runConfigListener, BaseProcessMessage processMessage, bool ignoreUI)
        {
            _socketCommunication = new SocketCommunication();

            EventListener listenerTask = new EventListener(_socketCommunication, processMessage, ignoreUI);
            listenerTask.Run();

            if (runConfigListener)
            {
                ConfigurationListener configurationListenerTask = new ConfigurationListener();
                configurationListenerTask.Run(_socketCommunication);
            }
        }

        /// <summary>
        /// Public entry without a callback; forwards to the internal overload with a null callback.
        /// </summary>
        public static void ExecuteWorkflowByKey(string workflowKey, params string[] parameters)
        {
            ExecuteWorkflowByKey(workflowKey, null, parameters);
        }

        /// <summary>
        /// Sends a CONFIGURATION-type message directly, with no logging, callback queueing or
        /// screen blocking.
        /// </summary>
        internal static void ExecuteConfigWorkflow(string workflow)
        {
            _socketCommunication.SendAction(new WorkflowMessage(workflow, WorkflowType.CONFIGURATION));
        }

        /// <summary>
        /// Resolves the key to a "$"-separated definition whose first segment is the workflow name
        /// and whose later segments are parameter names, matched by position to the given values.
        /// </summary>
        internal static void ExecuteWorkflowByKey(string workflowKey, Action callback, params string[] parameters)
        {
            WorkflowCallbackContainer wfCallbackContainer = null;
            string concatenatedWorkflow = "";

            bool isConfigWorkFlow = false;
            // This key alone reads its definition from configuration, falling back to
            // "WF_SYROTO_UIInitialize", and is flagged as a configuration workflow for SendAction.
            if (workflowKey == "WF_UI_INITIALIZE")
            {
                concatenatedWorkflow = Global.GetConfig(UIINITIALIZEWORKFLOW, "WF_SYROTO_UIInitialize");
                isConfigWorkFlow = true;
            }
            else
            {
                concatenatedWorkflow = Global.SharedContext.Get(workflowKey);
            }

            // Empty segments are removed, so the definition needs at least one non-blank segment,
            // otherwise indexing [0] throws IndexOutOfRangeException.
            string[] concatenatedWorkflowSplit = concatenatedWorkflow.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < concatenatedWorkflowSplit.Length; i++)
            {
                concatenatedWorkflowSplit[i] = concatenatedWorkflowSplit[i].Trim();
            }

            string workflow = concatenatedWorkflowSplit[0];

            WorkflowMessage workflowMessage = new WorkflowMessage(workflow);

            // Example: "WF_Pay $ amount $ currency" with values ("10") yields workflow "WF_Pay"
            // and parameter amount=10; surplus names or surplus values are ignored because the
            // loop stops at the shorter list.
            if (parameters != null && parameters.Length > 0 && concatenatedWorkflowSplit.Length > 1)
            {
                for (int j = 0; j < parameters.Length && j < concatenatedWorkflowSplit.Length - 1; j++)
                {
                    workflowMessage.Parameters.Add(concatenatedWorkflowSplit[j + 1], parameters[j]);
                }
            }

            LogMessage(workflow, workflowMessage);

            // The callback is queued before the message is sent, so it is already in place when
            // any reply for this workflow arrives.
            if (callback != null)
            {
                wfCallbackContainer = new WorkflowCallbackContainer(workflow, callback);
                Global.WorkflowCallbacks.Enqueue(wfCallbackContainer);
            }

            BlockScreenAndRegisterWorkflow(workflow.ToLowerInvariant());

            _socketCommunication.SendAction(workflowMessage, isConfigWorkFlow);
        }


        public static void ExecuteWorkflowByName(string workflow, Dictionary<string, string> parameters)
        {
            ExecuteWorkflowByName(workflow, parameters, null);
        }


        /// <summary>
        /// A null parameters dictionary sends the workflow with no parameters.
        /// </summary>
        public static void ExecuteWorkflowByName(string workflow, Dictionary<string, string> parameters, Action callback)
        {
            WorkflowCallbackContainer wfCallbackContainer = null;
            WorkflowMessage workflowMessage = new WorkflowMessage(workflow);

            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> keyValuePair in parameters)
                {
                    workflowMessage.Parameters.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            LogMessage(workflow, workflowMessage);

            if (callback != null)
            {
                wfCallbackContainer = new WorkflowCallbackContainer(workflow, callback);
                Global.WorkflowCallbacks.Enqueue(wfCallbackContainer);
            }

            BlockScreenAndRegisterWorkflow(workflow.ToLowerInvariant());

            _socketCommunication.SendAction(workflowMessage);
        }


        /// <summary>
        /// The lower-cased workflow name is the key in Global.ActionList, and its value is the
        /// start time in ticks of the block it owns.
        /// </summary>
        private static void BlockScreenAndRegisterWorkflow(string workflow)
        {
            //To avoid blocking the screen several times for the same workflow
            if (Global.ActionList.ContainsKey(workflow.ToLowerInvariant()))
            {
                return;
            }

            // The screen is blocked only on first registration; repeated calls for a running
            // workflow skip both the block and a second timer.
            RaiseKioskActionBlockScreen();

            long startTime = DateTime.Now.Ticks;
            Global.ActionList.Add(workflow.ToLowerInvariant(), startTime);

            Task.Factory.StartNew(() =>
                                      {
                                          // A default CancellationToken is never cancelled, so
                                          // WaitOne below acts as a plain delay of tempoEspera
                                          // milliseconds, and the empty catch lets the task
                                          // continue to the unblock step whatever happens.
                                          CancellationToken ts = new CancellationToken();
                                          try
                                          {
                                              // Waits 5000 ms normally and 500 ms when the
                                              // workflow name is empty or only whitespace.
                                              int tempoEspera = 5000;
                                              if (workflow.Trim().Length == 0)
                                              {
                                                  tempoEspera = 500;
                                              }
                                              ts.WaitHandle.WaitOne(tempoEspera);
                                          }
                                          catch
                                          {
                                          }
                                          // The timer clears only the entry it created; if the
                                          // entry now holds a different start time, this task
                                          // returns and leaves the screen blocked.
                                          if (Global.ActionList.Get(workflow.ToLowerInvariant()) != startTime)
                                          {
                                              return;
                                          }

                                          Global.ActionList.Remove(workflow.ToLowerInvariant());
                                          RaiseKioskActionUnblockScreen();
                                      }
                );
        }

        internal static void LogMessage(WorkflowType type, WorkflowMessage message)
        { LogMessage(type.ToString(), message); }

        /// <summary>
        /// Logs at debug level, with the parameters joined as "key: value" pairs, using the
        /// MESSAGE_WORKFLOW_PARAMS format, or the MESSAGE_WORKFLOW format when there are none.
        /// </summary>
        internal static void LogMessage(string type, WorkflowMessage message)
        {
            if (message.Parameters.Count > 0)
            {
                StringBuilder sbParameters = new StringBuilder();
                for (int i = 0; i < message.Parameters.Count; i++)
                {
                    // The separator goes before every pair except the first, so {amount: 10,
                    // currency: EUR} gives "amount: 10; currency: EUR".
                    if (sbParameters.Length > 0) sbParameters.Append("; ");
                    sbParameters.AppendFormat("{0}: {1}", message.Parameters.GetKey(i), message.Parameters.Get(i));
                }

                LogHelper.Log.DebugFormat(MESSAGE_WORKFLOW_PARAMS, type, sbParameters.ToString());
            }
            else
            {
                LogHelper.Log.DebugFormat(MESSAGE_WORKFLOW, type);
            }
        }
    }
}
