/*
 * Wizard step view model that loads recently modified importable certificates through MediatR,
 * wraps each in a CertificateToImportModel and lets the user pick at most one. Init builds the
 * list ordered by modification time, preselects the certificate whose id was stored earlier and
 * applies the stored lock flag to every item. Each item's SelectionChanged event and the
 * BeforeChange hook on SelectedModel keep SelectedModel and the items' IsSelected flags in step,
 * and both refuse items with errors. Accept saves the choice only when SelectedModel changed, and
 * Dispose detaches the handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using JetBrains.Annotations;
using MediatR;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Application.AccImporting.Commands;
using PRIRONOR.Certificates.EP.Application.AccImporting.Queries;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.Services;

namespace NorreRo.EP.Screens.ImportAcc.ViewModels
{
    public class ImportCertificateTestsViewModel : HubValidableWizardViewModel
    {
        private readonly IMediator _mediator;
        private readonly IDialogService _dialogService;
        private readonly ICertificateOpinionMapper _opinionMapper;
        private readonly ImportAccTranslations _importAccTranslations;
        /// <summary>
        /// Guards Dispose so the handlers are detached only once.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Read-only wrapper over _certificatesToImport, so bindings see every Add but outside code
        /// cannot change the list.
        /// </summary>
        public ReadOnlyObservableCollection<CertificateToImportModel> CertificatesToImport { get; }

        private readonly ObservableCollection<CertificateToImportModel> _certificatesToImport =
            new ObservableCollection<CertificateToImportModel>();

        public ViewModelProperty<CertificateToImportModel> SelectedModel { get; } =
            new ViewModelProperty<CertificateToImportModel>(ViewModelPropertyOptions.NotifyModelChanged);

        /// <summary>
        /// Defaults to 7 days and is made read-only in the constructor, so Init always queries with
        /// its current value.
        /// </summary>
        public ViewModelProperty<int> FilterFromLastDays { get; } =
            new ViewModelProperty<int>(7, ViewModelPropertyOptions.NotifyModelChanged);

        public ImportCertificateTestsViewModel(ILogger logger, IMediator mediator, [NotNull] IDialogService dialogService,
            ICertificateOpinionMapper opinionMapper, ImportAccTranslations importAccTranslations)
            : base(logger, importAccTranslations)
        {
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            CertificatesToImport = new ReadOnlyObservableCollection<CertificateToImportModel>(_certificatesToImport);
            FilterFromLastDays.IsReadonly = true;
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _opinionMapper = opinionMapper ?? throw new ArgumentNullException(nameof(opinionMapper));
            _importAccTranslations =
                importAccTranslations ?? throw new ArgumentNullException(nameof(importAccTranslations));
            // Lets ValidSelectionHandler veto a new value before SelectedModel actually changes.
            SelectedModel.BeforeChange += ValidSelectionHandler;
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            ConfigureNotifiables();
            // DateTime.Today is midnight, so with the default of 7 the query covers everything
            // modified from midnight seven days before today onward.
            var query = new GetImportableCertificatesQuery
            {
                ModifiedFrom = DateTime.Today.AddDays(-FilterFromLastDays.Value)
            };
            // ConfigureAwait(true) keeps the continuation on the captured context, where the bound
            // collection below is filled.
            var certificates = await _mediator.Send(query, cancellationToken).ConfigureAwait(true);
            var selectedCertificateId = await _mediator.Send(new GetImportedCertificateIdQuery(), cancellationToken)
                .ConfigureAwait(true);
            foreach (var certificate in certificates.OrderBy(x => x.ModifiedTimestamp))
            {
                var certToImport = new CertificateToImportModel(certificate, _opinionMapper);
                // A null or empty stored id means nothing was chosen before, so no item is
                // preselected.
                if (!string.IsNullOrEmpty(selectedCertificateId.Value) &&
                    certToImport.CertificateId == selectedCertificateId.Value)
                {
                    certToImport.InitSelected();
                    SelectedModel.InitialPopulate(certToImport);
                }

                // The Locked flag applies to every item, not only the preselected one.
                certToImport.SetReadonly(selectedCertificateId.Locked);
                _certificatesToImport.Add(certToImport);
                // The handler is attached after InitSelected, so the initial selection does not
                // run ModelSelectionChanged.
                certToImport.SelectionChanged += ModelSelectionChanged;
            }
        }

        private void ConfigureNotifiables()
        {
            // The rule holds when nothing is selected or the selected model is Finished; a
            // selected but unfinished model triggers the IncompleteCertificateSelected message.
            SelectedModel.NotifyMust(x => x == null || !(bool) x.IsSelected || (bool) x.IsSelected && x.Finished,
                ChangeableString.Create(_importAccTranslations, t => t.IncompleteCertificateSelected));
            AddNotifiables(SelectedModel);
        }

        private void ValidSelectionHandler(object sender, BeforeChangeEventArgs<CertificateToImportModel> e)
        {
            // The null-conditional lets a null NewValue through, so clearing the selection is
            // never cancelled.
            if (e.NewValue?.HasError == true)
            {
                e.CancelChange = true;
            }
        }

        private void ModelSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only unticking the currently selected item clears SelectedModel; unticking any other
            // item leaves it as is.
            if (!e.IsSelected && sender == SelectedModel.Value)
            {
                SelectedModel.SetValue(null, ValueChangeEvents.UserAction);
            }
            if (e.IsSelected)
            {
                // An item with errors is unticked again and the method returns, leaving
                // SelectedModel unchanged.
                if ((sender as CertificateToImportModel)?.HasError == true)
                {
                    ((CertificateToImportModel) sender).IsSelected.Value = false;
                    return;
                }
                if (SelectedModel.Value != null)
                {
                    // The previous item is unticked first so at most one item shows as selected.
                    SelectedModel.Value.IsSelected.Value = false;
                }
                SelectedModel.Populate((CertificateToImportModel) sender, ValueChangeEvents.UserAction);
            }
        }

        public override bool IsValid => true;

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            try
            {
                // Nothing is sent when the selection is unchanged; when SelectedModel is null, the
                // command carries a null id and a null path.
                if (SelectedModel.IsDirty)
                {
                    await _mediator.Send(new SetImportedCertificateIdCommand
                    {
                        ImportedCertificateId = SelectedModel.Value?.CertificateId,
                        CertificateDataFilePath = SelectedModel.Value?.DataFilePath
                    }, cancellationToken).ConfigureAwait(true);
                }
            }
            catch (DomainValidationException e)
            {
                // Domain validation failures show their own message, while any other exception
                // shows the dialog with an empty detail; both are logged and rethrown, so true is
                // returned only after a successful save or when nothing needed saving.
                _dialogService.ShowErrorDialog(ChangeableString.Create(_importAccTranslations, x => x.ErrorInfo),
                    e.Message);
                Logger.Error("Error during ACC import selection save", e);
                throw;
            }
            catch (Exception e)
            {
                _dialogService.ShowErrorDialog(ChangeableString.Create(_importAccTranslations, x => x.ErrorInfo),
                    string.Empty);
                Logger.Error("Error during ACC import selection save", e);
                throw;
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Detaching from every item drops the references the items hold back to this
                    // view model.
                    foreach (var certificate in _certificatesToImport)
                    {
                        certificate.SelectionChanged -= ModelSelectionChanged;
                    }

                    SelectedModel.BeforeChange -= ValidSelectionHandler;
                }

                _isDisposed = true;
            }

            // The base class is disposed on every call, including repeated ones.
            base.Dispose(disposing);
        }
    }
}
