/*
 * Sets up and launches the AWICC certificate workflow for new and resumed certificates, as the
 * hooks of the shared certificate workflow service. A new certificate gets a state built around an
 * id from the id factory. Its start sends the initial certificate data, and the spec data when the
 * state is not marked resumed, through the mediator. Failures are written into the state's
 * InitializationState. The run then goes either to "AWICC" or to "AWICC-VALIDATION". A resumed
 * certificate reuses the id from the request, sends a resume command and then resumes the "AWICC"
 * workflow.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.Engine.Workflow;

using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ApplySpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Repositories;

namespace NorreRo.AWICC.Workflow
{
    using NorreRo.AWICC.Workflow.AcknowledgeableValidation;

    public class AwiccWorkflowFactory : CertificateWorkflowService<AwiccWorkflowState>
    {
        #region Fields

        private readonly IWorkflowRuntime _workflowRuntime;

        private readonly ICertificateIdFactory _certificateIdFactory;

        private readonly IMediator _mediator;

        #endregion

        #region Constructors and Destructors

        public AwiccWorkflowFactory(
            IWorkflowRuntime workflowRuntime,
            ICertificateIdFactory certificateIdFactory,
            IMediator mediator,
            IAwiccProjectSettings awiccSettings)
            {
            _workflowRuntime = workflowRuntime ?? throw new ArgumentNullException(nameof(workflowRuntime));
            _certificateIdFactory = certificateIdFactory ?? throw new ArgumentNullException(nameof(certificateIdFactory));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));

            // The settings are only checked for null here; nothing from them is stored on the
            // instance.
            if (awiccSettings == null)
            {
                throw new ArgumentNullException(nameof(awiccSettings));
            }

        }
        #endregion

        #region Methods

        protected override Task<AwiccWorkflowState> CreateNewWorkflowState(CreateCertificateRequest request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The id comes from the id factory, fed with the request's certificate code and false
            // as its first argument. Two levels of Value are unwrapped to reach the string that
            // the state is built with.
            return Task.FromResult(new AwiccWorkflowState(_certificateIdFactory.CreateCertificateId(false, request.CertificateCode).Value.Value));
        }

        protected override Task<AwiccWorkflowState> ResumeState(ResumeCertificateRequest request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // No new id is made on resume: the state reuses the request's existing id. IsResumed
            // is set so that StartWorkflow skips applying spec data if it is given this state.
            return Task.FromResult(new AwiccWorkflowState(request.CertificateId) { IsResumed = true });
        }

        protected override async Task ResumeWorkflow(AwiccWorkflowState state, ResumeCertificateRequest request, CancellationToken cancellationToken)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The resume command carries the id, path and code from the request and is awaited
            // before the runtime resumes. The workflow therefore continues only after that command
            // has been sent.
            await _mediator.Send(
                new ResumeCertificateCommand(request.CertificateId, request.CertificatePath, request.CertificateCode),
                cancellationToken).ConfigureAwait(false);

            await _workflowRuntime.ResumeWorkflow(state, "AWICC", cancellationToken).ConfigureAwait(false);
        }

        protected override async Task StartWorkflow(AwiccWorkflowState state, CreateCertificateRequest request, CancellationToken cancellationToken)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // The customer id is formatted with the invariant culture, so the same number gives
            // the same string on any machine. If this command fails, TapError stores its error in
            // the state with wasCompleteSuccess false. Otherwise, and only when the state is not
            // resumed, the spec data command is sent, and any error from it is stored the same
            // way.
            var initResult = await
            _mediator.Send(
                new AddInitialCertificateDataCommand
                    {
                        ArmDeviceId = request.ArmDevice.Id,
                        AssignmentContactData = request.AssignmentContactData,
                        CertificateCode = request.CertificateCode,
                        ServiceProvider = request.ServiceProvider,
                        CustomerId = request.ArmDevice.CustomerId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                        CertificateId = state.CertificateId
                    },
                    cancellationToken).TapError(err => { state.InitializationState = (err, false); })
                .TapIf(_ => !state.IsResumed, async _ => await 
                                                          _mediator
                                                         .Send(new ApplySpecDataCommand(), cancellationToken)
                                                         .TapError(err => { state.InitializationState = (err.ToDialogMessages(), false); }))
                .ConfigureAwait(false);
            
            // The workflow definition is picked from initResult: a failed initialization runs
            // "AWICC-VALIDATION", so that the stored errors can be dealt with, and a success runs
            // "AWICC".
            await _workflowRuntime.RunWorkflow(state, initResult.IsFailure ? "AWICC-VALIDATION" : "AWICC", cancellationToken).ConfigureAwait(false);
        }

        #endregion
    }
}
