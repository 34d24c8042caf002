/*
 * Represents one linearity reading and hands its base class a read query, a preview query and a
 * store command, each built with the reading id given to the constructor. After Initialize
 * subscribes it to reading-changed events, it takes a new value only from events that carry its
 * own reading id and passes that value to SetIndication.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Services;
using NorreRo.Common.Application;
using NorreRo.EP.ScreenElements;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Application.Linearity.Queries;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Translations;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Services;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.EP.Screens.Linearity.ViewModel
{
    /// <summary>
    /// Reading entry for a single linearity test point, read, previewed and stored through the
    /// linearity reading requests of its reading id; its starting value is the stored reading.
    /// </summary>
    public sealed class LinearityTestIndicationViewModel : EpBaseIndicationViewModel<AuditableLinearityTestPointReadingCandidate, LinearityTestPointReadingCandidate>
    {
        /// <summary>
        /// initialValue and readingId come from one entry of the execution view model's indications
        /// query. The same readingId is placed in all three request objects, so they all refer to
        /// this one reading.
        /// </summary>
        public LinearityTestIndicationViewModel(ILogger logger,
            IDataValidator<AuditableLinearityTestPointReadingCandidate> dataValidator,
            IRequestCourier courier,
            IAnyEventSubscriptionManager subscriptionManager,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IDirectConnectionService directConnectionService,
            Translation translations,
            RangedNumeric initialValue,
            MassUnitOfMeasure unitOfMeasure,
            TestReadingId readingId) 
            : base(logger, 
                dataValidator, 
                courier, 
                subscriptionManager, 
                visualizationService, 
                auditabilityDialogFactory, 
                directConnectionService, 
                initialValue, 
                unitOfMeasure, 
                readingId, 
                new GetLinearityReadingQuery { ReadingId = readingId },
                new GetLinearityReadingPreviewQuery<LinearityTestPointReadingCandidate> { Reading = new LinearityTestPointReadingCandidate { ReadingId = readingId } },
                new SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate> { Reading = new AuditableLinearityTestPointReadingCandidate { ReadingId = readingId } },
                translations)
            {
            }

        /// <summary>
        /// A null event throws ArgumentNullException rather than being skipped, and an event for
        /// any other reading id returns without change.
        /// </summary>
        private Task OnIndicationChanged(LinearityTestReadingChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (Id != data.ReadingId)
            {
                return Task.CompletedTask;
            }

            // Only the indication value carried by the event is used from it.
            SetIndication(data.Indication, false);
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Only the subscription is set up here. The execution view model awaits this call before
        /// attaching its confirmation handler and registering the indication for validation.
        /// </summary>
        public override Task Initialize(CancellationToken cancellationToken)
        {
            SubscriptionManager.Subscribe<LinearityTestReadingChangedEvent>(this, OnIndicationChanged);
            return Task.CompletedTask;
        }
    }
}
