/*
 * Sets up a CRUCalibrationVM for the uni-cond case. ApplyProfile adds the same Temperature and
 * Temperature_2 constants as ConductivityResistivityProfile. It then adds two sensor measurement
 * entries instead of three: a single UniCondSensorMeasurementEntity replaces the compensated and
 * uncompensated pair. Every entry is built from the view model and its CurrentCertificate at the
 * time of the call.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.SensorMeasurement;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU.ConfigProfiles
{
    /// <summary>
    /// Defines a profile for working with view models of uni conductivity type.
    /// </summary>
    public class UniCondProfile : IViewModelConfigProfile<CRUCalibrationVM>
    {
        /// <summary>
        /// The constant entry factory
        /// </summary>
        readonly ICRUConstantEntryFactory _constantEntryFactory;

        /// <summary>
        /// The proxy
        /// </summary>
        readonly IProxy _proxy;

        /// <summary>
        /// Held only to pass into the sensor measurement entries created in ApplyProfile.
        /// </summary>
        readonly ICertificateNavigation _certificateNavigation;

        readonly ILanguageInstance _languageInstance;

        readonly IDateTimeFormatProvider _dateTimeFormatProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="UniCondProfile"/> class.
        /// </summary>
        /// <param name="constantEntryFactory">The constant entry factory.</param>
        public UniCondProfile(ICRUConstantEntryFactory constantEntryFactory, IProxy proxy, ICertificateNavigation certificateNavigation, ILanguageInstance languageInstance, IDateTimeFormatProvider dateTimeFormatProvider)
        {
            // Stored as given, with no null checks.
            _constantEntryFactory = constantEntryFactory;
            _proxy = proxy;
            _certificateNavigation = certificateNavigation;
            _languageInstance = languageInstance;
            _dateTimeFormatProvider = dateTimeFormatProvider;
        }

        /// <summary>
        /// Applies the profile.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public void ApplyProfile(CRUCalibrationVM viewModel)
        {
            // Appended after any existing constants, Temperature first and then Temperature_2,
            // each created by the factory for the current certificate.
            viewModel.Constants.AddRange(new[]
                                        {
                                            _constantEntryFactory.CreateEntry(viewModel.CurrentCertificate, viewModel, CRUConstantType.Temperature),
                                            _constantEntryFactory.CreateEntry(viewModel.CurrentCertificate, viewModel, CRUConstantType.Temperature_2)
                                        });
            // The UniCondSensorMeasurementEntity comes first and the temperature entry second.
            // Both receive null as their fifth constructor argument. The uni-cond entry is the
            // type checked by UniCondSensorMeasurementEntityValidation.
            viewModel.SensorMeasurements.AddRange(new SensorMeasurementEntry[]
                                                 {
                                                     new UniCondSensorMeasurementEntity(viewModel.CurrentCertificate, _proxy, _certificateNavigation, _languageInstance, null, _dateTimeFormatProvider, viewModel), 
                                                     new TemperatureSensorMeasurementEntry(viewModel.CurrentCertificate, _proxy, _certificateNavigation, _languageInstance, null, _dateTimeFormatProvider, viewModel)
                                                 });
        }
    }
}
