/*
 * AutoMapper profile that turns linearity test domain models into a test-set event and into two
 * kinds of DTO: full and lookup. Test models map to test DTOs, and point models map to point DTOs.
 * The full forms carry nested data and the lookup forms drop it. AutoMapper uses these maps
 * together, so the point and reading maps below serve the nested members of the test maps.
 */
using System.Linq;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events;
using PRIRONOR.Certificates.Shared.Enums;
using AutoMapper;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;
using PRIRONOR.Certificates.Shared.Types;
// ReSharper disable PossibleNullReferenceException

namespace PRIRONOR.Certificates.EP.Application.Linearity.Mapping
{
    public class LinearityMappingProfile : Profile
    {
        public LinearityMappingProfile()
        {
            // The event's Test member is filled from the whole source model, so AutoMapper
            // converts it with whichever registered map matches that member's type.
            CreateMap<LinearityTestModel, LinearityTestSetEvent>()
                .ForMember(d => d.Test, o => { o.MapFrom(s => s); });
            CreateMap<LinearityTestModel, LinearityTestDto>()
                .ForMember(d => d.TestId, o => { o.MapFrom(s => s.TestId); })
                .ForMember(d => d.IsFinished, o => { o.MapFrom(s => s.IsFinished); })
                .ForMember(d => d.Result, o => { o.MapFrom(s => s.Result); })
                .ForMember(d => d.TestSource, o => { o.MapFrom((s, d) => s.Points?.Values?.First().Source); })
                .ForMember(d => d.Points, o => { o.MapFrom(s => s.Points.Values); });
            // The lookup form mirrors the full test DTO but leaves out Points and keeps only the
            // derived TestSource.
            CreateMap<LinearityTestModel, LinearityTestLookupDto>()
                .ForMember(d => d.TestId, o => { o.MapFrom(s => s.TestId); })
                .ForMember(d => d.IsFinished, o => { o.MapFrom(s => s.IsFinished); })
                .ForMember(d => d.Result, o => { o.MapFrom(s => s.Result); })
                .ForMember(d => d.TestSource, o => { o.MapFrom((s, d) => s.Points?.Values?.First().Source); });

            CreateMap<LinearityTestPointModel, LinearityTestPointDto>()
                .ForMember(d => d.PointId, o => { o.MapFrom(s => s.PointId); })
                .ForMember(d => d.TestLoad, o => { o.MapFrom(s => s.TestLoad); })
                .ForMember(d => d.Tare, o => { o.MapFrom(s => s.Tare); })
                .ForMember(d => d.IsSensitivityPoint, o => { o.MapFrom(s => s.IsSensitivity); })
                .ForMember(d => d.Result, o => { o.MapFrom(s => s.Result); })
                .ForMember(d => d.Tolerance, o => { o.MapFrom(s => s.Tolerance); })
                .ForMember(d => d.Deviation, o => { o.MapFrom(s => s.Deviation); })
                .ForMember(d => d.Source, o => { o.MapFrom(s => s.Source); })
                .ForMember(d => d.Reading, o => { o.MapFrom(s => s.Reading); });
            // Matches the full point map except that Reading is not mapped.
            CreateMap<LinearityTestPointModel, LinearityTestPointLookupDto>()
                .ForMember(d => d.PointId, o => { o.MapFrom(s => s.PointId); })
                .ForMember(d => d.TestLoad, o => { o.MapFrom(s => s.TestLoad); })
                .ForMember(d => d.Tare, o => { o.MapFrom(s => s.Tare); })
                .ForMember(d => d.IsSensitivityPoint, o => { o.MapFrom(s => s.IsSensitivity); })
                .ForMember(d => d.Result, o => { o.MapFrom(s => s.Result); })
                .ForMember(d => d.Tolerance, o => { o.MapFrom(s => s.Tolerance); })
                .ForMember(d => d.Deviation, o => { o.MapFrom(s => s.Deviation); })
                .ForMember(d => d.Source, o => { o.MapFrom(s => s.Source); });

            // Copies the reading's id, timestamp and value one to one.
            CreateMap<LinearityTestReadingModel, LinearityTestReadingDto>()
                .ForMember(d => d.ReadingId, o => { o.MapFrom(s => s.ReadingId); })
                .ForMember(d => d.TimeStamp, o => { o.MapFrom(s => s.TimeStamp); })
                .ForMember(d => d.Value, o => { o.MapFrom(s => s.Value); });
        }
    }
}
