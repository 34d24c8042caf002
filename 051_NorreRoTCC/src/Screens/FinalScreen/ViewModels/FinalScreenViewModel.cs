namespace NorreRo.TCC.Screens.FinalScreen.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using CommonUi.Titrators.Screens.FinalScreen.Factories;
    using CommonUi.Titrators.Screens.FinalScreen.ViewModels;
    using CSharpFunctionalExtensions;
    using Castle.Core.Logging;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.TCC.Application.Certificate.Commands;
    using PRIRONOR.Certificates.TCC.Application.Certificate.Dtos;
    using PRIRONOR.Certificates.TCC.Application.Certificate.Queries;
    using Common.Application.Titrators.TestProgress.Dtos;
    using Common.Domain.Extensions;
    using Common.Domain.Titrators.Extensions;
    using Engine.ViewModels;
    using Engine.ViewModels.Wizard;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    /// <summary>
    /// Final screen view model
    /// </summary>
    public class FinalScreenViewModel : HubValidableWizardViewModel
    {
        /// <summary>
        /// Request courier to call handler's commands and queries
        /// </summary>
        private readonly IRequestCourier _courier;

        /// <summary>
        /// Indicate whether the object is disposed or not
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="FinalScreenViewModel"/> class.
        /// </summary>
        /// <param name="courier">The request courier.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="vmFactory">The view model factory.</param>
        /// <param name="translations">The translation.</param>
        /// <exception cref="System.ArgumentNullException">
        /// courier
        /// or
        /// vmFactory
        /// </exception>
        public FinalScreenViewModel(
            IRequestCourier courier, 
            ILogger logger, 
            IFinalScreenViewModelFactory vmFactory,
            FinalScreenTranslations translations) : base(logger, translations)
        {
            // A missing courier fails at construction, since both loading and saving depend on it.
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            if (vmFactory == null)
            {
                throw new ArgumentNullException(nameof(vmFactory));
            }

            // The summary starts with no tests; Tests stays null until LoadData runs.
            TestsSummaryVm = new TestsSummaryViewModel(logger, translations);
            RemarksVm = vmFactory.CreateRemarksVm();
            // The next certificate date is registered as validatable, so its validation state
            // counts toward the whole step.
            NextCertificateDate = new ViewModelPropertyEx<DateTime>(nameof(NextCertificateDate), translations, ViewModelPropertyOptions.RaisePreviewChange);
            AddValidables(NextCertificateDate);
        }

        /// <summary>
        /// Gets the tests summary view model.
        /// </summary>
        /// <value>The tests summary view model.</value>
        public TestsSummaryViewModel TestsSummaryVm { get; }

        /// <summary>
        /// Gets the remarks.
        /// </summary>
        /// <value>
        /// The remarks.
        /// </value>
        public RemarksViewModel RemarksVm { get; }

        /// <summary>
        /// Gets the next certificate date.
        /// </summary>
        /// <value>The next certificate date.</value>
        public ViewModelPropertyEx<DateTime> NextCertificateDate { get; }

        /// <summary>
        /// Initializes the view model
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task describing initialization process</returns>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            // Loading data is skipped when the query fails, so the screen keeps its empty initial
            // state and no error is thrown from here.
            Result<GetCalibrationInfoResponse, IValidationState> result = await _courier.RequestAsync(new GetCalibrationInfoQuery(), cancellationToken).ConfigureAwait(false);
            result.Tap(this.LoadData);
        }

        /// <summary>
        /// Applies all filled changes to the device
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The task</returns>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // Every as-found and as-left date is sent as locked, together with the next date, the
            // remarks, the staff and the result, in a single command.
            Result<MediatR.Unit, IValidationState> saveResult = await _courier.RequestAsync(
                new SetCalibrationInfoCommand(
                    NextCertificateDate.Value,
                    RemarksVm.Remarks.Value,
                    CreateTestSummaryDtos(TestsSummaryVm.Tests)),
                cancellationToken).ConfigureAwait(false);

            // Only a failed result blocks the wizard; a success with no payload counts as
            // accepted.
            return !saveResult.IsFailure;
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <exception cref="ArgumentNullException">
        /// response
        /// or
        /// response.TestsSummary
        /// </exception>
        private void LoadData(GetCalibrationInfoResponse response)
        {
            // Both the response and its test summary must be present, because the tests and the
            // next date are both read from it.
            response.ThrowIfNull(nameof(response));
            response.TestsSummary.ThrowIfNull("response.TestsSummary");

            // The tests are loaded before the next date, so the list is filled before validation
            // of the date is registered.
            TestsSummaryVm.LoadData(response.TestsSummary.Tests);

            RemarksVm.LoadData(response.Remarks);

            // The next date goes through RegisterValidatedResult so its lock and validation come
            // from the loaded value and do not count as a user edit.
            NextCertificateDate.RegisterValidatedResult(response.TestsSummary.NextCertificationDate.ToLockable());
            // PropertyChanged is raised on the summary itself so bindings that go through
            // TestsSummaryVm read the new Tests list.
            RaisePropertyChanged(nameof(TestsSummaryVm));
        }

        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // An early return keeps a second Dispose from touching children that have already been
            // released.
            if (_isDisposed)
            {
                return;
            }

            if (disposing)
            {
                TestsSummaryVm.Dispose();
                RemarksVm.Dispose();
                // The date is disposed and then removed from the validatables, so the base class
                // no longer holds the released property.
                NextCertificateDate.Dispose();
                RemoveValidables(NextCertificateDate);
            }

            _isDisposed = true;
            base.Dispose(disposing);
        }

        #endregion IDisposable

        #region Service methods

        /// <summary>
        /// Creates the device calibration summary from the view model.
        /// </summary>
        /// <param name="vms">The view models to create dtos from.</param>
        /// <returns>Calibration summary.</returns>
        internal static IReadOnlyCollection<DeviceTestSummaryDto> CreateTestSummaryDtos(IEnumerable<DeviceTestSummaryViewModel> vms)
        {
            // Each view model becomes one dto in the same order; both dates are wrapped as locked,
            // so later steps treat them as fixed.
            return vms.Select(t => new DeviceTestSummaryDto(
                t.ComponentId,
                t.ComponentType,
                t.ComponentName,
                new AsFoundCertificationDto(
                    new PRIRONOR.Certificates.Shared.Types.Lockable<DateTime?>(t.AsFound.CertificationDate, true)),
                new AsLeftCertificationDto(
                    new PRIRONOR.Certificates.Shared.Types.Lockable<DateTime?>(t.AsLeft.CertificationDate, true)))).ToReadOnlyCollection();
        }

        #endregion Service methods
    }
}
