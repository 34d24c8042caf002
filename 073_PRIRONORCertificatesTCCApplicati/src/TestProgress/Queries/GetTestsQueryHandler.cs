/*
 * Answers the all-tests query by loading the test progress record and mapping each of its tests to
 * a DTO through the injected mapper. The mapped DTOs are then wrapped in a response.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;

namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Queries
{
    public sealed class GetTestsQueryHandler : IRequestHandler<GetTestsQuery, Result<GetTestsQueryResponse, IValidationState>>
    {
        private readonly ITestProgressRepository _testProgressRepository;
        private readonly IAsyncTypeMapper<DeviceTestEntity, Result<DeviceTestDto, IValidationState>> _typeMapper;

        public GetTestsQueryHandler(
            ITestProgressRepository repository,
            IAsyncTypeMapper<DeviceTestEntity, Result<DeviceTestDto, IValidationState>> typeMapper)
        {
            _testProgressRepository = repository ?? throw new ArgumentNullException(nameof(repository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<GetTestsQueryResponse, IValidationState>> Handle(
            GetTestsQuery request,
            CancellationToken cancellationToken)
        {
            // If loading from the repository fails, every later step is skipped and that failure
            // is returned as it is.
            return await _testProgressRepository.GetAsync(cancellationToken)
                .Map(testProgress => testProgress.GetAllTests())
                .Bind(async tests => (await Task.WhenAll(tests.Select(t => _typeMapper.MapAsync(t, cancellationToken))).ConfigureAwait(false)).Aggregate())
                .Map(tests => new GetTestsQueryResponse(tests.ToReadOnlyCollection()))
                .ConfigureAwait(false);
        }
    }
}
