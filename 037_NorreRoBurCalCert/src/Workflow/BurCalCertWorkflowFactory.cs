/*
 * Creates and resumes BurCalCertWorkflowState and runs it in the workflow runtime under the name
 * "DEFAULT-WORKFLOW". A new certificate gets its id from ICertificateIdFactory and a DeviceDto
 * mapped from the request's ArmDevice; then the runtime starts it. If startup fails, a message box
 * is shown, the error is logged and the process ends with exit code 1. Resuming builds a state
 * flagged IsResumed and asks the courier to load the stored certificate. The runtime is resumed
 * only if that load succeeds.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using NorreRo.BurCalCert.Workflow;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.BurCalCert.Workflow
{
    public class BurCalCertWorkflowFactory : CertificateWorkflowService<BurCalCertWorkflowState>
    {
        #region Fields

        private readonly ITypeMapper<Device, DeviceDto> _typeMapper;
        private readonly IWorkflowRuntime _workflowRuntime;
        private readonly ICertificateIdFactory _certificateIdFactory;
        private readonly PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier _courier;

        #endregion

        #region Constructors

        public BurCalCertWorkflowFactory(
            IWorkflowRuntime workflowRuntime,
            ICertificateIdFactory certificateIdFactory,
            ITypeMapper<Device, DeviceDto> typeMapper,
            PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier courier)
        {
            _courier = courier.ThrowIfNull(nameof(courier));
            _typeMapper = typeMapper.ThrowIfNull(nameof(typeMapper));
            _workflowRuntime = workflowRuntime.ThrowIfNull(nameof(workflowRuntime));
            _certificateIdFactory = certificateIdFactory.ThrowIfNull(nameof(certificateIdFactory));
            // Defaults to NullLogger so logging calls work even when no logger is assigned.
            Logger = NullLogger.Instance;
        }

        public ILogger Logger { get; set; }

        #endregion Constructors

        #region Methods
        protected override Task<BurCalCertWorkflowState> CreateNewWorkflowState(CreateCertificateRequest request,
            CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));
            // The id factory is called with false and the request's certificate code; its result
            // is unwrapped through two Value levels to the string id.
            var state = new BurCalCertWorkflowState(
                _certificateIdFactory.CreateCertificateId(false, request.CertificateCode).Value.Value,
                _typeMapper.Map(request.ArmDevice));
            return Task.FromResult(state);
        }

        protected override async Task StartWorkflow(BurCalCertWorkflowState state, CreateCertificateRequest request, CancellationToken cancellationToken)
        {
            state.ThrowIfNull(nameof(state));
            request.ThrowIfNull(nameof(request));

            try
            {
                await _workflowRuntime.RunWorkflow(state, "DEFAULT-WORKFLOW", cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (DomainModelException ex)
            {
                // A domain validation failure shows its message text to the user; the generic
                // catch below shows a fixed text and only logs the exception.
                System.Windows.MessageBox.Show($"Could not start certificate due to domain validation:\n{ex.Message}\nPlease contact Your administrator. \nProgram will end.", "MiraCal+ startup error ", System.Windows.MessageBoxButton.OK);
                Logger.Error($"Domain error during {request.CertificateCode} startup", ex);
                // Exits the process, so neither exception reaches the caller of StartWorkflow.
                System.Environment.Exit(1);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show($"Could not start certificate. Please contact Your administrator. \nProgram will end.", "MiraCal+ startup error ", System.Windows.MessageBoxButton.OK);
                Logger.Error($"Error during {request.CertificateCode} startup", ex);
                System.Environment.Exit(1);
            }
        }

        protected override Task<BurCalCertWorkflowState> ResumeState(ResumeCertificateRequest request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));
            // Only the id and the device come from the request; IsResumed being true is the only
            // difference from a new state.
            return Task.FromResult(new BurCalCertWorkflowState(request.CertificateId,
                _typeMapper.Map(request.ArmDevice))
                { IsResumed = true });
        }

        /// <summary>
        /// Loads the stored certificate, then resumes the default workflow; a failure is logged and ends in
        /// ResumeCertificateException.
        /// </summary>
        protected override async Task ResumeWorkflow(BurCalCertWorkflowState state, ResumeCertificateRequest request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));
            // The stored certificate is loaded by device id, certificate id, path and code before
            // the runtime resumes.
            var resumed = await _courier.Send(new PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands.ResumeCertificateCommand(
                request.ArmDevice.Id, request.CertificateId, request.CertificatePath, request.CertificateCode), cancellationToken).ConfigureAwait(true);
            // On failure the runtime is never resumed; only the certificate id is logged, and the
            // caller gets ResumeCertificateException.
            if (resumed.IsFailure)
            {
                Logger.Error($"Could not resume {request.CertificateId}");
                throw new NorreRo.BurCalCert.Exceptions.ResumeCertificateException();
            }

            await _workflowRuntime.ResumeWorkflow(state, "DEFAULT-WORKFLOW", cancellationToken).ConfigureAwait(true);
        }

        #endregion Methods
    }
}
