/*
 * Represents one measuring range of a conveyor: capacity, readability, verification value and mass
 * unit are shown read-only, while the high-resolution value is editable. After Initialize
 * subscribes to that value, each change is sent through the request courier as a command tagged
 * with the range and conveyor numbers. The command result is passed on to
 * AfterHighResolutionChanged listeners. Validation errors for the value are picked out by matching
 * the property name and both numbers.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionByRangeValue;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Application.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.Device.ViewModel;

public class DeviceCapacityViewModel : HubValidableModel
{
    private bool _isDisposed;
    private IRequestCourier _requestCourier;

    /// <summary>
    /// This format is passed to Numeric for the capacity. For decimal, G29 writes all significant
    /// digits without trailing zeros, so 15.000 becomes 15.
    /// </summary>
    private const string _format = "G29";

    public IChangeableString Header { get; }

    public FormattedReadOnlyViewModelProperty<decimal> Capacity { get; }

    public NumericViewModelPropertyEx<decimal> HighResolutionValue { get; }

    public FormattedReadOnlyViewModelProperty<decimal> Readability { get; }

    public FormattedViewModelProperty<decimal?> Verification { get; }

    public ViewModelProperty<string> MassUnitOfMeasure { get; }

    public int ConveyorNumber { get; }

    public int Number { get; set; }

    public event EventHandler? AfterHighResolutionChanged;

    public DeviceCapacityViewModel(ILogger logger, DeviceTranslations translation, RangeInfoDto range, string massUnitOfMeasure, int conveyorNumber, IRequestCourier requestCourier) : base(logger, translation)
    {
        _ = range ?? throw new ArgumentNullException(nameof(range));
        Header = ChangeableString.Create(translation, tran => string.Format(CultureInfo.CurrentCulture, tran.RangeFormat, range.Number));
        Capacity = new FormattedReadOnlyViewModelProperty<decimal>((decimal)new Numeric(range.Capacity, _format));
        // Readability is rounded at its last significant non-zero fractional digit and shown with
        // a format string built from the same value.
        Readability = new FormattedReadOnlyViewModelProperty<decimal>(new Numeric(range.D, range.D.GetLastSignificantNonZeroFractionalDigitPosition()).RoundedValue)
        {
            FormatString = range.D.CreateFullFormatString()
        };
        MassUnitOfMeasure = new ViewModelProperty<string>(massUnitOfMeasure);
        Verification = new FormattedViewModelProperty<decimal?>(ViewModelPropertyOptions.Bindable);
        // A range without E gets an empty format and a null verification value.
        Verification.FormatString = range.E is not null ? range.E.Value.CreateFullFormatString() : string.Empty;
        Verification.Init(range.E is not null ? new Numeric(range.E.Value, range.E.Value.GetLastSignificantNonZeroFractionalDigitPosition()).RoundedValue : null);
        // The filter keeps only validation errors raised for this property, this conveyor and this
        // range.
        HighResolutionValue = new NumericViewModelPropertyEx<decimal>(ByPropertyAndRangeConveyorNumbers(nameof(HighResolutionValue)), translation, ViewModelPropertyOptions.Bindable);
        // The value is set here, before Initialize attaches the change handler, so the value from
        // the device record is not sent back as a command.
        HighResolutionValue.Value = range.HighResolutionValue;
        Number = range.Number;
        ConveyorNumber = conveyorNumber;

        _requestCourier = requestCourier ?? throw new ArgumentNullException(nameof(requestCourier));
    }

    protected override void Dispose(bool disposing)
    {
        if (!_isDisposed)
        {
            if (disposing)
            {
                // Removing a handler that was never attached does nothing, so Dispose also works
                // when Initialize never ran.
                HighResolutionValue.AfterValueChange -= HighResolutionValue_AfterValueChange;
                this.RemoveValidables(HighResolutionValue);
            }

            _isDisposed = true;
        }

        base.Dispose(disposing);
    }

    public override Task Initialize(CancellationToken cancellationToken)
    {
        // Until this runs, edits to HighResolutionValue send no command, and calling it twice
        // would attach the handler twice and send each edit twice.
        HighResolutionValue.AfterValueChange += HighResolutionValue_AfterValueChange;
        this.AddValidables(HighResolutionValue);
        return Task.CompletedTask;
    }

    private async void HighResolutionValue_AfterValueChange(object? sender, PRIRONOR.WPF.MVVM.AfterValueChangeEventArgs<decimal?> e)
    {
        // The command carries the range Number and the ConveyorNumber, so only this conveyor's range changes.
        var result = await _requestCourier.Send(new SetHighResolutionValueByRangeValueCommand(e.Value, Number, ConveyorNumber));

        // Listeners receive the edited value together with the command result.
        AfterHighResolutionChanged?.Invoke(this, new PRIRONOR.WPF.MVVM.AfterValueChangeEventArgs<decimal?>(e.Value, result));
    }

    private Func<ValidationError, bool> ByPropertyAndRangeConveyorNumbers(string propertyName)
    {
        return new Func<ValidationError, bool> ((err) => 
        {
            // Attributes are expected in the order conveyor number, then range number, and a null
            // attribute list or one with fewer than two entries never matches. For example, an
            // error on HighResolutionValue with attributes 2 and 1 belongs to range 1 of conveyor
            // 2. Number and ConveyorNumber are read when the filter runs, not when it is built.
            return err.PropertyName == propertyName && err.Attributes?.ElementAtOrDefault(0)?.Equals(ConveyorNumber) == true && err.Attributes?.ElementAtOrDefault(1)?.Equals(Number) == true;
        });
    }

    public Task<bool> Save(CancellationToken cancellationToken)
    {
        return Task.FromResult(true);
    }
}
