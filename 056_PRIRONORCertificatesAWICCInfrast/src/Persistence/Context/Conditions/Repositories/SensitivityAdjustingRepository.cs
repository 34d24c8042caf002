/*
 * Persists the sensitivity adjusting aggregate through the shared data repository base, and reads
 * single stage adjustments back as read models. Saving is overridden so that the aggregate's
 * domain events go to the dispatcher once the base save reports success. Reads pick one stage's
 * entry from the stored adjustments and map it with the type mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Common.ValueObjects;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Repositories
{
    internal sealed class SensitivityAdjustingRepository:AwiccDataRepositoryBase<SensitivityAdjusting, SensitivityAdjustingDataModel>,ISensitivityAdjustingRepository,ISensitivityAdjustingReadModelRepository
    {
        /// <summary>
        /// Receives the domain events raised by a saved aggregate.
        /// </summary>
        private readonly IDomainEventDispatcher _dispatcher;
        private readonly ITypeMapper _mapper;

        public SensitivityAdjustingRepository(IDomainEventDispatcher dispatcher,ITypeMapper mapper,
            IAwiccRepositoryFactory<SensitivityAdjusting, SensitivityAdjustingDataModel> repositoryFactory) : base(repositoryFactory: repositoryFactory)
        {
            _dispatcher=dispatcher??throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }
        /// <summary>
        /// Overrides the base save so that each successful save dispatches the entity's pending
        /// domain events.
        /// </summary>
        public override async Task<Result<Unit,IValidationState>> AddOrUpdateAsync(SensitivityAdjusting entity,
            CancellationToken                                                                 cancellationToken,
            bool                                                                              updateStorage=true,
            bool                                                                              waitForStorage=false)
        {
            if (entity==null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            // The base call receives only the entity and the token, so the base method's own
            // defaults apply for the two storage flags.
            return await base.AddOrUpdateAsync(entity:entity,cancellationToken:cancellationToken)
                             .Tap(action:()=>entity.DispatchDomainEvents(dispatcher:_dispatcher))
                             .ConfigureAwait(continueOnCapturedContext:false);
        }

        public async Task<SensitivityAdjustmentReadModel > GetSensitivityAdjustmentAsync(CertificateStage stage,CancellationToken cancellationToken)
        {
            // If no adjustment has the requested stage, FirstOrDefault yields a default pair
            // rather than null, and that pair still goes to the mapper. A failed read becomes a
            // null read model, not an exception.
            return await GetPropertyValueAsync(func:adj => adj.Adjustments.FirstOrDefault(predicate:x=>x.Key==stage),cancellationToken:cancellationToken)
                .Map(func:adj =>
                    _mapper.Map<KeyValuePair<CertificateStage, Lockable<Maybe<SensitivityAdjustment>>>, SensitivityAdjustmentReadModel>(adj))
                .Finally(func:result=> result.IsSuccess?result.Value:null).ConfigureAwait(continueOnCapturedContext:false) ;
        }
    }
}
