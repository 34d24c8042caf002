/*
 * Holds the editable details of an external static scale (manufacturer, serial number, last
 * calibration date, readability and heaviest load), applies validation rules to them, and moves
 * them between the UI and the application through MediatR. Initialize loads the stored values and
 * the device's finest range. The readability rule compares against that range, so Initialize must
 * run before readability can validate. A readability change is announced through
 * ReadabilityChanged and, while the whole model is valid, is also sent on its own. Save sends the
 * whole set and refuses to run while any validated property fails.
 */
namespace NorreRo.AWICC.Screens.ExternalStaticScale.ViewModel
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;

    using Castle.Core.Logging;

    using MediatR;

    using NorreRo.Engine.ViewModels;

    using PRIRONOR.Certificates.AWICC.Application.Device.Queries;
    using PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands;
    using PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;
    using PRIRONOR.WPF.MVVM.Validators;

    public class ExternalScaleInfoViewModel : HubValidableModel
    {
        /// <summary>
        /// Maximum lengths enforced by the NotLongerThan rules and inserted into their error
        /// messages.
        /// </summary>
        private const int MaxManufacturerLength = 30;
        private const int MaxSerialNumberLength = 40;

        private readonly IMediator _mediator;
        private readonly WeakEventSource<ValueChangedEventArgs<decimal>> _readabilityChangedEventSource;

        /// <summary>
        /// Loaded in Initialize. Until then it is null, the readability rule compares against null
        /// and gets false, so every readability fails.
        /// </summary>
        private DeviceRange _deviceFinestRange;

        public ExternalScaleInfoViewModel(ILogger logger,
                                          IMediator mediator,
                                          ExternalStaticScaleTranslations translation)
            : base(logger, translation, null)
        {
            _readabilityChangedEventSource = new WeakEventSource<ValueChangedEventArgs<decimal>>();

            Manufacturer = new ViewModelProperty<string>();
            SerialNumber = new ViewModelProperty<string>();
            LastCalibrationDate = new ViewModelProperty<DateTime?>();
            Readability = new NumericViewModelProperty<decimal>();
            HeaviestLoad = new NumericViewModelProperty<decimal>();

            _mediator = mediator;

            // Each chain stops at the first failing rule, so an empty value reports only the
            // required message and not the length one as well.
            Manufacturer.NotNullOrEmpty(ChangeableString.Create(translation, x => x.DeviceManufacturerRequired), OnErrorBehavior.StopOnFirstFailed)
                        .NotLongerThan(MaxManufacturerLength,
                                       ChangeableString.Create(translation,
                                                               x => string.Format(CultureInfo.CurrentCulture,
                                                                                x.DeviceManufacturerTooLongFormat,
                                                                                MaxManufacturerLength)),
                                       OnErrorBehavior.StopOnFirstFailed);

            SerialNumber.NotNullOrEmpty(ChangeableString.Create(translation, x => x.SerialNumberRequired), OnErrorBehavior.StopOnFirstFailed)
                        .NotLongerThan(MaxSerialNumberLength,
                                       ChangeableString.Create(translation,
                                                               x => string.Format(CultureInfo.CurrentCulture,
                                                                                x.SerialNumberTooLongFormat,
                                                                                MaxSerialNumberLength)),
                                       OnErrorBehavior.StopOnFirstFailed);

            // A value must be above zero and no coarser than the finest range's readability. With
            // 0.01 there, 0.005 and 0.01 pass, while 0 and 0.02 fail.
            Readability.NotNull(ChangeableString.Create(translation, x => x.DeviceResolutionRequired), OnErrorBehavior.StopOnFirstFailed)
                       .Must(readability => readability > 0 &&
                                            readability <= _deviceFinestRange?.Readability,
                             ChangeableString.Create(translation, x => x.DeviceResolutionInvalid),
                             OnErrorBehavior.StopOnFirstFailed);

            // Runs after each change; when the value is cleared, the format update, the event and
            // the command are all skipped.
            Readability.AfterChange += (sender, args) =>
            {
                if (Readability.Value.HasValue)
                {
                    Readability.FormatString = Readability.Value.Value.GetFullFormatString();
                    _readabilityChangedEventSource.Raise(this, new ValueChangedEventArgs<decimal>(Readability.Value.Value));

                    // This checks the validity of the whole model, not just this property. The
                    // send is not awaited, so the handler does not wait for the command to finish.
                    if (IsValid)
                    {
                        _mediator.Send(new ModifyExternalScaleReadabilityCommand { Readability = Readability.Value.Value },
                                             CancellationToken.None);
                    }
                }
            };

            HeaviestLoad.AfterChange += (sender, args) =>
            {
                if (HeaviestLoad.Value.HasValue)
                {
                    HeaviestLoad.FormatString = HeaviestLoad.Value.Value.GetFullFormatString();
                }
            };

            // These make up IsValid; HeaviestLoad is not among them, so IsValid ignores it.
            AddValidables(Manufacturer, SerialNumber, LastCalibrationDate, Readability);
        }

        /// <summary>
        /// Subscriptions are passed to the event source that the Readability handler raises.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<decimal>> ReadabilityChanged
        {
            add
            {
                _readabilityChangedEventSource.Subscribe(value);
            }
            remove
            {
                _readabilityChangedEventSource.Unsubscribe(value);
            }
        }

        public ViewModelProperty<string> Manufacturer { get; }

        public ViewModelProperty<string> SerialNumber { get; }

        public ViewModelProperty<DateTime?> LastCalibrationDate { get; }

        public NumericViewModelProperty<decimal> Readability { get; }

        public NumericViewModelProperty<decimal> HeaviestLoad { get; }

        public MassUnitOfMeasure UnitOfMeasure { get; private set; }

        /// <summary>
        /// Awaits each query in turn with ConfigureAwait(true), so the property sets resume on the
        /// captured context.
        /// </summary>
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            var data = await _mediator.Send(new GetExternalScaleDeviceInfoQuery(), cancellationToken).ConfigureAwait(true);

            Manufacturer.Value = data.Manufacturer;
            SerialNumber.Value = data.SerialNumber;
            LastCalibrationDate.Value = data.LastCalibrationDate;
            // Setting Readability runs its AfterChange handler, and on the first load the finest
            // range is still unset at this point.
            Readability.Value = data.Readability;
            UnitOfMeasure = data.UnitOfMeasure;

            _deviceFinestRange = await _mediator.Send(new GetDeviceFinestRangeQuery(), cancellationToken).ConfigureAwait(true);

            // Re-checks readability now that the finest range is known, since the value was set
            // before the range it is compared with was loaded.
            Readability.Validate();

            var response = await _mediator.Send(new GetHeaviestDynamicTestLoadQuery(), cancellationToken).ConfigureAwait(true);

            // The heaviest load comes from the dynamic test load data, not from the scale info
            // query.
            HeaviestLoad.Value = response.Article.NominalMass;
        }

        public async Task Save(CancellationToken cancellationToken)
        {
            // Guarding validity also guarantees that Readability has a value, because its NotNull
            // rule feeds IsValid, so Readability.Value.Value below cannot throw.
            if (!IsValid)
            {
                throw new InvalidOperationException("Model is invalid");
            }

            await _mediator.Send(new SetExternalScaleDeviceInfoCommand
                                 {
                                     Manufacturer = Manufacturer.Value,
                                     SerialNumber = SerialNumber.Value,
                                     LastCalibrationDate = LastCalibrationDate.Value,
                                     Readability = Readability.Value.Value,
                                     HeaviestLoad = HeaviestLoad.Value.Value,
                                     UnitOfMeasure = UnitOfMeasure
                                 },
                                 cancellationToken).ConfigureAwait(true);
        }
    }
}
