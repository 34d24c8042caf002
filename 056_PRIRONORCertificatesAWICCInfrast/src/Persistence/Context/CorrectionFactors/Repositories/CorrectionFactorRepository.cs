using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.CorrectionFactors;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.CorrectionFactors.Repositories
{
    /// <summary>
    /// The certificate's correction factors, one per lane and conveyor, kept in the certificate file;
    /// serves both the write side and the read models.
    /// </summary>
    internal sealed class CorrectionFactorRepository :
        AwiccDataCollectionRepositoryBase<CorrectionFactor, CorrectionFactorDataModel, CorrectionFactorIdentity>,
        ICorrectionFactorRepository,
        ICorrectionFactorReadModelRepository
    {
        private readonly ITypeMapper _mapper;

        public CorrectionFactorRepository(ITypeMapper mapper,
            IAwiccRepositoryFactory<ReadOnlyCollection<CorrectionFactor>, ReadOnlyCollection<CorrectionFactorDataModel>> repositoryFactory)
            : base(repositoryFactory)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <summary>
        /// Fails when the lane and conveyor have no correction factor or it holds no indication with that id.
        /// </summary>
        public async Task<Result<CorrectionFactorIndication, IValidationState>> GetCorrectionFactorIndication(
            CorrectionFactorIdentity correctionFactorIdentity, Guid id, CancellationToken token) =>
            await GetAsync(correctionFactorIdentity, token)
                .Bind(cf => cf?.CorrectionFactorIndications.FirstOrDefault(i => i.Id == id) is { } indication
                    ? ValidationStateBuilder.Pure(indication)
                    : ValidationStateBuilder.Zero<CorrectionFactorIndication>().AppendError(
                        GeneralErrors.CollectionElementNotFound<Guid, CorrectionFactorIndication>(id,
                            nameof(CorrectionFactorIndication), nameof(CorrectionFactor.CorrectionFactorIndications))))
                .ConfigureAwait(false);

        /// <summary>
        /// Fails when the lane and conveyor have no correction factor.
        /// </summary>
        public async Task<Result<CorrectionFactorReadModel, IValidationState>> GetReadModelAsync(int laneNumber, int conveyorNumber,
            CancellationToken cancellationToken) =>
            await CorrectionFactorIdentity.Create(laneNumber, conveyorNumber)
                .Bind(id => GetAsync(id, cancellationToken))
                .Bind(cf => cf != null
                    ? ValidationStateBuilder.Pure(_mapper.Map<CorrectionFactor, CorrectionFactorReadModel>(cf))
                    : ValidationStateBuilder.Zero<CorrectionFactorReadModel>().AppendError(
                        GeneralErrors.ElementNotFound($"Lane: {laneNumber}; Conveyor: {conveyorNumber}", nameof(CorrectionFactor))))
                .ConfigureAwait(false);

        /// <summary>
        /// The weights of every indication of every correction factor; indications without a weight
        /// (package indications) give none.
        /// </summary>
        public async Task<Result<decimal[], IValidationState>> GetAllTestLoadsWeights(CancellationToken cancellationToken) =>
            await GetAllAsync(cancellationToken)
                .Map(all => (all ?? Enumerable.Empty<CorrectionFactor>())
                    .SelectMany(cf => cf.CorrectionFactorIndications)
                    .Where(i => i.Weight.HasValue)
                    .Select(i => i.Weight.Value.RoundedValue)
                    .ToArray())
                .ConfigureAwait(false);
    }
}
