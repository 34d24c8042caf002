using System.ServiceModel;

namespace PRIRONOR.Certificates.Common.UtilitiesService
{
    /// <summary>
    /// The local utilities service of the service-tool suite: the signed-in user, the user's rights
    /// settings (DRM), the local data folders and validation tokens.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", Name = "IUtilitiesService")]
    public interface IUtilitiesService
    {
        [OperationContract] string GetDsmUserName();
        [OperationContract] string GetUserAttributeFromDrm(string technicianNumber, string attributeName);
        [OperationContract] string GetViewAttributeFromDrm(string userName, ServiceTools serviceTool, string viewName, string attributeName);
        [OperationContract] string GetLocalUserAppDataPath();
        [OperationContract] string GetLocalUserAppDataConfigPath();
        [OperationContract] string GetLocalUserAppDataSetupPath();
        [OperationContract] string GetLocalDataRootPath();
        /// <summary>A new validation token for the named service tool.</summary>
        [OperationContract] string GenerateTokenFor(string serviceTool);
    }
}
