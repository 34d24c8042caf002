/*
 * Exposes Uncertainty persistence through IUncertaintyRepository by inheriting all behaviour from
 * AwiccDataRepositoryBase, which pairs the Uncertainty domain type with UncertaintyDataModel; the
 * class itself adds no members of its own.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Uncertainties.Repositories
{
    internal sealed class UncertaintyRepository : AwiccDataRepositoryBase<Uncertainty, UncertaintyDataModel>,
        IUncertaintyRepository, IDataRepositoryBase<Uncertainty>
    {
        /// <summary>
        /// The injected factory is passed unchanged to the base constructor, so any repository
        /// logic lives in the base class.
        /// </summary>
        public UncertaintyRepository(IAwiccRepositoryFactory<Uncertainty, UncertaintyDataModel> repositoryFactory) : base(
            repositoryFactory)
        {
        }
    }
}
