/*
 * Backs the final screen that shows the dates of performed actions and lets the next calibration
 * date and its notes be changed or cleared. Initialize first sends a command that creates the
 * performed actions, then queries their dates into the properties, validates the screen's data and
 * only then subscribes to changes of the next calibration date and notes. From then on, each
 * change sends an update command built from every current value and, on success, queries the dates
 * again. Save sends the same update without re-reading, and Dispose detaches the change handlers.
 */
#region

using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Engine;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.CreatePerformedActions;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.UpdateNextCalibrationDate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Queries.GetPerformedActionsDates;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;

#endregion

namespace NorreRo.AWICC.Screens.FinalScreen.ViewModel
{
    /// <summary>
    /// The base class gets the logger and translations, and validation results are registered per
    /// property so each can carry its own state.
    /// </summary>
    public class FinalScreenActionDatesViewModel : HubValidableModel, IScreenElement
    {
        #region Fields

        /// <summary>
        /// Makes the unsubscribe in Dispose run at most once, even if Dispose is called again.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Used only once, at the end of Initialize, to check the DTO built from the populated
        /// values.
        /// </summary>
        private readonly IDataValidator<PerformedActionsDatesDto> _dataValidator;
        private readonly IRequestCourier _courier;
        private readonly FinalScreenActionDatesTranslations _translations;

        #endregion

        #region Properties

        public ViewModelPropertyEx<DateTime?> AsFoundStaticCalibrationDate { get; }

        public ViewModelPropertyEx<DateTime?> PackageCalibrationDate { get; }

        public ViewModelPropertyEx<DateTime?> LatestAsFoundDynamicCalibrationDate { get; }

        public ViewModelPropertyEx<DateTime?> AsLeftStaticCalibrationDate { get; }

        public ViewModelPropertyEx<DateTime?> LatestAsLeftDynamicCalibrationDate { get; }

        public ViewModelPropertyEx<DateTime?> PreventativeMaintenanceDate { get; }

        public ViewModelPropertyEx<DateTime?> PerformanceVerificationDate { get; }

        public ViewModelPropertyEx<DateTime?> NextCalibrationDate { get; }

        public ViewModelPropertyEx<DateTime?> NextPMDate { get; }

        public ViewModelPropertyEx<DateTime?> NextPVDate { get; }

        public ViewModelPropertyEx<string> NextCalibrationDateNotes { get; }

        /// <summary>
        /// Bound to OnClearNextDate, which empties the next calibration date and so sets off the
        /// same update path as a user edit.
        /// </summary>
        public ICommand ClearNextDateCommand { get; }

        #endregion

        #region Constructors

        public FinalScreenActionDatesViewModel(ILogger logger
            , FinalScreenActionDatesTranslations translations
            , IRequestCourier requestCourier
            , IDataValidator<PerformedActionsDatesDto> dataValidator)
            : base(logger, translations)
        {
            _courier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            AsFoundStaticCalibrationDate = new ViewModelPropertyEx<DateTime?>(nameof(AsFoundStaticCalibrationDate), _translations, ViewModelPropertyOptions.ReadOnly);
            PackageCalibrationDate = new ViewModelPropertyEx<DateTime?>(nameof(PackageCalibrationDate), _translations, ViewModelPropertyOptions.ReadOnly);
            LatestAsFoundDynamicCalibrationDate = new ViewModelPropertyEx<DateTime?>(nameof(LatestAsFoundDynamicCalibrationDate), _translations, ViewModelPropertyOptions.ReadOnly);
            AsLeftStaticCalibrationDate = new ViewModelPropertyEx<DateTime?>(nameof(AsLeftStaticCalibrationDate), _translations, ViewModelPropertyOptions.ReadOnly);
            LatestAsLeftDynamicCalibrationDate = new ViewModelPropertyEx<DateTime?>(nameof(LatestAsLeftDynamicCalibrationDate), _translations, ViewModelPropertyOptions.ReadOnly);
            PreventativeMaintenanceDate = new ViewModelPropertyEx<DateTime?>(nameof(PreventativeMaintenanceDate), _translations, ViewModelPropertyOptions.ReadOnly);
            PerformanceVerificationDate = new ViewModelPropertyEx<DateTime?>(nameof(PerformanceVerificationDate), _translations, ViewModelPropertyOptions.ReadOnly);
            NextCalibrationDate = new ViewModelPropertyEx<DateTime?>(nameof(NextCalibrationDate), _translations, ViewModelPropertyOptions.ReadOnly);
            NextCalibrationDateNotes = new ViewModelPropertyEx<string>(nameof(NextCalibrationDateNotes), _translations, ViewModelPropertyOptions.ReadOnly);
            NextPMDate = new ViewModelPropertyEx<DateTime?>(nameof(NextPMDate), _translations, ViewModelPropertyOptions.ReadOnly);
            NextPVDate = new ViewModelPropertyEx<DateTime?>(nameof(NextPVDate), _translations, ViewModelPropertyOptions.ReadOnly);
            ClearNextDateCommand = new RelayCommand(OnClearNextDate);

            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));

