/*
 * Creates a correction factor indication view model and releases it again. The view model is built
 * from a request courier, lane and conveyor numbers, the certificate stage, translations, the
 * indication DTO and an observer. That observer's interface reports changes by indication id.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace NorreRo.AWICC.Screens.CorrectionFactors.ViewModel
{
    public interface ICorrectionFactorIndicationFactory
    {
        CorrectionFactorIndicationViewModel CreateCorrectionFactorViewModel(
            IRequestCourier requestCourier, 
            int laneNumber, 
            int conveyorNumber, 
            string certificateStage, 
            CorrectionFactorTranslations translation, 
            CorrectionFactorIndicationDto correctionFactorIndication,
            ICorrectionFactorIndicationObserver indicationObserver);

        void Release(CorrectionFactorIndicationViewModel model);
    }
}
