namespace RemoteOrderInterface.Customer.Contracts {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ComplaintRemarkSearchResult", Namespace="http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Customer.Contracts")]
    public class ComplaintRemarkSearchResult : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string AppNameField;
        
        private int ComplaintIDField;
        
        private bool IsValidField;
        
        private System.DateTime LastModificationField;
        
        private int LastUserIDField;
        
        private string LastUserNameField;
        
        private string RemarkField;
        
        private int RemarkIDField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AppName {
            get {
                return this.AppNameField;
            }
            set {
                this.AppNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ComplaintID {
            get {
                return this.ComplaintIDField;
            }
            set {
                this.ComplaintIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsValid {
            get {
                return this.IsValidField;
            }
            set {
                this.IsValidField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModification {
            get {
                return this.LastModificationField;
            }
            set {
                this.LastModificationField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LastUserID {
            get {
                return this.LastUserIDField;
            }
            set {
                this.LastUserIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastUserName {
            get {
                return this.LastUserNameField;
            }
            set {
                this.LastUserNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Remark {
            get {
                return this.RemarkField;
            }
            set {
                this.RemarkField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RemarkID {
            get {
                return this.RemarkIDField;
            }
            set {
                this.RemarkIDField = value;
            }
        }
    }
}
