using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.ViewModels.Wizard
{
    /// <summary>
    /// A wizard header that is itself initialized as each screen is set (the master wizard
    /// initializes an IInitializable header before its content): a module's header derives from it
    /// and sets its content in Initialize; used as is, it shows the content the workflow sets.
    /// </summary>
    public class InitializableHeaderViewModel : ViewModel, IHeaderModel, IInitializable
    {
        private IInitializable _content;
        private IChangeableString _contentTitle;

        public IInitializable Content
        {
            get => _content;
            private set => SetProperty(ref _content, value);
        }

        public IChangeableString ContentTitle
        {
            get => _contentTitle;
            private set => SetProperty(ref _contentTitle, value);
        }

        public void SetContent(IInitializable content)
        {
            Content = content;
        }

        public void SetContentTitle(IChangeableString title)
        {
            ContentTitle = title;
        }

        public Task InitializeContent(CancellationToken cancellationToken)
        {
            return Content?.Initialize(cancellationToken) ?? Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                (Content as IDisposable)?.Dispose();
                _content = null;
            }
            base.Dispose(disposing);
        }
    }
}
