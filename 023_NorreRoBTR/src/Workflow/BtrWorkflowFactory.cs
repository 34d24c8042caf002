/*
 * Creates and starts BTR certificate workflows. For a new certificate, CreateNewWorkflowState
 * builds a BtrWorkflowState from a freshly created certificate id and the request's arm device.
 * StartWorkflow then hands that state to the workflow runtime under the name "BTR". Any exception
 * during that start shows a message box, is logged with the certificate code, and ends the process
 * with exit code 1. On the resume path, ResumeState stores the certificate id and registers the
 * certificate's storage before restoring state, and then raises NotSupportedException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Castle.Core.Logging;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;

namespace NorreRo.BTR.Workflow
{
    public class BtrWorkflowFactory : CertificateWorkflowService<BtrWorkflowState>
    {
        /// <summary>
        /// Exit code passed to Environment.Exit whenever starting or resuming a certificate fails.
        /// </summary>
        private const int EXIT_FAILURE = 1;

        public BtrWorkflowFactory(
            IRequestCourier courier, 
            IWorkflowRuntime workflowRuntime,
            ICertificateIdFactory certificateIdFactory,
            IWorkflowStateStorageResolver<BtrWorkflowState> workflowStateStorageResolver,
            IStorageRegistry storageRegistry,
            IModelStorageResolverFactory storageResolverFactory,
            ICertificateIdStorage certificateIdStorage)
        {
            // Every injected dependency is required and stored, even those the shown methods do
            // not use.
            if (courier == null)
                throw new ArgumentNullException(nameof(courier));
            if (workflowRuntime == null)
                throw new ArgumentNullException(nameof(workflowRuntime));
            if (certificateIdFactory == null)
                throw new ArgumentNullException(nameof(certificateIdFactory));
            if (workflowStateStorageResolver == null)
                throw new ArgumentNullException(nameof(workflowStateStorageResolver));
            if (storageRegistry == null)
                throw new ArgumentNullException(nameof(storageRegistry));
            if (storageResolverFactory == null)
                throw new ArgumentNullException(nameof(storageResolverFactory));
            if (certificateIdStorage == null)
                throw new ArgumentNullException(nameof(certificateIdStorage));

            _courier = courier;
            _workflowRuntime = workflowRuntime;
            _certificateIdFactory = certificateIdFactory;
            _workflowStateStorageResolver = workflowStateStorageResolver;
            _storageRegistry = storageRegistry;
            _storageResolverFactory = storageResolverFactory;
            _certificateIdStorage = certificateIdStorage;
        }

        protected override Task<BtrWorkflowState> CreateNewWorkflowState(
            CreateCertificateRequest request, 
            CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // The false flag is passed as-is. The request's certificate code goes into the new id.
            var certificateId = _certificateIdFactory.CreateCertificateId(false, request.CertificateCode); 

            // The nested Value unwraps the certificate id to the string the state expects. The arm
            // device id is cast to int before DeviceId.Create, and its Value is taken.
            var state = new BtrWorkflowState(certificateId.Value.Value, DeviceId.Create((int)request.ArmDevice.Id).Value);

            // State creation is synchronous, so the state is returned in a completed task.
            return Task.FromResult(state);
        }

        protected override async Task StartWorkflow(
            BtrWorkflowState state, 
            CreateCertificateRequest request, 
            CancellationToken cancellationToken)
        {
            if (state == null)
                throw new ArgumentNullException(nameof(state));
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // DomainModelException is caught before the general Exception. Only domain errors put
            // e.Message into the dialog; any other failure shows a generic text. Both paths log
            // the certificate code with the exception.
            try
            {
                await _workflowRuntime.RunWorkflow(state, "BTR", cancellationToken).ConfigureAwait(false);
            }
            catch (DomainModelException e)
            {
                MessageBox.Show("Could not start certificate due to domain validation:\n" + e.Message + "\nPlease contact Your administrator. \nProgram will end.", "MiraCal+ startup error ", MessageBoxButton.OK);
                Logger.Error("Domain error during " + request.CertificateCode + " startup", e);
                // Environment.Exit ends the process, so a failed start never returns to the
                // caller.
                Environment.Exit(EXIT_FAILURE);
            }
            catch (Exception e)
            {
                MessageBox.Show("Could not start certificate. Please contact Your administrator. \nProgram will end.", "MiraCal+ startup error ", MessageBoxButton.OK);
                Logger.Error("Error during " + request.CertificateCode + " startup", e);
                Environment.Exit(EXIT_FAILURE);
            }          
        }

        /// <summary>
        /// Defaults to NullLogger.Instance, so the Error and Warn calls work even if no logger is
        /// ever assigned.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;
        private readonly IRequestCourier _courier;
        private readonly IWorkflowRuntime _workflowRuntime;
        private readonly ICertificateIdFactory _certificateIdFactory;
        private readonly IWorkflowStateStorageResolver<BtrWorkflowState> _workflowStateStorageResolver;
        private readonly IStorageRegistry _storageRegistry;
        private readonly IModelStorageResolverFactory _storageResolverFactory;
        private readonly ICertificateIdStorage _certificateIdStorage;

        protected override async Task<BtrWorkflowState> ResumeState(ResumeCertificateRequest request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            
            // The certificate id is stored, and a BtrCertificateStorage resolver is created and
            // registered, before TryRestore is called.
            _certificateIdStorage.Store(request.CertificateId);

            var resolver = await _storageResolverFactory.CreateResolver<BtrCertificateStorage>(request.CertificateId, request.CertificateCode, request.CertificatePath, cancellationToken).ConfigureAwait(false);
            _storageRegistry.RegisterStorage(resolver);

            var state = await _workflowStateStorageResolver.TryRestore(cancellationToken).ConfigureAwait(false);
            if (state == null)
            {
                // A null restore result is only logged as a warning. A default state is then built
                // from the request's certificate id and arm device, the same way as for a new
                // certificate.
                Logger.Warn("Couldn't resume state for " + request.CertificateId + ", using default one");
            }
            state = state ?? new BtrWorkflowState(request.CertificateId, DeviceId.Create((int)request.ArmDevice.Id).Value);

            state.IsResumed = true;

            throw new NotSupportedException("State resuming is not supported in BTR");
        }

        /// <summary>
        /// The NotSupportedException thrown in the try is not a DomainModelException, so the
        /// general catch handles it. It shows the generic message, logs the certificate code and
        /// exits with code 1.
        /// </summary>
        protected override Task ResumeWorkflow(BtrWorkflowState state, ResumeCertificateRequest request, CancellationToken cancellationToken)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            try
            {
                throw new NotSupportedException("Certificate resuming is not supported in BTR");
            }
            catch (DomainModelException e)
            {
                MessageBox.Show("Could not start certificate due to domain validation:\n" + e.Message + "\nPlease contact Your administrator. \nProgram will end.", "MiraCal+ startup error ", MessageBoxButton.OK);
                Logger.Error("Domain error during " + request.CertificateCode + " startup", e);
                Environment.Exit(EXIT_FAILURE);
            }
            catch (Exception e)
            {
                MessageBox.Show("Could not start certificate. Please contact Your administrator. \nProgram will end.", "MiraCal+ startup error ", MessageBoxButton.OK);
                Logger.Error("Error during " + request.CertificateCode + " startup", e);
                Environment.Exit(EXIT_FAILURE);
            }
            return Task.CompletedTask;
        }
    }
}
