/*
 * Holds the editable calibration of one article in dynamic test load calibration. The article's
 * fixed data is copied once from the DTO, while pre-weight and correction factor are validated
 * properties, and test points and belt characteristics live in child view models. A pre-weight
 * change is pushed to the test points, and any test points change triggers an automatic modify
 * command through the mediator. Modified events for the same article repopulate the values. Accept
 * saves the belt characteristics and then sends an accept command, while cancel only sends a
 * cancel command. Dispose disposes both children and drops the event subscriptions.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Events;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using PRIRONOR.WPF.MVVM.Validators;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Models;

/// <inheritdoc cref="IArticleCalibrationViewModel"/>
public sealed class ArticleCalibrationViewModel : HubValidableModel, IArticleCalibrationViewModel
{
    /// <summary>
    /// Internal id of the article: it filters incoming events and is sent with every command,
    /// unlike the display string ArticleId.
    /// </summary>
    private readonly Guid _articleId;
    private readonly IMediator _mediator;
    private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
    private readonly DTLCalibrationTranslations _translation;

    private bool _isDisposed;
    /// <summary>
    /// Fixed at construction. When true, PreWeight stays read-only whatever SetReadOnlyFlag is
    /// given, and ClearValues leaves its value in place.
    /// </summary>
    private readonly bool _preWeightLocked;

    public DeviceUomInfo UnitsOfMeasure { get; }

    public IDTLCTestPointsViewModel TestPointsViewModel { get; }

    public IBeltCharacteristicsViewModel BeltCharacteristicsModel { get; }

    public NumericViewModelProperty<decimal> CorrectionFactor { get; } = new(ViewModelPropertyOptions.DatabaseOptions);

    public NumericViewModelProperty<decimal> PreWeight { get; } = new(ViewModelPropertyOptions.DatabaseOptions);

    public ArticleCalibrationViewModel(
        ILogger logger,
        ArticleDto articleDto,
        DeviceUomInfo unitsOfMeasure,
        IBeltCharacteristicsViewModel beltCharacteristicsModel,
        IDTLCTestPointsViewModel testPointsViewModel,
        IMediator mediator,
        IAnyEventSubscriptionManager eventSubscriptionManager,
        DTLCalibrationTranslations translation) : base(logger, translation)
    {
        if (articleDto is null)
        {
            throw new ArgumentNullException(nameof(articleDto));
        }

        if (articleDto.Calibration is null)
        {
            throw new ArgumentNullException(nameof(articleDto), "Calibration cannot be null");
        }

        _articleId = articleDto.Id;
        BeltCharacteristicsModel = beltCharacteristicsModel ?? throw new ArgumentNullException(nameof(beltCharacteristicsModel));
        _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
        _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
        _translation = translation ?? throw new ArgumentNullException(nameof(translation));

        TestPointsViewModel = testPointsViewModel ?? throw new ArgumentNullException(nameof(testPointsViewModel));

        UnitsOfMeasure = unitsOfMeasure;
        ArticleId = articleDto.ArticleId;
        ArticleName = articleDto.ArticleName;
        Length = articleDto.Length;
        Width = articleDto.Width;
        Height = articleDto.Height;
        MassNominalLoad = articleDto.NominalMass;
        Tare = articleDto.Tare;

        _preWeightLocked = articleDto.Calibration!.PreWeightLocked;
        // Locking is applied before any value is populated, so a locked pre-weight is never
        // editable, even briefly.
        PreWeight.IsReadonly = _preWeightLocked;

        PreWeight.Populate(articleDto.Calibration.PreWeight?.RoundedValue);

        // Validation rules and change handlers are wired here, before the first SetValues call
        // fills the properties.
        SetMetadata();

        SetValues(articleDto.Calibration);

        // Only events whose ArticleId equals this article's internal id reach the handler, which
        // reloads pre-weight, correction factor and test points from the modified calibration.
        _eventSubscriptionManager.Subscribe<ArticleCalibrationModifiedEvent>(this,
            (ev, _) => TaskHelper.TaskFrom(() =>
            {
                SetValues(ev.ModifiedCalibration);
            }), (ev, _) => ev.ArticleId == _articleId);
    }

    public string ArticleId { get; }

    public string ArticleName { get; }

    public bool IsReadOnly { get; private set; }

    public decimal Length { get; }

    public decimal Width { get; }

    public decimal Height { get; }

    public decimal MassNominalLoad { get; }

    public decimal Tare { get; }

    public void SetReadOnlyFlag(bool setFlag)
    {
        CorrectionFactor.IsReadonly = setFlag;
        // A locked pre-weight remains read-only: SetReadOnlyFlag(false) with _preWeightLocked true
        // still gives IsReadonly = true.
        PreWeight.IsReadonly = setFlag || _preWeightLocked;
        TestPointsViewModel.SetReadOnlyFlag(setFlag);
        BeltCharacteristicsModel.SetReadOnlyFlag(setFlag);

        IsReadOnly = setFlag;
    }

    /// <summary>
    /// Shared by the constructor and the modified-event handler. A missing PreWeight or
    /// CorrectionFactor populates the property with null.
    /// </summary>
    private void SetValues(ArticleCalibrationDto calibration)
    {
        PreWeight.Populate(calibration.PreWeight?.RoundedValue);
        CorrectionFactor.Populate(calibration.CorrectionFactor?.RoundedValue);

        TestPointsViewModel.SetValues(calibration);
    }

    private void SetMetadata()
    {
        // The correction factor is required, must be below 2 and above -2, and may have at most 8
        // significant fractional digits. A value such as 1.5 passes, while 2 or a value with 9
        // fractional digits fails. The message shows 9 as the digit bound that must not be
        // reached.
        CorrectionFactor
            .NotNull(_translation.Change(x => x.ValueRequired))
            .LessThan(2m, _translation.Change(x => string.Format(CultureInfo.CurrentCulture, x.ValueSmallerThanFormat, 2)))
            .MoreThan(-2m, _translation.Change(x => string.Format(CultureInfo.CurrentCulture, x.ValueBiggerThanFormat, -2)))
            .Must(x => x is not null && x.Value.GetLastSignificantFractionalDigitPosition() <= 8,
                _translation.Change(x => string.Format(CultureInfo.CurrentCulture, x.ValueLessDigitsThanFormat, 9)));

        PreWeight
            .NotNull(_translation.Change(x => x.ValueRequired));

        PreWeight.AfterChange += (sender, args) =>
        {
            // Keeps the test points in step with every pre-weight edit, so they always work with
            // the current value.
            TestPointsViewModel.SetPreWeight(PreWeight.Value);
        };

        TestPointsViewModel.AfterChange += (sender, args) =>
        {
            // Automatic save on any test points change. Save itself skips sending while the input
            // is invalid.
            Save();
        };

        // Registers the properties and both child models as this model's validables. AcceptChanges
        // checks IsValid before accepting.
        AddValidables(CorrectionFactor, PreWeight, TestPointsViewModel, BeltCharacteristicsModel);
    }

    /// <inheritdoc />
    public override async Task Initialize(CancellationToken cancellationToken)
    {
        // The test points are initialized first and only then receive the current pre-weight.
        await TestPointsViewModel.Initialize(cancellationToken).ConfigureAwait(true);

        TestPointsViewModel.SetPreWeight(PreWeight.Value);
    }

    public async Task SetCalibrationTarget(DTLCTarget dtlcTarget, CancellationToken cancellationToken)
    {
        if (dtlcTarget is null)
        {
            throw new ArgumentNullException(nameof(dtlcTarget));
        }

        // Local values are cleared before the create command is sent. A locked pre-weight keeps
        // its value.
        ClearValues();
        await _mediator.Send(new CreateArticleCalibrationCommand
        {
            ArticleId = _articleId,
            UseExternalScale = dtlcTarget.UseExternalScale,
            TargetConveyorId = dtlcTarget.TargetConveyorId
        }, cancellationToken).ConfigureAwait(true);
    }

    private void ClearValues()
    {
        TestPointsViewModel.ClearValues();
        BeltCharacteristicsModel.ClearValues();
        if (!_preWeightLocked)
        {
            PreWeight.SetValue(null);
        }

        CorrectionFactor.SetValue(null);
    }

    public async Task AcceptChanges(CancellationToken cancellationToken)
    {
        if (!IsValid)
        {
            throw new InvalidOperationException("Model not valid");
        }

        // Belt characteristics are persisted before the accept command is sent, and only when the
        // whole model is valid.
        await BeltCharacteristicsModel.Save(cancellationToken).ConfigureAwait(true);

        await _mediator.Send(new AcceptArticleCalibrationCommand
        {
            ArticleId = _articleId
        }, cancellationToken).ConfigureAwait(true);
    }

    public async Task CancelChanges(CancellationToken cancellationToken)
    {
        await _mediator.Send(new CancelArticleCalibrationCommand
        {
            ArticleId = _articleId
        }, cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Runs from the test points AfterChange handler. It sends nothing unless the pre-weight and
    /// the test load are valid, and it sends the command without a cancellation token.
    /// </summary>
    private async void Save()
    {
        if (!PreWeight.IsValid || !TestPointsViewModel.TestLoadValid)
        {
            return;
        }

        var command = new ModifyArticleCalibrationCommand
        {
            ArticleId = _articleId,
            PreWeight = PreWeight.Value,
            CorrectionFactor = CorrectionFactor.Value
        };

        // The test points add their own data to the same command, so one modify command carries
        // the whole calibration.
        TestPointsViewModel.FillCommand(command);

        await _mediator.Send(command).ConfigureAwait(true);
    }

    /// <inheritdoc cref="Disposable.Dispose(bool)" />
    protected override void Dispose(bool disposing)
    {
        // Children are disposed and subscriptions are removed once only, but the base Dispose runs
        // on every call.
        if (!_isDisposed)
        {
            if (disposing)
            {
                TestPointsViewModel.Dispose();
                BeltCharacteristicsModel.Dispose();

                _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
            }

            _isDisposed = true;
        }

        base.Dispose(disposing);
    }
}
