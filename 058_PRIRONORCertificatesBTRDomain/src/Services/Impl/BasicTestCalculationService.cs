using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Domain.Services.Impl
{
    public class BasicTestCalculationService : IBasicTestCalculationService
    {
        /// <summary> (reading - load) / load * 100; e.g. a load of 100 read as 100.5 gives 0.5. </summary>
        public decimal CalculatePercentError(Numeric load, Numeric reading) =>
            (reading.OriginalValue - load.OriginalValue) / load.OriginalValue * 100m;
    }
}
