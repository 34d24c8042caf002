/*
 * Answers the get query with a DTO built from one of three sources, tried in order. First comes
 * the stored aggregate from the repository, then spec data from the spec data service, then the
 * defaults service's default DTO. When a record or spec data is found, the DTO is mapped first and
 * the seven answer-option lists are attached afterwards from the defaults service. Both mapped
 * paths therefore carry the service's option lists, whichever source supplied the section values.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Contracts;
using AWICCMediatR = MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenance
{
    public class GetPreventativeMaintenanceQueryHandler : AWICCMediatR.IRequestHandler<GetPreventativeMaintenanceQuery,
        PreventativeMaintenanceDto>
    {
        /// <summary>
        /// Each dependency is required; a null one throws ArgumentNullException at construction,
        /// naming the parameter as it is spelled.
        /// </summary>
        public GetPreventativeMaintenanceQueryHandler(
            IPreventativeMaintenanceDefaultsService preventativeMaintenanceDefaultsServic,
            IPreventativeMaintenanceRepository preventativeMaintenanceRepository, ITypeMapper typeMapper,
            IAwiccSpecDataService awiccSpecDataService)
        {
            _preventativeMaintenanceDefaultsService = preventativeMaintenanceDefaultsServic ??
                                                      throw new ArgumentNullException(
                                                          nameof(preventativeMaintenanceDefaultsServic));
            _preventativeMaintenanceRepository = preventativeMaintenanceRepository ??
                                                 throw new ArgumentNullException(nameof(preventativeMaintenanceRepository));
            _typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
            _awiccSpecDataService = awiccSpecDataService ?? throw new ArgumentNullException(nameof(awiccSpecDataService));
        }
        
        /// <summary>
        /// The request carries no data and is not read.
        /// </summary>
        public async Task<PreventativeMaintenanceDto> Handle(GetPreventativeMaintenanceQuery request,
            CancellationToken cancellationToken)
        {
            // Loads the stored record; the repository call takes no key.
            var res = await _preventativeMaintenanceRepository.GetAsync(cancellationToken).ConfigureAwait(false);
            // A failed load and a successful load with no record are treated alike: both fall back
            // to spec data, and the failure's error is not passed to the caller.
            if (res.IsFailure || res.Value == null)
            {
                var pmSpecData = await _awiccSpecDataService.GetPreventativeMaintenanceAsync(cancellationToken).ConfigureAwait(false);
                // When spec data is also absent, the defaults service's DTO is returned as is,
                // without the option-list assignments made below.
                if (pmSpecData == null)
                {
                    return _preventativeMaintenanceDefaultsService.GetDefault();
                }
                
                // The seven option lists are assigned after mapping and replace whatever the
                // mapping put in those properties.
                var specPmDto = _typeMapper.Map<PreventativeMaintenanceReadModel, PreventativeMaintenanceDto>(pmSpecData);
                specPmDto.AnswersItems = _preventativeMaintenanceDefaultsService.GetAnswers();
                specPmDto.CareContractAnswers = _preventativeMaintenanceDefaultsService.GetCareContractAnswers();
                specPmDto.SparePartAnswers = _preventativeMaintenanceDefaultsService.GetSparePartAnswers();
                specPmDto.UserTrainingAnswers = _preventativeMaintenanceDefaultsService.GetUserTrainingAnswers();
                specPmDto.YesNoAnswersItems = _preventativeMaintenanceDefaultsService.GetYesNoAnswers();
                specPmDto.FrequencyAnswerItems = _preventativeMaintenanceDefaultsService.GetFrequencyAnswers();
                specPmDto.RecommendationsFrequencyAnswerItems = _preventativeMaintenanceDefaultsService.GetRecommendationFrequencyAnswers();
               
                return specPmDto;
            }
            
            // Stored-record path: same mapping followed by the same seven assignments as the spec
            // path, so a new option list has to be added in both blocks.
            PreventativeMaintenanceDto dtoNew = _typeMapper.Map<PreventativeMaintenance, PreventativeMaintenanceDto>(res.Value);
            dtoNew.AnswersItems = _preventativeMaintenanceDefaultsService.GetAnswers();
            dtoNew.CareContractAnswers = _preventativeMaintenanceDefaultsService.GetCareContractAnswers();
            dtoNew.SparePartAnswers = _preventativeMaintenanceDefaultsService.GetSparePartAnswers();
            dtoNew.UserTrainingAnswers = _preventativeMaintenanceDefaultsService.GetUserTrainingAnswers();
            dtoNew.YesNoAnswersItems = _preventativeMaintenanceDefaultsService.GetYesNoAnswers();
            dtoNew.FrequencyAnswerItems = _preventativeMaintenanceDefaultsService.GetFrequencyAnswers();
            dtoNew.RecommendationsFrequencyAnswerItems = _preventativeMaintenanceDefaultsService.GetRecommendationFrequencyAnswers();
            return dtoNew;
        }
        
        /// <summary>
        /// Assigned only in the constructor.
        /// </summary>
        private IPreventativeMaintenanceDefaultsService _preventativeMaintenanceDefaultsService;
        private IPreventativeMaintenanceRepository _preventativeMaintenanceRepository;
        private ITypeMapper _typeMapper;
        private IAwiccSpecDataService _awiccSpecDataService;
    }
}
