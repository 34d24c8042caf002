/*
 * Exposes one read-only test name to configuration implementers.
 */
namespace PRIRONOR.Certificates.TCC.Application.Lars
{
    public interface ILarsDataConfig
    {
        string TestName { get; }
    }
}
