/*
 * A dialog workspace that hosts a single certificate-remarks element obtained from the screen
 * element factory. The constructor creates the element, Initialize initializes it and then adds it
 * as a validable, the OK command saves it before closing with true, and Dispose removes it and
 * hands it back to the factory. Initialize has to finish before the element takes part in
 * validation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using NorreRo.AWICC.ScreenElements.ViewModel;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    public class MethodSelectionCertificateRemarksViewModel : HubValidableWorkspaceModel
    {
        private bool _isDisposed = false;
        private readonly IScreenElementFactory _screenElementFactory;
        private RelayCommand _okCommand;
        private readonly MethodSelectionCertificateRemarksTranslations _translation;

        public MethodSelectionCertificateRemarksElementViewModel MethodSelectionCertificateRemarksElementViewModel { get; private set; }

        public ICommand OkCommand
        {
            // The command is created on first read and reused afterwards, and it can run only
            // while IsValid is true.
            get { return _okCommand ?? (_okCommand = new RelayCommand(async () => { await Close(true).ConfigureAwait(false); }, () => IsValid)); }
        }

        public MethodSelectionCertificateRemarksViewModel(ILogger logger,
            MethodSelectionCertificateRemarksTranslations translation,
            IScreenElementFactory screenElementFactory) : base(logger, translation, null)
        {
            if (screenElementFactory == null)
                throw new ArgumentNullException(nameof(screenElementFactory));
            _screenElementFactory = screenElementFactory;

            if (translation == null)
                throw new ArgumentNullException(nameof(translation));

            _translation = translation;
            Title = ChangeableString.Create(_translation, x => x.Title);

            // The fixed key selects which element the factory builds, and the same instance must
            // be released in Dispose.
            MethodSelectionCertificateRemarksElementViewModel = screenElementFactory.CreateElement<MethodSelectionCertificateRemarksElementViewModel>("METHOD-SELECTION-CERTIFICATE-REMARKS");
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            await MethodSelectionCertificateRemarksElementViewModel.Initialize(cancellationToken).ConfigureAwait(false);
            // The element is added as a validable only after its own Initialize finishes.
            AddValidables(MethodSelectionCertificateRemarksElementViewModel);
        }

        protected async Task Close(bool result)
        {
            // Saving is awaited first, so if Save throws, base.Close is never reached and the
            // dialog stays open.
            await MethodSelectionCertificateRemarksElementViewModel.Save().ConfigureAwait(false);
            base.Close(result);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag means removal and release happen once, but base.Dispose still runs on every
            // call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(MethodSelectionCertificateRemarksElementViewModel);
                    _screenElementFactory.ReleaseElement(MethodSelectionCertificateRemarksElementViewModel);
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
