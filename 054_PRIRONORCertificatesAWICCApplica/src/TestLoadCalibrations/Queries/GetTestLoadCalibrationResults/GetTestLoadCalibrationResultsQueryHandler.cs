/*
 * Handles that query by reading the article's calibration results from the read-model repository
 * and mapping any read model it finds to the results DTO. A missing result is not an error: when
 * nothing is stored, the handler returns a successful Maybe with no value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetTestLoadCalibrationResults;

public sealed class GetTestLoadCalibrationResultsQueryHandler : IRequestHandler<GetTestLoadCalibrationResultsQuery, Result<Maybe<TestLoadCalibrationResultsDto>, IValidationState>>
{
    private readonly ITestLoadCalibrationReadModelRepository _calibrationReadModelRepository;
    private readonly ITypeMapper _mapper;

    public GetTestLoadCalibrationResultsQueryHandler(ITestLoadCalibrationReadModelRepository calibrationReadModelRepository, ITypeMapper mapper)
    {
        _calibrationReadModelRepository = calibrationReadModelRepository ?? throw new ArgumentNullException(nameof(calibrationReadModelRepository));
        _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
    }

    public Task<Result<Maybe<TestLoadCalibrationResultsDto>, IValidationState>> Handle(GetTestLoadCalibrationResultsQuery request, CancellationToken cancellationToken)
    {
        if (request is null) throw new ArgumentNullException(nameof(request));

        // Pure() opens a Result chain so the repository call runs inside Map. The inner
        // results.Map maps only a value that is present and leaves an empty Maybe as it is.
        return ValidationStateBuilder.Pure()
            .Map(_ => _calibrationReadModelRepository.GetResultsAsync(request.ArticleId, cancellationToken))
            .Map(results => results.Map(value => _mapper.Map<Domain.Context.TestLoadCalibrationDefinition.ReadModels.TestLoadCalibrationResultsReadModel, TestLoadCalibrationResultsDto>(value)));
    }
}
