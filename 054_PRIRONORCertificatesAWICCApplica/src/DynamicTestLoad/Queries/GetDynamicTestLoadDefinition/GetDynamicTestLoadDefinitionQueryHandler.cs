/*
 * Loads the stored dynamic test load definition aggregate and maps it to
 * DynamicTestLoadDefinitionDto. The repository result is awaited first, and Match then splits it.
 * A success is mapped and wrapped through ValidationStateBuilder.Pure. A failure is re-created as
 * a failure of the DTO result type with the same error.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition
{
    using CSharpFunctionalExtensions;
    using Domain.Context.DynamicTestLoad.Aggregate;
    using Domain.Context.DynamicTestLoad.Contracts;
    using DDD.Core.Domain.Validation;
    using MediatR;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class GetDynamicTestLoadDefinitionQueryHandler :
		IRequestHandler<GetDynamicTestLoadDefinitionQuery, Result<DynamicTestLoadDefinitionDto, IValidationState>>
	{
        private readonly IDynamicTestLoadRepository _dynamicTestModelRepository;
        private readonly TypeMapping.ITypeMapper _typeMapper;
        private readonly Context.Common.SpecData.IAwiccSpecDataService _specDataService;

        public GetDynamicTestLoadDefinitionQueryHandler(
            IDynamicTestLoadRepository dynamicTestModelRepository,
            TypeMapping.ITypeMapper typeMapper,
            Context.Common.SpecData.IAwiccSpecDataService specDataService)
		{
            // All three dependencies are required and are checked here, so a missing registration
            // fails at construction.
            _dynamicTestModelRepository = dynamicTestModelRepository ?? 
                throw new ArgumentNullException(nameof(dynamicTestModelRepository));
            _typeMapper = typeMapper ??
                throw new ArgumentNullException(nameof(typeMapper));
            _specDataService = specDataService ??
                throw new ArgumentNullException(nameof(specDataService));
        }
        
        /// <summary>
        /// The request has no members and is not read, so no null check is made on it.
        /// </summary>
        public async Task<Result<DynamicTestLoadDefinitionDto, IValidationState>> Handle(
            GetDynamicTestLoadDefinitionQuery request,
            CancellationToken cancellationToken)
        {
            // When the repository finds no definition, its failure is returned instead of a
            // mapped DTO, so callers must check for success.
            return (await _dynamicTestModelRepository.GetAsync(cancellationToken)
                .ConfigureAwait(false))
                .Match(
                    dtl => ValidationStateBuilder.Pure(_typeMapper.Map<DynamicTestLoadDefinition,
                        DynamicTestLoadDefinitionDto>(dtl)), 
                    x => Result.Failure<DynamicTestLoadDefinitionDto, IValidationState>(x)
            );
        }
	}
}
