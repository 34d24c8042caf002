/*
 * Reads the calibration indications stored for an article and turns each one into a summary DTO
 * carrying its state for the requested conveyor. The repository result feeds a per-indication
 * state mapping, and the per-indication results are then combined. The query succeeds only when
 * every state mapping succeeds; otherwise the validation states of the failures are merged into
 * one.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Mappings;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.AwiccTestName;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetIndications
{
    public sealed class GetTestLoadCalibrationIndicationsQueryHandler : IRequestHandler<GetTestLoadCalibrationIndicationsQuery, Result<IReadOnlyCollection<TestLoadCalibrationIndicationSummaryDto>, IValidationState>>
    {
        private readonly ITestLoadCalibrationRepository _repository;
        private readonly PRIRONOR.TypeMapping.ITypeMapper _mapper;
        /// <summary>
        /// Supplies the per-indication state used in each summary.
        /// </summary>
        private readonly AwiccIndicationMappings _indicationMappings;

        public GetTestLoadCalibrationIndicationsQueryHandler(ITestLoadCalibrationRepository repository, PRIRONOR.TypeMapping.ITypeMapper mapper, AwiccIndicationMappings indicationMappings)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _indicationMappings = indicationMappings ?? throw new ArgumentNullException(nameof(indicationMappings));
        }

        /// <summary>
        /// The request's State carries both the article id for the lookup and the conveyor number
        /// passed to every state mapping.
        /// </summary>
        public Task<Result<IReadOnlyCollection<TestLoadCalibrationIndicationSummaryDto>, IValidationState>> Handle(GetTestLoadCalibrationIndicationsQuery request, CancellationToken cancellationToken)
        {
            if (request == null) throw new System.ArgumentNullException(nameof(request));

            // If the repository lookup fails, its validation state is returned unchanged and no
            // indication is mapped.
            return _repository.GetIndicationsAsync(request.State.ArticleId, cancellationToken)
                .Bind(indications => indications.Select(indication => _indicationMappings
                        .MapState(indication, request.State.ConveyorNumber, ABBA.Name, cancellationToken)
                        .Map(state =>
                        {
                            // The DTO starts with an empty error collection; a failed MapState
                            // never reaches here and is reported through Combine instead.
                            return new TestLoadCalibrationIndicationSummaryDto(
                                  _mapper.Map<TestLoadCalibrationIndication, TestLoadCalibrationIndicationDto>(indication),
                                  state,
                                  ValidationErrorCollection.Empty);
                        }))
                 .Combine(states => states.Aggregate((current, next) => ValidationStateBuilder.WithErrors(next, current)))
                 .Map(x => (IReadOnlyCollection<TestLoadCalibrationIndicationSummaryDto>)x.ToArray()));
        }


    }
}
