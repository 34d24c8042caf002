/*
 * Holds the legal verification and legal certification choices as Lockable flags with internal
 * setters, filled by the public constructor.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform
{
    public sealed class LegalServicesDto
    {
        public Lockable<bool> LegalVerification { get; internal set; }
        public Lockable<bool> LegalCertification { get; internal set; }

        public LegalServicesDto(bool legalVerification, bool legalCertification)
        {
            LegalVerification = new Lockable<bool>(legalVerification);
            LegalCertification = new Lockable<bool>(legalCertification);
        }

        /// <summary>
        /// Leaves both flags null and is reachable only inside this assembly.
        /// </summary>
        internal LegalServicesDto() { }
    }
}
