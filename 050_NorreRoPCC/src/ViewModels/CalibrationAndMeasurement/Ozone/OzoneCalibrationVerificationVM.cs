/*
 * Holds three colorimeter readings and one transmitter reading for an ozone calibration, exposes
 * the mean of the colorimeter readings, and copies the values to and from a PCCCalibration_Ozone
 * model. Each setter ignores an unchanged value and raises change notifications. The colorimeter
 * setters also notify ColorimeterReadingAvg, so a bound view recomputes the mean whenever any of
 * the three changes. The mean is never stored on the view model: it is computed on each read and
 * only written out, formatted, by FillCalibration.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone
{
    using PRIRONOR.Certificates.Common.IoC;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.PCC.Contracts;
    using PRIRONOR.Certificates.PCC.Models.Calibration;
    using NorreRo.Core;
    using NorreRo.Core.Common;
    using NorreRo.Core.Models;
    using NorreRo.Core.Processes;
    using NorreRo.Core.ViewModels;
    using FluentValidation;

    public class OzoneCalibrationVerificationVM : BaseChildVM<IPCCCertificate, OzoneCalibrationVM>
    {
        private decimal? _colorimeterReading1;
        private decimal? _colorimeterReading2;
        private decimal? _colorimeterReading3;
        private decimal? _transmitterReading;

        public OzoneCalibrationVerificationVM(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider, OzoneCalibrationVM parentVm) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, parentVm)
        {
        }

        public decimal? ColorimeterReading1
        {
            get => _colorimeterReading1;
            set
            {
                // Nullable decimal equality treats null == null as equal and compares by value, so
                // 1.0 and 1.00 count as the same reading, and the new scale is not stored or
                // notified.
                if (value == _colorimeterReading1)
                    return;

                _colorimeterReading1 = value;

                this.RaisePropertyChanged(() => this.ColorimeterReading1);
                // The average is derived from this reading, so it must be re-announced as well.
                this.RaisePropertyChanged(() => this.ColorimeterReadingAvg);
            }
        }

        public decimal? ColorimeterReading2
        {
            get => _colorimeterReading2;
            set
            {
                if (value == _colorimeterReading2)
                    return;

                _colorimeterReading2 = value;

                this.RaisePropertyChanged(() => this.ColorimeterReading2);
                this.RaisePropertyChanged(() => this.ColorimeterReadingAvg);
            }
        }

        public decimal? ColorimeterReading3
        {
            get => _colorimeterReading3;
            set
            {
                if (value == _colorimeterReading3)
                    return;

                _colorimeterReading3 = value;

                this.RaisePropertyChanged(() => this.ColorimeterReading3);
                this.RaisePropertyChanged(() => this.ColorimeterReadingAvg);
            }
        }

        public decimal? TransmitterReading
        {
            get => _transmitterReading;
            set
            {
                if (value == _transmitterReading)
                    return;

                _transmitterReading = value;

                // The transmitter reading is not part of the average, so only its own notification
                // is raised.
                this.RaisePropertyChanged(() => this.TransmitterReading);
            }
        }

        public decimal? ColorimeterReadingAvg
        {
            get
            {
                // The mean is null until all three readings exist. Example: 0.10, 0.12 and 0.14
                // sum to 0.36, and 0.36 / 3 gives 0.12. With 1, 1 and 2, decimal division gives
                // 1.3333… to 28 significant digits.
                if ((ColorimeterReading1 != null) &&
                    (ColorimeterReading2 != null) &&
                    (ColorimeterReading3 != null))
                {
                    return (ColorimeterReading1.Value + ColorimeterReading2.Value + ColorimeterReading3.Value) / 3;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Writes the current readings into the model. The average is wrapped with format "N4", so
        /// 1.3333… is shown as 1.3333.
        /// </summary>
        public void FillCalibration(PCCCalibration_Ozone calibration)
        {
            calibration.ColorimeterReading1 = this.ColorimeterReading1;
            calibration.ColorimeterReading2 = this.ColorimeterReading2;
            calibration.ColorimeterReading3 = this.ColorimeterReading3;
            calibration.TransmitterReading = this.TransmitterReading;
            calibration.ColorimeterReadingAvg = new DecimalNumberDisplay() { Actual = this.ColorimeterReadingAvg, Format = "N4" };
        }

        /// <summary>
        /// Assigns through the property setters, so each change notification fires. The stored
        /// average is not read back, because the getter recomputes it from the three readings.
        /// </summary>
        public void ReadCalibration(PCCCalibration_Ozone ozoneCalibration)
        {
            this.ColorimeterReading1 = ozoneCalibration.ColorimeterReading1;
            this.ColorimeterReading2 = ozoneCalibration.ColorimeterReading2;
            this.ColorimeterReading3 = ozoneCalibration.ColorimeterReading3;
            this.TransmitterReading = ozoneCalibration.TransmitterReading;
        }
    }
}
