/*
 * Wizard step for choosing an imported certificate. Init builds the embedded
 * EpImportCertificateViewModel and awaits its initialization. Accept stores the choice by sending
 * SetImportedCertificateIdCommand through the courier, and only when the selection has changed. If
 * saving fails, the error is shown in a dialog, logged, and rethrown. Dispose releases the
 * embedded view model once.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using NorreRo.CommonUi.ScreenElements.ImportCertificate;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Common.Application.ImportCertificate.Commands;
using Castle.Core.Logging;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.WPF.MVVM;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.EP.Screens.ImportAcc.ViewModels
{
    public class ImportCertitifcateScreenViewModel : HubValidableWizardViewModel
    {
        private readonly ImportAccTranslations _accImportTranslations;
        private readonly IRequestCourier _courier;
        private readonly IDialogService _dialogService;
        private readonly ILogger _logger;
        private readonly ICertificateImportViewModelFactory _vmFactory;
        private readonly CertificatesImportTranslations _commonTranslations;

        /// <summary>
        /// Guards Dispose so the embedded view model is disposed at most once.
        /// </summary>
        private bool _isDisposed;

        public ImportCertitifcateScreenViewModel([NotNull] IRequestCourier courier,
            [NotNull] IDialogService dialogService, [NotNull] ICertificateImportViewModelFactory vmFactory,
            [NotNull] ILogger logger, [NotNull] ImportAccTranslations accImportTranslations,
            [NotNull] CertificatesImportTranslations commonTranslations) : base(logger, commonTranslations)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _vmFactory = vmFactory ?? throw new ArgumentNullException(nameof(vmFactory));
            _commonTranslations = commonTranslations ?? throw new ArgumentNullException(nameof(commonTranslations));
            _accImportTranslations = accImportTranslations ?? throw new ArgumentNullException(nameof(accImportTranslations));
        }


        /// <summary>
        /// Stays null until Init runs, so Accept relies on Init having completed first.
        /// </summary>
        public EpImportCertificateViewModel ImportCertificateVm { get; private set; }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // The inner view model is built here with the same courier, factory and translations
            // passed to this screen.
            ImportCertificateVm = new EpImportCertificateViewModel(_logger, _courier, _vmFactory, _accImportTranslations, _commonTranslations);
            // ConfigureAwait(true) resumes on the captured context, so later work touching bound
            // properties runs on the UI thread.
            await ImportCertificateVm.Initialize(cancellationToken).ConfigureAwait(true);
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            try
            {
                // Nothing is sent when the selection is unchanged. Accept then returns true
                // without contacting the courier.
                if(ImportCertificateVm.SelectedModel.IsDirty)
                { 
                    // If the selected value is null, both the certificate ID and the data file
                    // path are sent as null.
                    await _courier.Send(new SetImportedCertificateIdCommand
                    {
                        ImportedCertificateId = ImportCertificateVm.SelectedModel.Value?.CertificateId,
                        CertificateDataFilePath = ImportCertificateVm.SelectedModel.Value?.DataFilePath
                    },cancellationToken).ConfigureAwait(true);
                }
                return true;
            }
            catch (DomainValidationException ex)
            {
                _dialogService.ShowErrorDialog(ChangeableString.Create(_accImportTranslations, x => x.ErrorInfo),
                    ex.Message);

                _logger.Error("Error during import selection save", ex);
                throw;
            }

            catch (Exception ex)
            {
                _dialogService.ShowErrorDialog(ChangeableString.Create(_accImportTranslations, x => x.ErrorInfo),
                    string.Empty);

                _logger.Error("Error during import selection save", ex);
                throw;
            }
        }


        protected override void Dispose(bool disposing)
        {
            // A second call skips the inner disposal, but the base Dispose still runs on every
            // call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The null-conditional handles disposal before Init has created the embedded
                    // view model.
                    ImportCertificateVm?.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

   
    }
}
