/*
 * Runs the import step of the wizard. Init creates an import context, loads the import data and
 * evaluates the screen state. After that, any change to the balance flag, the reference-burette
 * flag or the selected certificate rebuilds the context, pushes the three choices with
 * UpdateImportCommand, reloads and re-evaluates. The evaluated state is written back into the
 * selection, the balance flag and its enabled state, the import-enabled flag and a private
 * validity bit, and Accept repeats the update before sending AcceptImportCommand.
 */
using System;
using System.Threading.Tasks;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;
using NorreRo.Common.Application;
using NorreRo.Common.Application.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.ViewModels.Wizard;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.Import.Queries;
using PRIRONOR.Certificates.BurCalCert.Application.Import.StateManagment;
using System.Threading;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using NorreRo.CommonUi.ScreenElements.ImportCertificate;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace NorreRo.BurCalCert.Screens.Import.ViewModels
{
    public class ImportScreenViewModel : HubValidableWizardViewModel
    {
        private readonly IRequestCourier _courier;
        private readonly ILogger _logger;
        private readonly ICertificateImportViewModelFactory _vmFactory;
        private readonly ImportScreenTranslations _translations;
        private readonly CertificatesImportTranslations _commonTranslations;
        /// <summary>
        /// Evaluates an ImportDataSnapshot; the resulting state is read from the snapshot's
        /// CurrentState afterwards and applied by UpdateFromState.
        /// </summary>
        private readonly IValidatableStateManager<ImportDataSnapshot> _stateManager;
        /// <summary>
        /// Set by UpdateFromState from the last state evaluation, and false until the first
        /// evaluation.
        /// </summary>
        private bool _isValid;
        private bool _isDisposed;

        public ImportScreenViewModel(IRequestCourier courier,
                                     ILogger logger,
                                     ICertificateImportViewModelFactory vmFactory,
                                     ImportScreenTranslations screenTranslations,
                                     CertificatesImportTranslations certImportTranslations,
                                     IValidatableStateManager<ImportDataSnapshot> stateManager)
        : base(logger, screenTranslations)
        {
            _courier = courier.ThrowIfNull(nameof(courier));
            _logger = logger.ThrowIfNull(nameof(logger));
            _vmFactory = vmFactory.ThrowIfNull(nameof(vmFactory));
            _translations = screenTranslations.ThrowIfNull(nameof(screenTranslations));
            _commonTranslations = certImportTranslations.ThrowIfNull(nameof(certImportTranslations));
            _stateManager = stateManager.ThrowIfNull(nameof(stateManager));

            IsBalanceConnected = new ViewModelPropertyEx<bool>(nameof(IsBalanceConnected), screenTranslations, ViewModelPropertyOptions.Enabled);
            // User changes to either flag start a full update through OnDataChange.
            IsBalanceConnected.AfterChange += OnDataChange;

            CanImportReferenceBuretteValues = new ViewModelPropertyEx<bool>(nameof(CanImportReferenceBuretteValues), screenTranslations, ViewModelPropertyOptions.Enabled);
            CanImportReferenceBuretteValues.AfterChange += OnDataChange;
        }

        public ViewModelPropertyEx<bool> IsBalanceConnected { get; }
        public ViewModelPropertyEx<bool> CanImportReferenceBuretteValues { get; }
        public BurCalCertImportCertificateViewModel ImportCertificateVm { get; private set; }
        public bool IsImportEnabled { get; private set; }

        /// <summary>
        /// The screen is valid only when the last state evaluation passed and the base class's
        /// validables are also valid.
        /// </summary>
        public override bool IsValid => _isValid && base.IsValid;

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // Each Bind runs only if the previous step succeeded, so a failed context command
            // skips loading and evaluation. Init sends no UpdateImportCommand, so the first view
            // shows the data exactly as the query returns it.
            await _courier.Send(new CreateImportContextCommand(), cancellationToken)
                    .Bind(c => LoadData(cancellationToken))
                    .Bind(c => UpdateImportState())
                    .ConfigureAwait(false);
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // UpdateImportData stores the current choices first. Check sends AcceptImportCommand
            // only if that succeeded, and a failed accept also makes the result a failure, so
            // Accept returns true only when both steps succeed.
            Result<Unit, IValidationState> result = await UpdateImportData(cancellationToken)
                .Check(c => _courier.Send(new AcceptImportCommand(), cancellationToken))
                .ConfigureAwait(false);
            return result.IsSuccess;
        }

        private async Task<Result<Unit, IValidationState>> LoadData(CancellationToken cancellationToken)
        {
            // A new certificate view model is built on every load and announced through
            // RaisePropertyChanged so the view rebinds to it. Its SelectedModel is wired to
            // OnDataChange like the two flags, and AsUnit drops the dto from the result.
            return await GetImportData(cancellationToken)
                .Tap(response =>
                {
                    IsBalanceConnected.SetValue(response.IsBalanceConnected);
                    CanImportReferenceBuretteValues.SetValue(response.CanImportReferenceBuretteValues);

                    ImportCertificateVm = new BurCalCertImportCertificateViewModel(_courier, _vmFactory, _translations, _logger, _commonTranslations);
                    ImportCertificateVm.InitializeCertificates(response.Certificates);
                    ImportCertificateVm.SelectedModel.AfterChange += OnDataChange;

                    RaisePropertyChanged(nameof(ImportCertificateVm));
                })
                .AsUnit();
        }

        private Task<Result<Unit, IValidationState>> CreateContext(CancellationToken cancellationToken)
        {
            return _courier.Send(new CreateImportContextCommand(), cancellationToken);
        }

        private Task<Result<ImportDataDto, IValidationState>> GetImportData(CancellationToken cancellationToken)
        {
            return _courier.Send(new GetImportDataQuery(), cancellationToken);
        }

        /// <summary>
        /// Recreates the context, stores the screen's choices in it and reloads everything from
        /// scratch, then re-runs the state evaluation.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> UpdateImportData(CancellationToken cancellationToken)
        {
            // The inner await yields the context result, and the chain continues from it. The
            // selected id is null when nothing is selected, and ImportCertificateVm must already
            // exist, as it does after a successful Init.
            Result<Unit, IValidationState> updateResult = await (await CreateContext(cancellationToken))
                .Bind(c => _courier.Send(new UpdateImportCommand(IsBalanceConnected.Value, CanImportReferenceBuretteValues.Value,
                                                                 ImportCertificateVm.SelectedModel?.Value?.CertificateId), cancellationToken))
                .Bind(c => LoadData(cancellationToken))
                .Bind(c => UpdateImportState())
                .ConfigureAwait(false);

            return updateResult;
        }

        private async Task<Result<Unit, IValidationState>> UpdateImportState()
        {
            // Captures the current inputs, including whether the balance flag is enabled, as the
            // input for the state evaluation.
            ImportDataSnapshot snapshot = new ImportDataSnapshot
            {
                CanImportReferenceBuretteValues = CanImportReferenceBuretteValues.Value,
                CertificateId = ImportCertificateVm.SelectedModel?.Value?.CertificateId,
                IsBalanceConnected = IsBalanceConnected.Value,
                IsBalanceConnectedEnabled = IsBalanceConnected.IsEnabled,
            };

            // Finally runs whether evaluation passed or failed, so the state is applied in both
            // cases and the outcome is kept in _isValid. The method then returns
            // ValidationStateBuilder.Pure() instead of the evaluation's own result.
            return await _stateManager.ValidateWithObjectStateEvaluation(snapshot)
                                .Finally(result =>
                                {
                                    UpdateFromState(snapshot.CurrentState, result.IsSuccess);

                                    return ValidationStateBuilder.Pure();
                                })
                                .ConfigureAwait(false);
        }

        private void UpdateFromState(ImportState state, bool isStateValid)
        {
            state.ThrowIfNull(nameof(state));
            // The state may move the selection, for example to the certificate with its
            // CertificateId, or clear it when that id matches no certificate.
            ImportCertificateVm.ChangeSelection(new Lockable<string>(state.CertificateId));
            IsImportEnabled = state.IsImportEnabled;
            IsBalanceConnected.SetValue(state.IsBalanceConnected);
            IsBalanceConnected.IsEnabled = state.IsBalanceConnectedEnabled;
            // IsImportEnabled is a plain property, so bindings learn of its change only through
            // this notification.
            RaisePropertyChanged(nameof(IsImportEnabled));
            _isValid = isStateValid;
        }

        private async void OnDataChange(object sender, EventArgs e)
        {
            // An event handler has no token to pass, so this update cannot be cancelled;
            // ConfigureAwait(true) resumes on the captured synchronization context.
            CancellationToken cancellationToken = CancellationToken.None;
            // After a successful update, the state evaluation runs once more through Check.
            await UpdateImportData(cancellationToken)
                .Check(c => UpdateImportState())
                .ConfigureAwait(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Handlers are detached so that disposed properties no longer start updates.
                    IsBalanceConnected.AfterChange -= OnDataChange;
                    CanImportReferenceBuretteValues.AfterChange -= OnDataChange;

                    // ImportCertificateVm is null when LoadData never ran, for example if Init
                    // failed before loading.
                    if (ImportCertificateVm != null)
                    {
                        ImportCertificateVm.SelectedModel.AfterChange -= OnDataChange;
                        ImportCertificateVm.Dispose();
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
