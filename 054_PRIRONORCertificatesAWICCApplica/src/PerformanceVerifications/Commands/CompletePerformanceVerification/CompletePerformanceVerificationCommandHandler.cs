/*
 * Completes the performance verification that the repository returns. The command's DTO is mapped
 * to a candidate, and then the stored verification is loaded. An existing verification is updated
 * from the candidate. Otherwise a new one is created from the candidate and marked completed. The
 * result is saved with AddOrUpdateAsync, and a failure at any step stops the steps after it and
 * comes back as a validation state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using MediatR;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Contracts;

using static CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand;
using static CSharpFunctionalExtensions.ResultExtensions;
using static CSharpFunctionalExtensions.AsyncResultExtensionsBothOperands;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;

using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Candidates;

using PRIRONOR.TypeMapping;




namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Commands.CompletePerformanceVerification
{
    public class CompletePerformanceVerificationCommandHandler :
        IRequestHandler<CompletePerformanceVerificationCommand, Result<Unit, IValidationState>>
    {
        private readonly IPerformanceVerificationRepository _repository;
        private readonly ITypeMapper _typeMapper;
        public CompletePerformanceVerificationCommandHandler(
            IPerformanceVerificationRepository repository,
            ITypeMapper typeMapper)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public Task<Result<Unit, IValidationState>> Handle(
            CompletePerformanceVerificationCommand request,
            CancellationToken cancellationToken)
        {
            _ = request ?? throw new ArgumentNullException(nameof(request));

            // The candidate is built once and serves both the update path and the create path.
            PerformanceVerificationCandidate candidate = _typeMapper
                .Map<PerformanceVerificationDto, PerformanceVerificationCandidate>(request.Dto);

            // AsUnit drops the verification from the final result, so callers see only success or
            // the validation state.
            return ValidationStateBuilder.AsUnit(_repository.GetAsync(cancellationToken)
                .CheckIf(pv => pv != null,
                    pv => pv!.Update(candidate))
                .BindIf(pv => pv is null,
                    _ => PerformanceVerification.Create(candidate)
                    .Check(pv => pv.SetCompleted()))
                .Check(pv => _repository.AddOrUpdateAsync(pv, cancellationToken, true, true)));
        }
    }
}
