/*
 * Provides the plugin's user-facing texts as read-only string properties. Each property looks up
 * one fixed translation key through the imported II18N service. Every getter calls GetTranslation
 * on each read and caches nothing, so the text is whatever the service returns at that moment. MEF
 * creates the class and fills the I18N field, so an instance must come from the container before
 * any property is read.
 */
using System.ComponentModel.Composition;
using ZaldeVio.Framework.InternalServices.I18N;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    /// <summary>
    /// Exported under its own concrete type, so an import has to name I18NTexts itself to receive
    /// it.
    /// </summary>
    [Export(typeof(I18NTexts))]
    public class I18NTexts
    {
        /// <summary>
        /// MEF sets this field when it composes the part. Until then it is null, and reading any
        /// property below throws a NullReferenceException. It is a public field, so other code can
        /// also replace the service after composition.
        /// </summary>
        [Import]
        public II18N I18N;

        /// <summary>
        /// The five ViolationBox properties supply the header, the message and the stop, reset and
        /// cancel captions of one dialog. They share the MSG_LANRAREL_MONITOR_ key prefix, so a key
        /// renamed in the translation catalogue must also be renamed here.
        /// </summary>
        public string ViolationBoxHeader
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_STOP_HEADER");
            }
        }

        public string ViolationBoxMessage
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_STOP_MESSAGE");
            }
        }

        public string ViolationBoxStopButton
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_STOP_BUTTON");
            }
        }

        public string ViolationBoxResetButton
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_RESET_BUTTON");
            }
        }

        public string ViolationBoxCancelButton
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_CANCEL_BUTTON");
            }
        }

        /// <summary>
        /// Unlike the violation box keys above, the food-safety keys have no MSG_ prefix. Key names
        /// can't be derived from property names by a fixed rule, so check each key against the
        /// catalogue when editing.
        /// </summary>
        public string FoodSafetyProtein
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_FOOD_SAFETY_PROTEIN_NAME");
            }
        }

        public string FoodSafetyCurrentTime
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_FOOD_SAFETY_CURRENT_TIME");
            }
        }

        public string FoodSafetyAdjustment
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_FOOD_SAFETY_ADJUSTMENT");
            }
        }

        public string FoodSafetyAlert
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_FOOD_SAFETY_ALERT");
            }
        }

        public string FoodSafetySaveButton
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_FOOD_SAFETY_SAVE_BUTTON");
            }
        }

        /// <summary>
        /// The property is spelled Canceled while its key uses CANCELLED, so a text search for one
        /// spelling misses the other.
        /// </summary>
        public string GrillPanelCanceledLabel
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_CANCELLED_PROTEIN_MSG");
            }
        }

        public string GrillPanelBlockedLabel
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_BLOCKED_PROTEIN_MSG");
            }
        }

        /// <summary>
        /// Unlike its neighbours, this label uses a GRILLKVS key without the LANRAREL part.
        /// </summary>
        public string GrillPanelOutOfService
        {
            get
            {
                return I18N.GetTranslation("MSG_GRILLKVS_OUT_OF_SERVICE");
            }
        }

        public string MenuBarNotStartedCountLabel
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_MENU_BAR_NOT_STARTED_COUNT_MSG");
            }
        }

        /// <summary>
        /// Uses the same key as GrillMonitorControlSceduledDisabled further down, so both
        /// properties always return identical text. Changing the key of one does not change the
        /// other.
        /// </summary>
        public string MenuBarScheduledForDisableLabel
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_SCHEDULED_DISABLED");
            }
        }

        public string InfoCooktime
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_INFO_COOKTIME");
            }
        }

        public string InfoAlerts
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_INFO_ALERTS");
            }
        }

        /// <summary>
        /// The auto button key has no MSG_ prefix, while the close-failover key below has one. This
        /// class has no fallback of its own when a key is absent; both return whatever the service
        /// gives.
        /// </summary>
        public string SettingsAutoButton
        {
            get
            {
                return I18N.GetTranslation("LANRAREL_SETTINGS_AUTO_BUTTON");
            }
        }

        public string SettingsCloseFailoverButton
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_CLOSE_FAILOVER_BUTTON");
            }
        }

        /// <summary>
        /// Texts for the grill monitor control screen: its title, the button that opens it, commit
        /// and cancel captions, column headers, the remark body and an error message.
        /// </summary>
        public string GrillMonitorControlTitle
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITOR_CONTROL_TITLE");
            }
        }

        /// <summary>
        /// This key uses MONITORS (plural) while the title key above uses MONITOR, so the two keys
        /// differ by more than their last segment.
        /// </summary>
        public string GrillMonitorControlButtonLabel
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITORS_CONTROL_BUTTON_LABEL");
            }
        }

        public string GrillMonitorControlCommitButtonLabel
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_COMMIT_BUTTON_LABEL");
            }
        }

        public string GrillMonitorControlCancelButtonLabel
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_CANCEL_BUTTON_LABEL");
            }
        }

        public string GrillMonitorControlMonitorIdHeader
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITORID_HEADER");
            }
        }

        /// <summary>
        /// This header's name lacks the Control part of its neighbours, yet its key follows the
        /// same MSG_LANRAREL_GRILLKVS_ pattern.
        /// </summary>
        public string GrillMonitorStatusHeader
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITOR_STATUS_HEADER");
            }
        }

        /// <summary>
        /// Enable and disable captions for the action column. The status words shown beside them
        /// come from the three MonitorStatus properties below.
        /// </summary>
        public string GrillMonitorControlEnableButtonLabel
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_ENABLE_BUTTON_LABEL");
            }
        }

        public string GrillMonitorControlDisableButtonLabel
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_DISABLE_BUTTON_LABEL");
            }
        }

        public string GrillMonitorControlActionHeader
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITOR_ACTION_HEADER");
            }
        }

        public string GrillMonitorControlRemarkHeader
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITOR_REMARK_HEADER");
            }
        }

        public string GrillMonitorControlRemark
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITOR_REMARK");
            }
        }

        public string GrillMonitorControlError
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITOR_ERROR");
            }
        }

        public string GrillMonitorControlSceduledDisabled
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_SCHEDULED_DISABLED");
            }
        }


        /// <summary>
        /// Three status words for a monitor's state. The scheduled word has its own key, separate
        /// from the scheduled-disabled label above.
        /// </summary>
        public string GrillMonitorControlMonitorStatusDisabled
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITOR_STATUS_DISABLED");
            }
        }

        public string GrillMonitorControlMonitorStatusEnabled
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITOR_STATUS_ENABLED");
            }
        }

        public string GrillMonitorControlMonitorStatusScheduled
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_GRILLKVS_MONITOR_STATUS_SCHEDULED");
            }
        }

        /// <summary>
        /// The clamshell and acknowledge texts, and the protein-assignment captions after them, use
        /// keys outside the LANRAREL family.
        /// </summary>
        public string ClamshellPlatenDisabled
        {
            get
            {
                return I18N.GetTranslation("MSG_CLAMSHELL_PLATEN_DISABLED");
            }
        }

        public string AcknowledgeButtonLabel
        {
            get
            {
                return I18N.GetTranslation("LABEL_ACKNOWLEDGE_BUTTON");
            }
        }
        
        public string ProteinAssignmentButtonLabel
        {
            get
            {
                return I18N.GetTranslation("BTN_CLAMSHELL_PROTEIN_ASSIGNMENT"); 
            }
        }

        public string SaveProteinAssignmentButtonLabel
        {
            get
            {
                return I18N.GetTranslation("BTN_CLAMSHELL_PROTEIN_ASSIGNMENT_SAVE");
            }
        }

        /// <summary>
        /// Caption for restoring the default protein assignment, as opposed to saving the edited
        /// one above.
        /// </summary>
        public string RestoreProteinAssignmentButtonLabel
        {
            get
            {
                return I18N.GetTranslation("BTN_CLAMSHELL_PROTEIN_ASSIGNMENT_RESTORE_DEFAULT");
            }
        }

        /// <summary>
        /// The platen status screen has texts parallel to the grill monitor control ones: an
        /// opening button, four headers, three status words, enable and disable actions, a remark
        /// and an error. They use their own keys, so each screen can be translated separately.
        /// </summary>
        public string PlatenStatusButtonLabel
        {
            get
            {
                return I18N.GetTranslation("BTN_LANRAREL_MONITOR_PLATEN_STATUS");
            }
        }

        public string PlatenStatusPlatenHeader
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_PLATEN_STATUS_HDR_PLATEN");
            }
        }

        public string PlatenStatusStatusHeader
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_PLATEN_STATUS_HDR_STATUS");
            }
        }

        public string PlatenStatusActionHeader
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_PLATEN_STATUS_HDR_ACTION");
            }
        }

        public string PlatenStatusRemarkHeader
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_PLATEN_STATUS_HDR_REMARK");
            }
        }

        public string PlatenEnabledStatus
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_PLATEN_STATUS_ENABLED");
            }
        }

        public string PlatenDisabledStatus
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_PLATEN_STATUS_DISABLED");
            }
        }

        public string PlatenScheduledStatus
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_PLATEN_STATUS_SCHEDULED");
            }
        }

        public string PlatenStatusEnableButtonLabel
        {
            get
            {
                return I18N.GetTranslation("BTN_LANRAREL_MONITOR_PLATEN_STATUS_ACTION_ENABLE");
            }
        }

        public string PlatenStatusDisableButtonLabel
        {
            get
            {
                return I18N.GetTranslation("BTN_LANRAREL_MONITOR_PLATEN_STATUS_ACTION_DISABLE");
            }
        }

        public string PlatenStatusRemarkText
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_PLATEN_STATUS_REMARK");
            }
        }

        /// <summary>
        /// Like every getter here, this returns whatever GetTranslation yields, and the caller
        /// decides how to show it.
        /// </summary>
        public string PlatenDisableError
        {
            get
            {
                return I18N.GetTranslation("MSG_LANRAREL_MONITOR_DISABLE_PLATEN_ERROR");
            }
        }
    }
}
