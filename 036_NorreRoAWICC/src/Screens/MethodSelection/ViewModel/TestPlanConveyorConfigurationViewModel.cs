/*
 * Shows one conveyor of one lane in the test plan matrix and lets the user switch its calibration
 * flags. The constructor copies display data from a TestPlanConveyorConfigurationDto and builds
 * six boolean properties. Each property takes its value from the DTO and is disabled when the DTO
 * marks it locked. Only the three static flags are wired to a handler. When one changes, the
 * handler sends SetTestPlanMatrixStaticCalibrationCommand and, if that succeeds, re-reads the
 * conveyor configuration and copies all six flags back. Dispose detaches those handlers.
 */
namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    using System;
    using System.Globalization;
    using System.Threading;
    using Castle.Core.Logging;
    using CSharpFunctionalExtensions;
    using NorreRo.Engine.ViewModels;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestPlanMatrixStaticCalibration;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrixConveyorConfiguration;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    /// <summary>
    /// Represents a ViewModel for the configuration of conveyors in the test plan matrix.
    /// </summary>
    public class TestPlanConveyorConfigurationViewModel : HubValidableModel, IDisposable
    {
        /// <summary>
        /// Set once in the constructor and used as the source for the titles and the properties'
        /// validation messages.
        /// </summary>
        private MethodSelectionTranslations _translations;
        private bool _isDisposed;
        /// <summary>
        /// Used by the change handler to send the command and the follow-up query.
        /// </summary>
        private IRequestCourier _requestCourier;

        /// <summary>
        /// Initializes a new instance of the <see cref="TestPlanConveyorConfigurationViewModel"/> class.
        /// </summary>
        /// <param name="conveyorConfigDto">The DTO containing the conveyor configuration.</param>
        /// <param name="laneNumber">The lane number for the conveyor.</param>
        /// <param name="deviceTranslations">The injected DeviceTranslationsMultilanguage resource.</param>
        /// <param name="translations">The injected MethodSelectionTranslationsMultilanguage resource.</param>
        /// <param name="logger">The logger</param>
        /// <param name="requestCourier">The request courier.</param>
        public TestPlanConveyorConfigurationViewModel(TestPlanConveyorConfigurationDto conveyorConfigDto, int laneNumber, Screens.Device.DeviceTranslations deviceTranslations, MethodSelectionTranslations translations, ILogger logger, IRequestCourier requestCourier)
            : base(logger, translations)
        {
            // Reassigning the parameter only performs the null check; the DTO is not stored, but
            // the lambdas below capture it.
            conveyorConfigDto = conveyorConfigDto ?? throw new ArgumentNullException(nameof(conveyorConfigDto));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));

            // The title is re-formatted from the current translation template each time it is
            // evaluated. For example, a template such as "Conveyor {0}" with ConveyorNumber 2
            // gives "Conveyor 2".
            ConveyorTitle = ChangeableString.Create(_translations, x => string.Format(CultureInfo.CurrentCulture, x.ConveyorConfigurationTitle, conveyorConfigDto.ConveyorNumber));
            LaneTitle = ChangeableString.Create(_translations, x => string.Format(CultureInfo.CurrentCulture, x.LaneConfigurationTitle, laneNumber));
            ConveyorNumber = conveyorConfigDto.ConveyorNumber;
            Length = conveyorConfigDto.Length;
            LaneNumber = laneNumber;
            LengthUnitOfMeasure = conveyorConfigDto.LengthUnitOfMeasure;
            // The instrument type is shown as the device translation found under the DTO's key,
            // not as the raw key.
            InstrumentType = ChangeableString.Create(deviceTranslations, t => t.GetByKey(conveyorConfigDto.InstrumentType));
            RangeMaxCapacities = new RangeMaxCapacitiesFormatted(conveyorConfigDto.RangeMaxCapacities);
            // IsEnabled is the inverse of Locked. For example, a flag with Value false and Locked
            // true shows unchecked and cannot be changed in the view.
            ConfigureStaticRepeatability = new ViewModelPropertyEx<bool>(nameof(ConfigureStaticRepeatability), _translations, ViewModelPropertyOptions.NotifyAllChanges)
            {
                Value = conveyorConfigDto.ConfigureStaticRepeatability.Value,
                IsEnabled = !conveyorConfigDto.ConfigureStaticRepeatability.Locked,
            };
            ConfigureStaticEccentricity = new ViewModelPropertyEx<bool>(nameof(ConfigureStaticEccentricity), _translations, ViewModelPropertyOptions.NotifyAllChanges)
            {
                Value = conveyorConfigDto.ConfigureStaticEccentricity.Value,
                IsEnabled = !conveyorConfigDto.ConfigureStaticEccentricity.Locked,
            };

            ConfigureStaticEOI = new ViewModelPropertyEx<bool>(nameof(ConfigureStaticEOI), _translations, ViewModelPropertyOptions.NotifyAllChanges)
            {
                Value = conveyorConfigDto.ConfigureStaticEOI.Value,
                IsEnabled = !conveyorConfigDto.ConfigureStaticEOI.Locked,
            };
            ConfigureDynamicRepeatability = new ViewModelPropertyEx<bool>(nameof(ConfigureDynamicRepeatability), _translations, ViewModelPropertyOptions.NotifyAllChanges)
            {
                Value = conveyorConfigDto.ConfigureDynamicRepeatability.Value,
                IsEnabled = !conveyorConfigDto.ConfigureDynamicRepeatability.Locked,
            };
            ConfigureDynamicEccentricity = new ViewModelPropertyEx<bool>(nameof(ConfigureDynamicEccentricity), _translations, ViewModelPropertyOptions.NotifyAllChanges)
            {
                Value = conveyorConfigDto.ConfigureDynamicEccentricity.Value,
                IsEnabled = !conveyorConfigDto.ConfigureDynamicEccentricity.Locked,
            };
            ConfigureDynamicReproducibility = new ViewModelPropertyEx<bool>(nameof(ConfigureDynamicReproducibility), _translations, ViewModelPropertyOptions.NotifyAllChanges)
            {
                Value = conveyorConfigDto.ConfigureDynamicReproducibility.Value,
                IsEnabled = !conveyorConfigDto.ConfigureDynamicReproducibility.Locked,
            };

            // Only the three static flags are hooked. Changes to the dynamic flags trigger no
            // request from this class.
            ConfigureStaticEccentricity.AfterValueChange += StaticConfigurationValueChanged;
            ConfigureStaticRepeatability.AfterValueChange += StaticConfigurationValueChanged;
            ConfigureStaticEOI.AfterValueChange += StaticConfigurationValueChanged;
        }

        /// <summary>
        /// The command carries the conveyor, the lane and the new value, but not which of the three
        /// static flags changed. Both requests are awaited synchronously through
        /// GetAwaiter().GetResult(), so the calling thread is blocked until they finish. A new
        /// CancellationToken() can never be cancelled.
        /// </summary>
        private void StaticConfigurationValueChanged(object sender, AfterValueChangeEventArgs<bool> e)
        {
            // If the command fails, Tap skips the re-query and the property keeps the value the
            // user just set.
            _requestCourier.Send(new SetTestPlanMatrixStaticCalibrationCommand(ConveyorNumber, LaneNumber, e.Value), new CancellationToken()).GetAwaiter().GetResult()
                .Tap(() =>
                {
                    // After a successful command, the stored configuration is read back so that
                    // all six flags show the state saved for this conveyor and lane. If the query
                    // fails, nothing is mapped.
                    _requestCourier.Send(new GetTestPlanMatrixConveyorConfigurationQuery(ConveyorNumber, LaneNumber), new CancellationToken()).GetAwaiter().GetResult()
                        .Tap(response =>
                        {
                            MapDataFromDto(response);
                        });
                });
        }

        /// <summary>
        /// Only Value is refreshed for each flag; IsEnabled keeps the lock state taken from the DTO
        /// in the constructor.
        /// </summary>
        private void MapDataFromDto(TestPlanConveyorDataDto conveyorConfigDto)
        {
            ConfigureStaticRepeatability.Value = conveyorConfigDto.ConfigureStaticRepeatability;
            ConfigureStaticEccentricity.Value = conveyorConfigDto.ConfigureStaticEccentricity;
            ConfigureStaticEOI.Value = conveyorConfigDto.ConfigureStaticEOI;
            ConfigureDynamicRepeatability.Value = conveyorConfigDto.ConfigureDynamicRepeatability;
            ConfigureDynamicEccentricity.Value = conveyorConfigDto.ConfigureDynamicEccentricity;
            ConfigureDynamicReproducibility.Value = conveyorConfigDto.ConfigureDynamicReproducibility;
        }

        /// <summary>
        /// Gets the conveyor title.
        /// </summary>
        public IChangeableString ConveyorTitle { get; }

        /// <summary>
        /// Gets the lane title.
        /// </summary>
        public IChangeableString LaneTitle { get; }

        /// <summary>
        /// Gets the conveyor number.
        /// </summary>
        public int ConveyorNumber { get; }

        /// <summary>
        ///  Gets the lane number.
        /// </summary>
        public int LaneNumber { get; }

        /// <summary>
        /// Gets the length of the conveyor.
        /// </summary>
        public decimal Length { get; }

        /// <summary>
        /// Gets the length unit of measure.
        /// </summary>
        public string LengthUnitOfMeasure { get; }

        /// <summary>
        /// Gets the instrument type.
        /// </summary>
        public IChangeableString InstrumentType { get; }

        /// <summary>
        /// Gets the range max capacities.
        /// </summary>
        public RangeMaxCapacitiesFormatted RangeMaxCapacities { get; }

        /// <summary>
        /// Gets the configuration for static repeatability.
        /// </summary>
        public ViewModelPropertyEx<bool> ConfigureStaticRepeatability { get; }

        /// <summary>
        /// Gets the configuration for static eccentricity.
        /// </summary>
        public ViewModelPropertyEx<bool> ConfigureStaticEccentricity { get; }

        /// <summary>
        /// Gets the configuration for static EOI.
        /// </summary>
        public ViewModelPropertyEx<bool> ConfigureStaticEOI { get; }

        /// <summary>
        /// Gets the configuration for dynamic repeatability.
        /// </summary>
        public ViewModelPropertyEx<bool> ConfigureDynamicRepeatability { get; }

        /// <summary>
        /// Gets the configuration for dynamic eccentricity.
        /// </summary>
        public ViewModelPropertyEx<bool> ConfigureDynamicEccentricity { get; }

        /// <summary>
        /// Gets the configuration for dynamic reproducibility.
        /// </summary>
        public ViewModelPropertyEx<bool> ConfigureDynamicReproducibility { get; }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only once and only on managed disposal, so no command is sent
            // for changes made after disposal; base.Dispose still runs on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    ConfigureStaticEccentricity.AfterValueChange -= StaticConfigurationValueChanged;
                    ConfigureStaticRepeatability.AfterValueChange -= StaticConfigurationValueChanged;
                    ConfigureStaticEOI.AfterValueChange -= StaticConfigurationValueChanged;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
