/*
 * Runs the workflow's start step. When the step initialises, it builds a create-certificate
 * command from the injected request and the current workflow state and sends it through the
 * request courier. It records the result as the step's notifications and, only on success, asks
 * navigation automation to move to the next step. Accept always returns true, so this step never
 * blocks leaving it. A subclass can change the command by overriding PrepareCommand; if the
 * override returns null, nothing is sent and no navigation happens.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM.Validators;
using NorreRo.Engine.Application.Commands;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;

namespace NorreRo.CommonUi.Screens.Start.ViewModel
{
  public class StartViewModel : HubValidableWizardViewModel
  {
    private readonly CreateCertificateRequest _createRequest;
    private readonly IWorkflowStateHook _stateHook;
    private readonly IRequestCourier _courier;
    private readonly INavigationAutomation _navigation;

    public StartViewModel(
      ILogger logger,
      CreateCertificateRequest createRequest,
      StartTranslations translations,
      IWorkflowStateHook stateHook,
      IRequestCourier courier,
      INavigationAutomation navigation) : base(logger, translations)
    {
      _createRequest = createRequest ?? throw new ArgumentNullException(nameof(createRequest));
      _stateHook = stateHook ?? throw new ArgumentNullException(nameof(stateHook));
      _courier = courier ?? throw new ArgumentNullException(nameof(courier));
      _navigation = navigation ?? throw new ArgumentNullException(nameof(navigation));
    }

    /// <summary>
    /// Creates the certificate as the step opens, then moves on to the next step once it exists.
    /// </summary>
    protected override async Task Init(CancellationToken cancellationToken)
    {
      var command = PrepareCommand(_createRequest, _stateHook.GetState());
      // The && short-circuits, so a null command is never sent. ConfigureAwait(true) resumes on
      // the captured context, so MoveNext runs on the caller's thread.
      if (command != null && await HandleAsCommand(command, cancellationToken).ConfigureAwait(true))
        await _navigation.MoveNext().ConfigureAwait(true);
    }

    /// <summary>
    /// Sends the command and shows its errors as the step's notifications; returns whether it
    /// succeeded.
    /// </summary>
    protected async Task<bool> HandleAsCommand(IRequest<Result<Unit, IValidationState>> command, CancellationToken cancellationToken)
    {
      var result = await _courier.Send(command, cancellationToken).ConfigureAwait(true);
      return RegisterNotifiedResult(result);
    }

    protected virtual IRequest<Result<Unit, IValidationState>> PrepareCommand(
      CreateCertificateRequest request, 
      ICertificateWorkflowState state)
    {
      // Both arguments are required. This default version throws instead of returning null, so
      // only an override can use a null return to skip creation.
      if (request == null) throw new ArgumentNullException(nameof(request));
      if (state == null) throw new ArgumentNullException(nameof(state));

      // CertificateId comes from the workflow state, while every other field is copied from the
      // create request.
      return new CreateCertificateCommand
      {
        CreateCertificateData = new CreateCertificateCandidate
        {
          CertificateId = state.CertificateId,
          CertificateCode = request.CertificateCode,
          AssignmentContactData = request.AssignmentContactData,
          ServiceProvider = request.ServiceProvider,
          ServiceOrder = request.ServiceOrder,
          ArmDevice = request.ArmDevice
        }
      };
    }

    protected override Task<bool> Accept(CancellationToken cancellationToken)
    {
      // There is nothing left to confirm here, because the certificate was already created during
      // Init.
      return Task.FromResult(true);
    }
  }
}
