/*
 * Header view model that holds the current content and a title that follows changes of an
 * IChangeableString. SetContentTitle moves the refresh link from the old title to the new one.
 * InitializeContent hands initialization on to the content, and Dispose removes the title link and
 * disposes the content.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Master.ViewModel
{
    public class AwiccHeaderModel : NorreRo.Engine.ViewModels.ViewModel, IHeaderModel
    {
        private bool _isDisposed;
        private IChangeableString _title;
        private IInitializable _content;

        public IReadonlyViewModelProperty<string> ContentTitle { get; }

        public IInitializable Content
        {
            get => _content;
            private set
            {
                _content = value;
                RaisePropertyChanged(nameof(Content));
            }
        }

        public AwiccHeaderModel()
        {
            // Reads the title lazily, so ContentTitle is null until SetContentTitle supplies one.
            ContentTitle = new ReadOnlyViewModelProperty<string>(() => _title?.Value);
        }

        public void SetContent(IInitializable content)
        {
            Content = content;
        }

        public void SetContentTitle(IChangeableString title)
        {
            // The previous title is unhooked first, so its later changes no longer refresh this
            // property. The new title is then hooked, and Refresh shows its current value at once.
            ContentTitle.RemoveRefreshAfterChangeOf(_title);
            _title = title ?? throw new ArgumentNullException(nameof(title));
            ContentTitle.RefreshAfterChangeOf(_title);
            ContentTitle.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes the unhook and the content disposal run only once, while base.Dispose
            // still runs on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    ContentTitle.RemoveRefreshAfterChangeOf(_title);

                    (Content as IDisposable)?.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        public Task InitializeContent(CancellationToken cancellationToken)
        {
            // With no content set, this returns a completed task, so callers can always await the
            // result.
            return Content?.Initialize(cancellationToken) ?? Task.CompletedTask;
        }
    }
}
