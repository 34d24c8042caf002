/*
 * Registers the AutoMapper maps the preventative maintenance feature uses, in three directions.
 * The domain aggregate and its value objects map to DTOs when stored data is read. DTOs map to
 * domain candidates for writes. Spec read models map to the same DTOs for the fallback read.
 * Answer value objects collapse to their Name, so collections of them can land in string
 * collections. No member is configured by hand, so every pairing relies on identical property
 * names, and nested section types convert through their own maps.
 */
using AutoMapper;
using CoversGuardsCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.CoversGuardsCandidate;
using ElectricalSystemCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.ElectricalSystemCandidate;
using EquipmentSafetyCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.EquipmentSafetyCandidate;
using PneumaticsCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.PneumaticsCandidate;
using ProductHandlingCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.ProductHandlingCandidate;
using RecommendationsCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.RecommendationsCandidate;
using SafetyCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.SafetyCandidate;
using SensorsAlarmsCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.SensorsAlarmsCandidate;
using ServiceRecommendationCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.ServiceRecommendationCandidate;
using SoftwareCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.SoftwareCandidate;
using SortingDeviceCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.SortingDeviceCandidate;
using SupportFrameCandidate= PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.SupportFrameCandidate;
using WeighingComponentsCandidate = PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates.WeighingComponentsCandidate;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Mappings
{
    /// <summary>
    /// As a Profile, its constructor is where the maps are declared; they take effect once the
    /// profile is added to a mapper configuration.
    /// </summary>
    public class PreventativeMaintenanceMappings : Profile
    {
        public PreventativeMaintenanceMappings()
        {
            // The top-level map copies each section property by name and converts each nested
            // section through its own map on the following lines. Declaration order within the
            // profile does not matter, because AutoMapper builds the configuration after the whole
            // constructor has run.
            CreateMap<PreventativeMaintenance, PreventativeMaintenanceDto>();
            CreateMap<CoversGuards, CoversGuardsDto>();
            CreateMap<ElectricalSystem, ElectricalSystemDto>();
            CreateMap<EquipmentSafety, EquipmentSafetyDto>();
            CreateMap<Pneumatics, PneumaticsDto>();
            CreateMap<ProductHandling, ProductHandlingDto>();
            CreateMap<Recommendations, RecommendationsDto>();
            CreateMap<Safety, SafetyDto>();
            CreateMap<SensorsAlarms, SensorsAlarmsDto>();
            CreateMap<ServiceRecommendation, ServiceRecommendationDto>();
            CreateMap<Software, SoftwareDto>();
            CreateMap<SortingDevice, SortingDeviceDto>();
            CreateMap<SupportFrame, SupportFrameDto>();
            CreateMap<WeighingComponents, WeighingComponentsDto>();
            
            // For a string destination, ConstructUsing produces the result straight from the
            // answer's Name, so the answer's other members are dropped. A source collection of
            // these answers maps element by element into a string collection.
            CreateMap<PreventativeMaintenanceAnswer, string>().ConstructUsing(d => d.Name);
            // Care contract, spare part kits and user training take the care answers; the
            // frequencies are plain text.
            CreateMap<RecommendationsAnswer, string>().ConstructUsing(d => d.Name);
            // Same reduction to Name for service recommendation answers.
            CreateMap<ServiceRecommendationAnswer, string>().ConstructUsing(d => d.Name);

            // Write direction: DTO sections convert to domain candidate types. The aliases above
            // fix each of these short names to the Candidates namespace, even though that
            // namespace is also imported whole.
            CreateMap<CoversGuardsDto,CoversGuardsCandidate>(); 
            CreateMap<ElectricalSystemDto,ElectricalSystemCandidate>(); 
            CreateMap<EquipmentSafetyDto,EquipmentSafetyCandidate>(); 
            CreateMap<PneumaticsDto,PneumaticsCandidate>(); 
            CreateMap<ProductHandlingDto,ProductHandlingCandidate>(); 
            CreateMap<RecommendationsDto,RecommendationsCandidate>(); 
            CreateMap<SafetyDto,SafetyCandidate>(); 
            CreateMap<SensorsAlarmsDto,SensorsAlarmsCandidate>(); 
            CreateMap<ServiceRecommendationDto,ServiceRecommendationCandidate>(); 
            CreateMap<SoftwareDto,SoftwareCandidate>(); 
            CreateMap<SortingDeviceDto,SortingDeviceCandidate>(); 
            CreateMap<SupportFrameDto,SupportFrameCandidate>(); 
            CreateMap<WeighingComponentsDto,WeighingComponentsCandidate>();
            // Builds the top-level candidate; its nested sections convert through the section maps
            // just above, and AutoMapper needs one of those for each section type.
            CreateMap<PreventativeMaintenanceDto,PreventativeMaintenanceCandidate>();
            
            // Read-model direction, used by the get handler when no stored record is loaded and
            // spec data is found; it mirrors the domain-to-DTO maps section by section.
            CreateMap<PreventativeMaintenanceReadModel, PreventativeMaintenanceDto>();
            CreateMap<CoversGuardsReadModel, CoversGuardsDto>();
            CreateMap<ElectricalSystemReadModel, ElectricalSystemDto>();
            CreateMap<EquipmentSafetyReadModel, EquipmentSafetyDto>();
            CreateMap<PneumaticsReadModel, PneumaticsDto>();
            CreateMap<ProductHandlingReadModel, ProductHandlingDto>();
            CreateMap<RecommendationsReadModel, RecommendationsDto>();
            CreateMap<SafetyReadModel, SafetyDto>();
            CreateMap<SensorsAlarmsReadModel, SensorsAlarmsDto>();
            CreateMap<ServiceRecommendationReadModel, ServiceRecommendationDto>();
            CreateMap<SoftwareReadModel, SoftwareDto>();
            CreateMap<SortingDeviceReadModel, SortingDeviceDto>();
            CreateMap<SupportFrameReadModel, SupportFrameDto>();
            CreateMap<WeighingComponentsReadModel, WeighingComponentsDto>();
        }


    }
}
