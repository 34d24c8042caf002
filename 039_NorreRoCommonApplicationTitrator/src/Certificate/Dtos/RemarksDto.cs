/*
 * Carries remarks text together with the maximum length allowed for it.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.Titrators.Certificate.Dtos
{
    public record RemarksDto(Lockable<string> Remarks, int RemarksMaxLength);
}
