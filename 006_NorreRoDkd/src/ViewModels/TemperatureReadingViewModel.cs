/*
 * Records the as-left starting temperature and whether adjustments were performed.
 * InitializeViewModel sets the defaults of 20 °C and true. Restore reloads both from the
 * certificate, and Save writes both back. The companion validator blocks the screen until
 * IsFocusValid is set to true.
 */
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels
{
    public sealed class TemperatureReadingViewModel : DkdBaseViewModel
    {
        private bool _isFocusValid;

        public bool IsFocusValid
        {
            get
            {
                return _isFocusValid;
            }

            // A change notification is raised on every set, but the property is revalidated only
            // when the value actually changes.
            set
            {
                var oldValue = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                if (oldValue != value)
                {
                    ValidateProperty(() => IsFocusValid);
                }
            }
        }

        /// <summary>
        /// Only the temperature and the adjustments flag are saved to the certificate; the unit is
        /// display-only.
        /// </summary>
        private int _startingTemperature;
        private string _temperatureUnitOfMeasure;
        private bool _adjustmentsPerformed;

        public TemperatureReadingViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new DkdCertificateHeaderViewModel(this, screenName);
            Footer = new DkdGenericFooterViewModel(this);
        }

        protected override void Save()
        {
            CurrentCertificate.AsLeftStartingTemperature = StartingTemperature;
            CurrentCertificate.Device.AsLeftAdjustmentsMade = AdjustmentsPerformed;
        }

        public override void Restore(PRIRONOR.Certificates.Common.Models.Options option)
        {
            base.Restore(option);
            // The stored temperature is nullable. When none was saved, this falls back to the same
            // 20 used by InitializeViewModel.
            StartingTemperature = CurrentCertificate.AsLeftStartingTemperature ?? 20;
            AdjustmentsPerformed = CurrentCertificate.Device.AsLeftAdjustmentsMade;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            StartingTemperature = 20;
            TemperatureUnitOfMeasure = "°C";
            AdjustmentsPerformed = true;
        }

        public int StartingTemperature
        {
            get { return _startingTemperature; }
            set { _startingTemperature = value; RaisePropertyChanged(() => StartingTemperature); }
        }

        public string TemperatureUnitOfMeasure
        {
            get { return _temperatureUnitOfMeasure; }
            set { _temperatureUnitOfMeasure = value; RaisePropertyChanged(() => TemperatureUnitOfMeasure); }
        }

        public bool AdjustmentsPerformed
        {
            get { return _adjustmentsPerformed; }
            set { _adjustmentsPerformed = value; RaisePropertyChanged(() => AdjustmentsPerformed); }
        }
    }

    /// <summary>
    /// The check fails with the message key "TemperatureFieldsRequireVerification" while
    /// IsFocusValid is false, which includes its initial default value.
    /// </summary>
    public class TemperatureReadingValidator : MiraCalBaseValidator<TemperatureReadingViewModel>
    {
        public TemperatureReadingValidator()
        {
            RuleFor(x => x.IsFocusValid).Equal(true).WithMessage("TemperatureFieldsRequireVerification");
        }
    }
}
