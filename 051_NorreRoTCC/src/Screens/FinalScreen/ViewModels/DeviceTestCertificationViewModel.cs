namespace NorreRo.TCC.Screens.FinalScreen.ViewModels
{
    using System;
    using Castle.Core.Logging;
    using Common.Application.Titrators.TestProgress.Dtos;
    using Common.Domain.Titrators.Extensions;
    using Common.Domain.Titrators.TestProgress.ValueObjects;
    using Engine.ViewModels;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    /// <summary>
    /// TestProgress calibration info for a specified device view model part
    /// </summary>
    public class DeviceTestCertificationViewModel : HubValidableModel
    {
        /// <summary>
        /// Indicate whether this instance is disposed or not
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTestCertificationViewModel"/> class.
        /// </summary>
        /// <param name="dto">The data transfer object.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="translation">The translation.</param>
        /// <exception cref="System.ArgumentNullException">dto is null</exception>
        public DeviceTestCertificationViewModel(
            DeviceTestCertificationDto dto,
            ILogger logger,
            FinalScreenTranslations translation) : base(logger, translation, null)
        {
            // A null dto is rejected here, before any property is built, so a missing as-found or
            // as-left part fails at construction rather than on first binding.
            dto.ThrowIfNull(nameof(dto));

            // The stage is copied once and has a private setter, so it cannot change for the life
            // of this instance.
            Stage = dto.Stage;

            // RaisePreviewChange lets listeners see a new date before it is committed, so the date
            // picker can be checked before the value changes.
            CertificationDate = new ViewModelPropertyEx<DateTime?>(
                nameof(CertificationDate),
                translation,
                ViewModelPropertyOptions.RaisePreviewChange);

            // Raising PropertyChanged and SetValueCalled makes the view show the loaded date at
            // once; a null date is kept as null and shows as empty.
            CertificationDate.SetValue(
                dto.CertificationDate.Value,
                ValueChangeEvents.PropertyChanged | ValueChangeEvents.SetValueCalled);

            // A locked date from the dto stays read-only on screen, so the user can only edit the
            // dates the dto leaves unlocked.
            CertificationDate.IsReadonly = dto.CertificationDate.Locked;
        }

        /// <summary>
        /// Gets the stage.
        /// </summary>
        /// <value>
        /// The stage.
        /// </value>
        public TestStage Stage { get; private set; }

        /// <summary>
        /// Gets the certification date.
        /// </summary>
        /// <value>The certification date.</value>
        public ViewModelPropertyEx<DateTime?> CertificationDate { get; private set; }

        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes a second Dispose a no-op for this class, while the base class still
            // receives every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The date property is only released on an explicit Dispose, not from a
                    // finalizer, because it is a managed object.
                    CertificationDate.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion IDisposable
    }
}
