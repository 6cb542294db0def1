namespace M4.DataServer
{

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ClientAccessPolicyClient : System.ServiceModel.ClientBase<M4.DataServer.IClientAccessPolicy>, M4.DataServer.IClientAccessPolicy
    {

        public ClientAccessPolicyClient()
        {
        }

        public ClientAccessPolicyClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public ClientAccessPolicyClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ClientAccessPolicyClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ClientAccessPolicyClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        public System.IO.Stream GetClientAccessPolicy()
        {
            return base.Channel.GetClientAccessPolicy();
        }
    }
}
