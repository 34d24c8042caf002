/*
 * Empty class with no members; it serves as a type handle for finding this assembly.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Config
{
    public class TccDomainAssemblyMarker
    {
    }
}
