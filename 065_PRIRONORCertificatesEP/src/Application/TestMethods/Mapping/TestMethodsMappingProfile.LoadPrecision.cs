/*
 * Registers AutoMapper maps that turn stored test specs and setup-point info objects into the DTOs
 * used for test setup. Raw spec values are wrapped in RangedNumeric or Numeric, with the precision
 * taken from each value's own last significant fractional digit. Setup-info sources already expose
 * a ready load, which is placed into a TestLoadDto unchanged. Optional tare and Cmv values stay
 * null when absent.
 */
using System.Linq.Expressions;
using AutoMapper;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Aggregates.RootAggregate;
using PRIRONOR.Certificates.Aggregates.RootAggregate.WeighingRangeAggregate;
using PRIRONOR.Certificates.Domain.EccentricityEvaluation;
using PRIRONOR.Certificates.Domain.LinearityEvaluation;
using PRIRONOR.Certificates.Domain.RepeatabilityEvaluation;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Spec;
using PRIRONOR.Certificates.EP.Domain.Linearity.Results;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity.Spec;
using PRIRONOR.Certificates.EP.Domain.MassPieceGroupInfo;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Results;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Spec;
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.EP.Domain.Setup.Spec;
using PRIRONOR.Certificates.EP.Models.RootAggregate;
using PRIRONOR.Certificates.EP.Models.Specification;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Repositories;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.RootAggregate.RootAggregate.WeightingRangeAggregate.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightingRangeAggregate.Queries;
using PRIRONOR.Certificates.Shared.Errors;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Types;
using PRIRONOR.DDD.Core.ValueObjects;

namespace PRIRONOR.Certificates.EP.Application.TestMethods.Mapping
{
    public partial class TestMethodsMappingProfile : Profile
    {
        /// <summary>
        /// AutoMapper runs this constructor when it loads the profile, so these maps exist only
        /// once the mapper configuration is built from this profile.
        /// </summary>
        public TestMethodsMappingProfile()
        {
            // The precision passed to RangedNumeric comes from the load's own digits, so the DTO
            // keeps the number of decimals the spec value was stored with.
            CreateMap<TestLoadSpec, TestLoadDto>()
                .ForMember(s => s.TestLoad, o => o.MapFrom(p => new RangedNumeric(p.Load, p.Load.GetLastSignificantFractionalDigitPosition(), false, null)))
                .ForMember(s => s.Cmv, o => o.MapFrom(p => p.Cmv.HasValue ? new Numeric(p.Cmv.Value, p.Cmv.Value.GetLastSignificantFractionalDigitPosition()) : (Numeric?) null))
                ;

            // The source Load is assigned to TestLoadDto.TestLoad as it is, with no precision
            // recomputed here.
            CreateMap<ILinearityTestSetupPointInfo, LinearityTestSetupPointDto>()
                .ForMember(p => p.TestLoad, s => s.MapFrom(s => new TestLoadDto { TestLoad = s.Load }));

            CreateMap<TestPointSetupSpec, LinearityTestSetupPointDto>()
                .ForMember(s => s.TestLoad, o => o.MapFrom(s => new TestLoadDto
                {
                    TestLoad = new RangedNumeric(s.TestLoad.Load, s.TestLoad.Load.GetLastSignificantFractionalDigitPosition(), false, null)
                }))
                .ForMember(s => s.Tare, o => o.MapFrom(s => s.Tare.HasValue ? new RangedNumeric(s.Tare.Value, s.Tare.Value.GetLastSignificantFractionalDigitPosition(), false, null) : (RangedNumeric?)null));

            CreateMap<IRepeatabilityTestSetupPointInfo, RepeatabilityTestSetupPointDto>()
                .ForMember(p => p.TestLoad, s => s.MapFrom(s => new TestLoadDto { TestLoad = s.Load }));

            // The repeatability test load is taken from SmallestNetWeight and passed as a
            // RangedNumeric directly, instead of being wrapped in a TestLoadDto as in the
            // linearity spec map.
            CreateMap<RepeatabilityTestPointSpec, RepeatabilityTestSetupPointDto>()
                .ForMember(s => s.TestLoad,
                    o => o.MapFrom(s => new RangedNumeric(s.SmallestNetWeight, s.SmallestNetWeight.GetLastSignificantFractionalDigitPosition(), false, null)))
                .ForMember(s => s.Tare, o => o.MapFrom(s => s.Tare.HasValue ? new RangedNumeric(s.Tare.Value, s.Tare.Value.GetLastSignificantFractionalDigitPosition(), false, null) : (RangedNumeric?)null));

            // Only TestLoad is configured here; other members follow AutoMapper's default matching
            // by name.
            CreateMap<IEccentricityTestSetupPointInfo, EccentricityTestSetupPointDto>()
                .ForMember(s => s.TestLoad, o => o.MapFrom(s => new TestLoadDto { TestLoad = s.Load }));
        }
    }
}
