/*
 * Backs the setup step of a dynamic repeatability test: it copies a DynamicRepeatabilityDto's test
 * identity, article setup and device data into bindable properties, then packs the edited values
 * into a DynamicRepeatabilityTestSetupCandidate. The constructor builds the validatable numeric
 * properties. Initialize maps the DTO and registers four of them for validation, and SetData
 * switches editability from the current setup state. CreateCandidate reads the values back, and
 * Dispose unregisters the same four properties. Initialize must run before CreateCandidate,
 * because deviceInfo and AwiccStandardTolerance are filled only during mapping.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Application.SharedTypes;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.AWICC.Master.Extensions;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.AWICC.Screens.DynamicRepeatability ;

namespace NorreRo.AWICC.Screens.DynamicRepeatability.ViewModel
{
    /// <summary>
    /// Screen element for the test setup form, whose validation state comes from the properties it
    /// registers with its HubValidableModel base.
    /// </summary>
    public class DynamicRepeatabilityTestSetupViewModel : HubValidableModel, IScreenElement, IInitializable
    {
        /// <summary>
        /// Makes the cleanup in Dispose run at most once, even if Dispose is called repeatedly.
        /// </summary>
        private bool _isDisposed;
        private readonly IMediator _mediator;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly DynamicRepeatabilityTranslations _translations;
        private readonly DynamicRepeatabilityValidationTranslations _validationTranslations;
        /// <summary>
        /// Kept from the DTO so that CreateCandidate can read the automatic weighing class and
        /// device type.
        /// </summary>
        private DeviceSettingsDto deviceInfo;
        /// <summary>
        /// Passed through to the candidate unchanged; nothing on this form edits it.
        /// </summary>
        private string AwiccStandardTolerance;
        public int MaxNumberOfRepeatingWeighings { get; } = 99;
        /// <summary>
        /// Built in MapPropertiesFromDto as article id, a spaced hyphen, then article name; for
        /// example, id "A12" and name "Box" give "A12 - Box".
        /// </summary>
        public string ArticleNameId { get; private set; }
        public ViewModelProperty<int> LaneNumber { get; set; } = new ViewModelProperty<int>();
        public ViewModelProperty<int> ConveyorNumber { get; set; } = new ViewModelProperty<int>();
        public ViewModelProperty<string> TestLoadId { get; set; } = new ViewModelProperty<string>();

        public NumericViewModelPropertyEx<decimal> ArticleLength { get; set; }
        public NumericViewModelPropertyEx<decimal> ArticleWidth { get; set; }
        public NumericViewModelPropertyEx<decimal> ArticleHeight { get; set; }
        public NumericViewModelPropertyEx<decimal> ReferenceNetWeight { get; set; }
        public NumericViewModelPropertyEx<decimal> ReferenceGrossWeight { get; set; }
        public NumericViewModelPropertyEx<decimal> CurrentCorrectionFactor { get; set; }
        public NumericViewModelPropertyEx<decimal> NominalNetWeight { get; set; }
        public NumericViewModelPropertyEx<decimal> NominalGrossWeight { get; set; }
        public NumericViewModelPropertyEx<decimal> TareWeight { get; set; }

        public NumericViewModelPropertyEx<decimal> MPESystematicError { get; set; }
        public NumericViewModelPropertyEx<decimal> MPEStandardDeviation { get; set; }
        public NumericViewModelPropertyEx<decimal> MIDMPE { get; set; }

        /// <summary>
        /// Get-only and nullable, so an empty entry stays null instead of becoming 0.
        /// </summary>
        public ViewModelPropertyEx<int?> NumberOfRepeatingWeighings { get; }

        public ViewModelProperty<decimal> ConfiguredBeltSpeed { get; set; } = new ViewModelProperty<decimal>();

        /// <summary>
        /// Set by SetBeltSpeedLabel from the device's direction settings, not from the DTO's setup
        /// values.
        /// </summary>
        public IChangeableString BeltSpeedLabel { get; set; }


        public ViewModelProperty<string> MassUnitOfMeasure { get; set; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> LengthUnitOfMeasure { get; set; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> SpeedUnitOfMeasure { get; set; } = new ViewModelProperty<string>();

        public ViewModelProperty<bool> UseNominalNetweight { get; } = new ViewModelProperty<bool>();
        public ViewModelProperty<bool> CustomTolerance { get; } = new ViewModelProperty<bool>();
        public ViewModelProperty<bool> IsCheckweigher { get; } = new ViewModelProperty<bool>();
        public ViewModelProperty<bool> IsMIDCheckweigher { get; } = new ViewModelProperty<bool>();


        public DynamicRepeatabilityTestSetupViewModel(
            ILogger logger,
            IMediator mediator,
            IWorkflowStateHook workflowStateHook,
            DynamicRepeatabilityTranslations translations,
            DynamicRepeatabilityValidationTranslations validationTranslations,
            CommonValidationTranslations commonValidationTranslations)
            : base(logger, translations)
        {
            // Each dependency is checked at construction so that a missing one fails here rather
            // than later during mapping or labelling.
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _validationTranslations = validationTranslations ?? throw new ArgumentNullException(nameof(validationTranslations));
            // Not stored in a field; it is needed only to build the three tolerance properties
            // below, so it is checked on its own.
            if (commonValidationTranslations == null)
            {
                throw new ArgumentNullException(nameof(commonValidationTranslations));
            }

            // The tolerance properties take the common validation translations, while the article
            // and weight properties below use the dynamic repeatability ones. The extra true
            // argument is passed for the two MPE properties but not for MIDMPE.
            MPESystematicError = new NumericViewModelPropertyEx<decimal>(nameof(MPESystematicError), commonValidationTranslations, true);
            MPEStandardDeviation = new NumericViewModelPropertyEx<decimal>(nameof(MPEStandardDeviation), commonValidationTranslations, true);
            MIDMPE = new NumericViewModelPropertyEx<decimal>(nameof(MIDMPE), commonValidationTranslations);

            NumberOfRepeatingWeighings = new ViewModelPropertyEx<int?>(nameof(NumberOfRepeatingWeighings), _validationTranslations);

            ArticleLength = new NumericViewModelPropertyEx<decimal>(nameof(ArticleLength), _validationTranslations);

            ArticleHeight = new NumericViewModelPropertyEx<decimal>(nameof(ArticleHeight), _validationTranslations);

            ArticleWidth = new NumericViewModelPropertyEx<decimal>(nameof(ArticleWidth), _validationTranslations);

            ReferenceNetWeight = new NumericViewModelPropertyEx<decimal>(nameof(ReferenceNetWeight), _validationTranslations);

            ReferenceGrossWeight = new NumericViewModelPropertyEx<decimal>(nameof(ReferenceGrossWeight), _validationTranslations);

            CurrentCorrectionFactor = new NumericViewModelPropertyEx<decimal>(nameof(CurrentCorrectionFactor), _validationTranslations);

            NominalNetWeight = new NumericViewModelPropertyEx<decimal>(nameof(NominalNetWeight), _validationTranslations);

            NominalGrossWeight = new NumericViewModelPropertyEx<decimal>(nameof(NominalGrossWeight), _validationTranslations);

            TareWeight = new NumericViewModelPropertyEx<decimal>(nameof(TareWeight), _validationTranslations);
        }

        /// <summary>
        /// Throws on a null DTO, then maps it and registers the validatable properties. The task is
        /// already complete when returned, because no work is awaited.
        /// </summary>
        public Task Initialize(DynamicRepeatabilityDto dynamicRepeatabilityDto)
        {
            if (dynamicRepeatabilityDto is null)
            {
                throw new ArgumentNullException(nameof(dynamicRepeatabilityDto));
            }

            MapPropertiesFromDto(dynamicRepeatabilityDto);
            // Only these four properties take part in validation; article dimensions and weights
            // are mapped but never registered. Dispose removes the same four, so the two lists
            // must stay in step.
            AddValidables(NumberOfRepeatingWeighings, MPESystematicError, MPEStandardDeviation, MIDMPE);

            return Task.CompletedTask;
        }

        /// <summary>
        /// For a bidirectional device, the label compares BeltDirection with the name of
        /// AwiccBeltDirection.Inbound. "Inbound" selects the inbound label, and any other string,
        /// such as "Outbound" or an empty one, selects the outbound label. Devices that are not
        /// bidirectional always get the generic label.
        /// </summary>
        private void SetBeltSpeedLabel(DynamicRepeatabilityDto dto)
        {
            if (dto.DeviceInfo.IsBidirectional)
            {
                if (dto.DeviceInfo.BeltDirection == AwiccBeltDirection.Inbound.ToString())
                    BeltSpeedLabel = _translations.GetChangeable("ConfiguredInboundBeltSpeed");
                else
                    BeltSpeedLabel = _translations.GetChangeable("ConfiguredOutboundBeltSpeed");
            }
            else
            {
                BeltSpeedLabel = _translations.GetChangeable("ConfiguredBeltSpeed");
            }
        }

        private void MapPropertiesFromDto(DynamicRepeatabilityDto dto)
        {
            ArticleNameId = dto.TestId.ArticleId + " - " + dto.Setup.ArticleName;
            ArticleHeight.Value = dto.Setup.ArticleHeight;
            ArticleLength.Value = dto.Setup.ArticleLength;
            TestLoadId.Value = dto.TestId.ArticleId;
            ArticleWidth.Value = dto.Setup.ArticleWidth;
            ConfiguredBeltSpeed.Value = dto.Setup.ConfiguredBeltSpeed;
            CustomTolerance.Value = dto.Setup.IsCustomTolerance;
            ConveyorNumber.Value = dto.TestId.ConveyorNumber;
            CurrentCorrectionFactor.Value = dto.Setup.CurrentCorrectionFactor;
            LaneNumber.Value = dto.TestId.LaneNumber;
            LengthUnitOfMeasure.Value = dto.DeviceInfo.DimensionUnitOfMeasure.DisplayName;
            SpeedUnitOfMeasure.Value = dto.DeviceInfo.SpeedUnitOfMeasure;
            MassUnitOfMeasure.Value = dto.DeviceInfo.MassUnitOfMeasure;
            // The two MPE values arrive as ranged numerics and are mapped through
            // MapFromRangedNumeric, whereas MIDMPE is a plain value assigned directly.
            MPESystematicError.MapFromRangedNumeric(dto.Setup.MPESystematicError);
            MPEStandardDeviation.MapFromRangedNumeric(dto.Setup.MPEStandardDeviation);
            MIDMPE.Value = dto.Setup.MIDMPE;
            NominalNetWeight.Value = dto.Setup.NominalNetWeight;
            NominalGrossWeight.Value = dto.Setup.NominalGrossWeight;
            NumberOfRepeatingWeighings.Value = dto.Setup.NumberOfRepeatingWeighings;
            ReferenceGrossWeight.Value = dto.Setup.ReferenceGrossWeight;
            ReferenceNetWeight.Value = dto.Setup.ReferenceNetWeight;
            TareWeight.Value = dto.Setup.TareWeight;
            // Stored for CreateCandidate, which reads the automatic weighing class and type from
            // it.
            deviceInfo = dto.DeviceInfo;
            UseNominalNetweight.Value = dto.Setup.UseNominalNetWeight;
            AwiccStandardTolerance = dto.Setup.AwiccStandardTolerance;
            // A device counts as a checkweigher exactly when it is not a catchweigher. It counts
            // as a MID checkweigher only if, in addition, the setup is MID; a catchweigher with
            // IsMID true therefore gives false for both flags.
            IsCheckweigher.Value = !dto.DeviceInfo.IsCatchWeigher;
            IsMIDCheckweigher.Value = !dto.DeviceInfo.IsCatchWeigher && dto.Setup.IsMID;
            MIDMPE.Value = dto.Setup.MIDMPE;
            // Runs last and reads only DeviceInfo, so its position among the assignments above
            // does not change the result.
            SetBeltSpeedLabel(dto);

        }

        /// <summary>
        /// Nominal and reference weights go through GetValueOrDefault, so an empty field reaches
        /// the candidate as 0, while the MPE values are passed as they stand. Article dimensions,
        /// tare weight and correction factor are not copied into the candidate.
        /// </summary>
        public DynamicRepeatabilityTestSetupCandidate CreateCandidate()
        {
            DynamicRepeatabilityTestSetupCandidate dynamicRepeatabilityCandidate = new DynamicRepeatabilityTestSetupCandidate()
            {
                ConfiguredBeltSpeed = ConfiguredBeltSpeed,
                ConveyorNumber = ConveyorNumber,
                NominalGrossWeight = NominalGrossWeight.Value.GetValueOrDefault(),
                NominalNetWeight = NominalNetWeight.Value.GetValueOrDefault(),
                NumberOfRepeatingWeighings = NumberOfRepeatingWeighings,
                ReferenceGrossWeight = ReferenceGrossWeight.Value.GetValueOrDefault(),
                ReferenceNetWeight = ReferenceNetWeight.Value.GetValueOrDefault(),
                MPESystematicError = MPESystematicError.Value,
                MPEStandardDeviation = MPEStandardDeviation.Value,
                MIDMPE = MIDMPE.Value,
                AutomaticWeighingClass = deviceInfo.AutomaticWeighingClass,
                AutomaticWeighingType = deviceInfo.AutomaticDeviceType,
                AwiccStandardTolerance = AwiccStandardTolerance,
            };

            return dynamicRepeatabilityCandidate;
        }

        /// <summary>
        /// NumberOfRepeatingWeighings follows the setup state's Enabled flag. MPESystematicError
        /// additionally needs CustomTolerance, so Enabled true with CustomTolerance false leaves
        /// the weighings editable and the systematic error locked. CustomTolerance is set during
        /// mapping, so this should run after Initialize.
        /// </summary>
        internal void SetData(DynamicRepeatabilityDto dynamicRepeatability)
        {
            NumberOfRepeatingWeighings.IsEnabled = dynamicRepeatability.CurrentState.SetupState.Enabled;
            MPESystematicError.IsEnabled = CustomTolerance.Value && dynamicRepeatability.CurrentState.SetupState.Enabled;
        }

        /// <summary>
        /// Unregisters the validated properties only on an explicit dispose, and marks the instance
        /// disposed in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(NumberOfRepeatingWeighings, MPESystematicError, MPEStandardDeviation, MIDMPE);
                }

                _isDisposed = true;
            }
            // Reached on every call, including repeated ones, so the base class handles its own
            // repeated disposal.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Reports success without persisting anything and ignores the cancellation token.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }
    }
}
