using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.LookupFiles;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.Certificates.Titrator.Models.MeasuredValue;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorreRo.Titrator.ViewModels.MeasuredValue {
    /// <summary>
    /// Summary row of one test point: it derives averages, standard deviations, the absolute volume
    /// and its deviation from the readings, and judges pass or fail against the model's specified
    /// volume limits.
    /// </summary>
    public class MeasuredValueSummaryReadingVM : BaseValidatingViewModel, IDisposable {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="viewModel">
        /// the parent viewmodel
        /// </param>
        /// <param name="model">
        /// the summary model
        /// </param>
        public MeasuredValueSummaryReadingVM(BaseValidatingViewModel viewModel, MeasuredValueTestPointSummary model) {
            Model = model;
            ParentVM = viewModel;
            // The constructor expects to be given a MeasuredValueReadingsTestPointVM parent; its
            // Weight is read directly, and the volume item is matched by it.
            Certificate = ((ParentVM as MeasuredValueReadingsTestPointVM)?.ParentVM as MeasuredValueTestVM)?.CurrentCertificate;
            // Single throws unless the chosen case equipment holds exactly one
            // ReferenceBuretteEquipment; with no matching volume percentage, EquipmentDetail
            // becomes null, and then AbsoluteVolume stays null.
            EquipmentDetail = Certificate?.SelectedCertificationCaseEquipment.Equipments
                .Select(eq => eq.Equipment)
                .OfType<ReferenceBuretteEquipment>()
                .Single().Details.VolumeItems.SingleOrDefault(d => d.VolumePercentage == (ParentVM as MeasuredValueReadingsTestPointVM).Weight);
            // This must run before Initialize, and Certificate.Device must be set, because
            // Initialize dereferences it without a null check.
            SpecifiedVolume = GetSpecifiedVolume(Certificate?.Device);
            Initialize();
        }

        /// <summary>
        /// The specified volume for the certificate
        /// </summary>
        private SpecifiedVolume SpecifiedVolume { get; }

        /// <summary>
        /// The equipment detail for the certificate
        /// </summary>
        private ReferenceBuretteEquipmentDetail EquipmentDetail { get; }

        /// <summary>
        /// The current titrator certificate
        /// </summary>
        private ITitratorCertificate Certificate { get; } 

        /// <summary>
        /// The parent viewmodel
        /// </summary>
        public BaseValidatingViewModel ParentVM { get; set; }

        /// <summary>
        /// The measured value test point summary model
        /// </summary>
        private MeasuredValueTestPointSummary Model { get; set; }

        /// <summary>
        /// The actual reference average
        /// </summary>
        public double? ReferenceAverage {
            get { return Model.ReferenceAverage.Actual; }
            set {
                if (value != Model.ReferenceAverage.Actual) {
                    Model.ReferenceAverage.Actual = value;
                    RaisePropertyChanged(() => ReferenceAverage);
                }
            }
        }

        /// <summary>
        /// the format string for the reference average
        /// </summary>
        public string ReferenceAverageFormatString {
            get { return Model.ReferenceAverage.Format; }
        }

        /// <summary>
        /// The actual reference standard deviation
        /// </summary>
        public double? ReferenceStandardDeviation {
            get { return Model.ReferenceStandardDeviation.Actual; }
            set {
                if (value != Model.ReferenceStandardDeviation.Actual) {
                    Model.ReferenceStandardDeviation.Actual = value;
                    RaisePropertyChanged(() => ReferenceStandardDeviation);
                }
            }
        }

        /// <summary>
        /// The format string for the reference standard deviation
        /// </summary>
        public string ReferenceStandardDeviationFormatString {
            get { return Model.ReferenceStandardDeviation.Format; }
        }

        /// <summary>
        /// The actual series average
        /// </summary>
        public double? SeriesAverage {
            get { return Model.SeriesAverage.Actual; }
            set {
                if (value != Model.SeriesAverage.Actual) {
                    Model.SeriesAverage.Actual = value;
                    RaisePropertyChanged(() => SeriesAverage);
                }
            }
        }

        /// <summary>
        /// The format string for the series average
        /// </summary>
        public string SeriesAverageFormatString {
            get { return Model.SeriesAverage.Format; }
        }

        /// <summary>
        /// The actual series standard deviation
        /// </summary>
        public double? SeriesStandardDeviation {
            get { return Model.SeriesStandardDeviation.Actual; }
            set {
                if (value != Model.SeriesStandardDeviation.Actual) {
                    Model.SeriesStandardDeviation.Actual = value;
                    RaisePropertyChanged(() => SeriesStandardDeviation);
                }
            }
        }

        /// <summary>
        /// The format string for the series standard deviation
        /// </summary>
        public string SeriesStandardDeviationFormatString => Model.SeriesStandardDeviation.Format;

        /// <summary>
        /// The actuall volume tested
        /// </summary>
        public double? VolumeTested {
            get { return Model.VolumeTested.Actual; }
            set {
                if (value != Model.VolumeTested.Actual) {
                    Model.VolumeTested.Actual = value;
                    RaisePropertyChanged(() => VolumeTested);
                }
            }
        }

        /// <summary>
        /// the format string for the volume tested
        /// </summary>
        public string VolumeTestedFormatString => Model.VolumeTested.Format;

        /// <summary>
        /// The actual Absolute Volume
        /// </summary>
        public double? AbsoluteVolume {
            get { return Model.AbsoluteVolume.Actual; }
            set {
                if (value != Model.AbsoluteVolume.Actual) {
                    Model.AbsoluteVolume.Actual = value;
                    RaisePropertyChanged(() => AbsoluteVolume);
                }
            }
        }

        /// <summary>
        /// The format string for the absolute volume
        /// </summary>
        public string AbsoluteVolumeFormatString => Model.AbsoluteVolume.Format;

        /// <summary>
        /// The actual absolute deviation value
        /// </summary>
        public double? AbsoluteDeviation {
            get { return Model.AbsoluteDeviation.Actual; }
            set {
                if (value != Model.AbsoluteDeviation.Actual) {
                    Model.AbsoluteDeviation.Actual = value;
                    RaisePropertyChanged(() => AbsoluteDeviation);
                }
            }
        }

        /// <summary>
        /// The format string for the absolute deviation value
        /// </summary>
        public string AbsoluteDeviationFormatString => Model.AbsoluteDeviation.Format;

        /// <summary>
        /// The actual standard deviation
        /// </summary>
        public double? StandardDeviation {
            get { return Model.StandardDeviation.Actual; }
            set {
                if (value != Model.StandardDeviation.Actual) {
                    Model.StandardDeviation.Actual = value;
                    RaisePropertyChanged(() => StandardDeviation);
                }
            }
        }

        /// <summary>
        /// The format string for the standard deviation
        /// </summary>
        public string StandardDeviationFormatString => Model.StandardDeviation.Format;

        /// <summary>
        /// The actual pass/fail result
        /// </summary>
        public IndicationResult Result {
            get { return Model.Result; }
            set {
                if (value != Model.Result) {
                    Model.Result = value;
                    RaisePropertyChanged(() => Result);
                }
            }
        }

        /// <summary>
        /// gets specified volume entry that matches the model in titrator settings
        /// </summary>
        /// <param name="device">
        /// the titrator device being calibrated
        /// </param>
        /// <returns>
        /// a specified volume or null, if not found
        /// </returns>
        protected SpecifiedVolume GetSpecifiedVolume(TitratorDevice device) {
            // Entries for the device model are compared without regard to case, and one whose
            // SubType equals the burette type sorts first, so an exact subtype wins and any other
            // entry for the model is the fallback.
            var allowedRange = TitratorSettings
                .GetTitratorSetting(TitratorSettingName.SpecifiedVolumeDetails, SettingType.General)
                .AllowedModels.Cast<SpecifiedVolumeSettings>().Where(x => x.ModelName.Equals(device?.Model, StringComparison.InvariantCultureIgnoreCase))
                .OrderBy(x => !string.Equals(x.SubType, device.BuretteType, StringComparison.InvariantCultureIgnoreCase) ? 1 : 0)
                .FirstOrDefault();
            // A null result leaves Result at None in Recalculate, so a model or volume missing
            // from the settings never gives Pass or Fail.
            return allowedRange?.Volumes.FirstOrDefault(v => v.Value == device.SpecifiedVolume);
        }
        
        /// <summary>
        /// initialized known values
        /// </summary>
        protected void Initialize() {
            // The tested volume is the test point's fraction of the nominal volume; for example, a
            // Weight of 0.5 with a SpecifiedVolume of 20 gives 10.
            VolumeTested = (ParentVM as MeasuredValueReadingsTestPointVM).Weight * Certificate.Device.SpecifiedVolume;
        }

        /// <summary>
        /// Recalculates based on the readings
        /// </summary>
        /// <param name="readings">
        /// A collection of readings to calculate
        /// </param>
        public void Recalculate(IEnumerable<MeasuredValueReadingVM> readings) {
            var calc = Proxy.Current.Get<IGeneralCalculations>();

            // With no readings, All is true, so both sets count as complete.
            var hasAllReferenceReadings = readings.All(r => r.ReferenceValue.HasValue);
            var hasAllSeriesReadings = readings.All(r => r.SeriesValue.HasValue);

            // Each statistic appears only when every reading of its kind is filled in, so a partly
            // entered series shows nothing rather than a misleading value.
            ReferenceAverage = hasAllReferenceReadings ? readings.Average(r => r.ReferenceValue) : null;
            // The result is multiplied by 1000 to show the standard deviation in the smaller unit;
            // for example, 0.002 becomes 2.
            ReferenceStandardDeviation = hasAllReferenceReadings ? (calc.GetStandardDeviation(readings.Select(r => r.ReferenceValue.Value).ToList()) * 1000) : null;

            SeriesAverage = hasAllSeriesReadings ? readings.Average(r => r.SeriesValue) : null;
            SeriesStandardDeviation = hasAllSeriesReadings ? (calc.GetStandardDeviation(readings.Select(r => r.SeriesValue.Value).ToList()) * 1000) : null;
            
            // The certified volume is scaled by the ratio of series to reference; for example, a
            // certified 10.000 with averages 9.98 and 10.00 gives 9.98. A reference average of
            // zero or less gives 0 rather than a division.
            AbsoluteVolume = hasAllReferenceReadings && hasAllSeriesReadings
                ? (ReferenceAverage > 0 ? EquipmentDetail?.CertifiedVolume * (SeriesAverage / ReferenceAverage) : 0)
                : null;
            // Lifted arithmetic keeps this null whenever either operand is null; for example, 9.98
            // against 10.00 tested gives -20 after scaling by 1000.
            AbsoluteDeviation = (AbsoluteVolume - VolumeTested) * 1000;

            StandardDeviation = SeriesStandardDeviation;

            // Squares are compared, so a deviation passes when its magnitude is within the limit
            // whichever sign it has; both limits must hold for Pass.
            Result = AbsoluteDeviation.HasValue && StandardDeviation.HasValue && SpecifiedVolume != null
                ? (Math.Pow(AbsoluteDeviation.Value, 2) <= Math.Pow(SpecifiedVolume.AbsoluteDeviation, 2)
                    && Math.Pow(StandardDeviation.Value, 2) <= Math.Pow(SpecifiedVolume.StandardDeviation, 2)
                    ? IndicationResult.Pass
                    : IndicationResult.Fail)
                : IndicationResult.Na;
        }

        /// <summary>
        /// A clone is returned, so the caller's copy is unaffected by later recalculations.
        /// </summary>
        public MeasuredValueTestPointSummary ToModel() => (Model.Clone() as MeasuredValueTestPointSummary);

        #region Errors
        public override void UpdateParentErrors() {
            ParentVM?.UpdateParentErrors();
        }

        public override void UpdateParentMessages() {
            ParentVM?.UpdateParentMessages();
        }

        public override IEnumerable<Message> GetChildMessages() => Enumerable.Empty<Message>();
        #endregion

        #region IDisposable Support
        protected override void Dispose(bool isDisposing) {
            base.Dispose(isDisposing);

            ParentVM = null;
            Model = null;
        }

        #endregion
    }
}
