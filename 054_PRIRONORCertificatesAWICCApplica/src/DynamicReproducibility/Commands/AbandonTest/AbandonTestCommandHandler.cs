/*
 * Abandons a dynamic reproducibility test. It builds a CertificateTestId from the command's stage,
 * article, lane and conveyor number, then removes the matching test through the repository. The
 * steps are chained through ValidationStateBuilder, so a failed Create returns its validation
 * state and no removal is attempted.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.AbandonTest
{
    public class AbandonTestCommandHandler : IRequestHandler<AbandonTestCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicReproducibilityTestRepository _reproducibilityTestRepository;

        public AbandonTestCommandHandler(IDynamicReproducibilityTestRepository reproducibilityTestRepository)
        {
            _reproducibilityTestRepository =
                reproducibilityTestRepository ?? throw new ArgumentNullException(nameof(reproducibilityTestRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(AbandonTestCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws before any work starts. AsUnit turns the result that carries
            // the id into the Unit-typed result the handler returns.
            return await ValidationStateBuilder.AsUnit<Result<Domain.Context.Common.ValueObjects.CertificateTestId, IValidationState>>(ValidationStateBuilder
                .Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Map<AbandonTestCommand, Result<Domain.Context.Common.ValueObjects.CertificateTestId, IValidationState>, IValidationState>(async req =>
                {
                    return await Domain.Context.Common.ValueObjects.CertificateTestId.Create(
                        req.CertificateTestId.Stage,
                        req.CertificateTestId.ArticleId,
                        req.CertificateTestId.LaneNumber,
                        req.CertificateTestId.ConveyorNumber).Check(async (certId) =>
                        {
                            return await _reproducibilityTestRepository.RemoveAsync(certId, cancellationToken);
                        });
                })).ConfigureAwait(false);
        }
    }
}
