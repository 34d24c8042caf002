/*
 * Handles the command that confirms the previous indications of a dynamic repeatability test. It
 * validates the stage, builds the test identifier, loads the test, asks it to confirm the previous
 * indications and saves it, stopping at the first step that fails. Unlike the single-indication
 * handler, it recalculates nothing and dispatches no events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.ConfirmPreviousIndications {
    public class
        ConfirmPreviousDynamicRepeatabilityIndicationCommandHandler : IRequestHandler<
            ConfirmPreviousDynamicRepeatabilityIndicationCommand, Result<Unit, IValidationState>> {
        private readonly IDynamicRepeatabilityTestRepository _repeatabilityRepository;

        public ConfirmPreviousDynamicRepeatabilityIndicationCommandHandler(
            IDynamicRepeatabilityTestRepository repeatabilityRepository) {
            _repeatabilityRepository = repeatabilityRepository ?? throw new ArgumentNullException(nameof(repeatabilityRepository));
        }

        /// <summary>
        /// The method is not async, because the Result chain itself yields the Task. A null request
        /// therefore throws synchronously to the caller, while any other failure arrives as a
        /// failed Result.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(ConfirmPreviousDynamicRepeatabilityIndicationCommand request,
                                                           CancellationToken cancellationToken) {
            if (request == null) {
                throw new ArgumentNullException(nameof(request));
            }

            // Check keeps the loaded test as the value when the confirmation succeeds, so the save
            // receives that same aggregate. A failed confirmation skips the save.
            return CertificateStage.Create(request.CertificateTestId.Stage)
                                   .Bind(stage => CertificateTestId.Create(stage, request.CertificateTestId.ArticleId,
                                                                           request.CertificateTestId.LaneNumber,
                                                                           request.CertificateTestId.ConveyorNumber))
                                   .Bind(testId => _repeatabilityRepository.GetAsync(testId, cancellationToken))
                                   .Check(test => test.ConfirmPreviousIndications(request.IndicationId))
                                   .Check(c => _repeatabilityRepository.AddOrUpdateElementAsync(c, cancellationToken))
                                   .AsUnit();
        }
    }
}
