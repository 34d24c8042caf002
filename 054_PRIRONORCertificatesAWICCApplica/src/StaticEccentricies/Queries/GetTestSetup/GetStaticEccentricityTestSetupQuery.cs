/*
 * Reads the static eccentricity test setup for the test named by a progress state and returns it
 * as a TestSetupDto. The handler turns the state into a test id and loads the setup read model.
 * When a model exists, it reads the tolerances chosen under method selection, turns the model's
 * MPE into a number and maps everything into the DTO. A missing setup becomes null and then a
 * validation error, so callers get either a filled DTO or an error.
 */
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetTestSetup
{
   public sealed record GetStaticEccentricityTestSetupQuery(StaticTestProgressStateDto State)
       : IRequest<Result<TestSetupDto, IValidationState>>;

    public sealed class GetStaticEccentricityTestSetupQueryHandler
        : IRequestHandler<GetStaticEccentricityTestSetupQuery, Result<TestSetupDto, IValidationState>>
    {
        private readonly IStaticEccentricityReadModelRepository _readModelRepository;
        private readonly IMethodSelectionReadModelRepository _methodSelectionRepository;
        private readonly IAwiccStaticToleranceService _tolerances;
        private readonly PRIRONOR.TypeMapping.ITypeMapper _mapper;

        public GetStaticEccentricityTestSetupQueryHandler(
            IStaticEccentricityReadModelRepository readModelRepository,
            IMethodSelectionReadModelRepository methodSelectionRepository,
            IAwiccStaticToleranceService tolerances,
           PRIRONOR.TypeMapping.ITypeMapper mapper)
        {
            _readModelRepository = readModelRepository ?? throw new ArgumentNullException(nameof(readModelRepository));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _tolerances = tolerances ?? throw new ArgumentNullException(nameof(tolerances));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }
        public Task<Result<TestSetupDto, IValidationState>> Handle(GetStaticEccentricityTestSetupQuery request, CancellationToken cancellationToken)
        {
            // A null request throws at once instead of being turned into a failed Result.
            if (request is null) throw new ArgumentNullException(nameof(request));

            // If the state cannot be turned into a test id, that failure passes through every
            // later step unchanged and no repository is queried.
            return request.State
                .ToTestId()
                .Map(testId => _readModelRepository.GetTestSetupAsync(testId, cancellationToken))
                .Map(async result => await
                    result.Match(
                         async model =>
                         {
                             // Runs only when a setup model was found. IsCustom comes from the
                             // method selection's tolerance choice, while the numeric MPE value
                             // comes from the model's own Mpe through the tolerance service.
                             var tolerance = await _methodSelectionRepository.GetTolerancesToApplyAsync(cancellationToken).ConfigureAwait(false);
                             // The DTO is created with Mpe already set and is passed as the
                             // mapping target together with the model.
                             var dto = _mapper.Map(model, new TestSetupDto()
                            {
                                Mpe = new MpeDto { Value = _tolerances.NumericMpeFromValue(model.Mpe), IsCustom = tolerance.CustomTolerance }
                            });
                             // When no setup exists, the other branch yields null, and the
                             // EnsureNotNull at the end turns it into the
                             // ValidationStateBuilder.Zero error.
                             return dto;
                         },
                         () => Task.FromResult<TestSetupDto>(default)
                    )
                 )
                .EnsureNotNull(ValidationStateBuilder.Zero<TestSetupDto>().Error);
        }
    }
}
