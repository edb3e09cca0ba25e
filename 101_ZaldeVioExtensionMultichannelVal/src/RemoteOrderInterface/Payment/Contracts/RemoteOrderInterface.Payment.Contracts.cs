using System.Runtime.Serialization;

namespace RemoteOrderInterface.Payment.Contracts
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "PaymentCardData", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Payment.Contracts")]
    public partial class PaymentCardData : RemoteOrderInterface.Payment.Contracts.PaymentMethodData
    {

        private string CardAliasField;

        private string CardExpirationField;

        private string CardHolderNameField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CardAlias
        {
            get
            {
                return this.CardAliasField;
            }
            set
            {
                this.CardAliasField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CardExpiration
        {
            get
            {
                return this.CardExpirationField;
            }
            set
            {
                this.CardExpirationField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CardHolderName
        {
            get
            {
                return this.CardHolderNameField;
            }
            set
            {
                this.CardHolderNameField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "PaymentMethodData", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Payment.Contracts")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RemoteOrderInterface.Payment.Contracts.PaymentCardData))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RemoteOrderInterface.Payment.Contracts.PaymentAccountData))]
    public partial class PaymentMethodData : object, System.Runtime.Serialization.IExtensibleDataObject
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private int CustomerPaymentMethodIdField;

        private bool IsExpiredField;

        private bool IsPreferredField;

        private string NickNameField;

        private bool OneTimePaymentField;

        private int PaymentMethodIdField;

        private string PaymentModeField;

        private int PaymentModeIdField;

        private int SchemaIdField;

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
        public int CustomerPaymentMethodId
        {
            get
            {
                return this.CustomerPaymentMethodIdField;
            }
            set
            {
                this.CustomerPaymentMethodIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsExpired
        {
            get
            {
                return this.IsExpiredField;
            }
            set
            {
                this.IsExpiredField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPreferred
        {
            get
            {
                return this.IsPreferredField;
            }
            set
            {
                this.IsPreferredField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NickName
        {
            get
            {
                return this.NickNameField;
            }
            set
            {
                this.NickNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OneTimePayment
        {
            get
            {
                return this.OneTimePaymentField;
            }
            set
            {
                this.OneTimePaymentField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PaymentMethodId
        {
            get
            {
                return this.PaymentMethodIdField;
            }
            set
            {
                this.PaymentMethodIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PaymentMode
        {
            get
            {
                return this.PaymentModeField;
            }
            set
            {
                this.PaymentModeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PaymentModeId
        {
            get
            {
                return this.PaymentModeIdField;
            }
            set
            {
                this.PaymentModeIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SchemaId
        {
            get
            {
                return this.SchemaIdField;
            }
            set
            {
                this.SchemaIdField = value;
            }
        }
    }
}
