/*
 * Classic flow for starting a new certificate. CreateModel reads certificates.xml from the working
 * directory through the serializer factory and picks the certificate definition the command line
 * asked for. It checks the device's model type against that definition, then stores a new
 * CertificateNavigation as the current one and starts it at once. Navigation later swaps view
 * models into the window through the updateContext callback, so CreateModel returns null and the
 * base Run leaves MainContext.Model unset.
 */
using System;
using System.IO;
using System.Linq;
using NorreRo.Args;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Engine.Modules;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Contracts.Common;
using Castle.Windsor;

namespace NorreRo.AppFlows.Classic
{
    public class ClassicNewCertFlow : ClassicFlow
    {
        private readonly NewCertificateArgs _args;
        private readonly ISerializerFactory _serializerFactory;
        private readonly Device _armDevice;
        private readonly ICmcDataProvider _cmcDataProvider;
        /// <summary>
        /// Kept here as well as in the base class because the base field is private; navigation
        /// receives its AddRootAppResource as the reset callback.
        /// </summary>
        private readonly IRootAppResourcesManager _resourcesManager;

        public ClassicNewCertFlow(NewCertificateArgs args,
            ISerializerFactory serializerFactory,
            Device armDevice,
            ICmcDataProvider cmcDataProvider,
            IRootAppResourcesManager resourcesManager, 
            IWindsorContainer windsorContainer)
            : base(resourcesManager, windsorContainer)
        {
            _args = args;
            _serializerFactory = serializerFactory;
            _armDevice = armDevice;
            _cmcDataProvider = cmcDataProvider;
            _resourcesManager = resourcesManager;
        }

        /// <summary>
        /// Contact data arrives base64-encoded; a value that does not decode becomes an empty
        /// string instead of failing the flow.
        /// </summary>
        private static string FromBase64(string str)
        {
            return str.TryFromBase64String(out string outStr) ? outStr : string.Empty;
        }

        protected override MiraCalBaseViewModel CreateModel(ILanguageInstance languageInstance, System.Windows.Window hostWindow)
        {   
            using (var serializer = _serializerFactory.CreateSerializerFor<Certificates>())
            {
                Certificates certs;
                using (var stream = new StreamReader("certificates.xml"))
                {
                    certs = serializer.Deserialize(stream);
                    // With a code given, the first definition whose acceptable codes match it
                    // case-insensitively is chosen. With no code, the first definition in the file
                    // is used, and First throws if the file lists none.
                    var cert = !string.IsNullOrEmpty(_args.CertificateCode)
                        ? certs.Items.FirstOrDefault(x => x.AccectableCodes.Contains(_args.CertificateCode,
                            StringComparison.InvariantCultureIgnoreCase))
                        : certs.Items.First();

                    if (cert == null)
                        throw new DisplayableException("CertificateNotFound");

                    var deviceModelType = _armDevice.ModelType;
                        
                    // An empty list of acceptable model types accepts any device. Otherwise the
                    // device type must equal one entry ignoring case: entries ["X1"] accept "x1"
                    // but reject "X2".
                    if (cert.AccectableModelTypes.Count > 0 &&
                        !cert.AccectableModelTypes.Any(x =>
                            x.Equals(deviceModelType, StringComparison.InvariantCultureIgnoreCase)))
                        throw new DisplayableException("ModelTypeInvalid");

                    // Initialises the language instance again, this time with the chosen
                    // certificate's code in place of the application name.
                    languageInstance.Initialize(cert.Code);

                    // isResumed false and a null document mark a fresh certificate; certCode is
                    // the raw argument, which may be empty even when the first definition was
                    // picked.
                    CertificateNavigation.Current = new CertificateNavigation(isResumed: false,
                                                                            cert: cert,
                                                                            certCode: _args.CertificateCode,
                                                                            defaultServiceProvider: _args.ServiceProviderNumber,
                                                                            assignmentContactData: FromBase64(_args.AssignmentContactData),
                                                                            device: _armDevice,
                                                                            doc: null,
                                                                            reset: _resourcesManager.AddRootAppResource,
                                                                            updateContext: vm =>
                                                                                {   
                                                                                    // Only a window whose context is a MainContext, as
                                                                                    // the base Run sets, receives the new model; any
                                                                                    // other context is left as it is.
                                                                                    if (hostWindow.DataContext is MainContext ctx)
                                                                                        ctx.Model = vm;
                                                                                },
                                                                            serviceOrderNumber: _args.ServiceOrder,
                                                                            assignmentId: _args.AssignmentId,
                                                                            cmcDataProvider: _cmcDataProvider);
                    // StartCertificate runs while certificates.xml is still open; the reader and
                    // serializer are disposed only after it returns.
                    CertificateNavigation.Current.StartCertificate();
                    // Null tells the base Run to leave the model alone, because navigation sets it
                    // through updateContext.
                    return null;
                }
            }
        }

    }
}
