/*
 * Builds the setup view of a static repeatability test for one range of a conveyor. The test is
 * found and loaded the same way as in the result query. Then the method-selection tolerances and
 * the conveyor's range list are fetched to fill in the custom and numeric MPE, the multi-range
 * flag and the range's capacity. The mapped setup DTO is returned with a message collection, which
 * holds a multi-range notice when the conveyor has more than one range. If building the id or
 * loading the test fails, the chain stops before these extra lookups run.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetTestSetup;

public sealed record GetStaticRepeatabilityTestSetupQuery(StaticTestProgressStateDto State, int RangeNo) : IRequest<Result<StaticRepeatabilityTestSetupResult, IValidationState>>;

public sealed class GetStaticRepeatabilityTestSetupQueryHandler : IRequestHandler<GetStaticRepeatabilityTestSetupQuery, Result<StaticRepeatabilityTestSetupResult, IValidationState>>
{
    private readonly IStaticRepeatabilityRepository _repository;
    private readonly IMethodSelectionReadModelRepository _methodSelectionRepository;
    private readonly IAwiccStaticToleranceService _toleranceService;
    private readonly ICertificateRepository _certificateRepository;
    private readonly ITypeMapper _mapper;

    public GetStaticRepeatabilityTestSetupQueryHandler(
        IStaticRepeatabilityRepository repository,
        IMethodSelectionReadModelRepository methodSelectionRepository,
        IAwiccStaticToleranceService toleranceService,
        ICertificateRepository certificateRepository,
        ITypeMapper mapper)
    {
        _repository = repository ?? throw new System.ArgumentNullException(nameof(repository));
        _methodSelectionRepository = methodSelectionRepository ?? throw new System.ArgumentNullException(nameof(methodSelectionRepository));
        _toleranceService = toleranceService ?? throw new System.ArgumentNullException(nameof(toleranceService));
        _certificateRepository = certificateRepository ?? throw new System.ArgumentNullException(nameof(certificateRepository));
        _mapper = mapper ?? throw new System.ArgumentNullException(nameof(mapper));
    }

    public Task<Result<StaticRepeatabilityTestSetupResult, IValidationState>> Handle(GetStaticRepeatabilityTestSetupQuery request, CancellationToken cancellationToken)
    {
        if (request is null) throw new System.ArgumentNullException(nameof(request));

        // A failed test id or load skips the Map below, so tolerances and ranges are only fetched
        // for a test that was loaded.
        return request.State.ToStaticRepeatabilityTestId(request.RangeNo)
            .Bind(testId => _repository.GetAsync(testId, cancellationToken))
            .Map(async model =>
            {
                var tolerance = await _methodSelectionRepository.GetTolerancesToApplyAsync(cancellationToken)
                    .ConfigureAwait(false);

                // The lookup uses only the conveyor number from the progress state, and the
                // matching range is picked from this list further down.
                var ranges = (await _certificateRepository.GetRangeListForConveyor(request.State.ConveyorNumber, cancellationToken).ConfigureAwait(false)).Value;

                // A prefilled DTO is passed to the mapper along with the model, and it carries the
                // values that do not come from the test itself.
                var dto = _mapper.Map<StaticRepeatabilityTest, StaticRepeatabilityTestSetupDto>(model,
                    new StaticRepeatabilityTestSetupDto()
                    {
                        CustomMPE = tolerance.CustomTolerance,
                        Mpe = _toleranceService.NumericMpeFromValue(model.Setup.Mpe),
                        IsMultiRange = ranges?.Count() > 1,
                        MaxCapacity = ranges.First(x => x.Id.Value == model.Id.RangeNo).Capacity,
                    });

                // The multi-range notice is added as a validation error keyed to the RangeNumber
                // field name. It is still returned in a successful result beside the DTO.
                var messages = dto.IsMultiRange
                    ? ValidationErrorCollection.Empty.WithError(StaticRepeatabilityErrors.MultiRangeDeviceMessage(nameof(dto.RangeNumber)))
                    : ValidationErrorCollection.Empty;

                return new StaticRepeatabilityTestSetupResult(dto, messages);
            });
    }
}
