/*
 * Registers AutoMapper maps that turn repeatability test models into the DTOs and info objects the
 * application hands out, so callers can convert them with a single Map call. A test's single point
 * flows two ways: its load, tare and source are flattened onto the test DTO, while the whole point
 * is also mapped as a nested point DTO. The point map in turn maps each reading and the tare
 * vessel through their own maps. Maps are looked up when the configuration is built, so their
 * order inside the constructor does not matter.
 */
using AutoMapper;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Mapping {
    /// <summary>
    /// Picked up as an AutoMapper profile; all maps are declared in the constructor.
    /// </summary>
    public class RepeatabilityMappingProfile : Profile {
        public RepeatabilityMappingProfile() {
            // Full test view: the Point-based members check Point for null first, so a test
            // without a point gets null load, tare and source rather than reading through a
            // missing point. The cast to TestSource? gives both branches of the conditional one
            // nullable type.
            this.CreateMap<RepeatabilityTestModel, RepeatabilityTestDto>()
                .ForMember(d => d.TestId, o => o.MapFrom(s => s.TestId))
                .ForMember(d => d.IsFinished, o => o.MapFrom(s => s.IsFinished))
                .ForMember(d => d.Title, o => o.MapFrom(s => s.Title))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Point != null ? s.Point.TestLoad : null))
                .ForMember(d => d.Tare, o => o.MapFrom(s => s.Point != null ? s.Point.Tare : null))
                .ForMember(d => d.TestSource, o => o.MapFrom(s => s.Point != null ? s.Point.Source : (TestSource?) null))
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.TestId, o => o.MapFrom(s => s.TestId));

            // Lookup variant: it carries the same flattened load, tare and source but has no
            // nested Point member, and it reads those values straight from Point without a
            // conditional.
            this.CreateMap<RepeatabilityTestModel, RepeatabilityTestLookupDto>()
                .ForMember(d => d.TestId, o => o.MapFrom(s => s.TestId))
                .ForMember(d => d.IsFinished, o => o.MapFrom(s => s.IsFinished))
                .ForMember(d => d.Title, o => o.MapFrom(s => s.Title))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Point.TestLoad))
                .ForMember(d => d.Tare, o => o.MapFrom(s => s.Point.Tare))
                .ForMember(d => d.TestSource, o => o.MapFrom(s => s.Point.Source))
                .ForMember(d => d.TestId, o => o.MapFrom(s => s.TestId));

            // Nested point DTO used by the Point member of the test map. StdDev is the one member
            // whose source name differs (StandardDeviation). Readings takes the Values of the
            // model's Readings, and each element is converted by the reading map below.
            this.CreateMap<RepeatabilityTestPointModel, RepeatabilityTestPointDto>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.TestLoad))
                .ForMember(d => d.Tare, o => o.MapFrom(s => s.Tare))
                .ForMember(d => d.Assessment, o => o.MapFrom(s => s.Assessment))
                .ForMember(d => d.IsRule41dApplied, o => o.MapFrom(s => s.IsRule41dApplied))
                .ForMember(d => d.Mean, o => o.MapFrom(s => s.Mean))
                .ForMember(d => d.MinimumWeight, o => o.MapFrom(s => s.MinimumWeight))
                .ForMember(d => d.Requirement, o => o.MapFrom(s => s.Requirement))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.SmallestNetWeight, o => o.MapFrom(s => s.SmallestNetWeight))
                .ForMember(d => d.StdDev, o => o.MapFrom(s => s.StandardDeviation))
                .ForMember(d => d.Result, o => o.MapFrom(s => s.Result))
                .ForMember(d => d.TareVessel, o => o.MapFrom(s => s.TareVessel))
                .ForMember(d => d.Readings, o => o.MapFrom(s => s.Readings.Values))
                .ForMember(d => d.PointId, o => o.MapFrom(s => s.PointId));

            // Same members as the point DTO map except Readings, so lookups never carry the
            // individual readings.
            this.CreateMap<RepeatabilityTestPointModel, RepeatabilityTestPointLookupDto>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.TestLoad))
                .ForMember(d => d.Tare, o => o.MapFrom(s => s.Tare))
                .ForMember(d => d.Assessment, o => o.MapFrom(s => s.Assessment))
                .ForMember(d => d.IsRule41dApplied, o => o.MapFrom(s => s.IsRule41dApplied))
                .ForMember(d => d.Mean, o => o.MapFrom(s => s.Mean))
                .ForMember(d => d.MinimumWeight, o => o.MapFrom(s => s.MinimumWeight))
                .ForMember(d => d.Requirement, o => o.MapFrom(s => s.Requirement))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.SmallestNetWeight, o => o.MapFrom(s => s.SmallestNetWeight))
                .ForMember(d => d.StdDev, o => o.MapFrom(s => s.StandardDeviation))
                .ForMember(d => d.Result, o => o.MapFrom(s => s.Result))
                .ForMember(d => d.TareVessel, o => o.MapFrom(s => s.TareVessel))
                .ForMember(d => d.PointId, o => o.MapFrom(s => s.PointId));

            // The stored Value of a reading becomes Indication on the DTO.
            this.CreateMap<RepeatabilityTestReadingModel, RepeatabilityTestReadingDto>()
                .ForMember(d => d.ReadingId, o => o.MapFrom(s => s.ReadingId))
                .ForMember(d => d.TimeStamp, o => o.MapFrom(s => s.TimeStamp))
                .ForMember(d => d.Indication, o => o.MapFrom(s => s.Value));

            // Id is copied and Description is renamed to Desc.
            this.CreateMap<TareVesselModel, TareVesselDto>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Desc, o => o.MapFrom(s => s.Description));

            // Compact info form: TestId and Title become Id and Name, and TestLoad is taken from
            // the point's TestLoadValue instead of the whole TestLoad object.
            this.CreateMap<RepeatabilityTestModel, RepeatabilityTestInfo>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.TestId))
                .ForMember(d => d.Name, o => o.MapFrom(s => s.Title))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Point.TestLoad.TestLoadValue))
                .ForMember(d => d.Tare, o => o.MapFrom(s => s.Point.Tare));
        }
    }
}
