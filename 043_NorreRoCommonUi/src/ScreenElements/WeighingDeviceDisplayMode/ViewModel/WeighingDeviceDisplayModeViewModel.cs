/*
 * A screen-element view model that edits a weighing device's display mode and its high-resolution
 * value. Initialize loads the current settings through the request courier, fills both properties
 * and then validates them. A change to either property re-runs ValidateDataAsync, which builds a
 * candidate from both values, registers the result on each property and combines it with the base
 * validation. A change of display mode first re-evaluates whether the high-resolution field is
 * enabled and clears it when it is not. Save sends the set command only when either property is
 * dirty.
 */
namespace NorreRo.CommonUi.ScreenElements.WeighingDeviceDisplayMode.ViewModel
{
  using Castle.Core.Logging;
  using CSharpFunctionalExtensions;
  using MediatR;
  using NorreRo.Common.Application;
  using NorreRo.Engine.Extensions;
  using NorreRo.Engine.ViewModels;
  using NorreRo.Engine.Workflow.Screen;
  using PRIRONOR.Certificates.DDD.Core.Application.Base;
  using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
  using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Commands;
  using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
  using PRIRONOR.Certificates.Shared.Domain.Device;
  using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
  using PRIRONOR.Certificates.Shared.Types;
  using System;
  using System.Threading;
  using System.Threading.Tasks;


  public class WeighingDeviceDisplayModeViewModel : HubValidableModel, IScreenElement
  {
    private readonly IDataValidator<WeighingDeviceDisplayModeCandidate> _dataValidator;
    private readonly IRequestCourier _courier;
    /// <summary>
    /// Makes Dispose idempotent, so the event handlers are detached only once.
    /// </summary>
    private bool _isDisposed;


    public WeighingDeviceDisplayModeViewModel(ILogger logger, IDataValidator<WeighingDeviceDisplayModeCandidate> dataValidator, WeighingDeviceDisplayModeTranslations translations, IRequestCourier courier)
      : base(logger, translations)
    {
      this._dataValidator = dataValidator ?? throw new ArgumentNullException("dataValidator");
      this._courier = courier ?? throw new ArgumentNullException("courier");

      this.DisplayMode = new ViewModelPropertyEx<DeviceDisplayMode>("DisplayMode", translations);
      this.HighResolutionValue = new NumericViewModelPropertyEx<decimal>("HighResolutionValue", translations);

      // Sets the initial enabled state before any handler is attached, so clearing the value here
      // runs no validation.
      this.CheckHighResolutionValueEnabled();

      this.DisplayMode.AfterChange += this.DisplayModeOnAfterChange;
      this.HighResolutionValue.AfterChange += this.AfterChange;

      // Marks the high-resolution value for revalidation whenever the mode changes, because its
      // validity depends on the selected mode.
      this.HighResolutionValue.ValidateAfterChangeOf(this.DisplayMode);

      this.AddValidables(this.HighResolutionValue, this.DisplayMode);
    }


    public ViewModelPropertyEx<DeviceDisplayMode> DisplayMode { get; }

    public NumericViewModelPropertyEx<decimal> HighResolutionValue { get; }


    /// <summary>
    /// Re-validates after each edit of the high-resolution value; the outcome reaches the UI
    /// through RegisterValidatedResult, so the returned bool is ignored.
    /// </summary>
    private async void AfterChange(object sender, PRIRONOR.WPF.MVVM.AfterChangeEventArgs e)
    {
      await this.ValidateDataAsync(default(CancellationToken)).ConfigureAwait(true);
    }

    /// <summary>
    /// The enabled state is updated before validation runs, so after a switch to Normal the cleared
    /// value, not the old one, is what gets validated.
    /// </summary>
    private async void DisplayModeOnAfterChange(object sender, PRIRONOR.WPF.MVVM.AfterChangeEventArgs e)
    {
      this.CheckHighResolutionValueEnabled();

      await this.ValidateDataAsync(default(CancellationToken)).ConfigureAwait(true);
    }

