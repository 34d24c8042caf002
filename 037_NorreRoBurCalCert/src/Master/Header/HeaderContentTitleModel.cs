/*
 * Holds the header's title area: a title that stays empty until SetTitle binds it to a changeable
 * string, and a stage label fixed at construction from the test stage.
 */
using System;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.Engine.ViewModels;

namespace NorreRo.BurCalCert.Master.Header
{
    public class HeaderContentTitleModel : ViewModel, IHeaderContentTitle
    {
        private readonly MasterTranslations _translations;
        private IChangeableString? _title;

        public HeaderContentTitleModel(MasterTranslations masterTranslations, TestStage? testStage = null)
        {
            Title = new ReadOnlyViewModelProperty<string>(string.Empty);
            _translations = masterTranslations;
            // This must follow the assignment of _translations, which GetTestStageDisplay reads.
            TestStageDisplay = new ReadOnlyViewModelProperty<string>(GetTestStageDisplay(testStage));
        }

        public IReadonlyViewModelProperty<string> Title { get; private set; }
        public IReadonlyViewModelProperty<string> TestStageDisplay { get; private set; }

        public void SetTitle(IChangeableString title)
        {
            _title = title ?? throw new ArgumentNullException(nameof(title));

            // A new property object replaces the old one, so the explicit change notification
            // below is what lets bindings pick it up. The call after it ties its refresh to
            // _title.
            Title = new ReadOnlyViewModelProperty<string>(() => _title!.Value);
            Title.RefreshAfterChangeOf(_title);
            RaisePropertyChanged(nameof(Title));
        }

        /// <summary>
        /// For example, AsFound yields the translated "As Found" text, while null or any other
        /// stage yields an empty label.
        /// </summary>
        private string GetTestStageDisplay(TestStage? options)
        {
            return options switch
            {
                TestStage.AsFound => _translations.AsFound,
                TestStage.AsLeft => _translations.AsLeft,
                _ => string.Empty,
            };
        }
    }
}
