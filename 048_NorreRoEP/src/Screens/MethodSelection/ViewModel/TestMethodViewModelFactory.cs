/*
 * Builds test method entries for the method selection screen and disposes them when they are
 * released. Create fills the init-only values and takes the source and type display names from the
 * method selection translations. It picks the group caption by testing for repeatability against
 * accuracy, copies the initial selection state, and finally calls Init so the entry follows
 * caption changes. Release disposes any entry that implements IDisposable.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using NorreRo.Engine.Extensions;
using System;

namespace NorreRo.EP.Screens.MethodSelection.ViewModel
{
    public class TestMethodViewModelFactory : ITestMethodViewModelFactory
    {
        private readonly MethodSelectionTranslations _translations;

        public TestMethodViewModelFactory(MethodSelectionTranslations translations)
        {
            // Failing here at construction keeps a null translations object from surfacing later
            // inside Create.
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
        }

        public ITestMethodViewModel Create(TestSource source, decimal? load, decimal? tare, decimal? smallestNetWeight, TestType testType, Lockable<bool> selected, TestId testId)
        {
            // The names look up the enum member names as translation keys; a value without a
            // translation entry shows its member name.
            var viewModel = new TestMethodViewModel
            {
                Load = load,
                Tare = tare,
                SmallestNetWeight = smallestNetWeight,
                TestSourceName = _translations.GetChangeable(source.ToString()),
                TestTypeName = _translations.GetChangeable(testType.ToString()),
                TestType = testType,
                TestSource = source,
                GroupName = ChangeableString.Create(_translations, x => testType == TestType.Repeatability ? x.RepeatabilityTests : x.AccuracyTests),
                TestId = testId
            };
            // Copies the caller's selection state into the entry's Selected property before the
            // entry is handed out.
            viewModel.Selected.InitialPopulate(selected);
            // Must come after the object initializer, because Init subscribes to GroupName's event
            // and would fail while GroupName is still null.
            viewModel.Init();

            return viewModel;
        }

        public void Release(ITestMethodViewModel viewModel)
        {
            // An entry that does not implement IDisposable is left untouched, and its caption
            // subscription stays in place.
            if (viewModel is IDisposable disposable)
                disposable.Dispose();
        }
    }
}
