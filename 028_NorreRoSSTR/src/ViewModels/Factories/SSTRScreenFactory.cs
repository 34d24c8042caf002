/*
 * Builds the SSTR view models for each screen and for their child rows. It picks the concrete
 * class from the screen name and the certificate's device model. The constructor captures the
 * shared services once, and every created view model receives the same instances. The customer,
 * solution and TOC screens also receive the factory itself, so they can call back into the
 * child-creation methods. Names and models are upper-cased with the invariant culture before
 * matching. An unknown screen name throws, but in several places an unknown device model yields
 * null, so callers must handle a null view model.
 */
using System;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;
using NorreRo.SSTR.ViewModels.Acceptance;
using NorreRo.SSTR.ViewModels.Customer;
using NorreRo.SSTR.ViewModels.ResponseEfficiency;
using NorreRo.SSTR.ViewModels.Solution;
using NorreRo.SSTR.ViewModels.TOC;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using Screen = NorreRo.Core.Screen;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.Certificates.SSTR.Models.Specification;
using PRIRONOR.TypeMapping;
using NorreRo.SSTR.Services.Acceptance;

namespace NorreRo.SSTR.ViewModels.Factories
{
    /// <summary>
    /// Implements both the screen factory and the child factory, so the same object is handed to
    /// parent screens as the builder of their rows.
    /// </summary>
    public class SSTRScreenFactory : IScreenFactory, ISSTRScreenChildFactory
    {
        #region Constructor
        /// <summary>
        /// Every field is set once in the constructor and shared by all view models this factory
        /// creates, for example one certificate instance for every screen.
        /// </summary>
        private readonly ISSTRCertificate _certificate;
        private readonly IProxy _proxy;
        private readonly ICertificateNavigation _navigation;
        private readonly ILanguageInstance _language;
        private readonly ICertificateCounterAccess _certificateCounterAccess;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;
        private readonly ICertificateDataFactory _certificateDataFactory;
        private readonly IDateTimeFormatProvider _dateTimeFormatProvider;
        private readonly ITypeMapper _mapper;
        private readonly IAcceptanceCalculations _acceptanceCalculations;

        public SSTRScreenFactory(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, IDateTimeFormatProvider dateTimeFormatProvider,
            ICertificateCounterAccess certificateCounterAccess, IDsmUtilitiesWrapper dsmUtilities, ICertificateDataFactory certificateDataFactory, ITypeMapper mapper,
            IAcceptanceCalculations acceptanceCalculations)
        {
            _certificate = certificate;
            _proxy = proxy;
            _navigation = navigation;
            _language = language;
            _dateTimeFormatProvider = dateTimeFormatProvider;
            _certificateCounterAccess = certificateCounterAccess;
            _dsmUtilities = dsmUtilities;
            _certificateDataFactory = certificateDataFactory;
            _mapper = mapper;
            // Only this dependency is null-checked here; it goes only to the three acceptance view
            // models.
            if (acceptanceCalculations == null)
                throw new ArgumentNullException("acceptanceCalculations");
            _acceptanceCalculations = acceptanceCalculations;
        }
        #endregion

