namespace IIKOCD_WCF.OrderWcf {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="OrderWcf.IIIKOFrontCallback")]
    public interface IIIKOFrontCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IIIKOFrontCallback/OrderUpdated")]
        void OrderUpdated(BRARATRO_Plugin.DataContract.Order pMACAddress);

        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IIIKOFrontCallback/ChangeSumUpdated")]
        void ChangeSumUpdated(decimal pChangedSum);

        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IIIKOFrontCallback/ProductInformationCallback")]
        void ProductInformationCallback(BRARATRO_Plugin.DataContract.Order pOrder);
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class BRARATROFrontCallbackClient : System.ServiceModel.ClientBase<IIKOCD_WCF.OrderWcf.IIIKOFrontCallback>, IIKOCD_WCF.OrderWcf.IIIKOFrontCallback {
        /// <remarks/>
        public BRARATROFrontCallbackClient() {
        }

        /// <remarks/>
        public BRARATROFrontCallbackClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        /// <remarks/>
        public BRARATROFrontCallbackClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        /// <remarks/>
        public BRARATROFrontCallbackClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        /// <remarks/>
        public BRARATROFrontCallbackClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <remarks/>
        public void OrderUpdated(BRARATRO_Plugin.DataContract.Order pMACAddress) {
            base.Channel.OrderUpdated(pMACAddress);
        }

        /// <remarks/>
        public void ChangeSumUpdated(decimal pChangedSum) {
            base.Channel.ChangeSumUpdated(pChangedSum);
        }

        /// <remarks/>
        public void ProductInformationCallback(BRARATRO_Plugin.DataContract.Order pOrder) {
            base.Channel.ProductInformationCallback(pOrder);
        }
    }
}
