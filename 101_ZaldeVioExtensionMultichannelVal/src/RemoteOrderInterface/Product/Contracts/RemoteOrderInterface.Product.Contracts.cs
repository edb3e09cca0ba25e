using System.Runtime.Serialization;

namespace RemoteOrderInterface.Product.Contracts
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ProductViewInput", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Product.Contracts")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RemoteOrderInterface.Product.Contracts.ProductViewComponentInput))]
    public partial class ProductViewInput : RemoteOrderInterface.Product.Contracts.ProductViewBaseInput
    {

        private RemoteOrderInterface.Product.Contracts.ProductViewChoiceInput[] ChoicesField;

        private RemoteOrderInterface.Product.Contracts.ProductViewComponentInput[] ComponentsField;

        private RemoteOrderInterface.Product.Contracts.ProductViewCustomizationInput[] CustomizationsField;

        private int PromoQuantityField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RemoteOrderInterface.Product.Contracts.ProductViewChoiceInput[] Choices
        {
            get
            {
                return this.ChoicesField;
            }
            set
            {
                this.ChoicesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RemoteOrderInterface.Product.Contracts.ProductViewComponentInput[] Components
        {
            get
            {
                return this.ComponentsField;
            }
            set
            {
                this.ComponentsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RemoteOrderInterface.Product.Contracts.ProductViewCustomizationInput[] Customizations
        {
            get
            {
                return this.CustomizationsField;
            }
            set
            {
                this.CustomizationsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PromoQuantity
        {
            get
            {
                return this.PromoQuantityField;
            }
            set
            {
                this.PromoQuantityField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ProductViewBaseInput", Namespace = "http://schemas.datacontract.org/2004/07/RemoteOrderInterface.Product.Contracts")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RemoteOrderInterface.Product.Contracts.ProductViewChoiceInput))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RemoteOrderInterface.Product.Contracts.ProductViewCustomizationInput))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RemoteOrderInterface.Product.Contracts.ProductViewInput))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RemoteOrderInterface.Product.Contracts.ProductViewComponentInput))]
    public partial class ProductViewBaseInput : object, System.Runtime.Serialization.IExtensibleDataObject
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private int ProductCodeField;

        private int QuantityField;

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
        public int ProductCode
        {
            get
            {
                return this.ProductCodeField;
            }
            set
            {
                this.ProductCodeField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Quantity
        {
            get
            {
                return this.QuantityField;
            }
            set
            {
                this.QuantityField = value;
            }
        }
    }
}
