// Stand-in for the PRIRONOR.LARS.Contracts library, not served by any registry: the client
// assembly the module installers name. The direct-connect server is not here; the assembly
// registers no client of its own.
namespace PRIRONOR.LARS.Contracts.Clients
{
    /// <summary>
    /// Marks the LARS client assembly, whose Windsor installers the modules install.
    /// </summary>
    public class LarsDefaultWcfClientConfigProvider
    {
    }
}
