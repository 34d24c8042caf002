/*
 * Validates a MethodSelectionCertificateRemarksDto with the injected validator, and evaluates its
 * state by wrapping it in a MethodSelectionsCertificateRemarksState, with no other dependencies.
 */
using NorreRo.Common.Application;
using NorreRo.Common.Domain;
using NorreRo.Common.Domain.StateManager;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.State
{
    public class MethodSelectionsCertificateRemarksStateManager : ValidatableStateManagerEvaluator<MethodSelectionCertificateRemarksDto>
    {
        public MethodSelectionsCertificateRemarksStateManager(IDataValidator<MethodSelectionCertificateRemarksDto> validator) : base(validator)
        {
        }

        public override Task<Result<Unit, IValidationState>> ValidateWithObjectStateEvaluation(MethodSelectionCertificateRemarksDto dto, CancellationToken cancellationToken)
        {
            // The base evaluation's task is returned directly without awaiting. The cancellation
            // token is forwarded as given and, unlike in the other state manager, has no default
            // value.
            return EvaluateObjectState(new MethodSelectionsCertificateRemarksState(dto), cancellationToken);
        }
    }
}
