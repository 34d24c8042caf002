/*
 * Fills a channel reading group with four fresh channel readings and gives each one the same six
 * conductivity and resistivity unit choices. The unit labels are translation keys resolved against
 * the group view model. Clearing the collections first means that applying the profile again
 * rebuilds the group instead of adding to it.
 */
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.TypeMapping;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.PCC.ViewModels.Factories;
using System.Collections.Generic;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM.ConfigProfiles
{
    public class ChannelReadingGroupConductivityProfile : IViewModelConfigProfile<ChannelReadingGroupVM>
    {

        private readonly IPCCCertificate _certificate;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ILanguageInstance _language;
        private readonly ITypeMapper _mapper;
        private readonly ICertificateNavigation _navigation;
        private readonly IProxy _proxy;
        private readonly IScreenChildFactory _screenChildFactory;

        public ChannelReadingGroupConductivityProfile(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
        {
            _certificate = certificate;
            _proxy = proxy;
            _navigation = navigation;
            _language = language;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _mapper = mapper;
            _certificateDataFactory = certificateDataFactory;
            _screenChildFactory = screenChildFactory;
        }

        public void ApplyProfile(ChannelReadingGroupVM viewModel)
        {
            // Cleared first so that a second application leaves exactly four readings rather than
            // eight.
            viewModel.ChannelReadings.Clear();

            //#1 Copy AllUoM into Channel to work around Binding issue with linked Comboboxes
            var UoM = new List<OptionItem<string>> {
                new OptionItem<string>("MΩ-cm", viewModel, "Label_Mo_cm"),
                new OptionItem<string>("KΩ-cm", viewModel, "Label_Ko_cm"),
                new OptionItem<string>("Ω-cm", viewModel, "Label_o_cm"),
                new OptionItem<string>("nS/cm", viewModel, "Label_nS_cm"),
                new OptionItem<string>("µS/cm", viewModel, "Label_uS_cm"),
                new OptionItem<string>("mS/cm", viewModel, "Label_mS_cm")
            };
            // Always exactly four channels, each created by the screen child factory with the
            // group as parent.
            viewModel.ChannelReadings.AddRange(new[]
            {
                _screenChildFactory.CreateChannelReading(viewModel),
                _screenChildFactory.CreateChannelReading(viewModel),
                _screenChildFactory.CreateChannelReading(viewModel),
                _screenChildFactory.CreateChannelReading(viewModel)
            });

            // Each channel's own AllUoM is cleared before the shared unit list is added, so
            // whatever the factory put there is replaced rather than appended to.
            viewModel.ChannelReadings.ForEach(ch =>
            {
                ch.AllUoM.Clear();
                ch.AllUoM.AddRange(UoM);
            });
        }
    }
}
