/*
 * Edits one article's test-load definition for a weighing device as a set of bindable, validatable
 * properties. The constructor creates the properties, sets their step sizes from the device
 * settings and builds one checkbox per device conveyor. Init then fills them from an
 * ArticleListItemDto and only afterwards subscribes the change handlers, so loading does not raise
 * AfterChange. Edits to net or tare weight query the mediator for a new gross weight, and
 * gross-weight changes query it for percent of device capacity. GetArticleDto turns the current
 * state back into an ArticleDto, and Dispose undoes the subscriptions and validable registrations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Castle.Core.Internal;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetGrossWeight;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetPercentOfCapacity;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.CommonUi;
using NorreRo.CommonUi.ScreenElements.ImageHandler;
using NorreRo.Common.Domain.Extensions;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel
{
    /// <summary>
    /// View model for one article row; instances sort by percent of device capacity and report
    /// edits through AfterChange.
    /// </summary>
    public class ArticleViewModel : HubValidableModel, IComparable, IChangeable, IChangeableElement
    {
        /// <summary>
        /// Guards Dispose so the managed cleanup runs at most once.
        /// </summary>
        private bool _isDisposed;

        private readonly IMediator _mediator;
        /// <summary>
        /// Device settings that supply step sizes, format strings, units, the conveyor list, the
        /// default speed and the catch-weigher and correction-factor rules used when loading an
        /// article.
        /// </summary>
        private DeviceSettingsDto _deviceDefaults;
        private readonly CommonTranslations _commonTranslations;
        private readonly DynamicTestLoadTranslations _dynamicTestLoadTranslations;

        public IImageHandlerModel ImageHandler { get; }

        public ViewModelPropertyEx<string> TestLoadId { get; }
        public ViewModelPropertyEx<string> ArticleName { get; }
        public NumericViewModelPropertyEx<decimal> PercentOfDeviceCapacity { get; }
        public ViewModelPropertyEx<bool> RequiresEccentricityCalibration { get; }
        public NumericViewModelPropertyEx<decimal> TargetThroughput { get; }
        public NumericViewModelPropertyEx<decimal> Speed { get; }
        public NumericViewModelPropertyEx<decimal> CorrectionFactor { get; }
        public ViewModelPropertyEx<ChangeableCollection<CheckableViewModel<ConveyorInfoDto>>> Conveyors { get; }
        public NumericViewModelPropertyEx<decimal> NominalNetWeight { get; }
        public NumericViewModelPropertyEx<decimal> NominalTareWeight { get; }
        public NumericViewModelPropertyEx<decimal> NominalGrossWeight { get; }
        public NumericViewModelPropertyEx<decimal> Length { get; }
        public NumericViewModelPropertyEx<decimal> Width { get; }
        public NumericViewModelPropertyEx<decimal> Height { get; }
        public ViewModelProperty<ChangeableOptionItem<bool>> OnAWI { get; }

        /// <summary>
        /// Reads the unit's display name from the device settings on each get, so it follows
        /// whatever _deviceDefaults holds.
        /// </summary>
        public string DimensionhUnitOfMeasure  => _deviceDefaults.DimensionUnitOfMeasure.DisplayName;
        public string MassUnitOfMeasure => _deviceDefaults.MassUnitOfMeasure;

        /// <summary>
        /// Keeps the test load id the article was loaded with, so the DTO carries both the old and
        /// the possibly edited id.
        /// </summary>
        public string OrginalTestLoadId { get; set; }
        public bool DynamicallyTested { get; private set; }
        /// <summary>
        /// Sort key made of the OnAWI option name followed by 1 when TestLoadId is null or empty
        /// and 0 otherwise; for example, a name of Yes with an empty id gives Yes1, which sorts
        /// after Yes0 for the same name.
        /// </summary>
        public string OnAWISorter => $"{OnAWI.Value.Name.Value}{Convert.ToInt32(string.IsNullOrEmpty(TestLoadId.Value))}";
        public ViewModelPropertyEx<string> NonMeasurableSpeedUnit { get; }

        public event EventHandler<AfterChangeEventArgs> AfterChange;

        /// <summary>
        /// Valid only when the base state, each listed property and every conveyor checkbox are
        /// valid; gross weight and eccentricity calibration are checked here even though they are
        /// not passed to AddValidables.
        /// </summary>
        public override bool IsValid =>
            base.IsValid &&
            TestLoadId.IsValid &&
            ArticleName.IsValid &&
            RequiresEccentricityCalibration.IsValid &&
            TargetThroughput.IsValid &&
            Speed.IsValid &&
            CorrectionFactor.IsValid &&
            Length.IsValid &&
            Width.IsValid &&
            Height.IsValid &&
            NominalGrossWeight.IsValid &&
            NominalNetWeight.IsValid &&
            NominalTareWeight.IsValid &&
            Conveyors.Value.All(c => c.IsChecked.IsValid);

        /// <summary>
        /// Builds every property before SetDefaults and the conveyor loop use them; all constructor
        /// arguments except the logger are null-checked.
        /// </summary>
        public ArticleViewModel(ILogger logger,
            IMediator mediator,
            IImageHandlerModel imageHandlerViewModel,
            DeviceSettingsDto deviceDefaults,
            DynamicTestLoadTranslations translation,
            CommonTranslations commonTranslations) : base(logger, translation)
        {
            // Selects validation errors for one property of this article: the property name must
            // match and the first error attribute must equal the current TestLoadId value, or be
            // null when the id is null. The id is read each time the filter runs, so after the id
            // is edited, errors are matched against the new id.
            Func<ValidationError, bool> byPropertyAndTestLoadId(string propertyName) => err => err.PropertyName == propertyName && (err.Attributes?.Any()).GetValueOrDefault() && (err.Attributes.First()?.Equals(TestLoadId.Value) ?? TestLoadId.Value == null);

            OnAWI = new ViewModelProperty<ChangeableOptionItem<bool>>();

            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            ImageHandler = imageHandlerViewModel ?? throw new ArgumentNullException(nameof(imageHandlerViewModel)); ;
            _deviceDefaults = deviceDefaults ?? throw new ArgumentNullException(nameof(deviceDefaults));
            _commonTranslations = commonTranslations ?? throw new ArgumentNullException(nameof(commonTranslations));
            _dynamicTestLoadTranslations = translation ?? throw new ArgumentNullException(nameof(translation));

            Speed = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(Speed)), translation);
            TestLoadId = new ViewModelPropertyEx<string>(byPropertyAndTestLoadId(nameof(TestLoadId)), translation);
            // The filter key is Name rather than ArticleName, matching the Name field that
            // GetArticleDtoNoImage fills from this property.
            ArticleName = new ViewModelPropertyEx<string>(byPropertyAndTestLoadId("Name"), translation);
            RequiresEccentricityCalibration = new ViewModelPropertyEx<bool>(byPropertyAndTestLoadId(nameof(RequiresEccentricityCalibration)), translation);
            TargetThroughput = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(TargetThroughput)), translation) { FormatString = "F0" };
            CorrectionFactor = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(CorrectionFactor)), translation) { FormatString = _deviceDefaults.CorrectionFactorFormatString };
            Length = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(Length)), translation);
            Width = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(Width)), translation);
            Height = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(Height)), translation);
            NominalNetWeight = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(NominalNetWeight)), translation);
            NominalTareWeight = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(NominalTareWeight)), translation);
            NominalGrossWeight = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(NominalGrossWeight)), translation);
            PercentOfDeviceCapacity = new NumericViewModelPropertyEx<decimal>(byPropertyAndTestLoadId(nameof(PercentOfDeviceCapacity)), translation) { FormatString = "F0" };
            NonMeasurableSpeedUnit = new ViewModelPropertyEx<string>(byPropertyAndTestLoadId(nameof(NonMeasurableSpeedUnit)), translation);
            Conveyors = new ViewModelPropertyEx<ChangeableCollection<CheckableViewModel<ConveyorInfoDto>>>(byPropertyAndTestLoadId(nameof(Conveyors)), translation) { Value = new ChangeableCollection<CheckableViewModel<ConveyorInfoDto>>() };

            // Must come after the properties are created, because it writes their Increment and
            // Decrement values.
            SetDefaults();

            // This list must stay the same as the one passed to RemoveValidables in Dispose.
            AddValidables(Speed, TestLoadId, ArticleName, NominalNetWeight, NominalTareWeight, Length, Width, Height, CorrectionFactor, TargetThroughput, NonMeasurableSpeedUnit);

            // Ordering by SumScale puts conveyors whose SumScale is false first and the sum-scale
            // conveyor last.
            foreach (var conveyor in _deviceDefaults.Conveyors.OrderBy(d => d.SumScale))
            {
                // Taken before Add and declared inside the loop, so each header keeps its own
                // 1-based number. Example: conveyors A and B without SumScale, then S with it, get
                // headers ConveyorFormat(1), ConveyorFormat(2) and the SumScale text.
                var count = Conveyors.Value.Count;
                // MaxCapacity is the largest Capacity among that conveyor's ranges; Max throws if
                // the conveyor has no ranges. With duplicate numbers, First always picks the
                // earliest matching conveyor.
                Conveyors.Value.Add(new CheckableViewModel<ConveyorInfoDto>(
                    value: new ConveyorInfoDto
                    {
                        Number = conveyor.Number,
                        MaxCapacity = _deviceDefaults.Conveyors.First(c => c.Number == conveyor.Number).Ranges.Max(c => c.Capacity)

                    },
                    header: ChangeableString.Create(translation, x => _deviceDefaults.Conveyors.First(c => c.Number == conveyor.Number).SumScale ?
                    x.SumScale : string.Format(CultureInfo.CurrentCulture, x.ConveyorFormat, count + 1)),
                    translation: translation,
                    ByPropertyAndConveyorId("IsChecked", conveyor.Number)));
            }
        }

        /// <summary>
        /// Selects IsChecked errors for one conveyor checkbox. When an error has a second
        /// attribute, it matches only if a checked conveyor with this number exists and its number
        /// equals that attribute. int.Equals(object) is true only for a boxed int of the same
        /// value, so an attribute of another numeric type never matches. When there is no second
        /// attribute, the error matches as long as the conveyor list is not empty.
        /// </summary>
        private Func<ValidationError, bool> ByPropertyAndConveyorId(string propertyName, int conveyorNumber) => err =>
            err.PropertyName == propertyName && (err.Attributes?.Any()).GetValueOrDefault() && (err.Attributes.Skip(1).FirstOrDefault() is object conveyorAttribute ? Conveyors.Value
                .Where(x => x.Value.Number == conveyorNumber)
                .Any(conveyor => conveyor.IsChecked && conveyor.Value.Number.Equals(conveyorAttribute)) :
                Conveyors.Value.Any());

        /// <summary>
        /// Gives the dimension properties the unit's step, the weights the finest range's d value
        /// and the correction factor and speed their configured steps; each property moves up and
        /// down by the same amount.
        /// </summary>
        private void SetDefaults()
        {
            Length.Increment = _deviceDefaults.DimensionUnitOfMeasure.IncrementDecrementValue;
            Length.Decrement = _deviceDefaults.DimensionUnitOfMeasure.IncrementDecrementValue;
            Width.Increment = _deviceDefaults.DimensionUnitOfMeasure.IncrementDecrementValue;
            Width.Decrement = _deviceDefaults.DimensionUnitOfMeasure.IncrementDecrementValue;
            Height.Increment = _deviceDefaults.DimensionUnitOfMeasure.IncrementDecrementValue;
            Height.Decrement = _deviceDefaults.DimensionUnitOfMeasure.IncrementDecrementValue;
            NominalNetWeight.Increment = _deviceDefaults.FinestRange.DValue;
            NominalNetWeight.Decrement = _deviceDefaults.FinestRange.DValue;
            NominalTareWeight.Increment = _deviceDefaults.FinestRange.DValue;
            NominalTareWeight.Decrement = _deviceDefaults.FinestRange.DValue;
            NominalGrossWeight.Increment = _deviceDefaults.FinestRange.DValue;
            NominalGrossWeight.Decrement = _deviceDefaults.FinestRange.DValue;
            NominalGrossWeight.FormatString = _deviceDefaults.FinestRange.FormatString;
            CorrectionFactor.Increment = _deviceDefaults.CorrectionFactorIncrementDecrement;
            CorrectionFactor.Decrement = _deviceDefaults.CorrectionFactorIncrementDecrement;
            Speed.Increment = _deviceDefaults.SpeedIncrementDecrement;
            Speed.Decrement = _deviceDefaults.SpeedIncrementDecrement;
        }

        /// <summary>
        /// Called only from Init after the values are populated. Net, tare and gross weight get
        /// their own handlers; the other properties and the image share PropertyAfterChange.
        /// </summary>
        private void SubscribeToAfterChangeEvent()
        {
            Speed.AfterChange += PropertyAfterChange;
            TestLoadId.AfterChange += PropertyAfterChange;
            ArticleName.AfterChange += PropertyAfterChange;
            RequiresEccentricityCalibration.AfterChange += PropertyAfterChange;
            TargetThroughput.AfterChange += PropertyAfterChange;
            CorrectionFactor.AfterChange += PropertyAfterChange;
            Length.AfterChange += PropertyAfterChange;
            Width.AfterChange += PropertyAfterChange;
            Height.AfterChange += PropertyAfterChange;
            Conveyors.Value.AfterChange += PropertyAfterChange;
            NominalNetWeight.AfterChange += NominalNetWeightAfterChange;
            NominalGrossWeight.AfterChange += NominalGrossweightAfterChange;
            NominalTareWeight.AfterChange += NominalTareWeightAfterChange;
            ImageHandler.AfterChange += PropertyAfterChange;
            NonMeasurableSpeedUnit.AfterChange += PropertyAfterChange;
        }

        /// <summary>
        /// Must remove exactly the handlers added in SubscribeToAfterChangeEvent.
        /// </summary>
        private void UnsubscribeFromAfterChangeEvent()
        {
            Speed.AfterChange -= PropertyAfterChange;
            TestLoadId.AfterChange -= PropertyAfterChange;
            ArticleName.AfterChange -= PropertyAfterChange;
            RequiresEccentricityCalibration.AfterChange -= PropertyAfterChange;
            TargetThroughput.AfterChange -= PropertyAfterChange;
            CorrectionFactor.AfterChange -= PropertyAfterChange;
            Length.AfterChange -= PropertyAfterChange;
            Width.AfterChange -= PropertyAfterChange;
            Height.AfterChange -= PropertyAfterChange;
            Conveyors.Value.AfterChange -= PropertyAfterChange;
            NominalNetWeight.AfterChange -= NominalNetWeightAfterChange;
            NominalGrossWeight.AfterChange -= NominalGrossweightAfterChange;
            NominalTareWeight.AfterChange -= NominalTareWeightAfterChange;
            ImageHandler.AfterChange -= PropertyAfterChange;
            NonMeasurableSpeedUnit.AfterChange -= PropertyAfterChange;
        }

        /// <summary>
        /// Passes one validation result to every property and each conveyor checkbox; each one
        /// keeps only the errors its filter selects.
        /// </summary>
        public void RegisterValidatedResults(Result<Unit, IValidationState> result)
        {
            TestLoadId.RegisterValidatedResult(result);
            ArticleName.RegisterValidatedResult(result);
            RequiresEccentricityCalibration.RegisterValidatedResult(result);
            TargetThroughput.RegisterValidatedResult(result);
            Speed.RegisterValidatedResult(result);
            CorrectionFactor.RegisterValidatedResult(result);
            Length.RegisterValidatedResult(result);
            Width.RegisterValidatedResult(result);
            Height.RegisterValidatedResult(result);
            NominalGrossWeight.RegisterValidatedResult(result);
            NominalNetWeight.RegisterValidatedResult(result);
            NominalTareWeight.RegisterValidatedResult(result);
            Conveyors.Value.ForEach(c => c.IsChecked.RegisterValidatedResult(result));
            NonMeasurableSpeedUnit.RegisterValidatedResult(result);
        }

        /// <summary>
        /// Fills the properties from the article, with the device settings overriding locks and
        /// values for catch weighers and the global correction-factor type. The method does its
        /// work before the first await, and the await adds no delay.
        /// </summary>
        public async Task Init(ArticleListItemDto article)
        {
            article = article ?? throw new ArgumentNullException(nameof(article));

            TestLoadId.Value = article.TestLoadId;
            OrginalTestLoadId = article.TestLoadId;
            ImageHandler.SetValueFromBytes(article.ImageBytes);
            ArticleName.Value = article.Name;
            // Eccentricity calibration is locked when the article locks it or the device is a
            // catch weigher.
            RequiresEccentricityCalibration.Populate(new Lockable<bool>(article.RequiresEccentricityCalibration.Value, article.RequiresEccentricityCalibration.Locked || _deviceDefaults.IsCatchWeigher));
            Height.Populate(article.Height);
            Width.Populate(article.Width);
            Length.Populate(article.Length);
            NominalTareWeight.Populate(article.NominalTareWeight);
            NominalNetWeight.Populate(article.NominalNetWeight);
            NominalGrossWeight.Populate(article.NominalGrossweight);
            // On a catch weigher, target throughput is cleared to null and locked; otherwise the
            // article's value and lock are used as given.
            TargetThroughput.Populate(_deviceDefaults.IsCatchWeigher ? new Lockable<decimal?>(default(decimal?), true) : article.TargetThroughput);
            PercentOfDeviceCapacity.Value = article.PercentOfDeviceCapacity;
            // Correction factor is cleared and locked for catch weighers and for a global
            // correction-factor type, so only per-article settings are editable.
            CorrectionFactor.Populate(_deviceDefaults.IsCatchWeigher || _deviceDefaults.CorrectionFactorType == CorrectionFactorType.Global.Name ? new Lockable<decimal?>(default(decimal?), true) : article.CorrectionFactor);

            // Checks the conveyors listed in the article and disables any checkbox the article
            // marks as locked; conveyors not listed keep their current state, and with no conveyor
            // list nothing is checked.
            Conveyors.Value.Where(c => article.Conveyors != null && article.Conveyors.Any(x => x.Value == c.Value.Number)).ForEach(c =>
            {
                c.IsChecked.Value = true;
                c.IsChecked.IsEnabled = !article.Conveyors.First(d => c.Value.Number == d.Value).Locked;
            });

            // A null article speed falls back to the device default speed; for example, null with
            // a default of 60 shows 60. Catch weighers always lock speed.
            Speed.Populate(new Lockable<decimal?>(article.Speed.Value ?? _deviceDefaults.DefaultSpeed,
                _deviceDefaults.IsCatchWeigher ? true : article.Speed.Locked));
            OnAWI.SetValue(new ChangeableOptionItem<bool>(article.OnAWI, ChangeableString.Create(_commonTranslations, t => (article.OnAWI ? t.Yes : t.No))));
            NonMeasurableSpeedUnit.Populate(!_deviceDefaults.IsCatchWeigher ? article.NonMeasurableSpeedUnit : article.NonMeasurableSpeedUnit.SetLock(true));

            // Subscribing after population keeps the loaded values from raising AfterChange or
            // starting gross-weight or percentage queries.
            SubscribeToAfterChangeEvent();

            DynamicallyTested = article.DynamicallyTested;

            await Task.CompletedTask.ConfigureAwait(false);
        }

        /// <summary>
        /// Forwards any field change as a change of the whole article and refreshes validation
        /// status.
        /// </summary>
        private void PropertyAfterChange(object sender, AfterChangeEventArgs e)
        {
            AfterChange?.Invoke(this, new AfterChangeEventArgs());
            RaiseValidationStatusChanged();
        }

        /// <summary>
        /// Recomputes the percentage only when the gross weight has a value, which
        /// CalculatePercentOfDeviceCapacity requires.
        /// </summary>
        private async void NominalGrossweightAfterChange(object sender, AfterChangeEventArgs e)
        {
            if ((!(sender is NumericViewModelPropertyEx<decimal> tareWeight) || !tareWeight.Value.HasValue))
            {
                return;
            }
            await CalculatePercentOfDeviceCapacity().ConfigureAwait(true);
        }

        /// <summary>
        /// Recomputes gross weight from the new net weight, then reports the article as changed;
        /// unlike PropertyAfterChange, it does not raise a validation-status change.
        /// </summary>
        private async void NominalNetWeightAfterChange(object sender, AfterChangeEventArgs e)
        {
            if (!(sender is NumericViewModelPropertyEx<decimal>))
            {
                return;
            }
            await SetNominalGrossWeight().ConfigureAwait(false);
            AfterChange?.Invoke(this, new AfterChangeEventArgs());
        }

        /// <summary>
        /// Same flow as the net-weight handler, started by a tare-weight edit.
        /// </summary>
        private async void NominalTareWeightAfterChange(object sender, AfterChangeEventArgs e)
        {
            if (!(sender is NumericViewModelPropertyEx<decimal>))
            {
                return;
            }
            await SetNominalGrossWeight().ConfigureAwait(false);
            AfterChange?.Invoke(this, new AfterChangeEventArgs());
        }

        /// <summary>
        /// Sends net and tare to the mediator, using 0 for a missing value, along with the finest
        /// range's decimal places. It populates gross with ValueChangeEvents.Changed, and once Init
        /// has subscribed, gross weight's AfterChange reaches the handler that recomputes the
        /// percentage.
        /// </summary>
        internal async Task SetNominalGrossWeight()
        {
            var gross = await _mediator.Send(new GetGrossWeigthQuery
            {
                NominalNetWeight = NominalNetWeight.Value.GetValueOrDefault(),
                NominalTareWeight = NominalTareWeight.Value.GetValueOrDefault(),
                DecimalPlaces = _deviceDefaults.FinestRange.DecimalPlaces
            }).ConfigureAwait(true);
            NominalGrossWeight.Populate(gross, ValueChangeEvents.Changed);
        }

        /// <summary>
        /// Sends the device max capacity and the gross weight to the mediator; the gross weight
        /// must not be null, because .Value on an empty nullable throws InvalidOperationException.
        /// </summary>
        internal async Task CalculatePercentOfDeviceCapacity()
        {
            var precent = await _mediator.Send(new GetPercentOfCapacityQuery
            {
                MaxCapacity = _deviceDefaults.MaxCapacity,
                NominalGrossWeight = NominalGrossWeight.Value.Value
            }).ConfigureAwait(true);
            PercentOfDeviceCapacity.Populate(precent);
        }

        /// <summary>
        /// Managed cleanup runs only on the first call with disposing true; base.Dispose is still
        /// called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    Conveyors.Value.ForEach(x => x.Dispose());
                    UnsubscribeFromAfterChangeEvent();
                    RemoveValidables(Speed, TestLoadId, ArticleName, NominalNetWeight, NominalTareWeight, Length, Width, Height, CorrectionFactor, TargetThroughput, NonMeasurableSpeedUnit);
                    (ImageHandler as IDisposable)?.Dispose();
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Same as GetArticleDtoNoImage, plus the image bytes taken from the image handler.
        /// </summary>
        public ArticleDto GetArticleDto()
        {
            ArticleDto articleDto = GetArticleDtoNoImage();
            articleDto.ImageBytes = ImageHandler.GetImageBytes();

            return articleDto;
        }

        /// <summary>
        /// Conveyors holds only the numbers of checked conveyors, in the order the constructor
        /// built them, with the sum-scale conveyor last.
        /// </summary>
        public ArticleDto GetArticleDtoNoImage()
        {
            ArticleDto articleDto = new ArticleDto()
            {
                OrginalTestLoadId = OrginalTestLoadId,
                TestLoadId = TestLoadId.Value,
                Name = ArticleName.Value,
                CorrectionFactor = CorrectionFactor.Value,
                Height = Height.Value,
                Length = Length.Value,
                Width = Width.Value,
                RequiresEccentricityCalibration = RequiresEccentricityCalibration.Value,
                Speed = Speed.Value,
                NominalGrossweight = NominalGrossWeight.Value,
                NominalNetWeight = NominalNetWeight.Value,
                NominalTareWeight = NominalTareWeight.Value,
                TargetThroughput = TargetThroughput.Value,
                PercentOfDeviceCapacity = PercentOfDeviceCapacity.Value,
                Conveyors = new ReadOnlyCollection<int>(Conveyors.Value.Where(x => x.IsChecked.Value).Select(x => x.Value.Number).ToList()),
                OnAWI = OnAWI.Value.Value,
                NonMeasurableSpeedUnit = NonMeasurableSpeedUnit.Value
            };
            return articleDto;
        }

        /// <summary>
        /// Orders articles by percent of device capacity. Both values must be set, since .Value on
        /// an empty nullable throws, and any argument that is not an ArticleViewModel throws
        /// ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is ArticleViewModel article))
                throw new ArgumentException("Object is not ArticleViewModel");

            return PercentOfDeviceCapacity.Value.Value.CompareTo(article.PercentOfDeviceCapacity.Value.Value);
        }

    }
}
