/*
 * Backs the conveyor selection dialog used by the load calibration screen. Initialize reads the
 * test options and then the test statuses for the preload stage when that stage is enabled,
 * otherwise for the calibration stage. It fills the selector with every conveyor not under test,
 * preselects the given conveyor and stores whether cancelling is allowed. Ok and Cancel end the
 * dialog by raising DialogEnded with the matching result, and the owner then reads
 * SelectedConveyorId.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements.ConveyorSelector;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.AWICC.Application.Certificate.Queries;
using PRIRONOR.Certificates.AWICC.Application.Tests.Queries;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Selector
{
    /// <inheritdoc cref="IDTLCSelectorModel"/>
    public class DTLCSelectorModel : IDTLCSelectorModel
    {
        private readonly IMediator _mediator;
        /// <summary>
        /// Both commands are created on first access and reused afterwards.
        /// </summary>
        private RelayCommand _okCommand;
        private RelayCommand _cancelCommand;

        /// <inheritdoc />
        public IConveyorSelector ConveyorSelector { get; }

        ///<inheritdoc />
        public ICommand OkCommand => _okCommand ??
                                     (_okCommand = new RelayCommand(Ok, () => ConveyorSelector.SelectedConveyor != ConveyorId.Empty));

        ///<inheritdoc />
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new RelayCommand(Cancel, () => _canCancel));

        /// <summary>
        /// Raising the event with no subscriber does nothing, so the dialog only ends if its owner
        /// is listening.
        /// </summary>
        private void Cancel() => DialogEnded?.Invoke(this, new DialogEndedEventArgs<OkCancelDialogResult>(OkCancelDialogResult.Cancel));

        private void Ok() => DialogEnded?.Invoke(this, new DialogEndedEventArgs<OkCancelDialogResult>(OkCancelDialogResult.Ok));

        /// <summary>
        /// Starts as true, so Cancel stays enabled until Initialize sets the caller's choice.
        /// </summary>
        private bool _canCancel = true;

        public DTLCSelectorModel(IConveyorSelector conveyorSelector, IMediator mediator)
        {
            ConveyorSelector = conveyorSelector ?? throw new ArgumentNullException(nameof(conveyorSelector));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        }
        
        /// <inheritdoc/>
        public event EventHandler<DialogEndedEventArgs<OkCancelDialogResult>> DialogEnded;

        /// <inheritdoc />
        public async Task Initialize(bool canCancel, ConveyorId selectedConveyorId)
        {
            // The options query is sent without a cancellation token.
            var config = await _mediator.Send(new GetAwiccTestOptionsQuery()).ConfigureAwait(true);
            // The Preload flag decides which stage's statuses are read; otherwise the calibration
            // stage is used.
            var statuses = config.Stages.HasFlag(CertificateStages.Preload)
                ? await _mediator.Send(new GetTestsStatusQuery {Stage = CertificateStage.Preload}).ConfigureAwait(true)
                : await _mediator.Send(new GetTestsStatusQuery {Stage = CertificateStage.Calibration}).ConfigureAwait(true);

            // Conveyors from all static lanes are flattened, and those with status UnderTest are
            // left out.
            var conveyors = statuses
                .StaticLanesStatuses
                .SelectMany(x => x.Conveyors)
                .Where(x => x.Status != TestStatus.UnderTest)
                .Select(x => x.ConveyorId);

            // The list is loaded before the preselection is set; ConveyorId.Empty selects nothing,
            // which keeps Ok disabled until the user picks one.
            await ConveyorSelector.Initialize(CancellationToken.None, conveyors).ConfigureAwait(true);

            ConveyorSelector.SelectedConveyor = selectedConveyorId;

            _canCancel = canCancel;
        }

        ///<inheritdoc />
        public ConveyorId SelectedConveyorId => ConveyorSelector.SelectedConveyor;
    }
}
