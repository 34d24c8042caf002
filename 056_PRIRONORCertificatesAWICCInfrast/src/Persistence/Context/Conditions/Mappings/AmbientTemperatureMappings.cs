/*
 * An AutoMapper profile that converts ambient temperatures between domain objects and stored data
 * models, in both directions. A single temperature's data model is the shared shape: it is built
 * from the domain essence or entity, and read back into entities, candidates or read models. On
 * the aggregate level, an ambient temperature can be written into a certificate's data model, read
 * back out of it, and rebuilt from its own data model.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.Conditions.Mappings
{
    public class AmbientTemperatureMappings :
        Profile
    {
        public AmbientTemperatureMappings()
        {
            // The unit of measure is stored as its display name text, not as the unit object.
            CreateMap<TemperatureEssence, TemperatureDataModel>()
                .ForMember(d => d.UnitOfMeasure, o => o.MapFrom(s => s.UnitOfMeasure.DisplayName));

            // The reverse of the Temperature map below takes this base map along (AutoMapper reverses
            // IncludeBase too); the stored form holds no more than the essence's members.
            CreateMap<TemperatureDataModel, TemperatureEssence>();

            // ReverseMap also registers the data model to Temperature direction, which the
            // aggregate map below uses for each element.
            CreateMap<Temperature, TemperatureDataModel>()
                .IncludeBase<TemperatureEssence, TemperatureDataModel>()
                .ReverseMap();

            CreateMap<TemperatureDataModel, TemperatureCandidate>();
            CreateMap<TemperatureDataModel, TemperatureReadModel>();

            CreateMap<AmbientTemperature, AmbientTemperatureDataModel>();

            // Only the certificate's AmbientTemperature member is filled, through the map above;
            // this map writes no other certificate member.
            CreateMap<AmbientTemperature, CertificateDataModel>()
                .ForMember(d => d.AmbientTemperature, o => o.MapFrom(s => s))
                .ForAllOtherMembers(o => o.Ignore());

            // Hands back the certificate's nested temperature model as it is, so the result is
            // null when that member is null.
            CreateMap<CertificateDataModel, AmbientTemperatureDataModel>()
                .ConvertUsing(s => s.AmbientTemperature);

            // Each stored temperature becomes a Temperature through the reversed map registered
            // above.
            CreateMap<AmbientTemperatureDataModel, AmbientTemperature>()
                .ForMember(d => d.Temperatures, o => o.MapFrom(s => s.Temperatures));
        }
    }
}
