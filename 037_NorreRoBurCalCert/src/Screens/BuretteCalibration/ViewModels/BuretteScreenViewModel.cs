/*
 * Drives the burette calibration screen: six measurement groups (reference and series, each named
 * At10, At50 and At100) and a result box. Init initializes every group, subscribes this instance
 * to group-change and calculation-change application events, and then sends the command that
 * creates the calibration context. The handlers refresh the matching group or the result box from
 * each event. Restart sends a restart command through the courier, CanSuspend holds suspension
 * back while a group waits for results, and Dispose releases the groups and result box and drops
 * all subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.CommonUi.Titrators.Workflow.Restart;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Events;
using PRIRONOR.Certificates.BurCalCert.Application.RestartTest;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels {
    public partial class BuretteScreenViewModel : HubValidableWizardViewModel, IRestartableWizardViewModel<ValueChangeReason>, IWizardCanSuspend
    {
        private readonly IRequestCourier _courier;
        private readonly IApplicationEventSubscriptionManager _subscriptionManager;
        private bool _isDisposed;

        public BuretteMeasurementsViewModel ReferenceMeasurementsAt10 { get; }
        public BuretteMeasurementsViewModel ReferenceMeasurementsAt50 { get; }
        public BuretteMeasurementsViewModel ReferenceMeasurementsAt100 { get; }
        public BuretteMeasurementsViewModel SeriesMeasurementsAt10 { get; }
        public BuretteMeasurementsViewModel SeriesMeasurementsAt50 { get; }
        public BuretteMeasurementsViewModel SeriesMeasurementsAt100 { get; }
        public BuretteScreenResultBoxViewModel Result { get; }
        /// <summary>
        /// Init, CanSuspend and the group-change handler all iterate this collection, so it is the
        /// set of groups that gets initialized, checked and refreshed.
        /// </summary>
        private IReadOnlyCollection<BuretteMeasurementsViewModel> AllGroups { get; }

        public ViewModelProperty<bool> CanBeRestarted { get; }

        /// <summary>
        /// Read by the workflow each time it asks about Suspend. A group waiting for its results
        /// holds an order sent from this process only, which a resume cannot take up, so Suspend
        /// waits until no group waits.
        /// </summary>
        public bool CanSuspend => AllGroups.All(g => g.LarsActionsProvider.State != LarsActionsState.ReadyForGetResults);

        /// <summary>
        /// Restarting sends the restart of the last calibrated group with the restart dialog's reason
        /// and then drops manual notifications, so stale warnings from the previous run do not
        /// survive the reset.
        /// </summary>
        public async Task Restart(ValueChangeReason context, CancellationToken cancellationToken)
        {
            await _courier.Send(new RestartLastBuretteCalibrationCommand(context.ToDto()), cancellationToken).ConfigureAwait(false);
            ClearManualNotifications();
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            foreach (var group in AllGroups)
            {
                // Groups are initialized one after another in collection order, resuming on the
                // captured context.
                await group.Initialize(cancellationToken).ConfigureAwait(true);
            }
            
            // Each changed group is matched by its Type and WeightAt with Single, which throws
            // when no group or more than one group matches, so every pair in the event must
            // identify exactly one group.
            _subscriptionManager.Subscribe<BuretteMeasurementGroupsChangedApplicationEvent>(this, (@event, token) =>
            {
                @event.ThrowIfNull("@event");
                @event.ChangedGroups.ThrowIfNull("@event.ChangedGroups");
                @event.ChangedGroups.ForEach(changedGroup =>
                {
                    AllGroups.Single(g => g.Type == changedGroup.Type && g.WeightAt == changedGroup.WeightAt).RefreshGroupData(changedGroup);
                });
                return Task.CompletedTask;
            });
            
            _subscriptionManager.Subscribe<BuretteCalculationsChangedApplicationEvent>(this, (@event, token) =>
            {
                @event.ThrowIfNull("@event");
                // A null Calculations value clears the result box instead of refreshing it.
                if (@event.Calculations != null)
                {
                    Result.Refresh(@event.Calculations);
                }
                else
                {
                    Result.Clear();
                }
                return Task.CompletedTask;
            });
            
            // This is sent after both subscriptions are in place, so their handlers are registered
            // before the context is created. Unit marks a command with no result.
            await _courier.Send<Unit>(new CreateBuretteCalibrationContextCommand(), cancellationToken).ConfigureAwait(false);
        }

        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            // Always true, so this method never blocks leaving the screen.
            return Task.FromResult(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Disposes the six groups and the result box, then removes every subscription
                // registered with this instance as owner, so the handlers stop touching disposed
                // models.
                if (disposing)
                {
                    ReferenceMeasurementsAt10.Dispose();
                    ReferenceMeasurementsAt50.Dispose();
                    ReferenceMeasurementsAt100.Dispose();
                    SeriesMeasurementsAt10.Dispose();
                    SeriesMeasurementsAt50.Dispose();
                    SeriesMeasurementsAt100.Dispose();
                    Result.Dispose();
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                }
                _isDisposed = true;
            } 
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Forwards the arguments to the group constructor in that constructor's own order, with
        /// type, weightAt and measurementsCount last.
        /// </summary>
        private static BuretteMeasurementsViewModel CreateMeasurementGroupViewModel(BuretteCalibrationType type, BuretteCalibrationCategory weightAt, int measurementsCount, IRestartTestService restartTestService, ILogger logger, BuretteScreenTranslations translations, IRequestCourier courier, BurCalCert.Lars.IDirectConnectionServiceFactory directConnectionServiceFactory)
        {
            return new BuretteMeasurementsViewModel(restartTestService, logger, translations, courier, directConnectionServiceFactory, type, weightAt, measurementsCount);
        }
    }
}
