/*
 * Outcome of matching a certificate module: a match, an incorrect device, or no match.
 */
namespace NorreRo.Engine.Modules.Manifest
{
    public enum CertificateModuleMatchResult
    {
        Match,
        IncorrectDevice,
        NoMatch
    }
}
