namespace NorreRo.Engine.Utilities
{
    /// <summary>
    /// The kinds of view model a workflow step names besides its main model.
    /// </summary>
    public enum DiscoveryUsage
    {
        CertificateNavigation,
        CertificateHeader
    }
}
