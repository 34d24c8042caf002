using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services
{
    /// <summary>
    /// Handles calculations needed for automatically generating basic tests
    /// </summary>
    public interface IBasicTestCalculationService
    {
        /// <summary>
        /// Load comes first and reading second; swapping them changes the result.
        /// </summary>
        decimal CalculatePercentError(Numeric load, Numeric reading);
    }
}
