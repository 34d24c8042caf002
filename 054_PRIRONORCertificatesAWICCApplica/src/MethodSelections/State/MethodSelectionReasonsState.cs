/*
 * Wraps a CertificateRemarksReasonsDto in the AbstractState base; its constructor just passes the
 * DTO on and adds no logic.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetCertificateRemarksReasons;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.State
{
    public class MethodSelectionReasonsState : AbstractState<CertificateRemarksReasonsDto>
    {
        public MethodSelectionReasonsState(CertificateRemarksReasonsDto obj) : base(obj)
        {
        }
    }
}
