using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.Workflow
{
    /// <summary>
    /// Base service for implementing certificate-related basic logic
    /// </summary>
    public abstract class CertificateWorkflowService<TState> : ICertificateWorkflowService
        where TState : CertificateWorkflowState
    {
        /// <summary>
        /// Creates the new workflow state from the request that must be used in all new workflow methods
        /// </summary>
        /// <param name="request">Request from the user that contains all information required to start a workflow</param>
        protected abstract Task<TState> CreateNewWorkflowState(
            CreateCertificateRequest request, CancellationToken cancellationToken);

        /// <summary>
        /// Starts the new workflow with the <see cref="TState"/> state provided
        /// </summary>
        /// <param name="state">A newly created workflow state from the <see cref="CreateNewWorkflowState"/> method</param>
        /// <param name="request">Full request from the user that was used to start the workflow</param>
        protected abstract Task StartWorkflow(
            TState state, CreateCertificateRequest request, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the existing workflow state by the workflow identifier provided in the request <see cref="ResumeCertificateRequest"/>
        /// </summary>
        /// <param name="request">Request from the user that contains the workflow identifier to restore the workflow state</param>
        protected abstract Task<TState> ResumeState(
            ResumeCertificateRequest request, CancellationToken cancellationToken);

        /// <summary>
        /// Resumes the existing workflow with the <see cref="TState"/> state by restored from the <see cref="ResumeState"/> method
        /// </summary>
        /// <param name="state">A not null state that corresponds to an existing workflow and restored from the database</param>
        /// <param name="request">Full request from the user that was used to resume the previously created workflow</param>
        protected abstract Task ResumeWorkflow(
            TState state, ResumeCertificateRequest request, CancellationToken cancellationToken);

        /// <inheritdoc cref="ICertificateWorkflowService.CreateAndRunCertificate"/>
        public async Task CreateAndRunCertificate(CreateCertificateRequest request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // ConfigureAwait(true) keeps continuations on the captured context, so steps run on
            // the UI thread when called from WPF.
            var state = await CreateNewWorkflowState(request, cancellationToken).ConfigureAwait(true);
            // The state from CreateNewWorkflowState is passed straight on; it is not null-checked
            // here.
            await StartWorkflow(state, request, cancellationToken).ConfigureAwait(true);
        }

        /// <inheritdoc cref="ICertificateWorkflowService.ResumeAndRunCertificate"/>
        public async Task ResumeAndRunCertificate(ResumeCertificateRequest request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // ResumeState must return a non-null state, as ResumeWorkflow expects one for an
            // existing workflow; no check is made here.
            var state = await ResumeState(request, cancellationToken).ConfigureAwait(true);
            await ResumeWorkflow(state, request, cancellationToken).ConfigureAwait(true);
        }
    }
}
