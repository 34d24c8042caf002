/*
 * Gathers all thirteen inspection sections of one preventative maintenance record into one object,
 * along with seven string lists of selectable answers and a completion flag. The section objects
 * come from the domain aggregate or a spec read model through AutoMapper. The get handler then
 * overwrites the seven lists with values from the defaults service, so those lists show the
 * service's current values rather than stored data.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos
{
    public class PreventativeMaintenanceDto
    {
        /// <summary>
        /// Set after mapping by the get handler, which replaces any mapped value.
        /// </summary>
        public IReadOnlyCollection<string> AnswersItems { get; set; }
        public IReadOnlyCollection<string> YesNoAnswersItems { get; set; }
        public IReadOnlyCollection<string> FrequencyAnswerItems { get; set; }
        
        public IReadOnlyCollection<string> CareContractAnswers { get; set; }
        public IReadOnlyCollection<string> SparePartAnswers { get; set; }
        public IReadOnlyCollection<string> UserTrainingAnswers { get; set; }

        public IReadOnlyCollection<string> RecommendationsFrequencyAnswerItems { get; set; }
        
        public CoversGuardsDto CoversGuards { get; set; }
        public ElectricalSystemDto ElectricalSystem { get; set; }
        public EquipmentSafetyDto EquipmentSafety { get; set; }
        public PneumaticsDto Pneumatics { get; set; }
        public ProductHandlingDto ProductHandling { get; set; }
        public RecommendationsDto Recommendations { get; set; }
        public SafetyDto Safety { get; set; }
        public SensorsAlarmsDto SensorsAlarms { get; set; }
        public ServiceRecommendationDto ServiceRecommendation { get; set; }
        public SoftwareDto Software { get; set; }
        public SortingDeviceDto SortingDevice { get; set; }
        public SupportFrameDto SupportFrame { get; set; }
        public WeighingComponentsDto WeighingComponents { get; set; }
        public bool IsCompleted { get; set; }
}
}
