/*
 * Holds four belt figures for one article as nullable decimal properties, and gives each the same
 * rules: a value is required and must lie between 0.1 and 999.9 inclusive, with translated
 * messages. The constructor attaches these rules, registers the four properties as validables and
 * then loads the DTO's rounded values into them. Save sends the four values with the article id as
 * a single mediator command. SetReadOnlyFlag locks or unlocks all four properties together, and
 * ClearValues empties them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.AWICC.Extensions;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Dynamic;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Models
{
    public class BeltCharacteristicsViewModel : HubValidableModel, IBeltCharacteristicsViewModel
    {

        #region fields
        private readonly IMediator _mediator;
        private readonly DTLCalibrationTranslations _translation;
        /// <summary>
        /// Identifies the article that the command sent by Save modifies; it is fixed at
        /// construction.
        /// </summary>
        private readonly Guid _articleId;
        #endregion

        #region properties

        public NumericViewModelProperty<decimal> SpecifiedBeltSpeed { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.Nullable);

        public NumericViewModelProperty<decimal> SpecifiedThroughput { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.Nullable);

        public NumericViewModelProperty<decimal> SelectedBeltSpeed { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.Nullable);

        public NumericViewModelProperty<decimal> MeasuredBeltSpeed { get; } = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.Nullable);

        /// <summary>
        /// Fixed at construction and exposed as is; neither the validation rules nor Save use it.
        /// </summary>
        public SpeedUnitOfMeasure SpeedUom { get; }

        #endregion

        #region ctors
        public BeltCharacteristicsViewModel(ILogger logger, Guid articleId, BeltCharacteristicsDto dto, SpeedUnitOfMeasure speedUnitOfMeasure, IMediator mediator, DTLCalibrationTranslations translation)
            :base( logger, translation)
        {
            _articleId = articleId;
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _translation = translation;
            SpeedUom = speedUnitOfMeasure;

            // Rules are attached and the properties registered before Initialize runs, so the DTO
            // values it loads already meet the range and required checks. Passing All makes this
            // first load raise change events, while Initialize on its own defaults to None.
            SetMetadata();
            AddValidables( MeasuredBeltSpeed, SelectedBeltSpeed, SpecifiedBeltSpeed, SpecifiedThroughput);

            Initialize(dto, ValueChangeEvents.All);
        }
        #endregion

        #region private methods

        private void SetMetadata()
        {
            // Each chained rule adds one limit with its own translated message. For example, 0.05
            // breaks the lower limit, 0.1 and 999.9 pass, and 1000 breaks the upper limit; the
            // same limits apply to all four properties.
            MeasuredBeltSpeed
                    .NotNull(_translation.Of(x=>x.ValueRequired))
                    .NotLessThan(0.1M, _translation.OfFormat(x => x.ValueBiggerOrEqualThanFormat, 0.1))
                    .NotMoreThan(999.9M, _translation.OfFormat(x => x.ValueSmallerOrEqualThanFormat, 999.9));
            SelectedBeltSpeed
                    .NotNull(_translation.Of(x => x.ValueRequired))
                    .NotLessThan(0.1M, _translation.OfFormat(x => x.ValueBiggerOrEqualThanFormat, 0.1))
                    .NotMoreThan(999.9M, _translation.OfFormat(x => x.ValueSmallerOrEqualThanFormat, 999.9));
            SpecifiedBeltSpeed
                .NotNull(_translation.Of(x => x.ValueRequired))
                .NotLessThan(0.1M, _translation.OfFormat(x => x.ValueBiggerOrEqualThanFormat, 0.1))
                .NotMoreThan(999.9M, _translation.OfFormat(x => x.ValueSmallerOrEqualThanFormat, 999.9));
            SpecifiedThroughput
                .NotNull(_translation.Of(x => x.ValueRequired))
                .NotLessThan(0.1M, _translation.OfFormat(x => x.ValueBiggerOrEqualThanFormat, 0.1))
                .NotMoreThan(999.9M, _translation.OfFormat(x => x.ValueSmallerOrEqualThanFormat, 999.9));
        }

        private void Initialize(BeltCharacteristicsDto dto, ValueChangeEvents events = ValueChangeEvents.None)
        {
            // Without a DTO the four properties keep their initial empty values, and the NotNull
            // rules then ask for input.
            if (dto == null)
            {
                return;
            }

            // Each property takes the RoundedValue of its DTO figure rather than a raw value.
            MeasuredBeltSpeed.Populate(dto.MeasuredBeltSpeed.RoundedValue, events);
            SelectedBeltSpeed.Populate(dto.SelectedBeltSpeed.RoundedValue, events);
            SpecifiedBeltSpeed.Populate(dto.SpecifiedBeltSpeed.RoundedValue, events);
            SpecifiedThroughput.Populate(dto.SpecifiedThroughput.RoundedValue, events);
        }
        #endregion
        #region public methods
        
        /// <summary>
        /// The same flag goes to all four properties, so they are always locked or unlocked
        /// together.
        /// </summary>
        public void SetReadOnlyFlag(bool setFlag)
        {
            MeasuredBeltSpeed.IsReadonly = setFlag;
            SelectedBeltSpeed.IsReadonly = setFlag;
            SpecifiedBeltSpeed.IsReadonly = setFlag;
            SpecifiedThroughput.IsReadonly = setFlag;
        }
    
        public async Task Save(CancellationToken cancellationToken)
        {
            // An invalid model throws before anything is sent. A valid model that still holds a
            // null value returns quietly without sending the command.
            if(!IsValid)
            {
                throw new InvalidOperationException("Model is invalid");
            }
            if(MeasuredBeltSpeed.Value == null || 
                SelectedBeltSpeed.Value == null  || 
                SpecifiedBeltSpeed.Value == null ||
                SpecifiedThroughput.Value == null)
            {
                return;
            }
            // ConfigureAwait(true) resumes on the captured synchronization context, such as the
            // WPF dispatcher, so the caller continues on the UI thread.
            await _mediator.Send(new ModifyDynamicTestArticleBeltCharacteristicsCommand()
            {
                ArticleId = _articleId,
                MeasuredBeltSpeed = MeasuredBeltSpeed.Value.Value,
                SelectedBeltSpeed = SelectedBeltSpeed.Value.Value,
                SpecifiedBeltSpeed = SpecifiedBeltSpeed.Value.Value,
                SpecifiedThroughput = SpecifiedThroughput.Value.Value
            }, cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Sets every property to null, after which the NotNull rules report ValueRequired until
        /// new values are entered.
        /// </summary>
        public void ClearValues()
        {
            MeasuredBeltSpeed.SetValue(null);
            SelectedBeltSpeed.SetValue(null);
            SpecifiedBeltSpeed.SetValue(null);
            SpecifiedThroughput.SetValue(null);
        }

        #endregion
    }
}
