using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Services;

/// <summary>
/// The answer lists come from the domain's answer values: a check's answers, yes/no (service
/// recommendation) and the care-contract answers, which the recommendation section also gives for
/// spare-part kits and user training. No frequency values exist in the domain, so those lists are
/// empty.
/// </summary>
public sealed class PreventativeMaintenanceDefaultsService : IPreventativeMaintenanceDefaultsService
{
    public PreventativeMaintenanceDto GetDefault() => new PreventativeMaintenanceDto
    {
        AnswersItems = GetAnswers(),
        YesNoAnswersItems = GetYesNoAnswers(),
        FrequencyAnswerItems = GetFrequencyAnswers(),
        CareContractAnswers = GetCareContractAnswers(),
        SparePartAnswers = GetSparePartAnswers(),
        UserTrainingAnswers = GetUserTrainingAnswers(),
        RecommendationsFrequencyAnswerItems = GetRecommendationFrequencyAnswers(),
        // Each section starts unanswered; the screen's sections read their answers from these.
        CoversGuards = new CoversGuardsDto(), ElectricalSystem = new ElectricalSystemDto(), EquipmentSafety = new EquipmentSafetyDto(),
        Pneumatics = new PneumaticsDto(), ProductHandling = new ProductHandlingDto(), Recommendations = new RecommendationsDto(),
        Safety = new SafetyDto(), SensorsAlarms = new SensorsAlarmsDto(), ServiceRecommendation = new ServiceRecommendationDto(),
        Software = new SoftwareDto(), SortingDevice = new SortingDeviceDto(), SupportFrame = new SupportFrameDto(),
        WeighingComponents = new WeighingComponentsDto()
    };

    public IReadOnlyCollection<string> GetAnswers() => PreventativeMaintenanceAnswer.GetAll.Select(a => a.Name).ToList();

    public IReadOnlyCollection<string> GetYesNoAnswers() => ServiceRecommendationAnswer.GetAll.Select(a => a.Name).ToList();

    public IReadOnlyCollection<string> GetFrequencyAnswers() => new List<string>();

    public IReadOnlyCollection<string> GetCareContractAnswers() => RecommendationsAnswer.GetAll.Select(a => a.Name).ToList();

    public IReadOnlyCollection<string> GetSparePartAnswers() => GetCareContractAnswers();

    public IReadOnlyCollection<string> GetUserTrainingAnswers() => GetCareContractAnswers();

    public IReadOnlyCollection<string> GetRecommendationFrequencyAnswers() => new List<string>();
}
