/*
 * Configures AutoMapper for preventative-maintenance aggregates and their section value objects,
 * converting each one in both directions to its data model. The aggregate is stored inside a
 * certificate data model. Writing fills only the preventative-maintenance member, and reading
 * takes that member back out. The three kinds of answer value object are persisted as plain
 * strings through paired converters.
 */
using AutoMapper;

using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.PreventativeMaintenance;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.PreventativeMaintenances.Mappings
{
    public class PreventativeMaintenanceMappings : Profile
    {
        public PreventativeMaintenanceMappings()
        {

            CreateMap<PreventativeMaintenance, PreventativeMaintenanceDataModel>().ReverseMap();

            // Other certificate members are ignored, so mapping onto an existing certificate keeps
            // its other sections untouched.
            CreateMap<PreventativeMaintenance, CertificateDataModel>()
                .ForMember(d => d.PreventativeMaintenance, o =>
                {
                    o.MapFrom(s => s);
                })
                .ForAllOtherMembers(c =>
                {
                    c.Ignore();
                });

            // Yields null when the certificate holds no preventative-maintenance section.
            CreateMap<CertificateDataModel, PreventativeMaintenanceDataModel>()
                .ConvertUsing(s => s.PreventativeMaintenance);

            // Each answer value object is stored as its Name string and is rebuilt from that
            // string alone (an unanswered question stays empty), so a Name must round-trip
            // unchanged. Renaming an answer breaks the reading of rows that hold the old name.
            CreateMap<PreventativeMaintenanceAnswer, string>()
                .ConvertUsing(s => s == null ? null : s.Name);

            // This is the reverse of the converter above. The stored string becomes the Name,
            // which is the only member set explicitly.
            CreateMap<string, PreventativeMaintenanceAnswer>()
                .ForMember(d => d.Name, o =>
                {
                    o.MapFrom(s => s);
                });

            // Care contract, spare part kits and user training take the care answers, the yes/no
            // lists the service-recommendation answers; the frequencies are plain text.
            CreateMap<RecommendationsAnswer, string>()
                .ConvertUsing(s => s == null ? null : s.Name);

            // Recommendation answers use the same string round trip, so the Name must match the
            // stored text exactly.
            CreateMap<string, RecommendationsAnswer>()
                .ForMember(d => d.Name, o =>
                {
                    o.MapFrom(s => s);
                });

            // Service-recommendation answers follow the same pair, keyed on Name.
            CreateMap<ServiceRecommendationAnswer, string>()
                .ConvertUsing(s => s == null ? null : s.Name);

            CreateMap<string, ServiceRecommendationAnswer>()
                .ForMember(d => d.Name, o =>
                {
                    o.MapFrom(s => s);
                });


            // Section value objects and their data models map both ways by matching member names.
            // Where a section holds an answer and its data model holds a string, AutoMapper uses
            // the converters above.
            CreateMap<CoversGuards, CoversGuardsDataModel>().ReverseMap();
            CreateMap<ElectricalSystem, ElectricalSystemDataModel>().ReverseMap();
            CreateMap<EquipmentSafety, EquipmentSafetyDataModel>().ReverseMap();
            CreateMap<Pneumatics, PneumaticsDataModel>().ReverseMap();
            CreateMap<PreventativeMaintenance, PreventativeMaintenanceDataModel>().ReverseMap();
            CreateMap<ProductHandling, ProductHandlingDataModel>().ReverseMap();
            CreateMap<Recommendations, RecommendationsDataModel>().ReverseMap();
            CreateMap<Safety, SafetyDataModel>().ReverseMap();
            CreateMap<SensorsAlarms, SensorsAlarmsDataModel>().ReverseMap();
            CreateMap<ServiceRecommendation, ServiceRecommendationDataModel>().ReverseMap();
            CreateMap<Software, SoftwareDataModel>().ReverseMap();
            CreateMap<SortingDevice, SortingDeviceDataModel>().ReverseMap();
            CreateMap<SupportFrame, SupportFrameDataModel>().ReverseMap();
            CreateMap<WeighingComponents, WeighingComponentsDataModel>().ReverseMap();

        }
    }
}
