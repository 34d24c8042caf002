/*
 * Declares an empty public class with no members, state or behavior.
 */
namespace PRIRONOR.Certificates.TCC.Infrastructure
{
    public class TccInfrastructureAssemblyMarker
    {
    }
}
