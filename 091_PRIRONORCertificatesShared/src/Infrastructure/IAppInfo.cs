/*
 * Exposes the application name as a single string property.
 */
namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    public interface IAppInfo
    {
        string AppName { get; }
    }
}
