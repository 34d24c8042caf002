/*
 * Before a MIDOptions domain model is handed on, the repository asks the dynamic repeatability
 * test repository whether any test is stored and, if one is, flags the tare value as in use on the
 * model. Storage itself goes through the AwiccDataRepositoryBase built from the injected factory;
 * this class only adds that adjustment.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Contracts;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.MID;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.MID.Repositories
{
    internal class MIDOptionsRepository :
        AwiccDataRepositoryBase<MIDOptions, MIDOptionsDataModel>,
        IMIDOptionsRepository
    {
        /// <summary>
        /// Queried by AdjustDomainModel; the constructor rejects null.
        /// </summary>
        private readonly IDynamicRepeatabilityTestRepository _dynamicRepeatabilityTest;

        public MIDOptionsRepository(
            IAwiccRepositoryFactory<MIDOptions,
                MIDOptionsDataModel> repositoryFactory, IDynamicRepeatabilityTestRepository dynamicRepeatabilityTest)
            : base(repositoryFactory)
        {
            _dynamicRepeatabilityTest = dynamicRepeatabilityTest ?? throw new ArgumentNullException(nameof(dynamicRepeatabilityTest));
        }

        /// <summary>
        /// A false answer leaves the model untouched; when the existence lookup fails, the CheckIf
        /// step is skipped and that failure is what comes back.
        /// </summary>
        protected override async Task<Result<Unit, IValidationState>> AdjustDomainModel(MIDOptions domainModel, CancellationToken cancellationToken)
        {
            return await ValidationStateBuilder
                .AsUnit(_dynamicRepeatabilityTest
                    .AnyExistsAsync(cancellationToken)
                    .CheckIf(exists => exists, _ => domainModel.SetTareValueInUse()))
                .ConfigureAwait(false);
        }
    }
}
