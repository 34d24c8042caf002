/*
 * Holds a ranged test-load value and the ids of the weights used for it.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos
{
    public class NAWITestLoadDto
    {
        public RangedNumeric TestLoad { get; set; }

        public WeightId[] UsedWeights { get; set; }
    }
}
