/*
 * Stores condition essences by certificate stage through the shared collection repository base,
 * and serves them to readers as mapped read models. The base class and its factory handle storage
 * and lookup. This class adds the type mapper and one read method. That method turns every outcome
 * into a Maybe.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Repositories
{
    internal sealed class ConditionsRepository:AwiccDataCollectionRepositoryBase<ConditionEssence,
                                                   ConditionsDataModel,
                                                   CertificateStage>,
                                               IConditionsRepository,
                                               IConditionsReadModelRepository
    {
        /// <summary>
        /// Converts a ConditionEssence into a ConditionsReadModel, and is used only by
        /// GetConditionReadModel.
        /// </summary>
        private readonly ITypeMapper _mapper;
        public ConditionsRepository(ITypeMapper mapper,
            IAwiccRepositoryFactory<ReadOnlyCollection<ConditionEssence>, ReadOnlyCollection<ConditionsDataModel>>
                repositoryFactory)
            : base(repositoryFactory:repositoryFactory)
        {
            _mapper=mapper??throw new ArgumentNullException(nameof(mapper));
        }

        /// <summary>
        /// Three outcomes: a found essence is mapped and wrapped in Some; a null essence maps to
        /// null, which Maybe.From turns into None; a failed GetAsync result is also turned into
        /// None by Finally.
        /// </summary>
        public async Task<Maybe< ConditionsReadModel >> GetConditionReadModel(CertificateStage stage,
                                                                             CancellationToken cancellationToken) =>
            await GetAsync(stage, cancellationToken)
                .Map(func:
                    essence => essence == null ? null : _mapper.Map<ConditionEssence, ConditionsReadModel>(source: essence)).Map(func:model=>Maybe.From(model))
                .Finally(func:result=>result.IsSuccess?result.Value:Maybe<ConditionsReadModel>.None)
                .ConfigureAwait(continueOnCapturedContext: false);
    }
}
