/*
 * Turns the parsed command-line verbs into runnable app flows. For new and resume, it loads the
 * device by id and throws a displayable "DeviceDoesNotExist" error when there is none. It then
 * asks the module resolver for a manifest that matches the certificate code and the device's model
 * type and name. A manifest selects the module-based flow from the flow resolver, and no manifest
 * falls back to the classic flow. Settings needs no device and goes straight to the resolver.
 */
using NorreRo.Args;
using NorreRo.Core.Common;
using NorreRo.Engine;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.AppFlows
{
    public class AppFlowFactory : IAppFlowFactory
    {
        private readonly IArmService _armService;
        private readonly IModuleResolver _certificateResolver;

        private readonly IFlowResolver _flowResolver;


        public AppFlowFactory(IArmService armService, IModuleResolver certificateResolver, IFlowResolver flowResolver)
        {
            _armService = armService;
            _certificateResolver = certificateResolver;
            _flowResolver = flowResolver;
        }

        public IAppFlow NewCertificate(NewCertificateArgs args)
        {
            var device = _armService.GetDeviceByIdWithCustomerSugestedChanges(args.DeviceId);
            if (device == null)
                throw new DisplayableException("DeviceDoesNotExist");

            // A null result means no module claims this code and device, which routes the request
            // to the classic flow below.
            var certModule = _certificateResolver.TryResolveModuleManifest(args.CertificateCode, device.ModelType,
                device.ModelName);
            return certModule != null
                ? _flowResolver.GetModuleNew(args, certModule, device)
                : _flowResolver.GetClassicNew(args, device);
        }

        public IAppFlow ResumeCertificate(ResumeCertificateArgs args)
        {
            var device = _armService.GetDeviceByIdWithCustomerSugestedChanges(args.DeviceId);
            if (device == null)
                throw new DisplayableException("DeviceDoesNotExist");

            var certModule = _certificateResolver.TryResolveModuleManifest(args.CertificateCode, device.ModelType,
                device.ModelName);
            return certModule != null
                ? _flowResolver.GetModuleResume(args, certModule, device)
                : GetClassicResume(args);
        }

        /// <summary>
        /// Looks the device up again by id and applies the same missing-device check before asking
        /// the resolver for the classic resume flow.
        /// </summary>
        private IAppFlow GetClassicResume(ResumeCertificateArgs args)
        {
            var device = _armService.GetDeviceByIdWithCustomerSugestedChanges(args.DeviceId);
            if (device == null)
                throw new DisplayableException("DeviceDoesNotExist");

            return _flowResolver.GetClassicResume(args, device);
        }

        /// <summary>
        /// The settings args carry only the auth token and play no part in choosing the flow.
        /// </summary>
        public IAppFlow Settings(SettingsArgs args)
        {
            return _flowResolver.GetSettings();
        }
    }
}
