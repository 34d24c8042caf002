/*
 * Holds one radiation reading row under a RadiationMeasurementsTestViewModel: a position label,
 * shown translated when the parent is in elevation mode, and a nullable reading cut to as many
 * decimal places as Increment has.
 */
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.XrSc.Models.RadiationMeasurements;

namespace NorreRo.XrSc.ViewModels.Tests
{
    public class RadiationMeasurementViewModel : XrScBaseReadingViewModel<RadiationMeasurementsTestViewModel>
    {
        double? _reading;

        public double Increment { get { return 0.1; } }

        public RadiationMeasurementViewModel(RadiationMeasurementsTestViewModel testViewModel)
            : base(testViewModel)
        {
        }

        public string PositionName
        {
            get
            {
                // In elevation mode Position holds a key such as "Top" and is looked up in
                // Translations; otherwise the numeric position is shown as it is.
                return TestViewModel.IsElevationMode ? Translations[Position] : Position;
            }
        }
        public string Position { get; set; }
        public void RaisePositionNameChanged()
        {
            RaisePropertyChanged(() => PositionName);
        }

        protected override void TranslationsChanged(PRIRONOR.Certificates.Common.Utils.ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            // In elevation mode a translation change alters PositionName, so bindings must be told
            // to read it again.
            RaisePositionNameChanged();
        }

        public double? Reading {
            get
            {
                return _reading;
            }
            set
            {
                // A null value skips the call through ?. and is stored as null; any other value is
                // cut to the decimal count of Increment before it is stored.
                _reading = value?.Truncate(Increment.GetFullDecimalCount());
                RaisePropertyChanged(() => Reading);
                // IsValid is raised as well, because the row's validity depends on the reading.
                RaisePropertyChanged(() => IsValid);
            }
        }
    }
}
