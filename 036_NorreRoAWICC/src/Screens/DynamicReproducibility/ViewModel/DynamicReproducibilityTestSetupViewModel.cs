/*
 * Holds the setup of a dynamic reproducibility test for binding: test identity, article
 * dimensions, reference, nominal and tare weights, belt speed, units and the number of repeating
 * weighings. It also builds a setup DTO from part of those values. Initialize maps the DTO, then
 * SetData applies state-based enablement and stores the collect method, and then
 * NumberOfRepeatingWeighings is registered as validatable; Dispose removes it again.
 * RegisterValidationResult attaches outside validation results to that same property.
 * CreateCommand reads deviceInfo, _awiccTolerance and _indicationCollectMethod, which only
 * Initialize fills, so Initialize must run first; otherwise reading deviceInfo throws
 * NullReferenceException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.StateManager;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.DynamicReproducibility.ViewModel
{
  public class DynamicReproducibilityTestSetupViewModel : HubValidableModel, IScreenElement, IValidable, IChangeableElement, IInitializable
  {
    private bool _isDisposed;
    private readonly DynamicReproducibilityTranslations _translations;
    /// <summary>
    /// Kept from the DTO so that CreateCommand can copy AutomaticDeviceType into the command.
    /// </summary>
    private DeviceSettingsDto deviceInfo;
    /// <summary>
    /// Holds the standard tolerance string from setup; it is passed through unchanged to
    /// CreateCommand.
    /// </summary>
    private string _awiccTolerance;
    /// <summary>
    /// Set in SetData rather than in MapPropertiesFromDto, and read only by CreateCommand.
    /// </summary>
    private string _indicationCollectMethod;

    /// <summary>
    /// Combines the article id and name, for example ArticleId "A12" and name "Box" give "A12 -
    /// Box".
    /// </summary>
    public string ArticleNameId { get; private set; }

    public ViewModelProperty<int> LaneNumber { get; set; } =
        new ViewModelProperty<int>(ViewModelPropertyOptions.Enabled);

    public ViewModelProperty<int> ConveyorNumber { get; set; } =
        new ViewModelProperty<int>(ViewModelPropertyOptions.Enabled);

    public ViewModelProperty<string> TestLoadId { get; set; } =
        new ViewModelProperty<string>(ViewModelPropertyOptions.Enabled);

    public ViewModelProperty<decimal> ConfiguredBeltSpeed { get; set; } =
        new ViewModelProperty<decimal>(ViewModelPropertyOptions.Enabled);

    public NumericViewModelPropertyEx<decimal> ArticleLength { get; set; }

    public NumericViewModelPropertyEx<decimal> ArticleWidth { get; set; }

    public NumericViewModelPropertyEx<decimal> ArticleHeight { get; set; }

    public ViewModelProperty<string> MassUnitOfMeasure { get; set; } =
        new ViewModelProperty<string>(ViewModelPropertyOptions.Enabled);

    public ViewModelProperty<string> LengthUnitOfMeasure { get; set; } =
        new ViewModelProperty<string>(ViewModelPropertyOptions.Enabled);

    public ViewModelProperty<string> SpeedUnitOfMeasure { get; set; } =
        new ViewModelProperty<string>(ViewModelPropertyOptions.Enabled);

    public NumericViewModelPropertyEx<decimal> ReferenceNetWeight { get; set; }

    public NumericViewModelPropertyEx<decimal> ReferenceGrossWeight { get; set; }

    public NumericViewModelPropertyEx<decimal> CurrentCorrectionFactor { get; set; }

    public NumericViewModelPropertyEx<decimal> NominalNetWeight { get; set; }

    public NumericViewModelPropertyEx<decimal> NominalGrossWeight { get; set; }

    public NumericViewModelPropertyEx<decimal> TareWeight { get; set; }

    public ViewModelPropertyEx<int?> NumberOfRepeatingWeighings { get; }
    /// <summary>
    /// Exposed for binding; this class never compares NumberOfRepeatingWeighings against it.
    /// </summary>
    public int MaxNumberOfRepeatingWeighings { get; } = 99;

    public ViewModelProperty<bool> UseNominalNetweight { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.Enabled);
    /// <summary>
    /// Replaced by SetBeltSpeedLabel on every Initialize, depending on the device's belt setup.
    /// </summary>
    public IChangeableString BeltSpeedLabel { get; set; }

    public DynamicReproducibilityTestSetupViewModel(
        ILogger logger,
        DynamicReproducibilityTranslations translations) : base(logger, translations)
    {
      _translations = translations ?? throw new ArgumentNullException(nameof(translations));

      // It is nullable so that an empty entry can be held; CreateCommand turns null into 0.
      NumberOfRepeatingWeighings = new ViewModelPropertyEx<int?>(nameof(NumberOfRepeatingWeighings), _translations, ViewModelPropertyOptions.Enabled);

      ArticleLength = new NumericViewModelPropertyEx<decimal>(nameof(ArticleLength), _translations, ViewModelPropertyOptions.Enabled);
      ArticleHeight = new NumericViewModelPropertyEx<decimal>(nameof(ArticleHeight), _translations, ViewModelPropertyOptions.Enabled);
      ArticleWidth = new NumericViewModelPropertyEx<decimal>(nameof(ArticleWidth), _translations, ViewModelPropertyOptions.Enabled);
      ReferenceNetWeight = new NumericViewModelPropertyEx<decimal>(nameof(ReferenceNetWeight), _translations, ViewModelPropertyOptions.Enabled);
      ReferenceGrossWeight = new NumericViewModelPropertyEx<decimal>(nameof(ReferenceGrossWeight), _translations, ViewModelPropertyOptions.Enabled);
      CurrentCorrectionFactor = new NumericViewModelPropertyEx<decimal>(nameof(CurrentCorrectionFactor), _translations, ViewModelPropertyOptions.Enabled);
      NominalNetWeight = new NumericViewModelPropertyEx<decimal>(nameof(NominalNetWeight), _translations, ViewModelPropertyOptions.Enabled);
      NominalGrossWeight = new NumericViewModelPropertyEx<decimal>(nameof(NominalGrossWeight), _translations, ViewModelPropertyOptions.Enabled);
      TareWeight = new NumericViewModelPropertyEx<decimal>(nameof(TareWeight), _translations, ViewModelPropertyOptions.Enabled);
    }
    public async Task Initialize(DynamicReproducibilityTestDto dynamicReproducibilityDto, CancellationToken cancellationToken)
    {
      if (dynamicReproducibilityDto == null)
      {
        throw new ArgumentNullException(nameof(dynamicReproducibilityDto));
      }

      MapPropertiesFromDto(dynamicReproducibilityDto);
      SetData(dynamicReproducibilityDto);
      // Registered after the value is populated and its enablement is set; Dispose(true) removes
      // the same property.
      AddValidables(NumberOfRepeatingWeighings);

      // There is no real asynchronous work; awaiting a completed task just fulfils the async
      // signature.
      await Task.CompletedTask.ConfigureAwait(false);
    }      

    /// <summary>
    /// A bidirectional device whose direction equals the Inbound name gets the inbound label. A
    /// bidirectional device with any other direction gets the outbound label. A device that is not
    /// bidirectional gets the generic label, whatever its direction.
    /// </summary>
    private void SetBeltSpeedLabel(DynamicReproducibilityTestDto dto)
    {
      if (dto.DeviceInfo.IsBidirectional)
      {
        if (dto.DeviceInfo.BeltDirection == BeltDirection.Inbound.Name)
        {
          BeltSpeedLabel = _translations.GetChangeable("ConfiguredInboundBeltSpeed");
        }
        else
        {
          BeltSpeedLabel = _translations.GetChangeable("ConfiguredOutboundBeltSpeed");
        }
      }
      else
      {
        BeltSpeedLabel = _translations.GetChangeable("ConfiguredBeltSpeed");
      }
    }

    private void MapPropertiesFromDto(DynamicReproducibilityTestDto dto)
    {
      ArticleHeight.Populate(dto.Setup.ArticleHeight);
      ArticleLength.Populate(dto.Setup.ArticleLength);
      ArticleNameId = $"{dto.TestId.ArticleId} - {dto.Setup.ArticleName}";
      TestLoadId.Value = dto.TestId.ArticleId;
      ArticleWidth.Populate(dto.Setup.ArticleWidth);
      ConfiguredBeltSpeed.Value = dto.Setup.ConfiguredBeltSpeed;
      ConveyorNumber.Value = dto.TestId.ConveyorNumber;
      CurrentCorrectionFactor.Populate(dto.Setup.CurrentCorrectionFactor);
      LaneNumber.Value = dto.TestId.LaneNumber;
      // The dimension unit is a value object and its DisplayName is shown, while the mass and
      // speed units are already plain strings.
      LengthUnitOfMeasure.Value = dto.DeviceInfo.DimensionUnitOfMeasure.DisplayName;
      SpeedUnitOfMeasure.Value = dto.DeviceInfo.SpeedUnitOfMeasure;
      MassUnitOfMeasure.Value = dto.DeviceInfo.MassUnitOfMeasure;
      NominalNetWeight.Populate(dto.Setup.NominalNetWeight);
      NominalGrossWeight.Populate(dto.Setup.NominalGrossWeight);
      // Populate is used for the Ex properties, and plain .Value assignment for the
      // ViewModelProperty fields.
      NumberOfRepeatingWeighings.Populate(dto.Setup.NumberOfRepeatingWeighings);
      ReferenceGrossWeight.Populate(dto.Setup.ReferenceGrossWeight);
      ReferenceNetWeight.Populate(dto.Setup.ReferenceNetWeight);
      TareWeight.Populate(dto.Setup.TareWeight);
      deviceInfo = dto.DeviceInfo;
      _awiccTolerance = dto.Setup.AwiccStandardTolerance;
      UseNominalNetweight.Value = dto.Setup.UseNominalNetWeight;
      // Runs last, from the same DTO, so the label always matches the device info stored just
      // above.
      SetBeltSpeedLabel(dto);
    }

    /// <summary>
    /// Only the reference weights, speed, repeat count, tolerance, device type and collect method
    /// are sent; dimensions, nominal weights and tare are not. A null numeric value becomes 0
    /// through GetValueOrDefault, so an empty ReferenceNetWeight is sent as 0.
    /// </summary>
    public DynamicReproducibilityTestSetupDto CreateCommand()
    {
      return new DynamicReproducibilityTestSetupDto
      {
        ReferenceGrossWeight = ReferenceGrossWeight.Value.GetValueOrDefault(),
        ReferenceNetWeight = ReferenceNetWeight.Value.GetValueOrDefault(),
        AutomaticWeighingType = deviceInfo.AutomaticDeviceType,
        AwiccStandardTolerance = _awiccTolerance,
        ConfiguredBeltSpeed = (decimal)ConfiguredBeltSpeed,
        NumberOfRepeatingWeighings = NumberOfRepeatingWeighings.Value.GetValueOrDefault(),
        IndicationCollectMethod = _indicationCollectMethod,
      };
    }

    protected override void Dispose(bool disposing)
    {
      if (!_isDisposed)
      {
        // The validatable is removed only on an explicit dispose, and the _isDisposed flag keeps a
        // second call from removing it twice.
        if (disposing)
        {
          RemoveValidables(NumberOfRepeatingWeighings);
        }
        
        _isDisposed = true;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Completes at once with true; nothing is persisted here.
    /// </summary>
    public Task<bool> Save(CancellationToken cancellationToken)
    {
      return Task.FromResult(true);
    }

    /// <summary>
    /// This is internal and can be called again to refresh enablement and the collect method
    /// without remapping the other properties.
    /// </summary>
    internal void SetData(DynamicReproducibilityTestDto dynamicReproducibility)
    {
      // With no CurrentState the field stays enabled (true). When CurrentState is present,
      // SetupState must be non-null, because ?. only short-circuits on CurrentState.
      NumberOfRepeatingWeighings.IsEnabled = dynamicReproducibility.CurrentState?.SetupState.Enabled ?? true;
      _indicationCollectMethod = dynamicReproducibility.Setup.IndicationCollectMethod;
    }

    /// <summary>
    /// Only NumberOfRepeatingWeighings takes validation results, matching the only validatable that
    /// Initialize adds.
    /// </summary>
    internal void RegisterValidationResult(Result<Unit, IValidationState> result)
    {
      NumberOfRepeatingWeighings.RegisterValidatedResult(result);
    }


  }
}
