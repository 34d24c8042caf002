/*
 * Reports a constant maximum weight precision of 10 through the precision provider interface.
 */
namespace PRIRONOR.Certificates.Shared.Domain.General;

public class PrecisionOf10DigitsProvider : IPrecisionProvider
{
    public int WeightMaxPrecision => 10;
}
