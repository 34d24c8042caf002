/*
 * Builds the AutoMapper configuration that turns every kind of test setup (eccentricity,
 * linearity, repeatability and sensitivity) into the setup DTOs, from four kinds of source:
 * imported setup info, plain setup info, stored test models and specification objects. Top-level
 * setup maps fill Point or Points, and those nested members are converted by the point maps
 * registered further down, which in turn use the load and tare vessel maps. All maps are only
 * declared here. AutoMapper applies them once the configuration that includes this profile is
 * built and a mapper is asked to convert a given source type.
 */
using System.Linq;

using AutoMapper;

using PRIRONOR.Certificates.EP.Application.TestMethods.Dto;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Domain.Eccentricity;
using PRIRONOR.Certificates.EP.Domain.Eccentricity.Setup;
using PRIRONOR.Certificates.EP.Domain.Linearity;
using PRIRONOR.Certificates.EP.Domain.Linearity.Setup;
using PRIRONOR.Certificates.EP.Domain.Repeatability;
using PRIRONOR.Certificates.EP.Domain.Repeatability.Setup;
using PRIRONOR.Certificates.EP.Domain.Sensitivity;
using PRIRONOR.Certificates.EP.Domain.Sensitivity.Setup;
using PRIRONOR.Certificates.EP.Domain.Setup;
using PRIRONOR.Certificates.EP.Domain.Setup.Impl;
using PRIRONOR.Certificates.EP.Models.Mapping;
using PRIRONOR.Certificates.EP.Models.Specification;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.TestMethods.Mapping
{
    public partial class TestMethodsMappingProfile : Profile
    {
        /// <summary>
        /// Every CreateMap call runs in this constructor. Destination members without a ForMember
        /// entry are still filled by AutoMapper's default name matching.
        /// </summary>
        public TestMethodsMappingProfile()
        {
            // Maps the tare vessel setup info onto its DTO, copying only Id and Description
            // explicitly.
            CreateMap<TareVesselSetupInfo, TareVesselSetupDto>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Description, o => o.MapFrom(s => s.Description));

            // Maps a generic setup reading, so that reading collections on the imported point maps
            // below can be converted.
            CreateMap<ITestSetupReadingInfo, TestSetupReadingDto>()
                .ForMember(d => d.Value, o => o.MapFrom(s => s.Value));

            // Eccentricity readings also carry the platter location at which each value was read.
            CreateMap<IEccentricityTestSetupReadingInfo, EccentricityTestSetupReadingDto>()
                .ForMember(d => d.Value, o => o.MapFrom(s => s.Value))
                .ForMember(d => d.PlatterLoc, o => o.MapFrom(s => s.PlatterLoc));

            // Imported points already hold readings and a full TestLoad, so both are copied
            // straight across.
            CreateMap<IEccentricityImportedTestSetupPointInfo, EccentricityTestSetupPointDto>()
                .ForMember(d => d.Readings, o => o.MapFrom(s => s.Readings))
                .ForMember(d => d.UseTare, o => o.MapFrom(s => s.UseTare))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.TestLoad));

            // Plain setup points have no readings, so Readings is ignored and stays unset. The
            // bare Load is wrapped in a new TestLoadDto with only TestLoad filled, so Cmv and the
            // other load fields keep their defaults.
            CreateMap<IEccentricityTestSetupPointInfo, EccentricityTestSetupPointDto>()
                .ForMember(d => d.Readings, o => o.Ignore())
                .ForMember(d => d.UseTare, o => o.MapFrom(s => s.UseTare))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => new TestLoadDto { TestLoad = s.Load }));

            // Linearity points carry a single Reading rather than a list. The imported variant
            // copies it along with Tare and TestLoad.
            CreateMap<ILinearityImportedTestSetupPointInfo, LinearityTestSetupPointDto>()
                .ForMember(d => d.Reading, o => o.MapFrom(s => s.Reading))
                .ForMember(d => d.Tare, o => o.MapFrom(s => s.Tare))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.TestLoad));

            // As with eccentricity, the plain linearity point has no Reading, and its Load is
            // wrapped in a fresh TestLoadDto.
            CreateMap<ILinearityTestSetupPointInfo, LinearityTestSetupPointDto>()
                .ForMember(d => d.Reading, o => o.Ignore())
                .ForMember(d => d.Tare, o => o.MapFrom(s => s.Tare))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => new TestLoadDto { TestLoad = s.Load }));

            // Imported repeatability points copy readings, the smallest net weight, the tare
            // vessel and the tare. TareVessel is converted through the tare vessel setup map.
            CreateMap<IRepeatabilityImportedTestSetupPointInfo, RepeatabilityTestSetupPointDto>()
                .ForMember(d => d.Readings, o => o.MapFrom(s => s.Readings))
                .ForMember(d => d.SmallestNetWeight, o => o.MapFrom(s => s.SmallestNetWeight))
                .ForMember(d => d.TareVessel, o => o.MapFrom(s => s.TareVessel))
                .ForMember(d => d.Tare, o => o.MapFrom(s => s.Tare))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.TestLoad));

            // Same fields as the imported repeatability point, except that Readings is ignored and
            // Load is wrapped in a new TestLoadDto.
            CreateMap<IRepeatabilityTestSetupPointInfo, RepeatabilityTestSetupPointDto>()
                .ForMember(d => d.Readings, o => o.Ignore())
                .ForMember(d => d.SmallestNetWeight, o => o.MapFrom(s => s.SmallestNetWeight))
                .ForMember(d => d.TareVessel, o => o.MapFrom(s => s.TareVessel))
                .ForMember(d => d.Tare, o => o.MapFrom(s => s.Tare))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => new TestLoadDto { TestLoad = s.Load }));

            // Only imported setups know their certificate, so this is the one eccentricity setup
            // map that fills CertificateId.
            CreateMap<IEccentricityImportedTestSetupInfo, EccentricityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.MapFrom(s => s.CertificateId))
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Shape, o => o.MapFrom(s => s.Shape))
                .ForMember(d => d.LoadReceptor, o => o.MapFrom(s => s.LoadReceptor));

            // Plain setup info leaves CertificateId unset. Shape and LoadReceptor are read from
            // the setup itself.
            CreateMap<IEccentricityTestSetupInfo, EccentricityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.Ignore())
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Shape, o => o.MapFrom(s => s.Shape))
                .ForMember(d => d.LoadReceptor, o => o.MapFrom(s => s.LoadReceptor));

            // Stored models have no Source, so it is ignored. Id comes from the nested TestId, and
            // Shape and Receptor are taken from the model's Point rather than the setup.
            CreateMap<EccentricityTestModel, EccentricityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.Ignore())
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.Source, o => o.Ignore())
                .ForMember(d => d.Id, o => o.MapFrom(s => s.TestId.Id))
                .ForMember(d => d.Shape, o => o.MapFrom(s => s.Point.Shape))
                .ForMember(d => d.LoadReceptor, o => o.MapFrom(s => s.Point.Receptor));

            // Linearity setups hold several points, so Points is mapped as a collection, each
            // element going through a linearity point map.
            CreateMap<ILinearityImportedTestSetupInfo, LinearityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.MapFrom(s => s.CertificateId))
                .ForMember(d => d.Points, o => o.MapFrom(s => s.Points))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id));

            // Identical to the imported linearity map, except that CertificateId is ignored.
            CreateMap<ILinearityTestSetupInfo, LinearityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.Ignore())
                .ForMember(d => d.Points, o => o.MapFrom(s => s.Points))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id));

            // The model's Points member is read through its Values, and only those values become
            // the DTO's point list.
            CreateMap<LinearityTestModel, LinearityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.Ignore())
                .ForMember(d => d.Points, o => o.MapFrom(s => s.Points.Values))
                .ForMember(d => d.Source, o => o.Ignore())
                .ForMember(d => d.Id, o => o.MapFrom(s => s.TestId.Id));

            // Sensitivity setups have one Point, and the imported form again supplies
            // CertificateId.
            CreateMap<ISensitivityImportedTestSetupInfo, SensitivityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.MapFrom(s => s.CertificateId))
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id));

            // Plain sensitivity setup info, with CertificateId ignored.
            CreateMap<ISensitivityTestSetupInfo, SensitivityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.Ignore())
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id));

            // Sensitivity model mapping; Source is ignored and Id is taken from TestId.Id.
            CreateMap<SensitivityTestModel, SensitivityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.Ignore())
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.Source, o => o.Ignore())
                .ForMember(d => d.Id, o => o.MapFrom(s => s.TestId.Id));

            // Repeatability setups also carry a Title, which is copied alongside the point.
            CreateMap<IRepeatabilityImportedTestSetupInfo, RepeatabilityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.MapFrom(s => s.CertificateId))
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Title, o => o.MapFrom(s => s.Title))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id));

            // Plain repeatability setup info, with CertificateId ignored.
            CreateMap<IRepeatabilityTestSetupInfo, RepeatabilityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.Ignore())
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
                .ForMember(d => d.Title, o => o.MapFrom(s => s.Title))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id));

            // The repeatability model supplies its own Title. Id comes from TestId.Id and Source
            // is ignored.
            CreateMap<RepeatabilityTestModel, RepeatabilityTestSetupDto>()
                .ForMember(d => d.CertificateId, o => o.Ignore())
                .ForMember(d => d.Point, o => o.MapFrom(s => s.Point))
                .ForMember(d => d.Source, o => o.Ignore())
                .ForMember(d => d.Title, o => o.MapFrom(s => s.Title))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.TestId.Id));

            // A spec-based repeatability setup uses only the first entry of TestPoints. First()
            // throws if the list is empty, and the cast throws if that entry is not a
            // RepeatabilityTestPointSpec. Title is read from that same first point, and Source is
            // always set to TestSource.Spec.
            CreateMap<TestSetupSpec, RepeatabilityTestSetupDto>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Point, o => o.MapFrom(s => (RepeatabilityTestPointSpec) s.TestPoints.First()))
                .ForMember(d => d.Title, o => o.MapFrom(s => ((RepeatabilityTestPointSpec)s.TestPoints.First()).Title))
                .ForMember(d => d.Source, o => o.MapFrom(s => TestSource.Spec));

            // Receptor and shape come from the first point and are converted with ToPosition and
            // ToShape. An empty TestPoints list, or a first entry of another type, makes the
            // mapping throw.
            CreateMap<TestSetupSpec, EccentricityTestSetupDto>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.LoadReceptor, o => o.MapFrom(s => ((EccentricityTestPointSpec) s.TestPoints.First()).LoadReceptor.ToPosition()))
                .ForMember(d => d.Shape, o => o.MapFrom(s => ((EccentricityTestPointSpec) s.TestPoints.First()).Shape.ToShape()))
                .ForMember(d => d.Point, o => o.MapFrom(s => (EccentricityTestPointSpec) s.TestPoints.First()))
                .ForMember(d => d.Source, o => o.MapFrom(s => TestSource.Spec));

            // Unlike the single-point setups, linearity keeps every spec point, copying TestPoints
            // into an array before they are mapped.
            CreateMap<TestSetupSpec, LinearityTestSetupDto>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Source, o => o.MapFrom(s => TestSource.Spec))
                .ForMember(d => d.Points, o => o.MapFrom(s => s.TestPoints.ToArray()));

            // Sensitivity takes the first spec point without a cast, so an empty TestPoints list
            // fails inside First().
            CreateMap<TestSetupSpec, SensitivityTestSetupDto>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Source, o => o.MapFrom(s => TestSource.Spec))
                .ForMember(d => d.Point, o => o.MapFrom(s => s.TestPoints.First()));

            // The spec tare is wrapped into a RangedNumeric, and the load's mapping goes through the
            // TestLoadSpec map.
            CreateMap<TestPointSetupSpec, LinearityTestSetupPointDto>()
                .ForMember(d => d.Tare, o => o.MapFrom(s => RangedNumeric.Create(s.Tare, null, null, null, null, false, null)))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Load));

            // The bare spec load is wrapped as a RangedNumeric and the CMV as a Numeric, so that
            // spec and domain loads produce the same DTO shape.
            CreateMap<TestLoadSpec, TestLoadDto>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => RangedNumeric.Create(s.Load, null, null, null, null, false, null)))
                .ForMember(d => d.Cmv, o => o.MapFrom(s => Numeric.Create(s.Cmv)));

            // Eccentricity spec points copy UseTare, and their Load goes through the TestLoadSpec
            // map.
            CreateMap<EccentricityTestPointSpec, EccentricityTestSetupPointDto>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Load))
                .ForMember(d => d.UseTare, o => o.MapFrom(s => s.UseTare));

            // Spec values for the smallest net weight and tare are wrapped as RangedNumeric so they
            // match the shape of the domain-side DTO.
            CreateMap<RepeatabilityTestPointSpec, RepeatabilityTestSetupPointDto>()
                .ForMember(d => d.SmallestNetWeight, o => o.MapFrom(s => RangedNumeric.Create(s.SmallestNetWeight, null, null, null, null, false, null)))
                .ForMember(d => d.Tare, o => o.MapFrom(s => RangedNumeric.Create(s.Tare, null, null, null, null, false, null)))
                .ForMember(d => d.TareVessel, o => o.MapFrom(s => s.TareVessel))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Load));

            // The spec names its description Desc, so Description needs an explicit source. Other
            // members are matched by name.
            CreateMap<TareVesselSpec, TareVesselSetupDto>()
                .ForMember(d => d.Description, o => o.MapFrom(s => s.Desc));

            // Readings are ignored for stored repeatability points. GetValueOrDefault gives
            // SmallestNetWeight a value even when the model holds none.
            CreateMap<RepeatabilityTestPointModel, RepeatabilityTestSetupPointDto>()
                .ForMember(d => d.Readings, o => o.Ignore())
                .ForMember(d => d.SmallestNetWeight, o => o.MapFrom(s => s.SmallestNetWeight.GetValueOrDefault()));

            // No member is configured here, so every TareVesselSetupDto field relies on matching
            // names in TareVesselModel.
            CreateMap<TareVesselModel, TareVesselSetupDto>();

            // Eccentricity model points map by name, except Readings, which is left unset.
            CreateMap<EccentricityTestPointModel, EccentricityTestSetupPointDto>()
                .ForMember(d => d.Readings, o => o.Ignore());

            // Linearity model points copy TestLoad and leave Reading unset.
            CreateMap<LinearityTestPointModel, LinearityTestSetupPointDto>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.TestLoad))
                .ForMember(d => d.Reading, o => o.Ignore());

            // Repeatability spec point map; both SmallestNetWeight and Tare are wrapped with
            // RangedNumeric.Create, and Load goes through the TestLoadSpec map.
            CreateMap<RepeatabilityTestPointSpec, RepeatabilityTestSetupPointDto>()
                .ForMember(d => d.SmallestNetWeight, o => o.MapFrom(s => RangedNumeric.Create(s.SmallestNetWeight, null, null, null, null, false, null)))
                .ForMember(d => d.Tare, o => o.MapFrom(s => RangedNumeric.Create(s.Tare, null, null, null, null, false, null)))
                .ForMember(d => d.TareVessel, o => o.MapFrom(s => s.TareVessel))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Load));

            // Tare vessel spec map with Id listed explicitly and Desc mapped to Description.
            CreateMap<TareVesselSpec, TareVesselSetupDto>()
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.Description, o => o.MapFrom(s => s.Desc));

            // Eccentricity spec point map again taking TestLoad from Load and copying UseTare.
            CreateMap<EccentricityTestPointSpec, EccentricityTestSetupPointDto>()
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => s.Load))
                .ForMember(d => d.UseTare, o => o.MapFrom(s => s.UseTare));

            // Wraps the CMV with Numeric.Create and the load with RangedNumeric.Create.
            // UsedWeights is ignored, so it keeps its default in the resulting TestLoadDto.
            CreateMap<TestLoadSpec, TestLoadDto>()
                .ForMember(d => d.Cmv, o => o.MapFrom(s => Numeric.Create(s.Cmv)))
                .ForMember(d => d.TestLoad, o => o.MapFrom(s => RangedNumeric.Create(s.Load, null, null, null, null, false, null)))
                .ForMember(d => d.UsedWeights, o => o.Ignore());
        }
    }
}
