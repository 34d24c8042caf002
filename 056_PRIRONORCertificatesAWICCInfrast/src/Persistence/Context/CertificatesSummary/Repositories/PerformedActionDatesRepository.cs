/*
 * Gives performed-action dates their own repository. Its data operations are inherited from
 * AwiccDataRepositoryBase and work over the domain PerformedActionDates and
 * PerformedActionDatesDataModel. The constructor also takes and keeps a type mapper.
 */
using System;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.CertificatesSummary.Repositories
{
    public class PerformedActionDatesRepository : AwiccDataRepositoryBase<Domain.Context.CertificatesSummary.Aggregates.PerformedActionDates, PerformedActionDatesDataModel>,
        IPerformedActionDatesRepository
    {
        private readonly ITypeMapper _typeMapper;

        public PerformedActionDatesRepository(IAwiccRepositoryFactory<Domain.Context.CertificatesSummary.Aggregates.PerformedActionDates, PerformedActionDatesDataModel> repositoryFactory, 
                                              ITypeMapper typeMapper) : base(repositoryFactory)
        {
            // The base constructor has already received the factory by this point. A null mapper
            // still fails here with ArgumentNullException, so no instance is created without one.
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }
    }
}
