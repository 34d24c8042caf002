/*
 * Sets up a CRUCalibrationVM for conductivity and resistivity calibration. The profile is built
 * once with its services. ApplyProfile then appends two temperature constant entries and three
 * sensor measurement entries to the view model. Every entry is created from the view model itself
 * and from its CurrentCertificate as it stands when ApplyProfile runs, so each entry takes
 * whichever certificate is current at that moment.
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
    /// Defines a profile for working with a conductivity resistibity view model.
    /// </summary>
    public class ConductivityResistivityProfile : IViewModelConfigProfile<CRUCalibrationVM>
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
        /// The certificate navigation
        /// </summary>
        readonly ICertificateNavigation _certificateNavigation;

        /// <summary>
        /// The language instance
        /// </summary>
        readonly ILanguageInstance _languageInstance;
        /// <summary>
        /// Handed on to each sensor measurement entry built in ApplyProfile; the constant entries
        /// do not receive it.
        /// </summary>
        readonly IDateTimeFormatProvider _dateTimeFormatProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConductivityResistivityProfile"/> class.
        /// </summary>
        /// <param name="constantEntryFactory">The constant entry factory.</param>
        public ConductivityResistivityProfile(ICRUConstantEntryFactory constantEntryFactory, IProxy proxy, ICertificateNavigation certificateNavigation, ILanguageInstance languageInstance, IDateTimeFormatProvider dateTimeFormatProvider)
        {
            // Dependencies are stored as given, with no null checks. Only the factory builds the
            // constants; the other four services are used only to construct sensor measurement
            // entries.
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
            // The factory makes one constant entry per CRUConstantType, first Temperature and then
            // Temperature_2. Both are appended after whatever Constants already holds.
            viewModel.Constants.AddRange(new[]
                                        {
                                            _constantEntryFactory.CreateEntry(viewModel.CurrentCertificate, viewModel, CRUConstantType.Temperature),
                                            _constantEntryFactory.CreateEntry(viewModel.CurrentCertificate, viewModel, CRUConstantType.Temperature_2)
                                        });
            // Three entries are added in this order: the compensated CRSensorMeasurementEntity,
            // the temperature entry, then the uncompensated CRSensorMeasurementEntity. The two CR
            // entries share one class and differ only in their CRSensorMeasurementType. Each entry
            // gets null as its fifth constructor argument.
            viewModel.SensorMeasurements.AddRange(new SensorMeasurementEntry[]
                                                 {
                                                     new CRSensorMeasurementEntity(viewModel.CurrentCertificate, _proxy, _certificateNavigation, _languageInstance, null, _dateTimeFormatProvider, viewModel, CRSensorMeasurementEntity.CRSensorMeasurementType.Compensated), 
                                                     new TemperatureSensorMeasurementEntry(viewModel.CurrentCertificate, _proxy, _certificateNavigation, _languageInstance, null, _dateTimeFormatProvider, viewModel),
                                                     new CRSensorMeasurementEntity(viewModel.CurrentCertificate, _proxy, _certificateNavigation, _languageInstance, null, _dateTimeFormatProvider, viewModel, CRSensorMeasurementEntity.CRSensorMeasurementType.Uncompensated)
                                                 });
        }
    }
}
