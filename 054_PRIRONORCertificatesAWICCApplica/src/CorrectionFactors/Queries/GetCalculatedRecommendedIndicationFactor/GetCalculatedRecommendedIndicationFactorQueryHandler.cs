/*
 * Handles the recommended-indication-factor query by wrapping the request in a validation pipeline
 * and returning a fixed Numeric built from 1M and 6, and it never reads the query's Weight.
 * Because Handle is not async, a null request throws ArgumentNullException straight from the call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCalculatedRecommendedIndicationFactor;

public record GetCalculatedRecommendedIndicationFactorQueryHandler :
    IRequestHandler<GetCalculatedRecommendedIndicationFactorQuery, Result<Numeric, IValidationState>>
{
    public Task<Result<Numeric, IValidationState>> Handle(
        GetCalculatedRecommendedIndicationFactorQuery request,
        CancellationToken cancellationToken) =>
        ValidationStateBuilder
            .Pure(request ?? throw new ArgumentNullException(nameof(request)))
            .Bind(dto =>
            {
                // Starts a new pipeline with no value, so the result does not depend on the
                // incoming dto.
                return Task.FromResult(ValidationStateBuilder.Pure()
                    .Map(x => new Numeric(1M, 6)));
            });
}
