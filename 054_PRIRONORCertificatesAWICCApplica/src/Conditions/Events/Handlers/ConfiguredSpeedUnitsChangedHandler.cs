/*
 * Reacts to a change in configured speed units by loading the conditions aggregates from
 * GetAllAsync, applying the new not-in-speed-units setting to each one and saving the collection
 * back. The per-aggregate results are combined through ValidationStateBuilder.Aggregate before the
 * save step, and the save follows in the same chain.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Events;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Contracts;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Events.Handlers
{
    /// <summary>
    /// Handles events that need to be sent to other aggregates
    /// </summary>
    public class ConfiguredSpeedUnitsChangedHandler : INotificationHandler<ConfiguredSpeedUnitsChanged>
    {
        private readonly IConditionsRepository _conditionsRepository;

        public ConfiguredSpeedUnitsChangedHandler(IConditionsRepository conditionsRepository)
        {
            _conditionsRepository = conditionsRepository 
                                    ?? throw new ArgumentNullException(nameof(conditionsRepository));
        }

        /// <summary>
        /// Because the method is async, a null notification surfaces as an ArgumentNullException in
        /// the returned task. The validation outcome is awaited but not passed back, so publishers
        /// see only completion.
        /// </summary>
        public async Task Handle(ConfiguredSpeedUnitsChanged notification, CancellationToken cancellationToken)
        {
            await ValidationStateBuilder.Pure(notification 
                        ?? throw new ArgumentNullException(nameof(notification)))
                    .Map(_ => _conditionsRepository.GetAllAsync(cancellationToken)
                        .CheckIf(dtl => dtl != null, dtl => ValidationStateBuilder.Aggregate(dtl.Select(c =>
                            c.SetSpeedUnitsRelatedValues(notification.ConfiguredSpeedNotInSpeedUnits))))
                        .Check(con => _conditionsRepository.AddOrUpdateCollectionAsync(con, cancellationToken)))
                    .ConfigureAwait(false);
        }
    }
}
