/*
 * Creates a NAWI control instrument pre-test indication view model from its DTO and the uom
 * string. Release takes a created view model back.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.ViewModel
{
    public interface INAWIIndicationPreTestViewModelFactory
    {
        NAWIControlInstrumentPreTestIndicationViewModel CreateIndication(NAWIControlInstrumentPreTestIndicationDto preTestIndicationDto, string uom);

        void Release(NAWIControlInstrumentPreTestIndicationViewModel nAWIControlInstrumentPreTestIndicationView);
    }
}
