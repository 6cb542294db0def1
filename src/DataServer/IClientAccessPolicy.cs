/*
 * WCF service contract with a single operation that returns the client access policy as a raw
 * stream under fixed SOAP action names.
 */
namespace M4.DataServer
{

    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "M4.DataServer.IClientAccessPolicy")]
    public interface IClientAccessPolicy
    {

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IClientAccessPolicy/GetClientAccessPolicy", ReplyAction = "http://tempuri.org/IClientAccessPolicy/GetClientAccessPolicyResponse")]
        System.IO.Stream GetClientAccessPolicy();
    }
}
