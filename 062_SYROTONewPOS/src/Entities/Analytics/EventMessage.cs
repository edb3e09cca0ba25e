/*
 * Carries one analytics event as a serializable data contract, adding category, action, session,
 * label and value strings to what GenericMessage provides; each property just reads or writes its
 * backing field with no checks.
 */
using System.Runtime.Serialization;

namespace SYROTO.NewPOS.Entities.Analytics
{
    [DataContract]
    public class EventMessage : GenericMessage
    {
        private string _eventCategory;
        private string _eventAction;
        private string _session;
        private string _eventLabel;
        /// <summary>
        /// The event value is kept as a string rather than a number, so any numeric meaning is left
        /// to whoever sets or reads it.
        /// </summary>
        private string _eventValue;

        [DataMember]
        public string EventCategory
        {
            get { return _eventCategory; }
            set { _eventCategory = value; }
        }

        [DataMember]
        public string EventAction
        {
            get { return _eventAction; }
            set { _eventAction = value; }
        }

        [DataMember]
        public string Session
        {
            get { return _session; }
            set { _session = value; }
        }

        [DataMember]
        public string EventLabel
        {
            get { return _eventLabel; }
            set { _eventLabel = value; }
        }

        [DataMember]
        public string EventValue
        {
            get { return _eventValue; }
            set { _eventValue = value;  }
        }

    }
}
