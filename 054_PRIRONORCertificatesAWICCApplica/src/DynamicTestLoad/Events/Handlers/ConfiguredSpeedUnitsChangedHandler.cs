/*
 * Handles a ConfiguredSpeedUnitsChanged notification. It loads the dynamic test load from the
 * repository and passes the notification's ConfiguredSpeedNotInSpeedUnits value to
 * SetArticleConfiguredSpeedUnits. It then saves that same instance back with AddOrUpdateAsync. If
 * the repository returns null, the update and the save are both skipped.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Events.Handlers
{
    public class ConfiguredSpeedUnitsChangedHandler : INotificationHandler<ConfiguredSpeedUnitsChanged>
    {
        private readonly IDynamicTestLoadRepository _dynamicTestLoadRepository;

        public ConfiguredSpeedUnitsChangedHandler
            (IDynamicTestLoadRepository dynamicTestLoadRepository)
        {
            _dynamicTestLoadRepository = dynamicTestLoadRepository ?? throw new ArgumentNullException(nameof(dynamicTestLoadRepository));
        }

        public async Task Handle(ConfiguredSpeedUnitsChanged notification, CancellationToken cancellationToken)
        {
            // A null notification throws at once, before the repository is used. The chain's
            // result is awaited but not kept, so callers cannot tell whether the save happened.
            await ValidationStateBuilder.Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
                .Map(changed => _dynamicTestLoadRepository.GetAsync(cancellationToken)
                    .CheckIf(dtl => dtl != null,
                        dtl => dtl.SetArticleConfiguredSpeedUnits(notification.ConfiguredSpeedNotInSpeedUnits)
                        .Check(_ => _dynamicTestLoadRepository.AddOrUpdateAsync(dtl, cancellationToken))))
                .ConfigureAwait(false);
        }
    }
}
