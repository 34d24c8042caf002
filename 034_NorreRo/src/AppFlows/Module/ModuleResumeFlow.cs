/*
 * Resumes a suspended certificate through a module. Run checks the manifest against the code and
 * the device, then installs and resolves the module's service. It loads the queued service
 * document by queue id and accepts it only when its status is "Suspended", ignoring case. It
 * builds a resume request, registers it with the bootstrap before the module resumes, and returns
 * null when the module's task finishes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NorreRo.Args;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Engine.Modules;
using NorreRo.Engine.Modules.Manifest;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.AppFlows.Module
{
    public class ModuleResumeFlow : IAppFlow
    {
        private readonly ResumeCertificateArgs _args;
        private readonly CertModuleManifest _moduleManifest;
        private readonly Device _armDevice;
        private readonly IModuleInstallerProxy _moduleInstallerProxy;
        private readonly IArmService _armService;
        private readonly IBootstrap _bootstrap;

        private static string FromBase64(string str)
        {   
            return str.TryFromBase64String(out string outStr) ? outStr : string.Empty;
        }

        public ModuleResumeFlow(ResumeCertificateArgs args, CertModuleManifest moduleManifest,
            Device armDevice, IModuleInstallerProxy moduleInstallerProxy,
            IArmService armService, IBootstrap bootstrap)
        {
            // Every dependency is required and checked at construction.
            _args = args ?? throw new ArgumentNullException(nameof(args));
            _moduleManifest = moduleManifest ?? throw new ArgumentNullException(nameof(moduleManifest));
            _armDevice = armDevice ?? throw new ArgumentNullException(nameof(armDevice));
            _moduleInstallerProxy = moduleInstallerProxy ?? throw new ArgumentNullException(nameof(moduleInstallerProxy));
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
            _bootstrap = bootstrap ?? throw new ArgumentNullException(nameof(bootstrap));
        }

        /// <summary>
        /// Unlike the new flow, an incorrect device is not rejected here; only a manifest that does not list the code
        /// fails.
        /// </summary>
        public async Task<Window> Run(CancellationToken cancellationToken)
        {
            var matchResult = _moduleManifest.Match(_args.CertificateCode,
                _armDevice.ModelType,
                _armDevice.ModelName);
            //Validate certificate code
            if (matchResult == CertificateModuleMatchResult.NoMatch)
                throw new DisplayableException("CertificateNotFound");

            var service = _moduleInstallerProxy.InstallAndResolve(_moduleManifest.FolderPath,
                _moduleManifest.EntryAssemblyName);

            // The document is fetched only after the module is installed, so a missing or
            // non-suspended document is detected after installation has already happened.
            var doc = _armService.GetServiceDocumentQueue(_args.QueueId);
            // A missing document, or any status other than Suspended, ends the flow with an
            // argument exception, which ExceptionHandler shows with the generic error message
            // rather than a translated one.
            if (doc == null)
                throw new ArgumentNullException(nameof(doc));

            if(!doc.Status.Equals("Suspended", StringComparison.InvariantCultureIgnoreCase))
                throw new ArgumentOutOfRangeException(nameof(doc.Status));

            // Certificate id, code and path come from the queued document, so the code sent to the
            // module is the document type's system name and can differ from the --code used to
            // match the manifest.
            var request = new ResumeCertificateRequest
            {
                CertificateId = doc.DocumentId,
                CertificateCode = doc.ServiceDocumentType.SystemName,
                CertificatePath = doc.FilePath,
                ArmDevice = _armDevice,
                AssignmentContactData = FromBase64(_args.AssignmentContactData),
                ServiceOrder = _args.ServiceOrder,
                ServiceProvider = _args.ServiceProviderNumber
            };

            _bootstrap.Register(request);

            await service.ResumeAndRunCertificate(request, cancellationToken);
            return null;
        }

        public event EventHandler<EventArgs> RegisterSingletons;

        protected void RaiseRegisterSingletons()
        {
            RegisterSingletons?.Invoke(this, EventArgs.Empty);
        }
    }
}
