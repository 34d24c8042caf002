using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts
{
    /// <summary>
    /// The certificate's one pre-test of the non-AWI control instrument.
    /// </summary>
    public interface INAWIControlInstrumentPreTestRepository : IDataRepositoryBase<NAWIControlInstrumentPreTest>
    {
    }
}
