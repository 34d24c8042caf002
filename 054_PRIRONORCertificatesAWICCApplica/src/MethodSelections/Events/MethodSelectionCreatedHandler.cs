/*
 * Reacts to a newly created method selection by reconciling its certificate remarks: if remarks
 * exist, it loads the test methods and the test plan matrix, then either deletes the remarks or
 * clears their reasons and saves them. A failure at any step ends the chain, and the handler
 * itself returns nothing.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Events
{
    public class MethodSelectionCreatedHandler : INotificationHandler<MethodSelectionCreatedEvent>
    {
        readonly IMethodSelectionsCertificateRemarksRepository _repository;
        readonly IMethodSelectionRepository _methodSelectionRepository;

        public MethodSelectionCreatedHandler(IMethodSelectionsCertificateRemarksRepository repository,
            IMethodSelectionRepository methodSelectionRepository)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _methodSelectionRepository = methodSelectionRepository
                                         ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        public async Task Handle(MethodSelectionCreatedEvent notification, CancellationToken cancellationToken)
        {
            // A null notification throws at once; a null remarks object skips everything after
            // CheckIf, so nothing is removed or saved.
            await ValidationStateBuilder.Pure(notification ?? throw new ArgumentNullException(nameof(notification)))
                .Bind(_ => _repository.GetAsync(cancellationToken))
                .CheckIf(cr => cr != null,
                    cr => _methodSelectionRepository.GetTestMethodsAsync(cancellationToken)
                        .Check(tm => _methodSelectionRepository.GetTestPlanMatrixAsync(cancellationToken)
                            .Check(mtx => ShouldBeRemoved(mtx, tm)
                                ? ValidationStateBuilder.Pure<Task>(_repository.RemoveAsync(cancellationToken))
                                : (Task)cr.ClearReasonsOnMethodSelectionChange(mtx, tm)
                                    .Check(_ => _repository.AddOrUpdateAsync(cr, cancellationToken)))))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// True only when static calibration is chosen and every conveyor of every lane configures
        /// both dynamic reproducibility and dynamic eccentricity; All is true on empty lists, so no
        /// lanes counts as true. Example: two lanes with one conveyor lacking eccentricity gives
        /// false.
        /// </summary>
        static bool ShouldBeRemoved(TestPlanMatrix mtx, CalibrationServicesEssence tm) => 
            tm.StaticCalibration && mtx.LaneConfigurationList.All(c => c.ConveyorConfigurationList.All(x => x.ConfigureDynamicReproducibility)) &&
            mtx.LaneConfigurationList.All(a => a.ConveyorConfigurationList.All(x => x.ConfigureDynamicEccentricity));
    }
}
