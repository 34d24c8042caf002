namespace NorreRo.TCC.Screens.FinalScreen.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;
    using Castle.Core.Logging;
    using Common.Application.Titrators.TestProgress.Dtos;
    using Common.Domain.Extensions;
    using Common.Domain.Titrators.Extensions;
    using Engine.ViewModels;
    using PRIRONOR.Certificates.Common.Utils;

    /// <summary>
    /// Structure with calibration information
    /// </summary>
    public class TestsSummaryViewModel : HubValidableModel
    {
        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The translation
        /// </summary>
        private readonly FinalScreenTranslations _translation;

        /// <summary>
        /// Indicate whether this instance has been disposed or not.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestsSummaryViewModel"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="translation">The translation.</param>
        public TestsSummaryViewModel(ILogger logger, FinalScreenTranslations translation) : base(logger, translation)
        {
            // The logger and translation are kept so that each test view model created in LoadData
            // shares them with this summary.
            _logger = logger;
            _translation = translation;
        }

        /// <summary>
        /// Gets the tests.
        /// </summary>
        /// <value>The tests.</value>
        public IReadOnlyCollection<DeviceTestSummaryViewModel> Tests { get; private set; }

        /// <summary>
        /// Loads the dto data.
        /// </summary>
        /// <param name="testSummaries">The test summaries.</param>
        public void LoadData(IReadOnlyCollection<DeviceTestSummaryDto> testSummaries)
        {
            // A null collection throws, while an empty one gives an empty Tests list.
            testSummaries.ThrowIfNull(nameof(testSummaries));

            // Each call builds a new list; view models from an earlier load are replaced without
            // being disposed.
            Tests = testSummaries.Select(Create).ToReadOnlyCollection();
            // Tests has a private setter and raises no change itself, so the view is notified
            // here.
            RaisePropertyChanged(nameof(Tests));
        }

        /// <summary>
        /// Create a view model from the dto.
        /// </summary>
        /// <param name="dto">The dto.</param>
        /// <returns>View Model</returns>
        private DeviceTestSummaryViewModel Create(DeviceTestSummaryDto dto)
        {
            return new DeviceTestSummaryViewModel(dto, _logger, _translation);
        }

        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Tests is null until LoadData has run, so there may be nothing to dispose
                    // here.
                    Tests?.ForEach(t => t.Dispose());
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion IDisposable
    }
}
