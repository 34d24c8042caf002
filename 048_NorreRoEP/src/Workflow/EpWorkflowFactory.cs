/*
 * Supplies the EP-specific hooks of CertificateWorkflowService. It builds a fresh EpWorkflowState
 * for a new certificate or restores one for a resumed certificate, and hands the state to the
 * workflow runtime under the workflow name "EP". For a new certificate, CreateNewWorkflowState
 * builds the state and StartWorkflow runs it. For a resumed one, ResumeState stores the
 * certificate id, registers the certificate and audit-log storages, restores the saved state and
 * marks it resumed, and ResumeWorkflow continues it. A failure while running or resuming shows a
 * message box, logs the error with the certificate code and ends the process with exit code 1.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Castle.Core.Logging;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using MessageBox = Microsoft.Windows.Controls.MessageBox;

namespace NorreRo.EP.Workflow
{
    public class EpWorkflowFactory : CertificateWorkflowService<EpWorkflowState>
    {
        private readonly IWorkflowRuntime _workflowRuntime;
        private readonly ICertificateIdFactory _certificateIdFactory;
        private readonly IWorkflowStateStorageResolver<EpWorkflowState> _workflowStateStorageResolver;
        private readonly IStorageRegistry _storageRegistry;
        private readonly IModelStorageResolverFactory _storageResolverFactory;
        private readonly ICertificateIdStorage _certificateIdStorage;

        public EpWorkflowFactory(
            IWorkflowRuntime workflowRuntime,
            ICertificateIdFactory certificateIdFactory,
            IWorkflowStateStorageResolver<EpWorkflowState> workflowStateStorageResolver,
            IStorageRegistry storageRegistry,
            IModelStorageResolverFactory storageResolverFactory,
            ICertificateIdStorage certificateIdStorage)
        {
            _workflowRuntime = workflowRuntime ?? throw new ArgumentNullException(nameof(workflowRuntime));
            _certificateIdFactory = certificateIdFactory ?? throw new ArgumentNullException(nameof(certificateIdFactory));
            _workflowStateStorageResolver = workflowStateStorageResolver ?? throw new ArgumentNullException(nameof(workflowStateStorageResolver));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
            _storageResolverFactory = storageResolverFactory ?? throw new ArgumentNullException(nameof(storageResolverFactory));
            _certificateIdStorage = certificateIdStorage ?? throw new ArgumentNullException(nameof(certificateIdStorage));
        }

        /// <summary>
        /// Defaults to the null logger, so the Warn and Error calls below work even when no logger
        /// has been assigned; the public setter allows replacing it.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        protected override Task<EpWorkflowState> CreateNewWorkflowState(CreateCertificateRequest request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Wrapped in Task.FromResult because building the state is synchronous. The
            // certificate id comes from the id factory, given false and the request's certificate
            // code, and the device id is built from the arm device's id cast to int.
            return Task.FromResult(new EpWorkflowState(_certificateIdFactory.CreateCertificateId(false, request.CertificateCode).Value!.Value,
                DeviceId.Create((int)request.ArmDevice.Id).Value));
        }

        protected override async Task StartWorkflow(EpWorkflowState state, CreateCertificateRequest request, System.Threading.CancellationToken cancellationToken)
        {
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }

            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            try
            {
                // ConfigureAwait(true) resumes on the captured context, so the catch blocks below
                // show the MessageBox from that same context.
                await _workflowRuntime.RunWorkflow(state, "EP", cancellationToken).ConfigureAwait(true);
            }
            catch (DomainModelException ex)
            {
                // A domain validation failure shows its own message to the user, while any other
                // exception gets the generic text below. Both paths log with the certificate code
                // and end the process, so the method never returns normally after a failure.
                MessageBox.Show(
                    "Could not start certificate due to domain validation:\n" + ex.Message + "\nPlease contact Your administrator. \nProgram will end.",
                    "MiraCal+ startup error ", MessageBoxButton.OK);
                Logger.Error($"Domain error during {request.CertificateCode} startup", ex);
                // Environment.Exit terminates the whole process with code 1, not just this
                // workflow.
                System.Environment.Exit(1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Could not start certificate. Please contact Your administrator. \nProgram will end.",
                    "MiraCal+ startup error ", MessageBoxButton.OK);
                Logger.Error($"Error during {request.CertificateCode} startup", ex);
                System.Environment.Exit(1);
            }

        }

        protected override async Task<EpWorkflowState> ResumeState(ResumeCertificateRequest request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The certificate id is stored first, before either storage resolver is created and
            // registered.
            _certificateIdStorage.Store(request.CertificateId);

            var storageResolver = await _storageResolverFactory.CreateResolver<EpCertificate>(request.CertificateId,
                request.CertificateCode, request.CertificatePath, cancellationToken).ConfigureAwait(true);
            _storageRegistry.RegisterStorage(storageResolver);
            // The certificate's audit log beside its file goes on being written, as a new certificate's is.
            var auditPath = Path.Combine(Path.GetDirectoryName(request.CertificatePath), request.CertificateId + "_Audit" + Path.GetExtension(request.CertificatePath));
            // Example: a CertificatePath of certs/1234.json with id 1234 gives
            // certs/1234_Audit.json as the audit path, registered under the storage key
            // 1234_Audit.
            _storageRegistry.RegisterStorage(await _storageResolverFactory.CreateResolver<AuditLog>(request.CertificateId + "_Audit",
                request.CertificateCode, auditPath, cancellationToken).ConfigureAwait(true));

            // A null from TryRestore is logged as a warning and replaced by a default state built
            // from the request's certificate id and arm device id, so this method always returns a
            // state.
            var result = await _workflowStateStorageResolver.TryRestore(cancellationToken).ConfigureAwait(true);
            if (result == null)
            {
                Logger.Warn($"Couldn't resume state for {request.CertificateId}, using default one");
            }

            result ??= new EpWorkflowState(request.CertificateId, DeviceId.Create((int)request.ArmDevice.Id).Value);
            // IsResumed is set on restored and default states alike, so every state leaving this
            // method carries the flag.
            result.IsResumed = true;

            return result;
        }

        protected override async Task ResumeWorkflow(EpWorkflowState state, ResumeCertificateRequest request, System.Threading.CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            try
            {
                // Error handling mirrors StartWorkflow, including its startup wording, but this
                // calls the runtime's ResumeWorkflow; state is not null-checked here and is passed
                // on as given.
                await _workflowRuntime.ResumeWorkflow(state, "EP", cancellationToken).ConfigureAwait(true);
            }
            catch (DomainModelException ex)
            {
                MessageBox.Show(
                    "Could not start certificate due to domain validation:\n" + ex.Message + "\nPlease contact Your administrator. \nProgram will end.",
                    "MiraCal+ startup error ", MessageBoxButton.OK);
                Logger.Error($"Domain error during {request.CertificateCode} startup", ex);
                System.Environment.Exit(1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Could not start certificate. Please contact Your administrator. \nProgram will end.",
                    "MiraCal+ startup error ", MessageBoxButton.OK);
                Logger.Error($"Error during {request.CertificateCode} startup", ex);
                System.Environment.Exit(1);
            }
        }
    }
}
