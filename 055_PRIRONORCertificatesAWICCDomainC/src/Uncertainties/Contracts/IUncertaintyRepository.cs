using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts
{
    /// <summary>
    /// The certificate's single uncertainty record (none stored until it is first saved).
    /// </summary>
    public interface IUncertaintyRepository : IDataRepositoryBase<Uncertainty>
    {
    }
}