            // Only these four properties are passed to AddValidables; the remaining dates never
            // get a validation result registered in this class.
            AddValidables(NextCalibrationDate, NextCalibrationDateNotes, LatestAsFoundDynamicCalibrationDate, LatestAsLeftDynamicCalibrationDate);
        }

        /// <summary>
        /// The order matters: the query only returns meaningful dates once the performed actions
        /// have been created, and the handlers are attached last so the first population cannot
        /// reach Calibration_AfterChange.
        /// </summary>
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Finally runs whether the create command succeeds or fails, so both dynamic dates
            // always show its outcome; Bind stops the chain on failure, leaving the query,
            // SetDates and the notes untouched.
            await _courier
                .Send(new CreatePerformedActionsCommand(), cancellationToken)
                .Finally(res =>
                {
                    LatestAsLeftDynamicCalibrationDate.RegisterValidatedResult(res);
                    LatestAsFoundDynamicCalibrationDate.RegisterValidatedResult(res);
                    return res;
                })
                .Bind(_ => _courier.Send(new GetPerformedActionDatesQuery(), cancellationToken))
                .Tap(SetDates)
                .Tap(dates => NextCalibrationDateNotes.Populate(dates.NextCalibrationDateNotes))
                .AsUnit()
                .ConfigureAwait(false);

            // A missing next calibration date (or notes on it) shows on the date, so the screen is not finished without it.
            await _dataValidator.ValidateAsync(CreatePerformedActionDatesDto(), cancellationToken)
                .Finally(result => NextCalibrationDate.RegisterValidatedResult(result))
                .ConfigureAwait(false);

            // Attached after all Populate calls above, so any change event they raise reaches no
            // handler.
            NextCalibrationDate.AfterChange += Calibration_AfterChange;
            NextCalibrationDateNotes.AfterChange += Calibration_AfterChange;
        }

        /// <summary>
        /// Sends the update built from all current values; on success the inner query re-reads and
        /// repopulates the dates, while a failed update skips the re-read. Either way the update
        /// result is shown on both the notes and the date. No cancellation token is passed, and the
        /// notes are not re-read because SetDates never touches them.
        /// </summary>
        private async void Calibration_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await _courier
                .Send(new UpdateNextCalibrationDateCommand(CreatePerformedActionDatesDto()))
                .Tap(() => _courier
                    .Send(new GetPerformedActionDatesQuery())
                    .Tap(SetDates))
                .Finally(res =>
                {
                    NextCalibrationDateNotes.RegisterValidatedResult(res);
                    NextCalibrationDate.RegisterValidatedResult(res);
                    return res;
                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Passing ValueChangeEvents.AfterChange makes this Populate raise the event, so the
        /// cleared value is sent as an update with a null next calibration date.
        /// </summary>
        private void OnClearNextDate()
        {
            NextCalibrationDate.Populate(null, ValueChangeEvents.AfterChange);
        }
        #endregion

        /// <summary>
        /// Collects every property value, including the read-only dates, because the update command
        /// and the validator both receive the whole set rather than only the edited fields.
        /// </summary>
        public PerformedActionsDatesDto CreatePerformedActionDatesDto()
        {
            var dto = new PerformedActionsDatesDto
            {
                LatestAsFoundStaticCalibrationDate = AsFoundStaticCalibrationDate.Value,
                LatestAsFoundDynamicCalibrationDate = LatestAsFoundDynamicCalibrationDate.Value,
                LatestAsLeftDynamicCalibrationDate = LatestAsLeftDynamicCalibrationDate.Value,
                LatestAsLeftStaticCalibrationDate = AsLeftStaticCalibrationDate.Value,
                LatestPackageCalibrationDate = PackageCalibrationDate.Value,
                NextPMDate = NextPMDate.Value,
                NextPVDate = NextPVDate.Value,
                PerformanceVerificationDate = PerformanceVerificationDate.Value,
                PreventativeMaintenanceDate = PreventativeMaintenanceDate.Value,
                NextCalibrationDate = NextCalibrationDate.Value,
                NextCalibrationDateNotes = NextCalibrationDateNotes.Value
            };
            return dto;
        }

        /// <summary>
        /// Each incoming value is converted to local time, and a null stays null. For example, an
        /// offset value read as local here goes back out through CreatePerformedActionDatesDto with
        /// the local offset. NextCalibrationDateNotes is left out, so it is only filled in
        /// Initialize.
        /// </summary>
        private void SetDates(PerformedActionsDatesDto res)
        {
            AsFoundStaticCalibrationDate.Populate(res.LatestAsFoundStaticCalibrationDate?.LocalDateTime);
            LatestAsFoundDynamicCalibrationDate.Populate(res.LatestAsFoundDynamicCalibrationDate?.LocalDateTime);
            PackageCalibrationDate.Populate(res.LatestPackageCalibrationDate?.LocalDateTime);
            AsLeftStaticCalibrationDate.Populate(res.LatestAsLeftStaticCalibrationDate?.LocalDateTime);
            LatestAsLeftDynamicCalibrationDate.Populate(res.LatestAsLeftDynamicCalibrationDate?.LocalDateTime);
            PreventativeMaintenanceDate.Populate(res.PreventativeMaintenanceDate?.LocalDateTime);
            PerformanceVerificationDate.Populate(res.PerformanceVerificationDate?.LocalDateTime);
            NextPMDate.Populate(res.NextPMDate?.LocalDateTime);
            NextPVDate.Populate(res.NextPVDate?.LocalDateTime);
            NextCalibrationDate.Populate(res.NextCalibrationDate?.LocalDateTime);
        }
        /// <summary>
        /// Returns the full result, so a caller can read the validation state when the update is
        /// rejected.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Save(CancellationToken cancellationToken)
        {
            return await _courier.Send(new UpdateNextCalibrationDateCommand(CreatePerformedActionDatesDto()), cancellationToken).ConfigureAwait(false);
        }
        /// <summary>
        /// The screen workflow only learns whether saving succeeded; any validation state in the
        /// result is dropped here.
        /// </summary>
        async Task<bool> IScreenElement.Save(CancellationToken cancellationToken)
        {
            var result = await Save(cancellationToken).ConfigureAwait(false);

            return result.IsSuccess;
        }

        /// <summary>
        /// The handlers are removed only for an explicit dispose, and the flag keeps that from
        /// repeating; the base class is disposed on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    NextCalibrationDate.AfterChange -= Calibration_AfterChange;
                    NextCalibrationDateNotes.AfterChange -= Calibration_AfterChange;
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
