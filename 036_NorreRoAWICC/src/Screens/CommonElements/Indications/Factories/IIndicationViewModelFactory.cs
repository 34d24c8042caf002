/*
 * Builds indication view models for six test kinds from their DTOs, and releases them again. Every
 * creator takes a unit of measure and a Translation. The others vary: an indication state, a
 * changeable label, a range number, a band flag or a certificate test id.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using NorreRo.AWICC.Screens.DynamicEccentricity.ViewModel;
using NorreRo.AWICC.Screens.DynamicReproducibility.ViewModel;
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel;
using NorreRo.AWICC.Screens.PackageCalibration.ViewModel.OldIndications;
using NorreRo.AWICC.Screens.StaticTests.Eccentricity.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel;
using NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.CommonElements.Indications.Factories
{
    public interface IIndicationViewModelFactory
    {
        /// <summary>
        /// Takes the richest input: the calibration DTO, a separate indication state, the unit, a
        /// label and translations.
        /// </summary>
        PackageCalibrationIndicationViewModel CreateForPackageCalibration(
            TestLoadCalibrationIndicationDto dto,
            IndicationStateDto state,
            string unitOfMeasure,
            IChangeableString label,
            Translation translations);

        /// <summary>
        /// Uses a summary DTO with a label but no separate indication state.
        /// </summary>
        StaticEccentricityTestIndicationViewModel CreateForStaticEccentricity(
            StaticEccentricityIndicationSummaryDto dto,
            string unitOfMeasure,
            IChangeableString label,
            Translation translations);

        /// <summary>
        /// This is the only creator given a CertificateTestIdDto, and it takes no label.
        /// </summary>
        DynamicReproducibilityTestIndicationViewModel CreateForDynamicReproducibility(
            DynamicReproducibilityTestIndicationDto dto,
            string unitOfMEasure,
            CertificateTestIdDto testId, Translation translations);

        /// <summary>
        /// This is the only creator that takes a range number alongside the summary DTO and label.
        /// </summary>
        StaticRepeatabilityIndicationViewModel CreateForStaticRepeatability(
            StaticRepeatabilityIndicationSummaryDto dto,
            int rangeNo,
            string unitOfMeasure,
            IChangeableString label,
            Translation translations);

        /// <summary>
        /// This is the only creator with the isLeftBand flag, passed together with the indication
        /// state.
        /// </summary>
        DynamicEccentricityIndicationViewModel CreateForDynamicEccentricityIndication(
            DynamicEccentricityTestIndicationDto dto,
            IndicationStateDto state,
            bool isLeftBand,
            string unitOfMeasure,
            Translation translations);

        /// <summary>
        /// Takes the DTO and indication state but no label.
        /// </summary>
        StaticEOIIndicationViewModel CreateForStaticEOIIndication(
            SEOIIndicationDto dto,
            IndicationStateDto state,
            string unitOfMeasure,
            Translation translations);

        /// <summary>
        /// Releases any view model passed as IndicationViewModel.
        /// </summary>
        void Release(IndicationViewModel model);

        /// <summary>
        /// The constraint limits this overload to OldIndicationViewModel instances whose change
        /// type derives from IndicationValueChangeResultDto.
        /// </summary>
        void Release<TResult, TChange>(OldIndicationViewModel<TResult, TChange> model) 
            where TChange : IndicationValueChangeResultDto;
    }
}
