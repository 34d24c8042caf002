/*
 * Loads the certificate as soon as the view model initialises. It reads the current workflow state
 * from the state hook, builds a LoadCertificateCommand from that state and the injected resume
 * request, and sends the command through the request courier. The result is recorded as the view
 * model's notifications, and Accept always returns true, so the step asks nothing of the user.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.Screens.Start;
using NorreRo.Engine.Application.Commands;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.InitResume.ViewModel
{
    public class ResumeViewModel : HubValidableWizardViewModel
    {
        /// <summary>
        /// The request supplies the certificate data to load and is fixed for the life of the view
        /// model.
        /// </summary>
        private readonly ResumeCertificateRequest _resumeRequest;
        private readonly IWorkflowStateHook _stateHook;
        private readonly IRequestCourier _courier;

        public ResumeViewModel(
            ILogger logger,
            ResumeCertificateRequest resumeRequest,
            StartTranslations translations,
            IWorkflowStateHook stateHook,
            IRequestCourier courier)
            : base(logger, translations)
        {
            _resumeRequest = resumeRequest ?? throw new ArgumentNullException(nameof(resumeRequest));
            _stateHook = stateHook ?? throw new ArgumentNullException(nameof(stateHook));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
        }

        /// <summary>
        /// Init ignores the success flag returned by HandleAsCommand, so failures show only as
        /// notifications. When PrepareCommand returns null, nothing is sent.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            var command = PrepareCommand(_resumeRequest, _stateHook.GetState());
            if (command != null)
                await HandleAsCommand(command, cancellationToken);
        }

        /// <summary>
        /// Sends the command and shows its errors as the step's notifications; returns whether it
        /// succeeded.
        /// </summary>
        protected async Task<bool> HandleAsCommand(IRequest<Result<Unit, IValidationState>> command, CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) lets the rest of the method continue on the captured context,
            // so RegisterNotifiedResult runs where the await began.
            var result = await _courier.Send(command, cancellationToken).ConfigureAwait(true);
            return RegisterNotifiedResult(result);
        }

        /// <summary>
        /// The certificate id comes from the workflow state. Code, path, contact data, service
        /// provider, service order and device all come from the request. An override may build a
        /// different command, or return null to send none.
        /// </summary>
        protected virtual IRequest<Result<Unit, IValidationState>> PrepareCommand(
            ResumeCertificateRequest request,
            ICertificateWorkflowState state)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            if (state == null) throw new ArgumentNullException(nameof(state));

            var command = new LoadCertificateCommand()
            {
                ResumeCertificateData = new ResumeCertificateCandidate()
                {
                    CertificateId = state.CertificateId,
                    CertificateCode = request.CertificateCode,
                    CertificatePath = request.CertificatePath,
                    AssignmentContactData = request.AssignmentContactData,
                    ServiceProvider = request.ServiceProvider,
                    ServiceOrder = request.ServiceOrder,
                    ArmDevice = request.ArmDevice
                }
            };
            return command;
        }

        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            /* Nothing to do here; step is auto-accepted */
            return Task.FromResult(true);
        }
    }
}
