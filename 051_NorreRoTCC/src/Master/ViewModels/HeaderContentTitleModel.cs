/*
 * Exposes a header title as a read-only view-model property that starts empty. After SetTitle, the
 * property follows a changeable string and refreshes whenever that string changes.
 */
using System;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.TCC.Master.ViewModels
{
    public class HeaderContentTitleModel : ViewModel, IHeaderContentTitle
    {
        private IChangeableString _title;

        public HeaderContentTitleModel()
        {
            this.Title = new ReadOnlyViewModelProperty<string>(string.Empty);
        }

        public IReadonlyViewModelProperty<string> Title { get; private set; }

        public void SetTitle(IChangeableString title)
        {
            this._title = title ?? throw new ArgumentNullException(nameof(title));
            // Title is replaced with a new property rather than updated in place, so bound views
            // only pick it up through the PropertyChanged raised below.
            this.Title = new ReadOnlyViewModelProperty<string>(() => this._title.Value);
            this.Title.RefreshAfterChangeOf(this._title);

            this.RaisePropertyChanged(nameof(this.Title));
        }
    }
}
