/*
 * Base view model for choosing one certificate to import from recent importable ones. Initialize
 * first registers the selection as notifiable, then asks the courier for importable certificates
 * from a date FilterFromLastDays days back and, if that succeeds, for the currently imported
 * certificate id. InitializeCertificates wraps each summary through the factory, pre-selects the
 * one matching that id, makes all read-only when the id is locked, and subscribes to each model's
 * SelectionChanged. ModelSelectionChanged then keeps SelectedModel in step with the models, a
 * BeforeChange handler refuses models with errors, and Dispose unhooks both.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application.CertificatesImport.Queries;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Events;
using NorreRo.CommonUi.ScreenElements.ImportCertificate.Factories;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Services.CertificateImport;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Extensions;

namespace NorreRo.CommonUi.ScreenElements.ImportCertificate.ViewModels
{
    public abstract class ImportCertificateViewModel : HubValidableModel
    {
        /// <summary>
        /// Filled by InitializeCertificates and exposed read-only through CertificatesToImport.
        /// </summary>
        private readonly ObservableCollection<CertificateImportModel> _certificatesToImport = new ObservableCollection<CertificateImportModel>();
        private readonly IRequestCourier _courier;
        private readonly ICertificateImportViewModelFactory _vmFactory;
        /// <summary>
        /// Makes Dispose detach the handlers only once, however often it is called.
        /// </summary>
        private bool _isDisposed;

        public abstract IChangeableString CertificatesLabel { get; }

        /// <summary>The selected result.</summary>
        public ViewModelProperty<CertificateImportModel> SelectedModel { get; } = new ViewModelProperty<CertificateImportModel>(ViewModelPropertyOptions.Default);

        /// <summary>Days from current date for filtering purposes.</summary>
        public ViewModelProperty<int> FilterFromLastDays { get; } = new ViewModelProperty<int>(7, ViewModelPropertyOptions.Default);

        protected ImportCertificateViewModel(IRequestCourier courier,
            ICertificateImportViewModelFactory vmFactory,
            ILogger logger,
            CertificatesImportTranslations translations) : base(logger, translations)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _vmFactory = vmFactory ?? throw new ArgumentNullException(nameof(vmFactory));

            // Marked read-only, so the default window of 7 days is the one the query uses.
            FilterFromLastDays.IsReadonly = true;

            // Hooked in the constructor so later selection changes pass through
            // ValidSelectionHandler.
            SelectedModel.BeforeChange += ValidSelectionHandler;
        }

        public IReadOnlyCollection<CertificateImportModel> CertificatesToImport => _certificatesToImport;

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            ConfigureNotifiables();
            await LoadCertificates(cancellationToken).ConfigureAwait(false);
        }

        protected virtual async Task LoadCertificates(CancellationToken cancellationToken)
        {
            // Example: with FilterFromLastDays at 7, the cutoff is midnight seven days before
            // today, since DateTime.Today carries no time part.
            var query = new GetImportableCertificatesQuery(DateTime.Today.AddDays(-FilterFromLastDays.Value));

            // Tap runs its callback only on a successful result, so a failed certificate query
            // skips the id lookup and leaves the list empty.
            await _courier.Send(query, cancellationToken)
                .Tap(async certificates =>
                {
                    // The id is fetched only after the list arrives; if this query fails, no
                    // models are created. ConfigureAwait(true) resumes on the captured context,
                    // where the collection is filled.
                    await _courier.Send(new GetImportedCertificateIdQuery(), cancellationToken)
                    .Tap(selectedCertId => InitializeCertificates(selectedCertId, certificates))
                    .ConfigureAwait(true);
                })
                .ConfigureAwait(true);
        }

        /// <summary>
        /// certificates must not be null, and selectedCertificateId is dereferenced without a
        /// check.
        /// </summary>
        protected void InitializeCertificates(Lockable<string> selectedCertificateId, IReadOnlyCollection<CertificateImportSummary> certificates)
        {
            if (certificates == null)
            {
                throw new ArgumentNullException(nameof(certificates));
            }

            // Models are added oldest modification first, which sets the list order.
            foreach (var certificate in certificates.OrderBy(x => x.ModifiedTimestamp))
            {
                var model = _vmFactory.Create(certificate);
                // A null or empty id selects nothing; if several summaries share the id, each is
                // marked selected and passed to InitialPopulate in turn.
                if (!string.IsNullOrEmpty(selectedCertificateId.Value) && model.CertificateId == selectedCertificateId.Value)
                {
                    model.InitSelected();
                    SelectedModel.InitialPopulate(model);
                }

                // When the imported id is locked, every model becomes read-only, selected or not.
                model.SetReadonly(selectedCertificateId.Locked);
                _certificatesToImport.Add(model);
            }

            // Handlers are attached only after all models exist, so no selection event raised
            // during InitSelected reaches ModelSelectionChanged.
            AttachSelectionChanged();
        }

        protected virtual void ConfigureNotifiables()
        {
            AddNotifiables(SelectedModel);
        }

        private void ValidSelectionHandler(object sender, BeforeChangeEventArgs<CertificateImportModel> e)
        {
            // A model with errors can't become the selection; clearing to null still passes
            // because NewValue?.HasError is then null.
            if (e.NewValue?.HasError == true)
            {
                e.CancelChange = true;
            }
        }

        private void ModelSelectionChanged(object sender, CertificateSelectionChangedEventArgs e)
        {
            // Deselecting the current selection clears SelectedModel; deselecting any other model
            // changes nothing.
            if (!e.IsSelected && sender == SelectedModel.Value)
            {
                SelectedModel.SetValue(null);
            }

            if (e.IsSelected)
            {
                // Example: A is selected and B gets checked; A's flag is set false, and if that
                // raises A's event, the first branch empties SelectedModel before B is populated.
                if (SelectedModel.Value != null)
                {
                    SelectedModel.Value.IsSelected.Value = false;
                }

                SelectedModel.Populate((CertificateImportModel)sender);
            }
        }

        private void AttachSelectionChanged()
        {
            _certificatesToImport.ForEach(c => c.SelectionChanged += ModelSelectionChanged);
        }

        private void DetachSelectionChanged()
        {
            _certificatesToImport.ForEach(c => c.SelectionChanged -= ModelSelectionChanged);
        }

        /// <summary>
        /// Validity never blocks this view; selection rules are enforced by ValidSelectionHandler
        /// instead.
        /// </summary>
        public override bool IsValid => true;

        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing is true, while the base Dispose is called
            // every time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    DetachSelectionChanged();
                    SelectedModel.BeforeChange -= ValidSelectionHandler;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