        public MiraCalBaseViewModel CreateScreen(Screen screenInfo)
        {
            if (screenInfo == null)
            {
                throw new ArgumentNullException("screenInfo");
            }

            // Matching ignores case, so "Toc" and "TOC" both reach the TOC branch.
            switch (screenInfo.Name.ToUpperInvariant())
            {
                case "CUSTOMER":
                    // Passing this lets the customer screen later request its system definition
                    // panel through CreateSystemDefinition.
                    return new CustomerVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, this, _certificateCounterAccess, _dsmUtilities);
                case "SOLUTION":
                    return new SolutionVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory, this);
                case "TOC":
                    // Seven models are split into three TOC classes. Any other model falls through
                    // to the null below instead of reaching the exception at the end.
                    switch (_certificate.Device.Model.ToUpperInvariant())
                    {
                        case "4000TOC":
                        case "5000TOC":
                        case "4000TOCE":
                        case "5000TOCE":
                        case "450TOC":
                            return new TocVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory, this);
                        case "5000TOCI":
                            return new Toc5000TOCiVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory, this);
                        case "6000TOCI":
                            return new Toc6000TOCiVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory, this);
                    }
                    return null;
                case "RESPONSEEFFICIENCY":
                    // Only the two TOCi models get dedicated classes; every other model, including
                    // an unrecognised one, gets the generic view model, so this branch never
                    // returns null.
                    switch (_certificate.Device.Model.ToUpperInvariant())
                    {
                        case "5000TOCI":
                            // The factory is not passed here, so these screens cannot request
                            // child rows.
                            return new ResponseEfficiency5000TOCiVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory);
                        case "6000TOCI":
                            return new ResponseEfficiency6000TOCiVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory);
                        default:
                            return new ResponseEfficiencyVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory);
                    }
                case "ACCEPTANCE":
                    switch (_certificate.Device.Model.ToUpperInvariant())
                    {
                        case "5000TOCI":
                            // Each acceptance variant receives the shared calculations service
                            // checked in the constructor.
                            return new Acceptance5000TOCiVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory, _acceptanceCalculations);
                        case "6000TOCI":
                            return new Acceptance6000TOCiVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory, _acceptanceCalculations);
                        default:
                            return new AcceptanceVM(_certificate, _proxy, _navigation, _language, screenInfo.Name, _dateTimeFormatProvider, _mapper, _certificateDataFactory, _acceptanceCalculations);
                    }
            }

            // This is reached only when the name matches none of the five screen cases.
            throw new ArgumentOutOfRangeException("screenInfo.Name");
        }

        /// <summary>
        /// The model is read from the factory's own certificate, not from customerVm. The child
        /// reuses the customer screen's ScreenName.
        /// </summary>
        public SSTRBaseVM CreateSystemDefinition(CustomerVM customerVm)
        {
            if (customerVm == null)
            {
                throw new ArgumentNullException("customerVm");
            }

            switch (_certificate.Device.Model.ToUpperInvariant())
            {
                case "4000TOC":
                    return new SystemDefinition4000TOCVM(_certificate, _proxy, _navigation, _language, customerVm.ScreenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, customerVm);
                case "4000TOCE":
                    return new SystemDefinition4000TOCeVM(_certificate, _proxy, _navigation, _language, customerVm.ScreenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, customerVm);
                case "450TOC":
                    return new SystemDefinition450TOCVM(_certificate, _proxy, _navigation, _language, customerVm.ScreenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, customerVm);
                // The 5000TOC and 5000TOCE models share one class, while the 4000 variants each
                // have their own.
                case "5000TOC":
                case "5000TOCE":
                    return new SystemDefinition5000TOCeVM(_certificate, _proxy, _navigation, _language, customerVm.ScreenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, customerVm);
                case "5000TOCI":
                    return new SystemDefinition5000TOCiVM(_certificate, _proxy, _navigation, _language, customerVm.ScreenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, customerVm);
                case "6000TOCI":
                    return new SystemDefinition6000TOCiVM(_certificate, _proxy, _navigation, _language, customerVm.ScreenName, _dateTimeFormatProvider, _mapper, _certificateDataFactory, customerVm);
            }

            // Any model not listed, including the TOC screen's models not named above, yields no
            // system definition.
            return null;
        }
        /// <summary>
        /// Material is set by the object initializer after the constructor runs, so the constructor
        /// cannot use it.
        /// </summary>
        public SSTRBaseVM CreateSolutionItem(SolutionVM solutionVm, string material)
        {
            if (solutionVm == null)
            {
                throw new ArgumentNullException("solutionVm");
            }

            return new SolutionItemVM(_certificate, _proxy, _navigation, _language, solutionVm.ScreenName, _dateTimeFormatProvider, _mapper, solutionVm)
            {
                Material = material
            };
        }
        /// <summary>
        /// Unlike the methods above, the model comes from tocVm's certificate, while the new item
        /// is still built with the factory's own certificate.
        /// </summary>
        public SSTRBaseVM CreateTocItem(SSTRBaseVM tocVm, string material)
        {
            if (tocVm == null)
            {
                throw new ArgumentNullException("tocVm");
            }

            switch (tocVm.CurrentCertificate.Device.Model.ToUpperInvariant())
            {
                case "4000TOC":
                case "5000TOC":
                case "4000TOCE":
                case "5000TOCE":
                case "450TOC":
                    // The parent must match the model family. For example, model "4000TOC" with a
                    // TocTOCiVM parent throws here instead of building a mismatched item.
                    if (!(tocVm is TocVM))
                        throw new ArgumentOutOfRangeException("tocVm");

                    return new TocItemVM(_certificate, _proxy, _navigation, _language, tocVm.ScreenName, _dateTimeFormatProvider, _mapper, (TocVM)tocVm)
                    {
                        Material = material
                    };
                case "5000TOCI":
                case "6000TOCI":
                    // Model "6000TOCi" requires a TocTOCiVM parent; a plain TocVM is rejected.
                    if (!(tocVm is TocTOCiVM))
                        throw new ArgumentOutOfRangeException("tocVm");

                    return new TocItemTOCiVM(_certificate, _proxy, _navigation, _language, tocVm.ScreenName, _dateTimeFormatProvider, _mapper, (TocTOCiVM)tocVm)
                    {
                        Material = material
                    };
            }

            // Unknown models produce no item.
            return null;
        }
        /// <summary>
        /// Readings exist only for the non-TOCi families. For 5000TOCi, 6000TOCi or any unlisted
        /// model the method returns null. Ordinal is assigned after construction, like Material
        /// above.
        /// </summary>
        public SSTRBaseVM CreateTocItemReading(SSTRBaseVM tocItemVm, int ordinal)
        {
            if (tocItemVm == null)
            {
                throw new ArgumentNullException("tocItemVm");
            }

            switch (tocItemVm.CurrentCertificate.Device.Model.ToUpperInvariant())
            {
                case "4000TOC":
                case "4000TOCE":
                case "450TOC":
                case "5000TOC":
                case "5000TOCE":
                    if (!(tocItemVm is TocItemVM))
                        throw new ArgumentOutOfRangeException("tocItemVm");

                    return new TocItemReadingVM(_certificate, _proxy, _navigation, _language, tocItemVm.ScreenName, _dateTimeFormatProvider, _mapper, (TocItemVM)tocItemVm)
                    {
                        Ordinal = ordinal
                    };
            }
            return null;
        }
    }
}
