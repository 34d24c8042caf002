/*
 * Configures AutoMapper conversions from the eccentricity domain models into a storage event and
 * into full and lookup DTOs. The test maps flatten fields from the test's Point into the DTO and
 * guard each one against a null Point. Nested members such as Point and Readings are converted
 * through the point and reading maps declared later in the same constructor.
 */
using AutoMapper;

using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Storage.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Mapping
{
    public class EccentricityMappingProfile : Profile
    {
        /// <summary>
        /// All configuration happens in this constructor, and the order of the CreateMap calls does
        /// not matter because AutoMapper resolves nested maps when the configuration is built.
        /// </summary>
        public EccentricityMappingProfile()
        {
            // The whole source model is handed to Test, so AutoMapper converts it with whatever
            // map is registered for Test's destination type.
            CreateMap<EccentricityTestModel, EccentricityTestSetEvent>()
                .ForMember(d => d.Test,
                           o => o.MapFrom(s => s));

            // Every flattened field checks Point first, so a test without a point still maps:
            // Receptor and Shape get their type defaults, TestLoad and TestSource become null, and
            // UseTare becomes false.
            CreateMap<EccentricityTestModel, EccentricityTestDto>()
                .ForMember(d => d.TestId,
                           o => o.MapFrom(s => s.TestId))
                .ForMember(d => d.IsFinished,
                           o => o.MapFrom(s => s.IsFinished))
                .ForMember(d => d.Receptor,
                           o => o.MapFrom(s => s.Point != null ? s.Point.Receptor : default))
                .ForMember(d => d.Shape,
                           o => o.MapFrom(s => s.Point != null ? s.Point.Shape : default))
                .ForMember(d => d.TestLoad,
                           o => o.MapFrom(s => s.Point != null ? s.Point.TestLoad : default(ITestLoad)))
                .ForMember(d => d.UseTare,
                           o => o.MapFrom(s => s.Point != null ? s.Point.UseTare : false))
                .ForMember(d => d.TestSource,
                           o => o.MapFrom(s => s.Point != null ? (TestSource?)s.Point.Source : null))
                .ForMember(d => d.Point,
                           o => o.MapFrom(s => s.Point));

            // Matches the full DTO map field for field except that it omits the nested Point.
            CreateMap<EccentricityTestModel, EccentricityTestLookupDto>()
                .ForMember(d => d.TestId,
                           o => o.MapFrom(s => s.TestId))
                .ForMember(d => d.IsFinished,
                           o => o.MapFrom(s => s.IsFinished))
                .ForMember(d => d.Receptor,
                           o => o.MapFrom(s => s.Point != null ? s.Point.Receptor : default))
                .ForMember(d => d.Shape,
                           o => o.MapFrom(s => s.Point != null ? s.Point.Shape : default))
                .ForMember(d => d.TestLoad,
                           o => o.MapFrom(s => s.Point != null ? s.Point.TestLoad : default(ITestLoad)))
                .ForMember(d => d.UseTare,
                           o => o.MapFrom(s => s.Point != null ? s.Point.UseTare : false))
                .ForMember(d => d.TestSource,
                           o => o.MapFrom(s => s.Point != null ? (TestSource?)s.Point.Source : null));

            CreateMap<EccentricityTestPointModel, EccentricityTestPointDto>()
                .ForMember(d => d.PointId,
                           o => o.MapFrom(s => s.PointId))
                .ForMember(d => d.TestLoad,
                           o => o.MapFrom(s => s.TestLoad))
                .ForMember(d => d.UseTare,
                           o => o.MapFrom(s => s.UseTare))
                .ForMember(d => d.MaximumDeviation,
                           o => o.MapFrom(s => s.ReadingCollection.MaxDeviation))
                .ForMember(d => d.Result,
                           o => o.MapFrom(s => s.Result))
                .ForMember(d => d.Tolerance,
                           o => o.MapFrom(s => s.Tolerance))
                .ForMember(d => d.Source,
                           o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Readings,
                           o => o.MapFrom(s => s.ReadingCollection.Values))
                .ForMember(d => d.Shape,
                           o => o.MapFrom(s => s.Shape))
                .ForMember(d => d.Receptor,
                           o => o.MapFrom(s => s.Receptor));

            // Unlike the full point DTO, this lookup carries no Readings and no Shape.
            CreateMap<EccentricityTestPointModel, EccentricityTestPointLookupDto>()
                .ForMember(d => d.PointId,
                           o => o.MapFrom(s => s.PointId))
                .ForMember(d => d.TestLoad,
                           o => o.MapFrom(s => s.TestLoad))
                .ForMember(d => d.UseTare,
                           o => o.MapFrom(s => s.UseTare))
                .ForMember(d => d.MaximumDeviation,
                           o => o.MapFrom(s => s.ReadingCollection.MaxDeviation))
                .ForMember(d => d.Result,
                           o => o.MapFrom(s => s.Result))
                .ForMember(d => d.Tolerance,
                           o => o.MapFrom(s => s.Tolerance))
                .ForMember(d => d.Source,
                           o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Receptor,
                           o => o.MapFrom(s => s.Receptor));

            // Indication takes the reading's Value, while the other members map from source
            // members with the same names.
            CreateMap<EccentricityTestReadingValue, EccentricityTestReadingDto>()
                .ForMember(d => d.ReadingId,
                           o => o.MapFrom(s => s.ReadingId))
                .ForMember(d => d.Deviation,
                           o => o.MapFrom(s => s.Deviation))
                .ForMember(d => d.Indication,
                           o => o.MapFrom(s => s.Value))
                .ForMember(d => d.TimeStamp,
                           o => o.MapFrom(s => s.TimeStamp));
        }
    }
}
