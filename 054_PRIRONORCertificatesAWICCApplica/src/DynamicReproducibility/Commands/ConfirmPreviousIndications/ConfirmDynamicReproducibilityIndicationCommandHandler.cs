/*
 * Confirms the previous indications of a dynamic reproducibility test, recalculates its results
 * and saves the test with storage update. The test is found by an identifier built from the
 * command's stage, article, lane and conveyor numbers. Its only dependency is the repository.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.ConfirmPreviousIndications
{
    public class ConfirmDynamicReproducibilityIndicationCommandHandler : IRequestHandler<ConfirmPreviousDynamicReproducibilityIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly IDynamicReproducibilityTestRepository _reproducibilityTestRepository;
        public ConfirmDynamicReproducibilityIndicationCommandHandler(IDynamicReproducibilityTestRepository reproducibilityTestRepository)
        {
            _reproducibilityTestRepository = reproducibilityTestRepository ?? throw new ArgumentNullException(nameof(reproducibilityTestRepository));
        }

        /// <summary>
        /// Each step runs only when the one before it succeeded. Check keeps the loaded test as the
        /// chain value, so recalculation and saving act on the instance that
        /// ConfirmPreviousIndications changed. AsUnit then returns Unit or the first failing
        /// validation state.
        /// </summary>
        public async Task<Result<Unit, IValidationState>> Handle(ConfirmPreviousDynamicReproducibilityIndicationCommand request, CancellationToken cancellationToken)
        {
            // A null request throws ArgumentNullException at once instead of becoming a failed
            // result.
            return await ValidationStateBuilder.Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(req => CertificateTestId.Create(req.TestId.Stage, req.TestId.ArticleId,req.TestId.LaneNumber,req.TestId.ConveyorNumber ))
                .Bind(certId => _reproducibilityTestRepository.GetAsync(certId,cancellationToken))
                .Check(c => c.ConfirmPreviousIndications(request.IndicationId))
                .Check(c => c.RecalculateResults())
                .Check(c => _reproducibilityTestRepository.AddOrUpdateElementAsync(c, cancellationToken: cancellationToken, updateStorage: true))
                .AsUnit().ConfigureAwait(false);
        }
    }
}
