/*
 * Answers a MediatR query for one conveyor's test setup, picked by lane number and conveyor
 * number. It loads the method selection and checks that it holds a lane with that number
 * containing that conveyor. Only then is the matching TestPlanConveyorConfiguration mapped into a
 * TestPlanConveyorDataDto. When no such pair exists, the result is a failure carrying an
 * element-not-found error instead of an exception.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrixConveyorConfiguration
{
    public class GetTestPlanMatrixConveyorConfigurationQueryHandler : IRequestHandler<GetTestPlanMatrixConveyorConfigurationQuery, Result<TestPlanConveyorDataDto, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly ITypeMapper _mapper;
        public GetTestPlanMatrixConveyorConfigurationQueryHandler(
           ITypeMapper mapper,
           IMethodSelectionRepository methodSelectionRepository) { _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper)); _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository)); }

        public Task<Result<TestPlanConveyorDataDto, IValidationState>> Handle(GetTestPlanMatrixConveyorConfigurationQuery request, CancellationToken cancellationToken)
        {           
            // This is thrown from Handle itself, not through the returned task.
            request = request ?? throw new ArgumentNullException(nameof(request));

            // Ensure must come before Map, because the Single calls below throw rather than fail
            // when nothing matches. The existence check turns a missing lane or conveyor into a
            // Result failure. Single still throws if two lanes share the requested lane number.
            return _methodSelectionRepository
                .GetAsync(cancellationToken)
                .Ensure(method => method.TestPlanMatrix.Value.LaneConfigurationList.Any(d => d.LaneNumber == request.LaneNumber && d.ConveyorConfigurationList.Any(c => c.ConveyorNumber == request.ConveyorNumber)),
                    _ => ValidationStateBuilder.Zero()
                    .AppendError(Domain.Context.Common.ValidationMessages.GeneralErrors.ElementNotFound(nameof(TestPlanConveyorConfiguration), string.Empty)).Error)
                .Map(method =>
                    _mapper.Map<TestPlanConveyorConfiguration, TestPlanConveyorDataDto>(method.TestPlanMatrix.Value.LaneConfigurationList.Single(d => d.LaneNumber == request.LaneNumber).ConveyorConfigurationList.Single(d => d.ConveyorNumber == request.ConveyorNumber))
                );
        }
    }
}
