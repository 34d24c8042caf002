/*
 * Groups a balance candidate and a reference burette candidate into one immutable value with
 * record equality.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Candidates
{
    using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Candidates;

    public sealed record TestEquipmentCandidate(
        BalanceCandidate Balance,
        ReferenceBuretteCandidate ReferenceBurette
    );

}
