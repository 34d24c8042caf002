/*
 * Backs the setup form of a dynamic eccentricity test: it shows the values of a loaded test and
 * turns them back into a setup candidate. The constructor builds the translated properties and
 * registers NumberOfRepeatingWeighings and Tolerance for validation, with Tolerance also
 * registered to receive notifications. Initialize(CancellationToken) fills the unit labels through
 * a mediator query. Initialize(DynamicEccentricityTestResult) copies a test DTO onto the
 * properties and overwrites those same unit labels, so whichever of the two runs last decides
 * them. The DTO mapping also stores deviceInfo and the raw tolerance string, and CreateCandidate
 * reads both, so it needs a mapped test first.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Screens.DynamicRepeatability;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceUnitOfMeasures;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetDynamicEccentricity;
using PRIRONOR.Certificates.AWICC.Application.SharedTypes;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.DynamicEccentricity.ViewModel
{
    /// <summary>
    /// Screen element holding bindable properties for each setup field, plus a validation hub that
    /// the constructor and Dispose register with and unregister from.
    /// </summary>
    public class DynamicEccentricityTestSetupViewModel : HubValidableModel, IScreenElement
    {
        #region DisposableModel Members

        /// <summary>
        /// Guards Dispose so the validation registrations are removed at most once.
        /// </summary>
        private bool _isDisposed;

        #endregion

        private readonly IMediator _mediator;
        private readonly DynamicRepeatabilityTranslations _translations;
        /// <summary>
        /// Set only when a test is mapped. CreateCandidate dereferences it, so it stays null until
        /// Initialize(DynamicEccentricityTestResult) has run.
        /// </summary>
        private DeviceSettingsDto deviceInfo;
        /// <summary>
        /// Raw tolerance name copied from the DTO and passed unchanged into the candidate. The same
        /// value also drives CustomTolerance during mapping.
        /// </summary>
        private string AwiccStandardTolerance;

        public string ArticleNameId { get; private set; }

        public ViewModelProperty<int> LaneNumber { get; } = new ViewModelProperty<int>(ViewModelPropertyOptions.ShowTranslatedErrors);

        public ViewModelProperty<int> ConveyorNumber { get; } = new ViewModelProperty<int>(ViewModelPropertyOptions.ShowTranslatedErrors);

        public ViewModelProperty<string> TestLoadId { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<decimal> ArticleLength { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<decimal> ArticleWidth { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<decimal> ArticleHeight { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<decimal> ReferenceNetWeight { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<decimal> ReferenceGrossWeight { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<decimal?> CorrectionFactor { get; } = new ViewModelProperty<decimal?>(ViewModelPropertyOptions.ShowTranslatedErrors);

        public ViewModelProperty<decimal> ConfiguredBeltSpeed { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ShowTranslatedErrors);
        /// <summary>
        /// Created in the constructor rather than inline, because the property needs a translations
        /// instance for its error messages.
        /// </summary>
        public NumericViewModelPropertyEx<decimal> Tolerance { get; }
        public NumericViewModelPropertyEx<decimal> StandardDeviationTolerance { get; }
        public ViewModelPropertyEx<int?> NumberOfRepeatingWeighings { get; }
        public ViewModelProperty<decimal> NominalNetWeight { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<decimal> NominalGrossWeight { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<decimal> TareWeight { get; } = new ViewModelProperty<decimal>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<string> MassUnitOfMeasure { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<string> LengthUnitOfMeasure { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<string> SpeedUnitOfMeasure { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<bool> UseNominalNetweight { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.ShowTranslatedErrors);

        public IChangeableString BeltSpeedLabel { get; set; }

        public ViewModelProperty<bool> CustomTolerance { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public ViewModelProperty<bool> IsCheckweigher { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.ShowTranslatedErrors);
        public System.Windows.Media.Imaging.BitmapImage ImageData { get; }
        /// <summary>
        /// Constant upper limit of 99, exposed as a read-only property.
        /// </summary>
        public int MaxNumberOfRepeatingWeighings { get; } = 99;

        public DynamicEccentricityTestSetupViewModel(
            ILogger logger,
            IMediator mediator,
            DynamicRepeatabilityTranslations translations,
            DynamicEccentricityValidationTranslations validationTranslations
            ) : base(logger, validationTranslations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            if (validationTranslations == null) { throw new ArgumentNullException(nameof(validationTranslations)); }

            // NumberOfRepeatingWeighings and StandardDeviationTolerance take their messages from
            // _translations, while Tolerance uses validationTranslations.
            NumberOfRepeatingWeighings = new ViewModelPropertyEx<int?>(nameof(NumberOfRepeatingWeighings), _translations,
                ViewModelPropertyOptions.ShowTranslatedErrors);

            Tolerance = new NumericViewModelPropertyEx<decimal>(nameof(Tolerance),
                validationTranslations, ViewModelPropertyOptions.ShowTranslatedErrors);

            StandardDeviationTolerance = new NumericViewModelPropertyEx<decimal>(nameof(StandardDeviationTolerance),
                _translations, ViewModelPropertyOptions.ShowTranslatedErrors);

            // Only these two properties join validation. StandardDeviationTolerance is not
            // registered here.
            AddValidables(NumberOfRepeatingWeighings, Tolerance);
            // Registering Tolerance as notifiable lets the messages pushed in MapPropertiesFromDto
            // be shown on that field.
            AddNotifiables(Tolerance);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context, so the SetValue calls on bound
            // properties run there.
            var unitOfMeasures = await _mediator
                .Send(new GetDeviceUnitOfMeasuresQuery(), cancellationToken).ConfigureAwait(true);

            MassUnitOfMeasure.SetValue(unitOfMeasures.MassUnitOfMeasure);
            LengthUnitOfMeasure.SetValue(unitOfMeasures.LengthUnitOfMeasure);
            SpeedUnitOfMeasure.SetValue(unitOfMeasures.SpeedUnitOfMeasure);
        }

        public Task Initialize(DynamicEccentricityTestResult dEcc)
        {
            // The discard exists only for the null check. A null result or a result with a null
            // Dto throws before any property changes.
            _ = dEcc?.Dto ?? throw new ArgumentNullException(nameof(dEcc));
            MapPropertiesFromDto(dEcc);
            return Task.CompletedTask;
        }

        private void MapPropertiesFromDto(DynamicEccentricityTestResult dEcc)
        {
            var dto = dEcc.Dto;

            // Joins article id and name with " - ". For example, id "A1" and name "Crate" give "A1
            // - Crate".
            ArticleNameId = dto.TestId.ArticleId + " - " + dto.Setup.ArticleName;
            ArticleHeight.Value = dto.Setup.ArticleHeight;
            ArticleLength.Value = dto.Setup.ArticleLength;
            // TestLoadId is filled from the article id, the same value used at the start of
            // ArticleNameId.
            TestLoadId.Value = dto.TestId.ArticleId;
            ArticleWidth.Value = dto.Setup.ArticleWidth;
            ConfiguredBeltSpeed.Value = dto.Setup.ConfiguredBeltSpeed;
            // CustomTolerance is true only when the stored tolerance name matches
            // AwiccTolerance.CustomTolerance.Name exactly. Any other name, including null, gives
            // false.
            CustomTolerance.Value = dto.Setup.AwiccStandardTolerance == AwiccTolerance.CustomTolerance.Name;
            ConveyorNumber.Value = dto.TestId.ConveyorNumber;
            CorrectionFactor.Value = dto.Setup.CurrentCorrectionFactor;
            LaneNumber.Value = dto.TestId.LaneNumber;
            // The length unit comes from the DisplayName of the dimension unit, while the speed
            // and mass units are copied as stored.
            LengthUnitOfMeasure.Value = dto.DeviceInfo.DimensionUnitOfMeasure.DisplayName;
            SpeedUnitOfMeasure.Value = dto.DeviceInfo.SpeedUnitOfMeasure;
            MassUnitOfMeasure.Value = dto.DeviceInfo.MassUnitOfMeasure;
            Tolerance.Value = dto.Setup.Tolerance;
            NominalNetWeight.Value = dto.Setup.NominalNetWeight;
            NominalGrossWeight.Value = dto.Setup.NominalGrossWeight;
            NumberOfRepeatingWeighings.Value = dto.Setup.NumberOfRepeatingWeighings;
            ReferenceGrossWeight.Value = dto.Setup.ReferenceGrossWeight;
            ReferenceNetWeight.Value = dto.Setup.ReferenceNetWeight;
            TareWeight.Value = dto.Setup.TareWeight;
            StandardDeviationTolerance.Value = dto.Setup.StandardDeviationTolerance;
            deviceInfo = dto.DeviceInfo;
            AwiccStandardTolerance = dto.Setup.AwiccStandardTolerance;
            UseNominalNetweight.Value = dto.Setup.UseNominalNetWeight;
            // Inverts the device flag, so any device that is not a catchweigher is treated as a
            // checkweigher.
            IsCheckweigher.Value = !dto.DeviceInfo.IsCatchWeigher;
            SetBeltSpeedLabel(dto);

            // Starts from a pure validation state, appends the result's messages, and registers
            // the result on Tolerance. Messages that arrive with the loaded test therefore appear
            // on the Tolerance field.
            Tolerance.RegisterNotifiedResult(ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Pure(), dEcc.Messages), null);
        }

        /// <summary>
        /// Picks the translation key for the belt speed label. A bidirectional device whose
        /// BeltDirection equals "Inbound" gets the inbound key. Any other direction on a
        /// bidirectional device gets the outbound key. A one-way device gets the plain key.
        /// </summary>
        private void SetBeltSpeedLabel(DynamicEccentricityTestDto dto)
        {
            if (dto.DeviceInfo.IsBidirectional)
            {
                // The direction is stored as a string, so it is compared with the enum member's
                // ToString text.
                if (dto.DeviceInfo.BeltDirection == AwiccBeltDirection.Inbound.ToString())
                {
                    BeltSpeedLabel = _translations.GetChangeable("ConfiguredInboundBeltSpeed");
                    return;
                }

                BeltSpeedLabel = _translations.GetChangeable("ConfiguredOutboundBeltSpeed");
                return;
            }

            BeltSpeedLabel = _translations.GetChangeable("ConfiguredBeltSpeed");
        }

        /// <summary>
        /// Only these two fields follow SetupState.Enabled; every other property keeps its enabled
        /// state.
        /// </summary>
        internal void SetData(DynamicEccentricityTestDto dynamicRepeatability)
        {
            NumberOfRepeatingWeighings.IsEnabled = dynamicRepeatability.CurrentState.SetupState.Enabled;
            Tolerance.IsEnabled = dynamicRepeatability.CurrentState.SetupState.Enabled;
        }

        /// <summary>
        /// Returns an already completed task with true and does no work of its own.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Copies the current property values into a new candidate. Article dimensions, tare
        /// weight, correction factor and the nominal-net-weight flag are not copied. deviceInfo and
        /// AwiccStandardTolerance come from the last mapped DTO, so calling this before mapping
        /// throws a NullReferenceException on deviceInfo.
        /// </summary>
        public DynamicEccentricityTestSetupCandidate CreateCandidate()
        {
            return new DynamicEccentricityTestSetupCandidate
            {
                NumberOfRepeatingWeighings = NumberOfRepeatingWeighings.Value,
                ReferenceNetWeight = ReferenceNetWeight.Value,
                ReferenceGrossWeight = ReferenceGrossWeight.Value,
                ConveyorNumber = ConveyorNumber.Value,
                Tolerance = Tolerance.Value,
                NominalNetWeight = NominalNetWeight.Value,
                ConfiguredBeltSpeed = ConfiguredBeltSpeed.Value,
                NominalGrossWeight = NominalGrossWeight.Value,
                AutomaticWeighingClass = deviceInfo.AutomaticWeighingClass,
                AutomaticWeighingType = deviceInfo.AutomaticDeviceType,
                AwiccStandardTolerance = AwiccStandardTolerance,
                StandardDeviationTolerance = StandardDeviationTolerance.Value
            };
        }

        #region Dispose Members Implementation

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // A second call skips the unregistering but still reaches base.Dispose.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Mirrors the registrations made in the constructor. Only a disposing call
                    // removes them.
                    RemoveValidables(NumberOfRepeatingWeighings, Tolerance);
                    RemoveNotifiables(Tolerance);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
