/*
 * Answers the MID options query by loading stored options from a repository, mapping them to a
 * DTO, and falling back to options from the spec data service when the mapped result is null. A
 * failed repository result passes through untouched.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Contracts;
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptions
{
    public record GetMIDOptionsQueryHandler
        : IRequestHandler<GetMIDOptionsQuery, Result<MIDOptionsDto, IValidationState>>
    {
        private readonly IMIDOptionsRepository _mIDOptionsRepository;
        private readonly ITypeMapper<MIDOptions, MIDOptionsDto> _typeMapper;
        private readonly IAwiccSpecDataService _awiccSpecDataService;

        /// <summary>
        /// All three dependencies are required; a null argument throws here at construction instead
        /// of failing later inside Handle.
        /// </summary>
        public GetMIDOptionsQueryHandler(
            IMIDOptionsRepository mIDOptionsRepository,
            ITypeMapper<MIDOptions, MIDOptionsDto> typeMapper,
            IAwiccSpecDataService awiccSpecDataService)
        {
            _mIDOptionsRepository = mIDOptionsRepository ?? throw new ArgumentNullException(nameof(mIDOptionsRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _awiccSpecDataService = awiccSpecDataService ?? throw new ArgumentNullException(nameof(awiccSpecDataService));
        }

        /// <summary>
        /// Map and MapIf run only on a successful result, so a repository failure skips both the
        /// mapping and the fallback. The fallback's value replaces the null DTO.
        /// </summary>
        public async Task<Result<MIDOptionsDto, IValidationState>> Handle(GetMIDOptionsQuery request, CancellationToken cancellationToken) =>
            await _mIDOptionsRepository
            .GetAsync(cancellationToken)
            .Map(mid => _typeMapper.Map(mid))
            .MapIf(mid => mid is null,
                async _ => await _awiccSpecDataService.GetMIDOptionsAsync(cancellationToken))
            .ConfigureAwait(false);
    }
}
