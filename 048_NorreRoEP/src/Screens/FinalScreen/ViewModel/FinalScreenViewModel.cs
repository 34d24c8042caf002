/*
 * Final wizard step for a certificate: Init asks the mediator for the certificate codes, the
 * calibration info and the calibration dates, fills the bound properties from them and then
 * attaches validation rules, and Accept sends the chosen codes and calibration info back as two
 * commands. The five pharmacopoeia flags share one rule, that at least one must be set, and each
 * is re-checked whenever another flag changes. Dispose removes the validables that Init
 * registered.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.EP.Application.Certificate.Commands;
using PRIRONOR.Certificates.EP.Application.Certificate.Queries;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.EP.Screens.FinalScreen.ViewModel
{
    public class FinalScreenViewModel : HubValidableWizardViewModel
    {
        private readonly IMediator _mediator;
        private readonly FinalScreenTranslations _translations;
        /// <summary>
        /// Guards the cleanup so RemoveValidables runs once, even when Dispose is called
        /// repeatedly; base.Dispose is still called every time.
        /// </summary>
        private bool _isDisposed;

        public FinalScreenViewModel(ILogger logger,
            IMediator mediator,
            FinalScreenTranslations translations)
            : base(logger, translations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        public ViewModelProperty<DateTime?> DateAsFoundTest { get; } = new ViewModelProperty<DateTime?>();
        public ViewModelProperty<DateTime?> DateAsLeftTest { get; } = new ViewModelProperty<DateTime?>();
        public ViewModelProperty<DateTime?> NextCalibrationDate { get; } = new ViewModelProperty<DateTime?>();
        public ViewModelProperty<string> Remarks { get; } = new ViewModelProperty<string>();

        public ViewModelProperty<bool> UspPharmaCertificate { get; } = new ViewModelProperty<bool>();
        public ViewModelProperty<bool> EpPharmaCertificate { get; } = new ViewModelProperty<bool>();
        public ViewModelProperty<bool> JpPharmaCertificate { get; } = new ViewModelProperty<bool>();
        public ViewModelProperty<bool> IpPharmaCertificate { get; } = new ViewModelProperty<bool>();
        public ViewModelProperty<bool> CpPharmaCertificate { get; } = new ViewModelProperty<bool>();

        public ViewModelProperty<string> CertificateId { get; } = new ViewModelProperty<string>();

        /// <summary>
        /// Both test dates are set read-only before loading, because Accept never sends them back.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            DateAsLeftTest.IsEnabled = false;
            DateAsFoundTest.IsEnabled = false;

            // The three queries run one after another. ConfigureAwait(false) lets the rest of Init
            // resume off the captured context.
            var certificateCodesResult =
                await _mediator.Send(new GetCertificateCodesQuery(), cancellationToken).ConfigureAwait(false);
            var calibrationInfoResult =
                await _mediator.Send(new GetCalibrationInfoQuery(), cancellationToken).ConfigureAwait(false);
            var calibrationDatesResult =
                await _mediator.Send(new GetCalibrationDatesQuery(), cancellationToken).ConfigureAwait(false);

            // Values are populated before the rules below are attached.
            EpPharmaCertificate.Populate(certificateCodesResult.HasEpCode);
            UspPharmaCertificate.Populate(certificateCodesResult.HasUspCode);
            JpPharmaCertificate.Populate(certificateCodesResult.HasJPCode);
            IpPharmaCertificate.Populate(certificateCodesResult.HasIPCode);
            CpPharmaCertificate.Populate(certificateCodesResult.HasCPCode);
            CertificateId.Populate(certificateCodesResult.BaseCertificateId);

            // Each flag gets the same rule, and the lambda ignores its own value x. It checks all
            // five flags, so a flag is flagged as invalid only when every flag is cleared.
            EpPharmaCertificate.Must(x => IsAtLeastOneReportSelected(),
                ChangeableString.Create(_translations, x => x.AtLeastOneReportHasToBeSelected));

            UspPharmaCertificate.Must(x => IsAtLeastOneReportSelected(),
                ChangeableString.Create(_translations, x => x.AtLeastOneReportHasToBeSelected));

            JpPharmaCertificate.Must(x => IsAtLeastOneReportSelected(),
                ChangeableString.Create(_translations, x => x.AtLeastOneReportHasToBeSelected));

            IpPharmaCertificate.Must(x => IsAtLeastOneReportSelected(),
                ChangeableString.Create(_translations, x => x.AtLeastOneReportHasToBeSelected));

            CpPharmaCertificate.Must(x => IsAtLeastOneReportSelected(),
                ChangeableString.Create(_translations, x => x.AtLeastOneReportHasToBeSelected));

            // Every flag is re-validated when any of the other four changes, so stale errors clear
            // together. Example: only Usp is set and the user clears it, so Usp shows the error.
            // The user then sets Jp, and Usp re-checks through its link to Jp, so its error
            // disappears.
            EpPharmaCertificate.ValidateAfterChangeOf(UspPharmaCertificate);
            EpPharmaCertificate.ValidateAfterChangeOf(JpPharmaCertificate);
            EpPharmaCertificate.ValidateAfterChangeOf(IpPharmaCertificate);
            EpPharmaCertificate.ValidateAfterChangeOf(CpPharmaCertificate);

            UspPharmaCertificate.ValidateAfterChangeOf(EpPharmaCertificate);
            UspPharmaCertificate.ValidateAfterChangeOf(JpPharmaCertificate);
            UspPharmaCertificate.ValidateAfterChangeOf(IpPharmaCertificate);
            UspPharmaCertificate.ValidateAfterChangeOf(CpPharmaCertificate);

            JpPharmaCertificate.ValidateAfterChangeOf(EpPharmaCertificate);
            JpPharmaCertificate.ValidateAfterChangeOf(UspPharmaCertificate);
            JpPharmaCertificate.ValidateAfterChangeOf(IpPharmaCertificate);
            JpPharmaCertificate.ValidateAfterChangeOf(CpPharmaCertificate);

            IpPharmaCertificate.ValidateAfterChangeOf(EpPharmaCertificate);
            IpPharmaCertificate.ValidateAfterChangeOf(UspPharmaCertificate);
            IpPharmaCertificate.ValidateAfterChangeOf(JpPharmaCertificate);
            IpPharmaCertificate.ValidateAfterChangeOf(CpPharmaCertificate);

            CpPharmaCertificate.ValidateAfterChangeOf(EpPharmaCertificate);
            CpPharmaCertificate.ValidateAfterChangeOf(UspPharmaCertificate);
            CpPharmaCertificate.ValidateAfterChangeOf(IpPharmaCertificate);
            CpPharmaCertificate.ValidateAfterChangeOf(JpPharmaCertificate);

            Remarks.Populate(calibrationInfoResult.Remarks);
            // The same limit of 1000 is used for the rule and is formatted into the message, so
            // the two stay in step only if both literals change together.
            Remarks.NotLongerThan(1000, ChangeableString.Create(_translations, x =>
                string.Format(CultureInfo.CurrentCulture, x.RemarksNoLongerThan, 1000)));

            if (calibrationInfoResult.NextCalibrationDate.HasValue)
            {
                NextCalibrationDate.Populate(calibrationInfoResult.NextCalibrationDate);
            }
            else
            {
                // With no stored date, the default is the last day of the current month, one year
                // on. Example: on the 10th of a 30-day month it gives the 30th of that month next
                // year. On 29 February, AddYears(1) yields 28 February.
                NextCalibrationDate.Populate(new DateTime(DateTime.Now.Year, DateTime.Now.Month,
                    DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month)).AddYears(1));
            }

            RaisePropertyChanged(nameof(NextCalibrationDate));

            // Null passes, because the rule applies only when a value is present. The comparison
            // is against DateTime.Now at validation time, so a stored date of today at midnight
            // already fails.
            NextCalibrationDate
                .When(x => x.HasValue)
                .Must(x => x.Value > DateTime.Now,
                    ChangeableString.Create(_translations, x => x.NextCalibrationDateHasToBeDateInFuture));

            // The source values carry an offset. They are shown in local time, or as null when the
            // query has none.
            DateAsFoundTest.Populate(calibrationDatesResult.DateAsFoundTests?.LocalDateTime);
            DateAsLeftTest.Populate(calibrationDatesResult.DateAsLeftTests?.LocalDateTime);

            AddValidables(Remarks, NextCalibrationDate, EpPharmaCertificate, UspPharmaCertificate, JpPharmaCertificate);
        }

        /// <summary>
        /// Short-circuits on the first flag that is set.
        /// </summary>
        private bool IsAtLeastOneReportSelected()
        {
            return EpPharmaCertificate.Value
                   || UspPharmaCertificate.Value
                   || JpPharmaCertificate.Value
                   || IpPharmaCertificate.Value
                   || CpPharmaCertificate.Value;
        }

        /// <summary>
        /// Codes are written before calibration info. ConfigureAwait(true) resumes on the captured
        /// context between sends. An exception from either Send propagates, so the true result is
        /// reached only after both commands complete.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            await _mediator.Send(new SetCertificateCodesCommand
            {
                SetEp = EpPharmaCertificate.Value,
                SetUsp = UspPharmaCertificate.Value,
                SetJP = JpPharmaCertificate.Value,
                SetCP = CpPharmaCertificate.Value,
                SetIP = IpPharmaCertificate.Value
            }, cancellationToken).ConfigureAwait(true);

            await _mediator.Send(new SetCalibrationInfoCommand
            {
                Remarks = Remarks.Value,
                NextCalibrationDate = NextCalibrationDate.Value
            }, cancellationToken).ConfigureAwait(true);

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Releases the validation registrations held by the base class, and only on
                    // explicit disposal, not from a finalizer path.
                    RemoveValidables(Remarks, NextCalibrationDate, EpPharmaCertificate, UspPharmaCertificate,
                        JpPharmaCertificate, CpPharmaCertificate, IpPharmaCertificate);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
