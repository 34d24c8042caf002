/*
 * Creates and resumes TCC certificate workflows as overrides of CertificateWorkflowService. For a
 * new certificate, the state is built from an id made by the certificate id factory, and the run
 * starts the system workflow by name. For a resume, the state reuses the request's certificate id
 * with IsResumed set. The resume command is then sent, the workflow name is queried, and the
 * runtime resumes that workflow; any failure is logged and rethrown as ResumeCertificateException.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.Workflow;
using NorreRo.TCC.Exceptions;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.TCC.Application.Certificate.Commands;
using PRIRONOR.Certificates.TCC.Application.Workflow.Queries.GetWorkflowName;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.TCC.Workflow
{
    public class TccWorkflowFactory : CertificateWorkflowService<TccWorkflowState>
    {
        private readonly IRequestCourier _courier;
        private readonly IWorkflowRuntime _workflowRuntime;
        private readonly ICertificateIdFactory _certificateIdFactory;
        /// <summary>
        /// Defaults to the null logger, so the error logging in ResumeWorkflow works when no logger
        /// is assigned.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public TccWorkflowFactory(IRequestCourier courier, IWorkflowRuntime workflowRuntime, ICertificateIdFactory certificateIdFactory)
        {
            _courier = courier.ThrowIfNull(nameof(courier));
            _workflowRuntime = workflowRuntime.ThrowIfNull(nameof(workflowRuntime));
            _certificateIdFactory = certificateIdFactory.ThrowIfNull(nameof(certificateIdFactory));
        }

        /// <summary> A new certificate runs the system workflow from its first step. </summary>
        protected override Task StartWorkflow(TccWorkflowState state, CreateCertificateRequest request, CancellationToken cancellationToken)
        {
            // Always starts the system workflow; the request is not read here.
            return _workflowRuntime.RunWorkflow(state, Names.Workflows.System, cancellationToken);
        }

        protected override Task<TccWorkflowState> CreateNewWorkflowState(CreateCertificateRequest request,
                                                                         CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Two Value reads unwrap the factory's return down to the string that the state
            // constructor takes.
            return Task.FromResult(
                new TccWorkflowState(
                    _certificateIdFactory.CreateCertificateId(false, request.CertificateCode).Value.Value));
        }

        protected override Task<TccWorkflowState> ResumeState(
            ResumeCertificateRequest request,
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // No new id is made on resume: the request's certificate id is reused, and IsResumed
            // marks the state as resumed.
            return Task.FromResult(new TccWorkflowState(request.CertificateId)
                                       {
                                           IsResumed = true
                                       });
        }

        protected override async Task ResumeWorkflow(TccWorkflowState state,
                                                     ResumeCertificateRequest request,
                                                     CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Each step runs only if the one before succeeded: Bind sends the workflow name query
            // only after the resume command succeeds, and Tap resumes the runtime under the
            // returned name. TapError handles a failure from either send.
            await _courier.Send(new ResumeCertificateCommand(
                                    request.ArmDevice.Id, 
                                    request.CertificateId, 
                                    request.CertificatePath, 
                                    request.CertificateCode), cancellationToken)
                          .Bind(_ => _courier.Send(new GetWorkflowNameQuery(), cancellationToken))
                          .Tap(workflowName => _workflowRuntime.ResumeWorkflow(state, workflowName, cancellationToken))
                          .TapError(e =>
                          {
                              // The error is logged here because ResumeCertificateException is
                              // built without it and so carries no detail of the failure.
                              Logger.LogState(e);
                              throw new ResumeCertificateException();
                          })
                          .ConfigureAwait(false);
        }
    }
}
