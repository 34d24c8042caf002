/*
 * Drives the certificate remarks dialog by hosting one remarks element made by the screen element
 * factory and tying its validation to the dialog. The constructor builds the element and the OK
 * command. Initialize must run next to prepare the element and register it for validation. OK
 * saves the element before closing with a true result, and Dispose unregisters the element and
 * hands it back to the factory.
 */
using System;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.AWICC.ScreenElements.ViewModel;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel
{
    public class ArticleCertificateRemarksViewModel : HubValidableWorkspaceModel
    {
        private bool _isDisposed;
        private readonly IScreenElementFactory _screenElementFactory;

        public ArticleCertificateRemarksElementViewModel ArticleCertificateRemarksElementViewModel
        {
            get;
            private set;
        }

        public System.Windows.Input.ICommand OkCommand
        {
            get;
        }
        
        public ArticleCertificateRemarksViewModel(
            ILogger logger, 
            ArticleCertificateRemarksTranslations translation,
             IScreenElementFactory screenElementFactory)
            : base(logger, translation)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            if (translation == null) throw new ArgumentNullException(nameof(translation));
            // OK stays disabled until IsValid holds, which depends on the element that Initialize
            // adds as a validable.
            OkCommand = new RelayCommand(async () => await Close(true).ConfigureAwait(false), () => IsValid);
            Title = ChangeableString.Create<ArticleCertificateRemarksTranslations>(translation, x => x.Title);

            ArticleCertificateRemarksElementViewModel = _screenElementFactory.CreateElement<ArticleCertificateRemarksElementViewModel>("DYNAMIC-TEST-LOAD-CERTIFICATE-REMARKS");
        }

        public override async Task Initialize(System.Threading.CancellationToken cancellationToken)
        {
            // The element is registered for validation only after its own initialization
            // completes.
            await ArticleCertificateRemarksElementViewModel.Initialize(cancellationToken)
                .ConfigureAwait(false);
            AddValidables(ArticleCertificateRemarksElementViewModel);
        }

        protected async Task Close(bool result)
        {
            // Save gets a token that can never be cancelled, and base.Close runs only after Save
            // finishes; an exception from Save skips the close.
            await ArticleCertificateRemarksElementViewModel.Save(new System.Threading.CancellationToken())
                .ConfigureAwait(false);
            base.Close(result);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag stops a second Dispose from releasing the element twice, while base.Dispose
            // is still called every time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(ArticleCertificateRemarksElementViewModel);
                    _screenElementFactory.ReleaseElement(ArticleCertificateRemarksElementViewModel);
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
