/*
 * Exposes a single integer giving the maximum precision allowed for weight values.
 */
namespace PRIRONOR.Certificates.Shared.Domain.General
{
    public interface IPrecisionProvider
    {
        int WeightMaxPrecision { get; }
    }
}
