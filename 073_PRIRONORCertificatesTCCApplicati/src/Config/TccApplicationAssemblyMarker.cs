/*
 * Declares an empty class with no members, state or behavior.
 */
namespace PRIRONOR.Certificates.TCC.Application.Config;

public class TccApplicationAssemblyMarker
{
}
