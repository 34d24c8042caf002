using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.Contracts
{
    /// <summary>
    /// The certificate's MID options.
    /// </summary>
    public interface IMIDOptionsRepository : IDataRepositoryBase<MIDOptions>
    {
    }
}
