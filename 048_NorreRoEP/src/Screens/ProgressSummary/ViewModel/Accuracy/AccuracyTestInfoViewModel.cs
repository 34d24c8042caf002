using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorreRo.EP.Screens.ProgressSummary.Services;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.EP.Screens.ProgressSummary.ViewModel.Accuracy
{
    /// <summary>
    /// One accuracy test of the progress summary: its test, state and source as the overview gives them; the row
    /// opens the test the way its state allows.
    /// </summary>
    public abstract class AccuracyTestInfoViewModel : NorreRo.Engine.ViewModels.ViewModel
    {
        private TestId _id;
        private TestState _state;
        private ICommand _viewTestCommand;

        protected AccuracyTestInfoViewModel(ProgressSummaryTranslations translations, ITestsProcessIntegrator testsProcessIntegrator,
            AccuracyTestOverview testOverview)
        {
            Translations = translations ?? throw new ArgumentNullException(nameof(translations));
            TestsProcessIntegrator = testsProcessIntegrator ?? throw new ArgumentNullException(nameof(testsProcessIntegrator));
            if (testOverview == null)
            {
                throw new ArgumentNullException(nameof(testOverview));
            }

            _id = testOverview.Id;
            _state = testOverview.State;
            Source = testOverview.Source;
        }

        protected ProgressSummaryTranslations Translations { get; }

        protected ITestsProcessIntegrator TestsProcessIntegrator { get; }

        /// <summary>
        /// Null while the test has neither a setup nor a recorded test.
        /// </summary>
        public TestId Id
        {
            get => _id;
            private set => SetProperty(ref _id, value);
        }

        public TestState State
        {
            get => _state;
            private set => SetProperty(ref _state, value);
        }

        public TestSource Source { get; }

        /// <summary>
        /// Created on first access: opens the test the way its state allows.
        /// </summary>
        public ICommand ViewTestCommand => _viewTestCommand ??= new RelayAsyncCommand(ViewTest);

        /// <summary>
        /// Takes the state of the test the row shows: a test of the row's stage, or any test while the row has none
        /// yet (a test created without a setup gets its id only then).
        /// </summary>
        public void ChangeState(TestId testId, TestState state)
        {
            if (testId == null)
            {
                throw new ArgumentNullException(nameof(testId));
            }

            if (Id != null && Id.Stage != testId.Stage)
            {
                return;
            }

            Id = testId;
            State = state;
        }

        protected abstract Task ViewTest();
    }
}
