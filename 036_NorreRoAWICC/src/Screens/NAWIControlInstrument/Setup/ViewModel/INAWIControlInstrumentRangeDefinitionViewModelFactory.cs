/*
 * Builds a range definition view model from a range number and a RangeDto taken from the
 * add-initial-certificate-data command namespace, and releases it again.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.Setup.ViewModel
{
    public interface INAWIControlInstrumentRangeDefinitionViewModelFactory
    {
        NAWIControlInstrumentRangeDefinitionViewModel CreateRangeDefinition(int rangeNumber, RangeDto range);

        void Release(NAWIControlInstrumentRangeDefinitionViewModel nAWIControlInstrumentRangeDefinitionViewModel);
    }
}
