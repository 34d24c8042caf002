/*
 * Carries an optional ranged Mpe value together with a flag marking it as custom.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto
{
    public sealed class MpeDto
    {
        public RangedNumeric? Value { get; set; }

        public bool IsCustom { get; set; }
    }
}
