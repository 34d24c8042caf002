/*
 * Drives the final wizard step. On Init it asks the courier to set the certificate's calibration
 * info, then queries that info and copies the remarks and the two dates into bound properties. On
 * Accept it sends the edited remarks back and reports whether that command succeeded. The remarks
 * view model and both date properties are registered as validables in the constructor and removed
 * on disposal, so the hub's validation covers them only while the screen is alive.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Titrators.Screens.FinalScreen.Factories;
using NorreRo.CommonUi.Titrators.Screens.FinalScreen.ViewModels;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.Certificate.Queries;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using DomainResults = CSharpFunctionalExtensions.Result<MediatR.Unit, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>;

namespace NorreRo.BurCalCert.Screens.FinalScreen.ViewModels
{
    public class FinalScreenViewModel : HubValidableWizardViewModel
    {
        private readonly IRequestCourier _courier;
        private bool _isDisposed;

        public FinalScreenViewModel(IRequestCourier courier,
                                    ILogger logger,
                                    IFinalScreenViewModelFactory vmFactory,
                                    FinalScreenTranslations translations)
        : base(logger, translations)
        {
            // Dependencies are checked before any member is built, so a missing courier or factory
            // fails at construction rather than later during Init.
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            if (vmFactory == null)
            {
                throw new ArgumentNullException(nameof(vmFactory));
            }
            RemarksVm = vmFactory.CreateRemarksVm();
            CalibrationDate = new ViewModelPropertyEx<DateTime>(nameof(CalibrationDate), translations, ViewModelPropertyOptions.Enabled);
            NextAssessmentDate = new ViewModelPropertyEx<DateTime>(nameof(NextAssessmentDate), translations, ViewModelPropertyOptions.Enabled);
            // Registering these three lets the base class include their validation in the screen's
            // validity; Dispose removes the same three.
            AddValidables(CalibrationDate, RemarksVm, NextAssessmentDate);
        }

        public RemarksViewModel RemarksVm { get; }
        public ViewModelPropertyEx<DateTime> CalibrationDate { get; set; }
        public ViewModelPropertyEx<DateTime> NextAssessmentDate { get; }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // The certificate's calibration info (today's date and the next certification date) is
            // set first; a certificate no longer open keeps the one it has. Data is loaded only when
            // the query succeeds; on failure the fields keep their defaults.
            await _courier.Send(new SetCalibrationInfoCommand(), cancellationToken).ConfigureAwait(false);
            // The command's result is not inspected, so the query runs whether or not the command
            // succeeded; Tap calls LoadData only when the query succeeds.
            await _courier.Send(new GetCalibrationInfoQuery(), cancellationToken)
                          .Tap(LoadData)
                          .ConfigureAwait(false);
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // Only the remarks are written back, and the dates are shown but not sent. A failed
            // command makes Accept return false.
            DomainResults result = await _courier.Send(new SetRemarksCommand(RemarksVm.Remarks.Value), cancellationToken).ConfigureAwait(false);
            return result.IsSuccess;
        }

        private void LoadData(GetCalibrationInfoResponse response)
        {
            // A null response throws, and the exception surfaces through the Tap chain started in
            // Init.
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            RemarksVm.LoadData(response.Remarks);
            CalibrationDate.RegisterValidatedResult(response.CalibrationDate, ValueChangeEvents.All);
            NextAssessmentDate.RegisterValidatedResult(response.NextAssesmentDate, ValueChangeEvents.All);
        }

        protected override void Dispose(bool disposing)
        {
            // _isDisposed makes repeated calls harmless for this class's members, while
            // base.Dispose still runs on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemarksVm.Dispose();
                    CalibrationDate.Dispose();
                    NextAssessmentDate.Dispose();
                    // Validables are removed after being disposed, mirroring their registration in
                    // the constructor.
                    RemoveValidables(CalibrationDate, RemarksVm, NextAssessmentDate);
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
