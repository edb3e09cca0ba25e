namespace www.hme.com
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GuestTagInfo", Namespace="http://www.hme.com/")]
    public class GuestTagInfo : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool ActiveField;

        private System.DateTime ActiveDateTimeField;

        private bool EnabledField;

        private ReferenceTagLocateInfo LocateReferenceTagField;

        private string NameField;

        private long SerialNumberField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active
        {
            get
            {
                return this.ActiveField;
            }
            set
            {
                this.ActiveField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ActiveDateTime
        {
            get
            {
                return this.ActiveDateTimeField;
            }
            set
            {
                this.ActiveDateTimeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled
        {
            get
            {
                return this.EnabledField;
            }
            set
            {
                this.EnabledField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ReferenceTagLocateInfo LocateReferenceTag
        {
            get
            {
                return this.LocateReferenceTagField;
            }
            set
            {
                this.LocateReferenceTagField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long SerialNumber
        {
            get
            {
                return this.SerialNumberField;
            }
            set
            {
                this.SerialNumberField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReferenceTagLocateInfo", Namespace="http://www.hme.com/")]
    public class ReferenceTagLocateInfo : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.DateTime LocateDateTimeField;

        private string NameField;

        private long SerialNumberField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LocateDateTime
        {
            get
            {
                return this.LocateDateTimeField;
            }
            set
            {
                this.LocateDateTimeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long SerialNumber
        {
            get
            {
                return this.SerialNumberField;
            }
            set
            {
                this.SerialNumberField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReferenceTagInfo", Namespace="http://www.hme.com/")]
    public class ReferenceTagInfo : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool EnabledField;

        private string NameField;

        private short ReferenceTagTypeIDField;

        private long SerialNumberField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled
        {
            get
            {
                return this.EnabledField;
            }
            set
            {
                this.EnabledField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public short ReferenceTagTypeID
        {
            get
            {
                return this.ReferenceTagTypeIDField;
            }
            set
            {
                this.ReferenceTagTypeIDField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long SerialNumber
        {
            get
            {
                return this.SerialNumberField;
            }
            set
            {
                this.SerialNumberField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ReferenceTagTypeInfo", Namespace="http://www.hme.com/")]
    public class ReferenceTagTypeInfo : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool DisplayField;

        private string NameField;

        private short ReferenceTagTypeIDField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Display
        {
            get
            {
                return this.DisplayField;
            }
            set
            {
                this.DisplayField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public short ReferenceTagTypeID
        {
            get
            {
                return this.ReferenceTagTypeIDField;
            }
            set
            {
                this.ReferenceTagTypeIDField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DataAccessBase", Namespace="http://www.hme.com/")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemConfigurationBase))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemConfigurationInfo))]
    public class DataAccessBase : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemConfigurationBase", Namespace="http://www.hme.com/")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemConfigurationInfo))]
    public class SystemConfigurationBase : DataAccessBase
    {
        private byte BatteryLifeThreshold1Field;

        private byte BatteryLifeThreshold2Field;

        private string BatteryLifeThresholdColor1Field;

        private string BatteryLifeThresholdColor2Field;

        private short BlinkSecondsField;

        private short DBHistoricalDataDaysField;

        private double DatabaseSchemaVersionField;

        private bool DeviceLoggingField;

        private bool GTRechargeableBatteriesField;

        private short NumLocatesField;

        private short NumLocatesElapsedSecondsField;

        private short NumLocatesToSeatedField;

        private int WaitlistAutoClearSecondsField;

        private bool WaitlistShowDetailsField;

        private bool WaitlistThresholdAlert2Field;

        private bool WaitlistThresholdAlert3Field;

        private int WaitlistThresholdMaxSecondsField;

        private int WaitlistThresholdMinSecondsField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte BatteryLifeThreshold1
        {
            get
            {
                return this.BatteryLifeThreshold1Field;
            }
            set
            {
                this.BatteryLifeThreshold1Field = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte BatteryLifeThreshold2
        {
            get
            {
                return this.BatteryLifeThreshold2Field;
            }
            set
            {
                this.BatteryLifeThreshold2Field = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BatteryLifeThresholdColor1
        {
            get
            {
                return this.BatteryLifeThresholdColor1Field;
            }
            set
            {
                this.BatteryLifeThresholdColor1Field = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BatteryLifeThresholdColor2
        {
            get
            {
                return this.BatteryLifeThresholdColor2Field;
            }
            set
            {
                this.BatteryLifeThresholdColor2Field = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public short BlinkSeconds
        {
            get
            {
                return this.BlinkSecondsField;
            }
            set
            {
                this.BlinkSecondsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public short DBHistoricalDataDays
        {
            get
            {
                return this.DBHistoricalDataDaysField;
            }
            set
            {
                this.DBHistoricalDataDaysField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public double DatabaseSchemaVersion
        {
            get
            {
                return this.DatabaseSchemaVersionField;
            }
            set
            {
                this.DatabaseSchemaVersionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DeviceLogging
        {
            get
            {
                return this.DeviceLoggingField;
            }
            set
            {
                this.DeviceLoggingField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GTRechargeableBatteries
        {
            get
            {
                return this.GTRechargeableBatteriesField;
            }
            set
            {
                this.GTRechargeableBatteriesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public short NumLocates
        {
            get
            {
                return this.NumLocatesField;
            }
            set
            {
                this.NumLocatesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public short NumLocatesElapsedSeconds
        {
            get
            {
                return this.NumLocatesElapsedSecondsField;
            }
            set
            {
                this.NumLocatesElapsedSecondsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public short NumLocatesToSeated
        {
            get
            {
                return this.NumLocatesToSeatedField;
            }
            set
            {
                this.NumLocatesToSeatedField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WaitlistAutoClearSeconds
        {
            get
            {
                return this.WaitlistAutoClearSecondsField;
            }
            set
            {
                this.WaitlistAutoClearSecondsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool WaitlistShowDetails
        {
            get
            {
                return this.WaitlistShowDetailsField;
            }
            set
            {
                this.WaitlistShowDetailsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool WaitlistThresholdAlert2
        {
            get
            {
                return this.WaitlistThresholdAlert2Field;
            }
            set
            {
                this.WaitlistThresholdAlert2Field = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool WaitlistThresholdAlert3
        {
            get
            {
                return this.WaitlistThresholdAlert3Field;
            }
            set
            {
                this.WaitlistThresholdAlert3Field = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WaitlistThresholdMaxSeconds
        {
            get
            {
                return this.WaitlistThresholdMaxSecondsField;
            }
            set
            {
                this.WaitlistThresholdMaxSecondsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int WaitlistThresholdMinSeconds
        {
            get
            {
                return this.WaitlistThresholdMinSecondsField;
            }
            set
            {
                this.WaitlistThresholdMinSecondsField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemConfigurationInfo", Namespace="http://www.hme.com/")]
    public class SystemConfigurationInfo : SystemConfigurationBase
    {
    }
}
