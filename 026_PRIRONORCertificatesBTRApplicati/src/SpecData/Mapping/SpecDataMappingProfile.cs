/*
 * AutoMapper profile that turns stored device and test data into spec objects, and spec objects
 * into domain candidates. Entity maps (location object, basic test, points, loads, weight sets)
 * produce the spec shape, and the nested test setup is built through the point and load maps. The
 * reverse maps turn specs into location, basic test setup and test condition candidates.
 */
using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.BTR.Domain.SpecData;
using PRIRONOR.Certificates.Shared.Domain.Device.Candidates;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.SpecData.Mapping;

public class SpecDataMappingProfile : Profile
{
    public SpecDataMappingProfile()
    {
        CreateMap<DeviceLocationSpec, DeviceLocationCandidate>()
            .ForMember( t => t.Building, o => o.MapFrom( s => s.Building ) )
            .ForMember( t => t.Floor, o => o.MapFrom( s => s.Floor ) )
            .ForMember( t => t.Room, o => o.MapFrom( s => s.Room ) )
            .ForMember( t => t.Notes, o => o.MapFrom( s => s.Notes ) );

        CreateMap<DeviceLocationObject, DeviceLocationSpec>()
            .ForMember( t => t.Building, o => o.MapFrom( s => s.Building ) )
            .ForMember( t => t.Floor, o => o.MapFrom( s => s.Floor ) )
            .ForMember( t => t.Room, o => o.MapFrom( s => s.Room ) )
            .ForMember( t => t.Notes, o => o.MapFrom( s => s.Notes ) );

        // Test conditions are left unset here; the setup is mapped from the whole entity through
        // the BasicTestEntity to TestSetupSpec map below.
        CreateMap<BasicTestEntity, BasicTestSpec>()
            .ForMember( t => t.TestConditions, o => o.Ignore() )
            .ForMember( t => t.TestSetup, o => o.MapFrom( s => s ) );

        // Points are sorted by point number, so points stored as 3, 1, 2 come out as 1, 2, 3.
        CreateMap<BasicTestEntity, TestSetupSpec>()
            .ForMember( t => t.TestPoints, o => o.MapFrom( s => s.Points.Values.OrderBy( v => v.Id.PointNo ) ) );

        CreateMap<BasicTestPointEntity, TestPointSpec>()
            .ForMember( t => t.Position, o => o.MapFrom( s => s.Id.PointNo ) )
            .ForMember( t => t.TestLoad, o => o.MapFrom( s => s.TestLoad ) );

        // The spec keeps the load's original value, not any other form of TestLoadValue.
        CreateMap<ITestLoad, TestLoadSpec>()
            .ForMember( t => t.Load, o => o.MapFrom( s => s.TestLoadValue.OriginalValue ) );

        CreateMap<WeightSetEntity, WeightSetIdSpec>()
            .ForMember( t => t.EquipNo, o => o.MapFrom( s => s.Id.Value ) );

        // The whole candidate is built in ConstructUsing, and ForAllMembers Ignore stops
        // AutoMapper from overwriting those values afterwards. Source is always set to Manual.
        CreateMap<BtrSpecData, BasicTestSetupCandidate>()
            .ConstructUsing( (s, _) =>
            {
                // The same DeviceId is used for the setup and for every point. A point with no
                // TestLoad gets a null load.
                var dId = DeviceId.Create( s.DeviceId ).Value;

                return new BasicTestSetupCandidate
                {
                    DeviceId = dId,
                    Source = Shared.Enums.TestSource.Manual,
                    Points = s.BasicTest.TestSetup.TestPoints.Select( p => new BasicTestPointSetupCandidate
                        {
                            DeviceId = dId,
                            PointNo = p.Position,
                            TestLoad = p.TestLoad?.Load
                        } )
                        .ToList()
                };
            } )
            .ForAllMembers( s => s.Ignore() );
        CreateMap<BasicTestConditionsObject, TestConditionsSpec>()
            .ForMember( t => t.UsePercentError, c => c.MapFrom( s => s.UsePercentError ) );

        CreateMap<TestConditionsSpec, BasicTestConditionsCandidate>()
            .ForMember( t => t.UsePercentError, c => c.MapFrom( s => s.UsePercentError ) );
    }
}
