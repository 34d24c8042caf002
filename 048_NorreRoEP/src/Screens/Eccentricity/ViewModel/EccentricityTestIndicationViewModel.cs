/*
 * A view model for one eccentricity test reading, built on a base indication view model that
 * receives the reading query, the preview query and the store command, all keyed to this reading's
 * id. It also shows a read-only deviation from the center beside the indication. Initialize must
 * run before the view model follows updates, because it subscribes to reading-changed events. Each
 * event that carries a reading with this id then replaces both the indication and the deviation.
 * Two relay commands turn view gestures into plain events for listeners.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using NorreRo.EP.ScreenElements;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.DDD.Core;
using Castle.Core.Logging;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Translations;

namespace NorreRo.EP.Screens.Eccentricity.ViewModel
{
    public class EccentricityTestIndicationViewModel : EpBaseIndicationViewModel<AuditableEccentricityTestReadingCandidate, EccentricityTestReadingCandidate>
    {
        /// <summary>
        /// Both commands are created on first read of their property and then reused, so every
        /// binding gets the same instance.
        /// </summary>
        private RelayCommand _gotFocusCommand;
        private RelayCommand _onMouseEnterCommand;

        public event EventHandler<EventArgs> GotFocus;

        public event EventHandler<EventArgs> MouseEnter;

        /// <summary>
        /// Set from the constructor's deviation and then from each reading-changed event that
        /// matches this reading.
        /// </summary>
        public NumericViewModelProperty<decimal> DeviationFromCenter { get; }

        /// <summary>
        /// One eccentricity reading: read, previewed and stored through the eccentricity reading
        /// requests of its id; the deviation from the center reading is shown beside it.
        /// </summary>
        public EccentricityTestIndicationViewModel(
            ILogger logger,
            IDataValidator<AuditableEccentricityTestReadingCandidate> dataValidator,
            IRequestCourier courier,
            IAnyEventSubscriptionManager subscriptionManager,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IDirectConnectionService directConnectionService,
            Translation translation,
            MassUnitOfMeasure uom,
            RangedNumeric indication,
            Numeric deviation,
            TestReadingId id)
            : base(logger, dataValidator, courier, subscriptionManager, visualizationService, auditabilityDialogFactory, directConnectionService, indication, uom, id,
                new GetEccentricityReadingQuery { ReadingId = id },
                new GetEccentricityReadingPreviewQuery<EccentricityTestReadingCandidate> { Reading = new EccentricityTestReadingCandidate { ReadingId = id } },
                new SetEccentricityTestReadingCommand<AuditableEccentricityTestReadingCandidate> { Reading = new AuditableEccentricityTestReadingCandidate { ReadingId = id } },
                translation)
        {
            // Marked read-only because, in this class, the value only comes from the constructor
            // argument and from reading-changed events, never from user input.
            DeviationFromCenter = new NumericViewModelProperty<decimal>() { IsReadonly = true };
            NorreRo.Engine.Extensions.NumberExtensions.Populate(DeviationFromCenter, deviation);
        }

        public ICommand GotFocusCommand =>
           _gotFocusCommand ??
           (_gotFocusCommand = new RelayCommand(
              () =>
              {
                  // Handlers receive this view model as the sender, so a parent listening to many
                  // readings can tell which one was focused.
                  GotFocus?.Invoke(this, new EventArgs());
              }));

        public ICommand OnMouseEnterCommand =>
           _onMouseEnterCommand ??
           (_onMouseEnterCommand = new RelayCommand(
              () =>
              {
                  MouseEnter?.Invoke(this, new EventArgs());
              }));

        private Task OnReadingsChanged(EccentricityTestReadingChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // One event can carry several readings. Only the first one whose ReadingId equals this
            // Id is applied, and an event without it changes nothing.
            var readingChanged = data.Readings.FirstOrDefault(x => x.ReadingId == Id);

            if (readingChanged != null)
            {
                // Indication and deviation are taken from the same event entry, so the two shown
                // values stay in step.
                SetIndication(readingChanged.Indication.Value, false);
                NorreRo.Engine.Extensions.NumberExtensions.Populate(DeviationFromCenter, readingChanged.Deviation);
            }

            // The handler does its work synchronously and returns a completed task to fit the
            // subscription's asynchronous signature.
            return Task.CompletedTask;
        }

        public override Task Initialize(CancellationToken cancellationToken)
        {
            // Until this runs, changes announced for this reading are not reflected in the view.
            SubscriptionManager.Subscribe<EccentricityTestReadingChangedEvent>(this, OnReadingsChanged);

            return Task.CompletedTask;
        }
    }
}
