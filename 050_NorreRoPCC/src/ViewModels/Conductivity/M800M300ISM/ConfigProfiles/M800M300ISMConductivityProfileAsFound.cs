/*
 * Prepares the M800/M300 ISM conductivity view model for the as-found step. It offers relay counts
 * of 4, 6 or 8 and leaves no count selected, so the user has to choose one. The as-left profile
 * fills the same list with channel counts instead.
 */
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM.ConfigProfiles
{
    /// <summary>
    /// Only ApplyProfile touches the view model; the constructor just stores the injected services.
    /// </summary>
    public class M800M300ISMConductivityProfileAsFound : IViewModelConfigProfile<M800M300ISMConductivityVM>
    {

        private readonly IPCCCertificate _certificate;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IViewModelConfigProfileFactory _configProfileFactory;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ILanguageInstance _language;
        private readonly ITypeMapper _mapper;
        private readonly ICertificateNavigation _navigation;
        private readonly IProxy _proxy;

        public M800M300ISMConductivityProfileAsFound(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IViewModelConfigProfileFactory configProfileFactory)
        {
            _certificate = certificate;
            _proxy = proxy;
            _navigation = navigation;
            _language = language;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _configProfileFactory = configProfileFactory;
        }

        /// <summary>
        /// AllReadingsCount is appended to and not cleared, so the three options appear again each
        /// time the profile is applied to the same view model.
        /// </summary>
        public void ApplyProfile(M800M300ISMConductivityVM viewModel)
        {
            viewModel.AllReadingsCount.AddRange(
                new OptionItem<int>(4, viewModel, "Label_4Relays"),
                new OptionItem<int>(6, viewModel, "Label_6Relays"),
                new OptionItem<int>(8, viewModel, "Label_8Relays"));

            // Null means that none of the offered counts is selected yet.
            viewModel.ReadingsCount = null;
        }
    }
}
