/*
 * Builds the view model for each certificate screen from the screen's name. The constructor stores
 * the certificate and shared services once, and CreateScreen passes them into whichever screen
 * view model matches, so every screen made by one factory works on the same certificate instance.
 * Only three screen names are recognised, and any other name is rejected with an exception rather
 * than given a fallback screen.
 */
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.GALRITIA.ViewModels.ConditionReport;
using NorreRo.GALRITIA.ViewModels.CustomerSystemDef;
using NorreRo.GALRITIA.ViewModels.ServiceRecommendations;
using System;
using PRIRONOR.TypeMapping;

namespace NorreRo.GALRITIA.ViewModels
{
    public class ScreenFactory : IScreenFactory
    {
        private readonly IPHIRCertificate _certificate;
        private readonly IProxy _proxy;
        private readonly ICertificateNavigation _navigation;
        private readonly ILanguageInstance _language;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ICertificateCounterAccess _certificateCounterAccess;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;
        private readonly ITypeMapper _mapper;

        public ScreenFactory(IPHIRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, 
			ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider, 
			ICertificateCounterAccess certificateCounterAccess, IDsmUtilitiesWrapper dsmUtilities, ITypeMapper mapper)
        {
            _certificate = certificate;
            _proxy = proxy;
            _navigation = navigation;
            _language = language;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _certificateCounterAccess = certificateCounterAccess;
            _dsmUtilities = dsmUtilities;
            _mapper = mapper;
        }

        /// <summary>
        /// Matching ignores case: a screen named "ConditionReport" becomes "CONDITIONREPORT" and
        /// yields a ConditionReportVM, while the view model receives the original spelling as its
        /// screen name.
        /// </summary>
        public MiraCalBaseViewModel CreateScreen(Screen screenInfo)
        {
            if (screenInfo == null) throw new ArgumentNullException(nameof(screenInfo));

            switch (screenInfo.Name.ToUpperInvariant())
            {
                case "CUSTOMERSYSTEMDEFINITION":
                    // Only the customer system definition screen takes the counter access,
                    // _dsmUtilities and the type mapper.
                    return new CustomerSystemDefVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _certificateCounterAccess, _dsmUtilities, _mapper);
                case "CONDITIONREPORT":
                    return new ConditionReportVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider);
                case "SERVICERECOMMENDATIONS":
                    return new ServiceRecommendationsVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider);
                default:
                    // An unrecognised name throws here, so adding a screen means adding a case
                    // above.
                    throw new ArgumentOutOfRangeException("screenInfo.Name");
            }

        }
    }
}
