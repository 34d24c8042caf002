/*
 * Returns the indications of the temporary repeatability test as reading DTOs, ordered by reading
 * number. Inside a unit of work, Handle loads the test from its temporary entity repository and
 * asks it for its indications. It maps each indication through the injected type mapper and then
 * sorts the results.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.RepeatabilitySection.Handlers
{
    using Domain.TestsData.Static.Repeatability;
    using DDD.Core.Infrastructure;
    using MediatR;
    using Shared.Repositories;
    using Shared.Application.Repeatability.Dto;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using TypeMapping;

    public class GetExternalScaleRepeatabilityTestIndicationsQueryHandler : IRequestHandler<GetExternalScaleRepeatabilityTestIndicationsQuery, ExternalScaleRepeatabilityTestIndications>
    {
        private readonly IUoWManager _uowManager;
        private readonly IEntityRepository<RepeatabilityTestModel> _testTemporaryRepository;
        private readonly ITypeMapper<RepeatabilityTestIndicationModel, RepeatabilityTestReadingDto> _typeMapper;


        public GetExternalScaleRepeatabilityTestIndicationsQueryHandler(IUoWManager uowManager, IEntityRepository<RepeatabilityTestModel> testTemporaryRepository, ITypeMapper<RepeatabilityTestIndicationModel, RepeatabilityTestReadingDto> typeMapper)
        {
            _uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
            _testTemporaryRepository = testTemporaryRepository ?? throw new ArgumentNullException(nameof(testTemporaryRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }


        #region Private Members

        /// <summary>
        /// Converts one indication model into its reading DTO through the injected mapper.
        /// </summary>
        private RepeatabilityTestReadingDto Map(RepeatabilityTestIndicationModel ind) => _typeMapper.Map(ind);

        #endregion

        // ------------------- INTERFACE MEMBERS -------------------

        #region IRequestHandler<GetExternalScaleRepeatabilityTestIndicationsQuery,ExternalScaleRepeatabilityTestIndications> Members

        public async Task<ExternalScaleRepeatabilityTestIndications> Handle(GetExternalScaleRepeatabilityTestIndicationsQuery request, CancellationToken cancellationToken)
        {
            using (var uow = _uowManager.CreateUnitOfWork())
            {
                var test = await _testTemporaryRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);
                // Sorting is done after mapping, on the DTOs' ReadingId.ReadingNo. Readings
                // numbered 3, 1, 2 come back as 1, 2, 3, and readings with equal numbers keep the
                // order the test returned them in. With no indications the result is an empty
                // array.
                var result = new ExternalScaleRepeatabilityTestIndications
                {
                    Indications = (await test.GetIndications().ConfigureAwait(true))
                        .Select(ind => _typeMapper.Map(ind))
                        .OrderBy(ind => ind.ReadingId.ReadingNo)
                        .ToArray()
                };
                return result;
            }
        }

        #endregion

    }
}
