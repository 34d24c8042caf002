/*
 * View model for the master header, holding the current header content and raising a change
 * notification when it is replaced. SetContent accepts only IHeaderContent. Title changes and
 * initialization are forwarded to the current content, and both do nothing when no content has
 * been set. Disposing the model also disposes the content when it is disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.BurCalCert.Master.Header
{
    public class HeaderModel : ViewModel, IHeaderModel
    {
        private bool _isDisposed;
        private IHeaderContent _content;
        public ILanguageManager LanguageManager { get; }

        public IHeaderContent Content
        {
            get => _content;
            private set { _content = value; RaisePropertyChanged(nameof(Content)); }
        }
        public HeaderModel(ILanguageManager languageManager)
        {
            LanguageManager = languageManager ?? throw new ArgumentNullException(nameof(languageManager));
        }
        public void SetContent(IInitializable content)
        {
            // The parameter is typed IInitializable to fit the shared interface, so the narrower
            // type is enforced at run time.
            if (!(content is IHeaderContent))
            {
                throw new ArgumentException($"Parameter {nameof(content)} must be of type {nameof(IHeaderContent)}");
            }

            Content = (IHeaderContent)content;
        }

        public void SetContentTitle(IChangeableString title)
        {
            // Does nothing while no content or no title is set.
            Content?.ContentTitle?.SetTitle(title);
        }

        protected override void Dispose(bool disposing)
        {
            // A repeated dispose skips disposing the content again but still calls the base.
            if (_isDisposed)
            {
                base.Dispose(disposing);
                return;
            }

            if (disposing)
            {
                (Content as IDisposable)?.Dispose();
            }

            _isDisposed = true;

            base.Dispose(disposing);
        }

        public Task InitializeContent(CancellationToken cancellationToken)
        {
            // Returns a completed task when no content has been set yet.
            return Content?.Initialize(cancellationToken) ?? Task.CompletedTask;
        }
    }
}
