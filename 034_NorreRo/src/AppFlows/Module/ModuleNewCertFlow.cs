/*
 * Starts a new certificate through a module instead of the classic screens. Run checks the
 * resolved manifest again against the code and the device's model type and name. It then installs
 * the module from the manifest's folder and resolves its service from the entry assembly. Finally
 * it builds a create request from the arguments and the device, registers that request with the
 * bootstrap, and awaits the service's creation call.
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
    public class ModuleNewCertFlow : IAppFlow
    {
        private readonly NewCertificateArgs _args;
        private readonly CertModuleManifest _moduleManifest;
        private readonly Device _armDevice;
        private readonly IModuleInstallerProxy _moduleInstallerProxy;
        private readonly IBootstrap _bootstrap;

        private static string FromBase64(string str)
        {
            return str.TryFromBase64String(out string outStr) ? outStr : string.Empty;
        }

        public ModuleNewCertFlow(NewCertificateArgs args, CertModuleManifest moduleManifest,
            Device armDevice, IModuleInstallerProxy moduleInstallerProxy,
            IBootstrap bootstrap)
        {
            // Every dependency is required, so a missing one fails at construction rather than
            // partway through Run.
            _args = args ?? throw new ArgumentNullException(nameof(args));
            _moduleManifest = moduleManifest ?? throw new ArgumentNullException(nameof(moduleManifest));
            _armDevice = armDevice ?? throw new ArgumentNullException(nameof(armDevice));
            _moduleInstallerProxy = moduleInstallerProxy ?? throw new ArgumentNullException(nameof(moduleInstallerProxy));
            _bootstrap = bootstrap ?? throw new ArgumentNullException(nameof(bootstrap));
        }

        public async Task<Window> Run(CancellationToken cancellationToken)
        {
            // The resolver may return a manifest that matched only partly. No match means
            // the certificate is unknown; an incorrect device means the model type is wrong.
            var matchResult = _moduleManifest.Match(_args.CertificateCode,
                _armDevice.ModelType,
                _armDevice.ModelName);
            //Validate certificate code
            if (matchResult == CertificateModuleMatchResult.NoMatch)
                throw new DisplayableException("CertificateNotFound");
            // A partial match for the wrong device stops the flow before anything is installed.
            if (matchResult == CertificateModuleMatchResult.IncorrectDevice)
                throw new DisplayableException("ModelTypeInvalid");

            // Reached only after both match checks pass, so a rejected request never installs or
            // resolves a module.
            var service = _moduleInstallerProxy.InstallAndResolve(_moduleManifest.FolderPath,
                _moduleManifest.EntryAssemblyName);


            // The assignment id argument is not copied into this request.
            var request = new CreateCertificateRequest
            {
                CertificateCode = _args.CertificateCode,
                ArmDevice = _armDevice,
                AssignmentContactData = FromBase64(_args.AssignmentContactData),
                ServiceOrder = _args.ServiceOrder,
                ServiceProvider = _args.ServiceProviderNumber
            };
            _bootstrap.Register(request);

            await service.CreateAndRunCertificate(request, cancellationToken);
            // Returns null once the module's creation task completes, so the caller gets no
            // window.
            return null;
        }

        public event EventHandler<EventArgs> RegisterSingletons;

        /// <summary>
        /// Raises RegisterSingletons for any subscribers, with a fresh EventArgs.
        /// </summary>
        protected void RaiseRegisterSingletons()
        {
            RegisterSingletons?.Invoke(this, new EventArgs());
        }
    }
}
