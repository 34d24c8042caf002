using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Workflow;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The module's certificate service (the workflow factory): it creates or resumes the certificate and
    /// picks the workflow the runtime runs.
    /// </summary>
    public sealed class AwiccWorkflowFactoryTests : IDisposable
    {
        /// <summary> The host's workflow runtime: records the workflows it is asked to run. </summary>
        private sealed class Runtime : IWorkflowRuntime
        {
            public List<(string Name, CertificateWorkflowState State, bool Resumed)> Runs { get; } = new();

            public Task<WorkflowResult> RunWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
            {
                Runs.Add((name, state, false));
                return Task.FromResult(WorkflowResult.Finished);
            }

            public Task<WorkflowResult> ResumeWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
            {
                Runs.Add((name, state, true));
                return Task.FromResult(WorkflowResult.Finished);
            }

            public Task<WorkflowResult> RunDialog<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
                => throw new NotSupportedException();
        }

        private readonly AwiccHost _host = new AwiccHost();
        private readonly Runtime _runtime = new Runtime();

        public void Dispose() => _host.Dispose();

        private AwiccWorkflowFactory NewFactory() => new AwiccWorkflowFactory(_runtime, _host.Container.Resolve<ICertificateIdFactory>(),
            _host.Container.Resolve<IMediator>(), _host.Container.Resolve<IAwiccProjectSettings>());

        [Fact]
        public async Task A_new_certificate_is_created_for_its_device_and_runs_the_AWICC_workflow()
        {
            await NewFactory().CreateAndRunCertificate(new CreateCertificateRequest
            {
                ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device { Id = 42, CustomerId = 7 }, CertificateCode = "AWICC", ServiceProvider = "SP-1"
            }, CancellationToken.None);

            var run = Assert.Single(_runtime.Runs);
            Assert.Equal("AWICC", run.Name);
            Assert.True(((AwiccWorkflowState)run.State).InitializationState.wasCompleteSuccess);
            Assert.True((await _host.Mediator.Send(new GetCertificateStageQuery())).IsSuccess);
        }

        [Fact]
        public async Task A_certificate_that_cannot_be_created_runs_the_validation_workflow_with_the_errors_in_its_state()
        {
            await NewFactory().CreateAndRunCertificate(new CreateCertificateRequest
            {
                ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device { Id = 99, CustomerId = 7 }, CertificateCode = "AWICC", ServiceProvider = "SP-1"
            }, CancellationToken.None);

            var run = Assert.Single(_runtime.Runs);
            Assert.Equal("AWICC-VALIDATION", run.Name);
            var initialization = ((AwiccWorkflowState)run.State).InitializationState;
            Assert.False(initialization.wasCompleteSuccess);
            Assert.NotEmpty(initialization.errors.ToErrors());
        }

        [Fact]
        public async Task A_resumed_certificate_runs_the_AWICC_workflow_in_resume_over_its_stored_data()
        {
            await NewFactory().CreateAndRunCertificate(new CreateCertificateRequest
            {
                ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device { Id = 42, CustomerId = 7 }, CertificateCode = "AWICC", ServiceProvider = "SP-1"
            }, CancellationToken.None);
            var id = _runtime.Runs[0].State.CertificateId;

            await NewFactory().ResumeAndRunCertificate(new ResumeCertificateRequest
            {
                ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device { Id = 42, CustomerId = 7 }, CertificateId = id, CertificateCode = "AWICC",
                CertificatePath = _host.CertificatesFolder
            }, CancellationToken.None);

            var resumed = _runtime.Runs[1];
            Assert.Equal(("AWICC", true, id), (resumed.Name, resumed.Resumed, resumed.State.CertificateId));
            Assert.True(((AwiccWorkflowState)resumed.State).IsResumed);
        }
    }
}
