using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PRIRONOR.Certificates.Common.UtilitiesService
{
    /// <summary>
    /// WCF client of the utilities service: each call goes through the channel to the endpoint.
    /// </summary>
    public class UtilitiesServiceClient : ClientBase<IUtilitiesService>, IUtilitiesService
    {
        public UtilitiesServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public string GetDsmUserName() => Channel.GetDsmUserName();
        public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => Channel.GetUserAttributeFromDrm(technicianNumber, attributeName);
        public string GetViewAttributeFromDrm(string userName, ServiceTools serviceTool, string viewName, string attributeName) => Channel.GetViewAttributeFromDrm(userName, serviceTool, viewName, attributeName);
        public string GetLocalUserAppDataPath() => Channel.GetLocalUserAppDataPath();
        public string GetLocalUserAppDataConfigPath() => Channel.GetLocalUserAppDataConfigPath();
        public string GetLocalUserAppDataSetupPath() => Channel.GetLocalUserAppDataSetupPath();
        public string GetLocalDataRootPath() => Channel.GetLocalDataRootPath();
        public string GenerateTokenFor(string serviceTool) => Channel.GenerateTokenFor(serviceTool);
    }
}
