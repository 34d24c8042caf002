/*
 * Answers the setup query by loading the stored control-instrument setup from the repository and
 * mapping it to a DTO, or mapping a default read model when the repository returns null. Map only
 * runs when GetAsync succeeds, so a failed result passes through with its validation state
 * unchanged. After mapping, the display mode's high-resolution increment is always overwritten.
 * GetDefaultValues is public and static, so other code can build the same empty setup without a
 * handler instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentSetup
{
    public record GetNAWIControlInstrumentSetupHandler : IRequestHandler<GetNAWIControlInstrumentSetupQuery, Result<NAWIControlInstrumentSetupDto, IValidationState>>
    {
        private readonly INAWIControlInstrumentSetupRepository _repository;
        private readonly ITypeMapper _typeMapper;

        public GetNAWIControlInstrumentSetupHandler(INAWIControlInstrumentSetupRepository repository, ITypeMapper typeMapper, Common.SpecData.IAwiccSpecDataService awiccSpecDataService)
        {
            // The null checks fail at construction, not on the first query; the spec-data service
            // argument is accepted but not kept.
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
        }

        public async Task<Result<NAWIControlInstrumentSetupDto, IValidationState>> Handle(GetNAWIControlInstrumentSetupQuery request, CancellationToken cancellationToken)
        {
            return await _repository.GetAsync(cancellationToken)
                .Map(nawi =>
                {
                    // A null setup means none is stored yet; the defaults are mapped through the
                    // read-model mapping instead.
                    var dto = nawi is not null ? _typeMapper.Map<NAWIControlInstrumentSetup, NAWIControlInstrumentSetupDto>(nawi) : _typeMapper.Map<NAWIControlInstrumentSetupReadModel, NAWIControlInstrumentSetupDto>(GetDefaultValues());

                    // This runs after both mapping branches, so a stored increment never reaches
                    // the caller; the DTO always holds 0.0000001, seven decimal places.
                    dto.DisplayMode.HighResolutionIncrementValue = 0.0000001M; 

                    return dto;
                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Device is an empty object and Ranges an empty read-only list, so the mapped DTO has no
        /// ranges rather than a null list; only the display mode is set, to Normal.
        /// </summary>
        public static NAWIControlInstrumentSetupReadModel GetDefaultValues()
        {
            return new NAWIControlInstrumentSetupReadModel
            {
                Device = new()
                {

                },
                DisplayMode = new NAWIControlInstrumentSetupDisplayModeReadModel
                {
                    DisplayMode = Domain.Context.Common.ValueObjects.DeviceDisplayMode.Normal.Name
                },
                WeighingConfiguration = new()
                {
                    Ranges = new List<Domain.Context.Common.ReadModels.RangeReadModel>().AsReadOnly()
                }
            };
        }
    }
}
