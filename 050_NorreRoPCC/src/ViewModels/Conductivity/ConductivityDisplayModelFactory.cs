/*
 * Builds the conductivity display view model that matches the certificate's device model, and
 * returns null when the device model is missing, None or not one of the three handled values. The
 * services injected through the constructor are kept in fields and passed into each view model it
 * creates. For the two models that share one view model type, an as-found profile, an as-left
 * profile, both or neither are applied, depending on flags in the options. The third model gets a
 * different view model type and always gets its single profile. Profiles are applied only after
 * the view model is fully constructed.
 */
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM;
using NorreRo.PCC.ViewModels.Conductivity.UniCond;
using NorreRo.PCC.ViewModels.Conductivity.UniCond.ConfigProfiles;
using NorreRo.PCC.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models;
using NorreRo.PCC.ViewModels.Conductivity.M800M300ISM.ConfigProfiles;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.Conductivity
{
    public class ConductivityDisplayModelFactory : IConductivityDisplayModelFactory
    {
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly ICertificateNavigation _certificateNavigation;
        private readonly IViewModelConfigProfileFactory _configProfileFactory;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ILanguageInstance _languageInstance;
        private readonly ITypeMapper _mapper;

        private readonly IProxy _proxy;

        public ConductivityDisplayModelFactory(IProxy proxy, ICertificateNavigation certificateNavigation,
            ILanguageInstance languageInstance, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IViewModelConfigProfileFactory configProfileFactory)
        {
            _proxy = proxy;
            _certificateNavigation = certificateNavigation;
            _languageInstance = languageInstance;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _mapper = mapper;
            _configProfileFactory = configProfileFactory;
            _certificateDataFactory = certificateDataFactory;
        }

        /// <summary>
        /// The options and the screen child factory are used only by the first branch; the other
        /// branch ignores both.
        /// </summary>
        public IConductivityDisplayModel CreateDisplayModel(IPCCCertificate certificate, string screenName,
            Options showOptions, IScreenChildFactory screenChildFactory, ConductivityVM parentVm)
        {
            // Guards against a missing device, a missing model value and the explicit None value,
            // so the switch below only sees real model values.
            if (certificate.Device?.DeviceModel == null || certificate.Device.DeviceModel == PCCSupportedDeviceModel.None)
                return null;

            if (certificate.Device?.DeviceModel != null)
            {
                switch (certificate.Device.DeviceModel.Value)
                {
                    case PCCSupportedDeviceModel.MTPP001:
                    case PCCSupportedDeviceModel.MTPP002:
                    {
                        var vm = new M800M300ISMConductivityVM(certificate, _proxy, _certificateNavigation,
                            _languageInstance, screenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, _configProfileFactory, screenChildFactory, parentVm);

                        // Each flag is tested on its own, so both profiles can apply. With both
                        // set, as-found is applied first and as-left second, and the as-left
                        // profile acts on whatever the first one left behind.
                        if ((showOptions & Options.AsFound) == Options.AsFound)
                            _configProfileFactory.CreateConfigProfile<M800M300ISMConductivityProfileAsFound, M800M300ISMConductivityVM>().ApplyProfile(vm);

                        if ((showOptions & Options.AsLeft) == Options.AsLeft)
                            _configProfileFactory.CreateConfigProfile<M800M300ISMConductivityProfileAsLeft, M800M300ISMConductivityVM>().ApplyProfile(vm);

                        return vm;
                    }
                    // This branch takes no screen child factory, and its profile is applied
                    // whatever the options hold.
                    case PCCSupportedDeviceModel.MTPP010:
                    {
                        var vm = new UniCondConductivityVM(certificate, _proxy, _certificateNavigation,
                            _languageInstance, screenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, parentVm);

                        _configProfileFactory.CreateConfigProfile<UniCondConductivityProfile, UniCondConductivityVM>().ApplyProfile(vm);
                        return vm;
                    }
                }
            }
            // Any other model value reaches this point, so callers must handle a null result.
            return null;
        }
    }
}
