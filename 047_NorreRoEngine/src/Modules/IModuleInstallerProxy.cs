/*
 * Installs a certificate module from its folder and root assembly file name and returns its
 * workflow service.
 */
using NorreRo.Engine.Workflow;

namespace NorreRo.Engine.Modules
{
    public interface IModuleInstallerProxy
    {
        ICertificateWorkflowService InstallAndResolve(string certificateModuleFolder, string certificateRootAssemblyFileName);
    }
}
