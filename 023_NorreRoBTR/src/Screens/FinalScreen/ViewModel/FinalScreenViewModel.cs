/*
 * Drives the final wizard screen, which edits a calibration record's current test date, next test
 * date and remarks. Init loads the record with GetCalibrationInfoQuery, binds the three properties
 * to it, attaches one shared change handler to each, and then runs a first validation. Every later
 * edit reruns ValidateDataAsync, which combines the injected validator with the base wizard
 * checks. Only when both pass does it save the values with SetCalibrationInfoCommand. Accept saves
 * the same way and returns whether the command succeeded.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.BTR.Application.Certificate.Commands;
using PRIRONOR.Certificates.BTR.Application.Certificate.Queries;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;

namespace NorreRo.BTR.Screens.FinalScreen.ViewModel
{
  public class FinalScreenViewModel : HubValidableWizardViewModel
  {
    /// <summary>
    /// The same courier sends both the query that loads the record and the command that saves it.
    /// </summary>
    private readonly IRequestCourier _courier;
    private readonly IDataValidator<CalibrationInfoCandidate> _dataValidator;
    private readonly FinalScreenTranslations _translations;

    public ViewModelPropertyEx<DateTime> CurrentTestDate { get; }
    public ViewModelPropertyEx<DateTime?> NextTestDate { get; }
    /// <summary>
    /// This property is filled from the loaded options in Init. Unlike the three properties below,
    /// it is not added to the validables.
    /// </summary>
    public ViewModelProperty<DateTime> DisplayNextTestDateStart { get; } = new ViewModelProperty<DateTime>();
    public ViewModelPropertyEx<string> Remarks { get; }

    public FinalScreenViewModel(ILogger logger, IRequestCourier courier, IDataValidator<CalibrationInfoCandidate> dataValidator, FinalScreenTranslations translations) : base(logger, translations)
    {
      _courier = courier ?? throw new ArgumentNullException(nameof(courier));
      _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
      _translations = translations ?? throw new ArgumentNullException(nameof(translations));

      // Each property is built from its own name plus the translations. AddValidables then hands
      // all three to the base class so that its validation covers them.
      CurrentTestDate = new ViewModelPropertyEx<DateTime>(nameof(CurrentTestDate), _translations);
      NextTestDate = new ViewModelPropertyEx<DateTime?>(nameof(NextTestDate), _translations);
      Remarks = new ViewModelPropertyEx<string>(nameof(Remarks), _translations);

      AddValidables(CurrentTestDate, NextTestDate, Remarks);
    }

    protected override async Task Init(CancellationToken cancellationToken)
    {
      var calibrationInfo = await _courier.Send(new GetCalibrationInfoQuery(), cancellationToken).ConfigureAwait(false);
      // Tap runs only when the query succeeded. On failure, DisplayNextTestDateStart keeps its
      // default DateTime.
      calibrationInfo.Tap(info =>
      {
        DisplayNextTestDateStart.SetValue(info.Options.DisplayNextTestDateStart);
      });
      
      // Finally runs on both success and failure. The properties are therefore bound and the
      // handlers attached even when loading failed, and RegisterNotifiedResult passes any load
      // error to the screen.
      calibrationInfo.Finally(info =>
      {
        CurrentTestDate.RegisterValidatedResult(calibrationInfo, r => r.CurrentTestDate);
        CurrentTestDate.AfterChange += CalibrationInfo_AfterChangeAsync;

        NextTestDate.RegisterValidatedResult(calibrationInfo, r => r.NextTestDate);
        NextTestDate.AfterChange += CalibrationInfo_AfterChangeAsync;

        Remarks.RegisterValidatedResult(calibrationInfo, r => r.Remarks);
        Remarks.AfterChange += CalibrationInfo_AfterChangeAsync;
        
        RegisterNotifiedResult(calibrationInfo);
      });

      // This validation runs after the handlers are attached, so errors for the loaded values
      // appear immediately.
      await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
    }

    public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
    {
      // The candidate is rebuilt from the current property values on each call, so the validator
      // checks what is currently on screen.
      var context = new CalibrationInfoCandidate
      {
        CurrentTestDate = CurrentTestDate,
        NextTestDate = NextTestDate,
        Remarks = Remarks
      };
      // Finally registers the validator's response on all three properties whether validation
      // passed or failed, which replaces earlier error states.
      var result = (await _dataValidator.ValidateAsync(context, cancellationToken).ConfigureAwait(false))
        .Finally(response =>
        {
          CurrentTestDate.RegisterValidatedResult(response);
          NextTestDate.RegisterValidatedResult(response);
          Remarks.RegisterValidatedResult(response);

          RegisterNotifiedResult(response);
        });
      // The base check is awaited before the && below, so it runs even when the validator failed.
      // The method returns true only if both checks pass.
      var hubWizardValidationResult = await base.ValidateDataAsync(cancellationToken)
        .ConfigureAwait(false);

      return result.IsSuccess && hubWizardValidationResult;
    }

    /// <summary>
    /// The handler is async void because it is an event handler. It passes the default token, so a
    /// save started here cannot be cancelled. If validation fails, nothing is sent and the stored
    /// record is left unchanged.
    /// </summary>
    private async void CalibrationInfo_AfterChangeAsync(object sender, AfterChangeEventArgs e)
    {
      var isValid = await ValidateDataAsync(default(CancellationToken)).ConfigureAwait(false);
      if (isValid)
      {
        await SendSetCalibrationInfoCommand(default(CancellationToken)).ConfigureAwait(false);
      }
    }

    private async Task<bool> SendSetCalibrationInfoCommand(CancellationToken cancellationToken)
    {
      var info = new CalibrationInfoCandidate
      {
        CurrentTestDate = CurrentTestDate,
        NextTestDate = NextTestDate,
        Remarks = Remarks,
      };

      // The command's result is also registered on each property, so errors reported by the save
      // appear next to the matching fields.
      var result = await _courier.Send(new SetCalibrationInfoCommand
      {
        CalibrationInfo = info
      }, cancellationToken).ConfigureAwait(false);

      CurrentTestDate.RegisterValidatedResult(result);
      NextTestDate.RegisterValidatedResult(result);
      Remarks.RegisterValidatedResult(result);
      RegisterNotifiedResult(result);

      return result.IsSuccess;
    }

    /// <summary>
    /// Accepting the screen saves the values once more, and the command's success becomes the
    /// accept result.
    /// </summary>
    protected override Task<bool> Accept(CancellationToken cancellationToken)
    {
      return SendSetCalibrationInfoCommand(cancellationToken);
    }
  }
}
