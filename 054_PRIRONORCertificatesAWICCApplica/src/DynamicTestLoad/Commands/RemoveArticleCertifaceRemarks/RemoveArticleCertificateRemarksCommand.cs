/*
 * A MediatR request with no data whose handler answers either with a bare success or with a
 * validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.RemoveArticleCertifaceRemarks
{
    public class RemoveArticleCertificateRemarksCommand : IRequest<Result<Unit, IValidationState>>
    {
    }
}
