/*
 * Gives a relay reading group exactly two readings: one for the closed relay and one for the open
 * relay. Each reading carries a requirement code. RelayReadingEntryVM uses that code both to judge
 * the measured value and, with a "Label_" prefix, to find its display text. The group's readings
 * are cleared first, so reapplying the profile leaves two readings, not four.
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
using PRIRONOR.Certificates.PCC.Models;

namespace NorreRo.PCC.ViewModels.Conductivity.M800M300ISM.ConfigProfiles
{
    public class RelayReadingGroupConductivityProfile : IViewModelConfigProfile<RelayReadingGroupVM>
    {
        private readonly IPCCCertificate _certificate;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ILanguageInstance _language;
        private readonly ITypeMapper _mapper;
        private readonly ICertificateNavigation _navigation;
        private readonly IProxy _proxy;
        private readonly IScreenChildFactory _screenChildFactory;

        public RelayReadingGroupConductivityProfile(IPCCCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, ICertificateDataFactory certificateDataFactory, IScreenChildFactory screenChildFactory)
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

        public void ApplyProfile(RelayReadingGroupVM viewModel)
        {
            // Removes any earlier readings so that the closed/open pair is the whole content.
            viewModel.RelayReadings.Clear();

            //Closed Relay Reading
            var relayReading = _screenChildFactory.CreateRelayReading(viewModel);
            // A closed relay passes only below 1 ohm, the strict test that CalculateResult applies
            // for LOWER_1OHM.
            relayReading.State = RelayState.Closed;
            relayReading.Requirement = "LOWER_1OHM";
            viewModel.RelayReadings.Add(relayReading);

            //Open Relay Reading
            relayReading = _screenChildFactory.CreateRelayReading(viewModel);
            // An open relay passes only above 20 ohm; exactly 20 counts as a fail under the
            // GREATER_20OHM test.
            relayReading.State = RelayState.Open;
            relayReading.Requirement = "GREATER_20OHM";
            viewModel.RelayReadings.Add(relayReading);
        }
    }
}
