namespace NorreRo.TCC.Screens.FinalScreen.ViewModels
{
    using System;
    using Castle.Core.Logging;
    using Common.Application.Titrators.TestProgress.Dtos;
    using Common.Domain.Titrators.Common.ValueObjects;
    using Engine.ViewModels;

    /// <summary>
    /// Device summary view model
    /// </summary>
    public class DeviceTestSummaryViewModel : HubValidableModel
    {
        /// <summary>
        /// Indicate whether the object is disposed or not
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTestSummaryViewModel"/> class.
        /// </summary>
        /// <param name="dto">The dto.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="translation">The screen translating content.</param>
        public DeviceTestSummaryViewModel(
            DeviceTestSummaryDto dto,
            ILogger logger,
            FinalScreenTranslations translation)
            : base(logger, translation)
        {
            // Component id, type and name are copied as they are so the save step can send them
            // back unchanged in the summary dto.
            ComponentId = dto.ComponentId;
            ComponentType = dto.ComponentType;
            ComponentName = dto.ComponentName;
            // As-found and as-left each get their own certification view model, so each has its
            // own date and lock state; a null part throws here.
            AsFound = new DeviceTestCertificationViewModel(dto.AsFound, logger, translation);
            AsLeft = new DeviceTestCertificationViewModel(dto.AsLeft, logger, translation);
        }

        /// <summary>
        /// Gets the component identifier.
        /// </summary>
        /// <value>The component identifier.</value>
        public Guid ComponentId { get; private set; }

        /// <summary>
        /// Gets the type of the component.
        /// </summary>
        /// <value>The type of the component.</value>
        public ComponentType ComponentType { get; private set; }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <value>The name of the component.</value>
        public string ComponentName { get; private set; }

        /// <summary>
        /// Gets the as found.
        /// </summary>
        /// <value>The as found.</value>
        public DeviceTestCertificationViewModel AsFound { get; private set; }

        /// <summary>
        /// Gets the as left.
        /// </summary>
        /// <value>The as left.</value>
        public DeviceTestCertificationViewModel AsLeft { get; private set; }

        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The guard stops the two child view models from being disposed twice if Dispose is
            // called again.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The children are disposed before the base class so that nothing they hold
                    // outlives this summary.
                    AsFound.Dispose();
                    AsLeft.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion IDisposable
    }
}