    private void CheckHighResolutionValueEnabled()
    {
      // The field is enabled only when the mode selector is enabled and the mode is not Normal;
      // for example, Normal disables it.
      this.HighResolutionValue.IsEnabled = this.DisplayMode.IsEnabled && this.DisplayMode.Value != DeviceDisplayMode.Normal;

      if (!this.HighResolutionValue.IsEnabled)
      {
        // Clearing the value keeps a hidden value out of both the validation candidate and the
        // saved command.
        this.HighResolutionValue.SetValue((decimal?)null, PRIRONOR.WPF.MVVM.ValueChangeEvents.None);
      }
    }

    public override async Task Initialize(CancellationToken cancellationToken)
    {
      // TapError hands a failed query result to AppendNotifiedResult, while Tap populates the
      // properties only when the query succeeds.
      await this._courier.Send(new GetWeighingDeviceDisplayModeQuery(), cancellationToken)
          .TapError(this.AppendNotifiedResult)
          .Tap((queryResult) =>
          {
            this.DisplayMode.InitialPopulate(queryResult.DisplayMode);
            this.HighResolutionValue.InitialPopulate(queryResult.HighResolutionValue.Value);
          })
        .ConfigureAwait(true);

      // Runs whether or not the query succeeded, so the fields always show a validation state
      // after loading.
      await this.ValidateDataAsync(cancellationToken).ConfigureAwait(true);
    }

    public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
    {
      var dataValidation = await this._dataValidator
        .ValidateAsync(
          new WeighingDeviceDisplayModeCandidate
          {
            DisplayType = this.DisplayMode.Value,
            HighResolutionValue = Numeric.Create(this.HighResolutionValue.Value)
          },
          cancellationToken)
        .ConfigureAwait(true);

      // Finally passes the result to the lambda on both success and failure, so both properties
      // always record the current errors or clear them.
      var isSuccessful = dataValidation.Finally((resp) =>
      {
        this.DisplayMode.RegisterValidatedResult(resp);
        this.HighResolutionValue.RegisterValidatedResult(resp);

        return resp;
      }).IsSuccess;

      // The non-short-circuit & makes the base validation run even when this validation failed;
      // for example, false & true still awaits the base call and returns false.
      return isSuccessful & await base.ValidateDataAsync(cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Sends the same candidate shape used for validation and registers the command result on both
    /// fields, so errors returned by the save appear on them.
    /// </summary>
    private async Task<bool> SendCommand(CancellationToken cancellationToken)
    {
      var result = await this._courier.Send(
        new SetWeighingDeviceDisplayModeCommand
        {
          DisplayMode = new WeighingDeviceDisplayModeCandidate
          {
            DisplayType = this.DisplayMode.Value,
            HighResolutionValue = Numeric.Create(this.HighResolutionValue.Value)
          }
        },
        cancellationToken).ConfigureAwait(true);

      this.DisplayMode.RegisterValidatedResult(result);
      this.HighResolutionValue.RegisterValidatedResult(result);

      return result.IsSuccess;
    }

    public Task<bool> Save(CancellationToken cancellationToken)
    {
      // When neither property has changed, no command is sent and the save counts as successful.
      if (this.DisplayMode.IsDirty || this.HighResolutionValue.IsDirty)
      {
        return this.SendCommand(cancellationToken);
      }

      return Task.FromResult(true);
    }

    /// <summary>
    /// Detaches the handlers attached in the constructor only when disposing is true; the base
    /// Dispose is called on every call.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!this._isDisposed)
      {
        if (disposing)
        {
          this.RemoveValidables(this.HighResolutionValue);

          this.DisplayMode.AfterChange -= this.DisplayModeOnAfterChange;
          this.HighResolutionValue.AfterChange -= this.AfterChange;
        }

        this._isDisposed = true;
      }

      base.Dispose(disposing);
    }
  }
}
