/*
 * Prepares the M800/M300 ISM conductivity view model for the as-left step. It offers channel
 * counts of 1, 2 or 4 and clears the current selection. It mirrors the as-found profile, which
 * offers relay counts of 4, 6 or 8 for the same property.
 */
using System.Collections.Generic;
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
    /// Only ApplyProfile changes the view model; the injected services are only stored by the
    /// constructor.
    /// </summary>
    public class M800M300ISMConductivityProfileAsLeft : IViewModelConfigProfile<M800M300ISMConductivityVM>
    {
        private readonly IPCCCertificate _certificate;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IViewModelConfigProfileFactory _configProfileFactory;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ILanguageInstance _language;
        private readonly ITypeMapper _mapper;
        private readonly ICertificateNavigation _navigation;
        private readonly IProxy _proxy;

        public M800M300ISMConductivityProfileAsLeft(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IViewModelConfigProfileFactory configProfileFactory)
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
        /// AllReadingsCount is added to without being cleared, so applying the profile twice lists
        /// 1, 2 and 4 twice.
        /// </summary>
        public void ApplyProfile(M800M300ISMConductivityVM viewModel)
        {
            viewModel.AllReadingsCount.AddRange(
                new OptionItem<int>(1, viewModel, "Label_1Channels"),
                new OptionItem<int>(2, viewModel, "Label_2Channels"),
                new OptionItem<int>(4, viewModel, "Label_4Channels"));

            // Reset to null so that no channel count is preselected from an earlier state.
            viewModel.ReadingsCount = null;
        }
    }
}
