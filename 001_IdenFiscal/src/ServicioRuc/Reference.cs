namespace IdenFiscal.ServicioRuc {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServicioRuc.IServiceConsultaRUC")]
    public interface IServiceConsultaRUC {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IServiceConsultaRUC/ConsultaRUC", ReplyAction="http://tempuri.org/IServiceConsultaRUC/ConsultaRUCResponse")]
        bool ConsultaRUC(string ruc);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ServiceConsultaRUCClient : System.ServiceModel.ClientBase<IdenFiscal.ServicioRuc.IServiceConsultaRUC>, IdenFiscal.ServicioRuc.IServiceConsultaRUC {
        
        public ServiceConsultaRUCClient() {
        }
        
        public ServiceConsultaRUCClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ServiceConsultaRUCClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceConsultaRUCClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ServiceConsultaRUCClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool ConsultaRUC(string ruc) {
            return base.Channel.ConsultaRUC(ruc);
        }
    }
}
