/*
 * Header model that shows a content object and a title that tracks a changeable string. Setting a
 * new title moves the refresh subscription from the old string to the new one. InitializeContent
 * runs the content's own initialization when it has one. Disposal drops the subscription and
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

namespace NorreRo.EP.Master.ViewModel
{
    public class EpHeaderModel : Engine.ViewModels.ViewModel, IHeaderModel
    {
        private bool _isDisposed;
        private IChangeableString _title;
        private object _content;

        public IReadonlyViewModelProperty<string> ContentTitle { get; }

        public object Content
        {
            get => _content;
            private set
            {
                _content = value;
                RaisePropertyChanged(nameof(Content));
            }
        }

        public EpHeaderModel()
        {
            // The getter reads _title on every refresh, so the title is null until SetContentTitle
            // supplies a string.
            ContentTitle = new ReadOnlyViewModelProperty<string>(() => _title?.Value);
        }

        public void SetContent(IInitializable content)
        {
            this.Content = content;
        }

        public void SetContentTitle(IChangeableString title)
        {
            // The old string is detached first so that later changes to a replaced title no longer
            // refresh this property.
            ContentTitle.RemoveRefreshAfterChangeOf(_title);
            _title = title ?? throw new ArgumentNullException(nameof(title));
            ContentTitle.RefreshAfterChangeOf(_title);
            // Refreshes at once so the new title shows without waiting for the string to change.
            ContentTitle.Refresh();
        }

        public Task InitializeContent(CancellationToken cancellationToken)
        {
            // Content is only set through SetContent as an IInitializable, so the fallback to a
            // completed task covers a null content.
            return (Content as IInitializable)?.Initialize(cancellationToken) ?? Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            // The flag keeps a repeated Dispose from unsubscribing or disposing the content twice,
            // while the base still gets every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    this.ContentTitle.RemoveRefreshAfterChangeOf(this._title);

                    (this.Content as IDisposable)?.Dispose();
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
