/*
 * Converts a test load into a TestLoadDto that holds its test load value and the ids of the
 * weights used, looked up through the certificate weight set repository. MapAsync awaits that
 * lookup and Map blocks on it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping.Impl
{
    public class TestLoadToDtoMapper : ITestLoadToDtoMapper
    {
        private readonly ICertificateWeightSetsRepository _selectedWeightSetRepository;

        public TestLoadToDtoMapper(ICertificateWeightSetsRepository selectedWeightSetRepository)
        {
            _selectedWeightSetRepository = selectedWeightSetRepository;
        }

        public async Task<TestLoadDto?> MapAsync(ITestLoad? testLoad, CancellationToken cancellationToken)
        {
            // A null test load, or one with no TestLoadValue, yields null without querying the
            // repository.
            if(testLoad?.TestLoadValue == null) return null;

            Result<IEnumerable<WeightSetItemObject>, IValidationState> item = await _selectedWeightSetRepository
               .GetWeightItems(testLoad.UsedWeightIds, cancellationToken).ConfigureAwait(true);

            // UsedWeights holds the WeightId of each item the repository returned, not the
            // requested ids as given. Reading item.Value throws if the Result is a failure.
            return new TestLoadDto
                   {
                       TestLoad    = testLoad.TestLoadValue,
                       UsedWeights = item.Value.Select(w => w.WeightId).ToArray()
                   };
        }

        public TestLoadDto? Map(ITestLoad? testLoad)
        {
            if(testLoad?.TestLoadValue == null) return null;

            // Blocks on the same lookup with CancellationToken.None, so this call cannot be
            // cancelled.
            Result<IEnumerable<WeightSetItemObject>, IValidationState> item = _selectedWeightSetRepository
               .GetWeightItems(testLoad.UsedWeightIds, CancellationToken.None).GetAwaiter().GetResult();

            return new TestLoadDto
                   {
                       TestLoad    = testLoad.TestLoadValue,
                       UsedWeights = item.Value.Select(w => w.WeightId).ToArray()
                   };
        }
    }
}
